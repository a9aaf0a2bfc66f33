/*
 * Registers IView<T> instances in a pool keyed by S, where S must derive from T.
 */
using System.Collections.Generic;

public interface IViewManager<S, T> where S : T
{
    void AddRegist(IView<T> _view);
    void RemoveRegist(IView<T> _view);

    IDictionary<S, IView<T>> Pool { get; set; }

}
