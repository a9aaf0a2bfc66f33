/*
 * Base list-entry view that keeps the last Item passed to Init.
 */
using UnityEngine;

public class ViewItem<T> : MonoBehaviour where T : Item
{
    protected T item;

    public virtual void Init(T _item)
    {
        item = _item;
    }
}
