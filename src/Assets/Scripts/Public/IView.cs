/// <summary>
/// T is unconstrained, so the model may be any class or struct.
/// </summary>
public interface IView<T>
{
    /// <summary>
    /// Gets or sets the model.
    /// </summary>
    /// <value><c>Model</c> The model.</value>
    T Model { get; set; }
}
