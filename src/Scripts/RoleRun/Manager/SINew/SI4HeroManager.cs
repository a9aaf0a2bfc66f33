/*
 * Lazily created singleton that turns a study item's buff list into gameplay effects. The
 * constructor builds a map from BuffType to a handler, and GiveHeroBuff walks the buff list in
 * order, calling the handler for each entry's type with its value. Coin buffs add to the current
 * run's gold; score buffs are raised by the level bonus and the skill bonus before updating the
 * score. Either kind plays a UI animation only when the value is positive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//负责角色以研究道具的参数来提供buff加成
public class SI4HeroManager
{
    #region life cycle
    private SI4HeroManager() { init(); }
    private static readonly object lockHelper = new object();
    static SI4HeroManager _pIns = null;
    public static SI4HeroManager m_pIns
    {
        get
        {
            // Double-checked locking: the lock is taken only while no instance exists, and the
            // inner check stops two threads that both passed the outer one from each constructing
            // an instance.
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                        _pIns = new SI4HeroManager();
                }
            }
            return _pIns;
        }
        private set { return; }
    }
    #endregion

    #region private method
    private void init()
    {
        Dictionary<BuffType, Action<float>> buffDicMap = new Dictionary<BuffType, Action<float>>();
        //1.金币
        buffDicMap.Add(BuffType.COIN_NUM, (float _param) => {
            RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += (int)_param;
            if (_param > 0)
            {
                MainPanelLogic.m_pIns.CoinBuffAnim((int)_param);
            }
        });
        //2.分数
        buffDicMap.Add(BuffType.SCORE_NUM, (float _param) => {
            //关卡模式下，如果有该道具则有额外加成
            if (Singleton<LevelTargetManager>.Instance.IsInLevelModel && LevelStatistic.m_pIns.UseExScore)
            {
                // Level bonus as a percentage: a base of 50 with an ItemValue of 20 becomes 50 +
                // 50 * 20 / 100 = 60.
                _param += _param * Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(LEVEL_IB_ITEM.EX_SCORE).ItemValue / 100f;
            }
            if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.FruitExScore))
            {
                // Applied after the level bonus, so both bonuses stack on the same value.
                _param *= (1 + ((FruitExScore)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.FruitExScore)).SkillEV / 100);
            }
            RoleRunLogic.m_pIns.UpdateScore((int)_param);
            if (_param > 0)
            {
                MainPanelLogic.m_pIns.ScoreBuffAnim((int)_param);
            }
        });

        //最后赋值
        buffAffectMap = buffDicMap;
    }
    #endregion

    #region public
    public void GiveHeroBuff(BuffInfoBase4StudyItem _buffInfo)
    {
        for (int index = 0; index < _buffInfo.BuffLst.Count; ++index)
        {
            buffAffectMap.GetValueByKey(_buffInfo.BuffLst[index].BuffType4Item)(_buffInfo.BuffLst[index].BuffValue);
        }
    }

    #endregion

    #region property and delegate
    IDictionary<BuffType, Action<float>> buffAffectMap;
    #endregion
}
