/*
 * Keeps ShuffleBags by name. Creating a bag under a name that exists returns false and keeps the
 * old bag. Drawing from an unknown name returns default(T), and ForceShuffle on an unknown name
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Object = System.Object;

public class ShuffleBagManager<T>
{
    private Dictionary<string, ShuffleBag<T>> m_ShuffleBagMap;

    public ShuffleBagManager()
    {
        m_ShuffleBagMap = new Dictionary<string, ShuffleBag<T>>();
    }

    public bool CreateShuffleBag(string name, params T[] items)
    {
        if (m_ShuffleBagMap.ContainsKey(name))
        {
            return false;
        }

        ShuffleBag<T> bag = new ShuffleBag<T>(items);
        m_ShuffleBagMap.Add(name, bag);
        return true;
    }

    public T GetShuffle(string name)
    {
        if (!m_ShuffleBagMap.ContainsKey(name))
        {
            return default(T);
        }

        return m_ShuffleBagMap[name].GetShuffleItem();
    }

    public void ForceShuffle(string name)
    {
        if (!m_ShuffleBagMap.ContainsKey(name))
        {
            return;
        }
        m_ShuffleBagMap[name].ForceShuffle();

    }
}
