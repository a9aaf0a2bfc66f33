/*
 * Rebuilds a list of T from a JSON array, one item per element in order, then hands that same list
 * to the optional callback. Lookups scan the list by ID.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class ItemManager<T> where T : Item, new()
{
    public IList<T> ItemLst = new List<T>();

    public virtual void Init(JsonData _json, Action<IList<T>> _callback = null)
    {
        ItemLst.Clear();
        for (int i = 0; i < _json.Count; i++)
        {
            T item = new T();
            item.Init(_json[i]);
            ItemLst.Add(item);
        }
        if (_callback != null)
        {
            _callback(ItemLst);
        }
    }

    public T GetItemByID(int _id)
    {
        for (int i = 0; i < ItemLst.Count; i++)
        {
            if (ItemLst[i].ID == _id)
            {
                return ItemLst[i];
            }
        }
        // Returns null when nothing matches; with duplicate IDs, the first one wins.
        return null;
    }
}
