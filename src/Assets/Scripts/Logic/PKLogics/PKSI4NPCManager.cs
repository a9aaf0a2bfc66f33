/*
 * Applies the buffs of a study item to an NPC by sending each buff entry to a handler chosen by
 * its BuffType. The constructor builds the handler table, and GiveNPCBuff then walks the buff list
 * in order, calling the matching handler with the buff's value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计算与作用
/// </summary>
public class PKSI4NPCManager
{
    #region 方法

    /// <summary>
    /// buff 调用
    /// </summary>
    /// <param name="_npc">NPC 对象</param>
    /// <param name="_buffInfo">Buff 参数</param>
    public void GiveNPCBuff(PKCurNPC _npc, BuffInfoBase4StudyItem _buffInfo)
    {
        for (int i = 0; i < _buffInfo.BuffLst.Count; i++ )
        {
            Action<PKCurNPC, float> buffHandle = buffAffectMap.GetValueByKey(_buffInfo.BuffLst[i].BuffType4Item);
            buffHandle(_npc, _buffInfo.BuffLst[i].BuffValue);
        }
    }

    #endregion

    #region 辅助

    /// <summary>
    /// buff 对应表
    /// </summary>
    private IDictionary<BuffType, Action<PKCurNPC, float>> buffAffectMap;

    /// <summary>
    /// 构造器
    /// </summary>
    public PKSI4NPCManager()
    {
        // Both handlers truncate the float value to int, so 12.7 adds 12. Coin buffs raise Gold
        // directly, while score buffs go through PKLogic.UpdateScore as an accumulated delta.
        buffAffectMap = new Dictionary<BuffType, Action<PKCurNPC, float>>()
        {
            { BuffType.COIN_NUM, (_npc, _param) => { _npc.CurStatisticsInfo.Gold += (int)_param; } },
            { BuffType.SCORE_NUM, (_npc, _param) => { PKLogic.m_pIns.UpdateScore(_npc.NPCType4ThisTurn, (int)_param); } },
        };
    }

    #endregion

}
