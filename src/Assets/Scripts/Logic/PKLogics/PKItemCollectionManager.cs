/*
 * Keeps a running count of picked-up study items per item type for one NPC, and pushes an updated
 * NPC score to the main panel while a PK match runs. CollectItem both accumulates counts and,
 * depending on the current theme ID, reports a count derived from a collection map; Reset empties
 * the map between rounds.
 */
using Io;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PK道具收集管家
/// </summary>
[System.Serializable]
public class PKItemCollectionManager
{
    #region 属性

    /// <summary>
    /// 收集表
    /// </summary>
    public IDictionary<StudyItemType, Int> CollectionMap { get; private set; }

    #endregion

    #region 构造器

    /// <summary>
    /// 构造器
    /// </summary>
    public PKItemCollectionManager()
    {
        CollectionMap = new Dictionary<StudyItemType, Int>();
    }

    #endregion

    #region 方法

    /// <summary>
    /// 收集道具
    /// </summary>
    /// <param name="_itemType">拾取到的道具类型</param>
    /// <param name="_count">拾取数量</param>
    public void CollectItem(StudyItemType _itemType, int _count)
    {
        // The first pickup of a type adds the entry and later pickups add onto it, so 2 and then 3
        // of one type leave 5.
        if (CollectionMap.ContainsKey(_itemType))
        {
            CollectionMap[_itemType] += _count;
        }
        else
        {
            CollectionMap.Add(_itemType, _count);
        }

        // The shown score is read from the map of the NPC registered under PKLogic.NPCType, not
        // necessarily from this instance. Theme 3 reports GetCollectedFruitNum, theme 4 reports
        // GetCollectedNumerNum, and other themes update nothing.
        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            if (PKLogic.m_pIns.PKProgressInfoObj.CurThemeID == 3)
            {
                MainPanelLogic.m_pIns.UpdateNPCScore(StudyItemTool.GetCollectedFruitNum(PKLogic.m_pIns.CurNPCMap[PKLogic.m_pIns.NPCType].CurCollectionInfo.CollectionMap));
            }
            else
            {
                if (PKLogic.m_pIns.PKProgressInfoObj.CurThemeID == 4)
                {
                    MainPanelLogic.m_pIns.UpdateNPCScore(StudyItemTool.GetCollectedNumerNum(PKLogic.m_pIns.CurNPCMap[PKLogic.m_pIns.NPCType].CurCollectionInfo.CollectionMap));
                }
            }
        }
    }

    /// <summary>
    /// 获取模块信息，辅助日志
    /// </summary>
    /// <returns>获取模块信息</returns>
    public override string ToString()
    {
        string str = string.Empty;
        foreach (var kvp in CollectionMap)
        {
            // Each pair is written as key = value followed by two tabs; an empty map yields an
            // empty string.
            str += kvp.Key.ToString() + " = " + kvp.Value + "\t\t";
        }
        return str;
    }

    /// <summary>
    /// 重置收集道具信息
    /// </summary>
    public void Reset()
    {
        CollectionMap.Clear();
    }

    #endregion

}
