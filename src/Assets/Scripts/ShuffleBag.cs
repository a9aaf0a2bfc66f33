/*
 * Hands out the given items one at a time in random order, each exactly once per pass, and
 * reshuffles the array in place when a pass ends.
 */
using UnityEngine;

using System;

public class ShuffleBag<T>
{
    private T[] m_ItemList;
    private int m_Num;
    System.Random rand;
    private int m_UseIndex;

    public ShuffleBag(params T[] items)
    {
        m_ItemList = items;
        m_Num = m_ItemList.Length;
        m_UseIndex = 0;
        rand = new System.Random();
        shuffleItem();
    }


    public T GetShuffleItem()
    {
        T obj = m_ItemList[m_UseIndex];
        m_UseIndex++;

        if (m_UseIndex >= m_Num)
        {
            shuffleItem();
            m_UseIndex = 0;
        }

        return obj;
    }

    public void ForceShuffle()
    {
        shuffleItem();
        m_UseIndex = 0;
    }

    private void shuffleItem()
    {
        for (int i = 0; i < m_Num; i++)
        {
            // This is a Fisher-Yates shuffle. Step i swaps slot m_Num-i-1 with a random slot from
            // 0 to m_Num-i-1, since Next excludes its upper bound.
            int num = rand.Next(0, m_Num - i);

            T obj = m_ItemList[m_Num - i - 1];
            m_ItemList[m_Num - i - 1] = m_ItemList[num];
            m_ItemList[num] = obj;
        }

    }
}
