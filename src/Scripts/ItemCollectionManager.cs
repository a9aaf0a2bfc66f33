/*
 * Tracks item counts in two maps. One holds a saved total per item type, loaded from local storage
 * under a per-type key at construction. The other holds what was picked up in the current run.
 * CollectItem only adds to the run map, and SumbitAndSave2Local adds every run count into the
 * totals and writes each back. GetItem and UseItem change a total and save it at once.
 */
using Io;
using System;
using System.Collections.Generic;

public class CollectionItemInfo
{
    public Int ItemCount;

    public CollectionItemInfo(int _count)
    {
        ItemCount = _count;
    }
}

public class ItemCollectionManager
{
    /// <summary>
    /// 存档中的道具总数
    /// </summary>
    public IDictionary<StudyItemType, CollectionItemInfo> PersistantCollectionMap { get; private set; }

    /// <summary>
    /// 本局拾取的道具
    /// </summary>
    public IDictionary<StudyItemType, Int> RunningCollectionMap { get; private set; }

    public ItemCollectionManager()
    {
        PersistantCollectionMap = new Dictionary<StudyItemType, CollectionItemInfo>();
        RunningCollectionMap = new Dictionary<StudyItemType, Int>();
        // Every enum value gets an entry, so later lookups by type find one, and a type with no
        // saved value starts at 0.
        foreach (StudyItemType type in Enum.GetValues(typeof(StudyItemType)))
        {
            if (!PersistantCollectionMap.ContainsKey(type))
                PersistantCollectionMap.Add(type, new CollectionItemInfo(LocalInfoLogic.m_pIns.GetInt(key(type), 0)));
        }
    }

    private static string key(StudyItemType _itemType)
    {
        return "Collection_" + _itemType;
    }

    private void save(StudyItemType _itemType)
    {
        LocalInfoLogic.m_pIns.SetInt(key(_itemType), PersistantCollectionMap[_itemType].ItemCount);
    }

    public void CollectItem(StudyItemType _itemType, int _count)
    {
        if (RunningCollectionMap.ContainsKey(_itemType))
            RunningCollectionMap[_itemType] += _count;
        else
            RunningCollectionMap.Add(_itemType, _count);
    }

    /// <summary>
    /// 一局结束，把本局拾取的道具计入存档
    /// </summary>
    public void SumbitAndSave2Local()
    {
        // The run map is left as it is, so each call adds its counts into the totals again.
        foreach (KeyValuePair<StudyItemType, Int> pair in RunningCollectionMap)
        {
            GetItem(pair.Key, pair.Value);
        }
    }

    public void GetItem(StudyItemType _itemType, int _count)
    {
        PersistantCollectionMap[_itemType].ItemCount += _count;
        save(_itemType);
    }

    public void UseItem(StudyItemType _itemType, int _count)
    {
        // The total is not checked here; IsEnough tells whether it covers the count.
        PersistantCollectionMap[_itemType].ItemCount -= _count;
        save(_itemType);
    }

    public bool IsEnough(StudyItemType _itemType, int _count)
    {
        return PersistantCollectionMap[_itemType].ItemCount >= _count;
    }

    public bool CanUnLockHeroByChips(StudyItemType _chipType, int _needCount)
    {
        return IsEnough(_chipType, _needCount);
    }
}
