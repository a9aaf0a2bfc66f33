/*
 * Runs the NPC side of a PK match as a lazily created singleton. It reads model, turn and theme
 * tables from PKNPCConfigInfo, pools and spawns rival NPC objects, tracks each round's NPCs in
 * CurNPCMap and NPCLst, and keeps their scores current. ClientSetCurNPC builds the round's NPCs
 * and wires their statistics events to UpdateScore, which rebuilds a score from length, gold and
 * kills plus a per-NPC delta accumulated in deltaScoreMap. NPCReset starts or leaves a round,
 * Accounts adds end-of-road skill bonuses, and the award methods turn configured reward strings
 * into chip amounts. Init must run before anything that reads PKProgressInfoObj.
 */
using GameLogicNew.RoleLogicNew;
using GameLogicNew.ItemLogic;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PKLogic
{

    #region 属性

    /// <summary>
    /// npc配置表计算相关
    /// </summary>
    private PKNPCConfigInfo _npcConfigInfo = null;
    /// <summary>
    /// npc配置表计算相关
    /// </summary>
    public PKNPCConfigInfo NPCConfigInfo
    {
        // The table is created on first access and reused afterwards, so reads never return null.
        get
        {
            if (_npcConfigInfo == null)
            {
                _npcConfigInfo = new PKNPCConfigInfo();
            }
            return _npcConfigInfo;
        }
        private set { _npcConfigInfo = value; }
    }

    /// <summary>
    /// npc属性影响的计算
    /// </summary>
    private PKSI4NPCManager _SI4NPCManager = null;
    /// <summary>
    /// npc属性影响的计算
    /// </summary>
    public PKSI4NPCManager SI4NPCManager
    {
        // Uses the same lazy creation as NPCConfigInfo, so one buff dispatcher serves the whole
        // singleton lifetime.
        get
        {
            if (_SI4NPCManager == null)
            {
                _SI4NPCManager = new PKSI4NPCManager();
            }
            return _SI4NPCManager;
        }
        private set { _SI4NPCManager = value; }
    }

    /// <summary>
    /// npc而死亡时则为敌人胜利
    /// </summary>
    public bool DeathIsDefeat = true;
    /// <summary>
    /// NPC 缓存表
    /// </summary>
    private IDictionary<PKNPCType, IList<GameObject>> cacheMap = new Dictionary<PKNPCType, IList<GameObject>>();

    /// <summary>
    /// 当前PKNPC类型
    /// </summary>
    public PKNPCType NPCType;

    /// <summary>
    /// 每局NPC类表
    /// </summary>
    public IDictionary<PKNPCType, PKCurNPC> CurNPCMap = new Dictionary<PKNPCType, PKCurNPC>();

    /// <summary>
    /// 每局NPCLst
    /// </summary>
    public IList<PKCurNPC> NPCLst = new List<PKCurNPC>();

    /// <summary>
    /// 跑酷冲刺计时时间
    /// </summary>
    private float dashCountTime = 1f;
    /// <summary>
    /// 跑酷冲刺技能剩余数量计算
    /// </summary>
    private IDictionary<float, int> dashSimulateConfigInfoMap = new Dictionary<float, int>()
    {
        { 31, 0 },
        { 50, 100 }
    };

    /// <summary>
    /// PK进度信息
    /// </summary>
    public PKProgressInfo PKProgressInfoObj;

    /// <summary>
    /// 每个NPC的技能特有值累计
    /// </summary>
    private IDictionary<PKCurNPC, int> deltaScoreMap = new Dictionary<PKCurNPC, int>();
    #endregion

    #region 构造器

    #region 单例

    /// <summary>
    /// Guards the first creation of the singleton, so two threads entering m_pIns at the same
    /// moment build only one instance.
    /// </summary>
    private static readonly object lockHelper = new object();
    /// <summary>
    /// 单例构造器
    /// </summary>
    private PKLogic() { }

    private static PKLogic _pIns = null;
    /// <summary>
    /// 访问唯一实例入口
    /// </summary>
    public static PKLogic m_pIns
    {
        get
        {
            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test stops a thread that waited on the lock from building a second
            // instance.
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                    {
                        _pIns = new PKLogic();
                    }
                }
            }
            return _pIns;
        }
        private set { }
    }

    #endregion

    #endregion

    #region 计分描述

    /// <summary>
    /// Gem amount paid per unit of an already unlocked cloth reward in CorrectAward, so 2 cloth
    /// units become 100 gems.
    /// </summary>
    public static readonly int ClothGemValue = 50;

    /// <summary>
    /// 距离产生的分数
    /// </summary>
    public static readonly int SCORE_AFFECT_DIS = 1;
    /// <summary>
    /// 金币影响的分数
    /// </summary>
    public static readonly int SCORE_AFFECT_COINS = 0;
    /// <summary>
    /// ghost产生的分数
    /// </summary>
    public static readonly int SCORE_AFFECT_GHOST = 50;

    #endregion

    #region 方法


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Only the stored PK progress is loaded here; the NPC config and the history are built
        // lazily on first use.
        initHistory();
    }

    /// <summary>
    /// 获取NPC
    /// </summary>
    /// <param name="_npc">npc类型</param>
    /// <returns></returns>
    public GameObject GetNPCRival(PKNPCType _npc)
    {
        // 缓存中获取
        GameObject obj = null;
        // The first cached object of this type is reused when its list exists and is not empty. It
        // is removed from the list so it cannot be handed out twice.
        if (cacheMap.ContainsKey(_npc) && cacheMap[_npc] != null && cacheMap[_npc].Count > 0)
        {
            obj = cacheMap[_npc][0];
            cacheMap[_npc].RemoveAt(0);
            obj.SetActive(true);
        }
        // 否则创建
        else
        {
            // With nothing pooled, the prefab is loaded from Resources at NPC/ plus the enum name,
            // so each PKNPCType needs a prefab of exactly that name; a new copy is then
            // instantiated.
            UnityEngine.Object npcResObj = Resources.Load("NPC/" + _npc.ToString());
            obj = GameObject.Instantiate(npcResObj as GameObject) as GameObject;
            npcResObj = null;
            Resources.UnloadAsset(npcResObj);
        }

        return obj;
    }

    /// <summary>
    /// 回收npc
    /// </summary>
    /// <param name="_npc">npc类型</param>
    /// <param name="_obj">NPC对象</param>
    public void RecycleNPC(PKNPCType _npc, GameObject _obj)
    {
        // The object is deactivated before pooling so it leaves the visible scene; GetNPCRival
        // reactivates it on reuse.
        _obj.SetActive(false);
        // The object lands in a list for its type in all three cases: an existing list, a key
        // present with a null list, or no key yet.
        if (cacheMap.ContainsKey(_npc))
        {
            if (cacheMap[_npc] != null)
            {
                cacheMap[_npc].Add(_obj);
            }
            else
            {
                IList<GameObject> info = new List<GameObject>();
                info.Add(_obj);
                cacheMap[_npc] = info;
            }
        }
        else
        {
            IList<GameObject> info = new List<GameObject>();
            info.Add(_obj);
            cacheMap.Add(_npc, info);
        }
    }

    /// <summary>
    /// 回收npcInfo
    /// </summary>
    /// <param name="_npcInfo">NPCInfo</param>
    public void RecycleNPC(PKCurNPC _npcInfo)
    {
        // The object is pooled only while the info still references it, and the info's RecycleNPC
        // then clears that reference, so calling this twice for the same info pools the object
        // once.
        if (_npcInfo.NPC4ThisTurn != null)
        {
            RecycleNPC(_npcInfo.NPCType4ThisTurn, _npcInfo.NPC4ThisTurn);
            _npcInfo.RecycleNPC();
        }
    }

    /// <summary>
    /// 初始化一个本关PK的NPC（添加一个新的NPC）
    /// </summary>
    /// <param name="_npcType">NPC类型</param>
    /// <param name="_curLevelNPC">NPC信息</param>
    public void InitLevelNPC(PKNPCType _npcType, PKCurNPC _curLevelNPC)
    {
        // An NPC already registered for this type is pooled and dropped before the new one is
        // added, so the map holds at most one NPC per type.
        if (CurNPCMap.ContainsKey(_npcType))
        {
            RecycleNPC(CurNPCMap[_npcType]);
            CurNPCMap[_npcType] = null;
            CurNPCMap.Remove(_npcType);
        }

        CurNPCMap.Add(_curLevelNPC.NPCType4ThisTurn, _curLevelNPC);
        // The caller supplies an info whose object is already set; it is activated here but
        // neither positioned nor initialised.
        _curLevelNPC.NPC4ThisTurn.SetActive(true);
    }

    /// <summary>
    /// 客户端用于设置本局npc信息
    /// </summary>
    /// <param name="_level">玩家等级</param>
    /// <param name="_npcArr">对手数组</param>
    /// <param name="_pos">水平坐标</param>
    public void ClientSetCurNPC(int _level, PKNPCType[] _npcArr, Vector3[] _pos)
    {
        // Each listed type gets a fresh PKCurNPC. Any old NPC of the same type is first taken out
        // of NPCLst and CurNPCMap and its object pooled, so statistics, collections and event
        // subscriptions start empty.
        for (int i = 0; i < _npcArr.Length; i++)// 召唤和初始化新的NPC & 确定新的NPC属性配置
        {
            var npcType = _npcArr[i];
            if (CurNPCMap.ContainsKey(npcType))
            {
                NPCLst.Remove(CurNPCMap[npcType]);
                RecycleNPC(CurNPCMap[npcType]);
                CurNPCMap[npcType] = null;
                CurNPCMap.Remove(npcType);
            }

            var npcObj = GetNPCRival(npcType);

            PKCurNPC curNPC = new PKCurNPC(npcType, npcObj, _level);

            // Property depends on both level and type, setting on type only; both must be set
            // before PKControl.Init below reads them.
            curNPC.SetPropertyInfo(NPCConfigInfo.GetNPCPro(_level, npcType));
            curNPC.SetSettingInfo(NPCConfigInfo.GetNPCSetting(npcType));


            CurNPCMap.Add(curNPC.NPCType4ThisTurn, curNPC);

            // This is overwritten on every pass, so after the loop NPCType names the last type in
            // _npcArr.
            NPCType = npcType;

            curNPC.NPC4ThisTurn.SetActive(true);
            curNPC.NPC4ThisTurn.transform.position = _pos[i];
            curNPC.NPC4ThisTurn.transform.rotation = Quaternion.identity;
            NPCLst.Add(curNPC);

            // The row follows the sign of the x coordinate: positive x gives RIGHT, negative x
            // gives LEFT, and exactly 0 stays MIDDLE.
            ROW_TYPE curRowType = ROW_TYPE.MIDDLE;
            if(_pos[i].x > 0)
            {
                curRowType = ROW_TYPE.RIGHT;
            }
            else if (_pos[i].x < 0)
            {
                curRowType = ROW_TYPE.LEFT;
            }

            // The prefab is expected to carry a PKControl. It is initialised with the type,
            // setting, property and row, then given the shared dash table and dash timer.
            PKControl tControl = (PKControl)curNPC.NPC4ThisTurn.GetComponent(typeof(PKControl));

            tControl.Init(npcType, curNPC.CurSetting, curNPC.CurProperty, curRowType);
            tControl.InitDashInfo(dashSimulateConfigInfoMap, dashCountTime);

            // Every statistics handler first recomputes this NPC's score. The lambdas capture
            // npcType, so they always update the entry for that type in CurNPCMap. A gold change
            // also feeds the event value to the main panel when the theme ID is 2.
            curNPC.CurStatisticsInfo.OnGoldChangeEvent += (obj) => 
            {
                UpdateScore(npcType);//更新分数

                if (PKRunningLogic.m_pIns.BeInPKModel)
                {
                    if (m_pIns.PKProgressInfoObj.CurThemeID == 2)
                    {
                        MainPanelLogic.m_pIns.UpdateNPCScore(obj);
                    }
                }

            };
            // A length change recomputes the score, lets a HealHP skill heal from the event's
            // value, and feeds the panel when the theme ID is 1.
            curNPC.CurStatisticsInfo.OnLengthChangeEvent += (obj) => { 
                UpdateScore(npcType);
                //如果技能是吸血,则加血
                if(tControl.CurSkill.CurSkillType.Equals(SkillType.HealHP))
                {
                    ((NPCSkillHealHP)tControl.CurSkill).UseHealHPSkill(tControl, obj);
                }

                if (PKRunningLogic.m_pIns.BeInPKModel)
                {
                   if (m_pIns.PKProgressInfoObj.CurThemeID == 1)
                    {
                        MainPanelLogic.m_pIns.UpdateNPCScore(obj);
                    }
                }

            };

            // A kill change feeds the panel when the theme ID is 5; themes 3 and 4 are reported
            // from item collection instead.
            curNPC.CurStatisticsInfo.OnMonsterKillChangeEvent += (obj) => { UpdateScore(npcType);
            if (PKRunningLogic.m_pIns.BeInPKModel && m_pIns.PKProgressInfoObj.CurThemeID == 5)
            { 
                MainPanelLogic.m_pIns.UpdateNPCScore(obj);
            }
            };
        }

        // Types not named in _npcArr are gathered first and removed afterwards, because removing
        // keys from CurNPCMap while enumerating it would throw.
        IList<PKNPCType> recycler = new List<PKNPCType>();
        foreach (var kvp in CurNPCMap)
        {
            if (!_npcArr.Contains(kvp.Key))
            {
                recycler.Add(kvp.Key);
            }
        }
        // Each leftover NPC leaves NPCLst and CurNPCMap and its object returns to the pool, so
        // only the requested rivals remain.
        for (int i = 0; i < recycler.Count; i ++)
        {
            NPCLst.Remove(CurNPCMap[recycler[i]]);
            
            RecycleNPC(CurNPCMap[recycler[i]]);
            CurNPCMap.Remove(recycler[i]);
        }
    }

    /// <summary>
    /// 新一局开始时，重置
    /// </summary>
    /// <param name="_pkState">PK状态，使用本方法进入PK状态；否则离开PK状态</param>
    public void NPCReset(bool _pkState)
    {
        // The PK flag is set before anything else, so handlers fired by the resets below already
        // see the new state.
        PKRunningLogic.m_pIns.BeInPKModel = _pkState;
        if (_pkState)
        {
            // Entering PK resets every current NPC's control, collected items and statistics.
            foreach (var kvp in CurNPCMap)
            {             
                PKControl tControl = (PKControl)kvp.Value.NPC4ThisTurn.GetComponent(typeof(PKControl));
                tControl.Reset();
                kvp.Value.CurCollectionInfo.Reset();
                kvp.Value.CurStatisticsInfo.Reset();
            }

            // Clearing the accumulated skill deltas keeps bonuses from the previous round out of
            // the new scores.
            deltaScoreMap.Clear();
            BossLogicManager.m_pIns.CloseBossModel();
        }
        else
        {
            // Leaving PK only hides the NPC objects; they stay in CurNPCMap and are not pooled.
            foreach (var kvp in CurNPCMap)
            {
                kvp.Value.NPC4ThisTurn.SetActive(false);
            }

            NPCViewLogic.m_pIns.HideHP();
        }
    }

    /// <summary>
    /// 计算本关NPC等级
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <param name="_turn">回合</param>
    /// <param name="_roleLevel">玩家等级</param>
    /// <returns>NPC等级</returns>
    public int ComputeNPCLevel(int _modelID, int _turn, int _roleLevel)
    {
        // The turn's rule string holds offset;min;max. With 2;1;10, role level 15 gives 13, which
        // is clamped to 10, and role level 2 gives 0, which is raised to 1.
        string[] NPCLvRule = NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn].NPCLevelComputeRuleParam.Split(';');
        int computeNPCLv = _roleLevel - int.Parse(NPCLvRule[0]);
        int minNPCLv = int.Parse(NPCLvRule[1]);
        int maxNPCLv = int.Parse(NPCLvRule[2]);


        if (computeNPCLv < minNPCLv)//如果等级小于设定的最小等级，则采用最小等级
        {
            computeNPCLv = minNPCLv;
        }
        else if (computeNPCLv > maxNPCLv)//如果大于设定的最大等级，则采用最大等级
        {
            computeNPCLv = maxNPCLv;
        }
        
        return computeNPCLv;
    }

    /// <summary>
    /// 获取模式信息，查询可用
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <returns>模式信息</returns>
    public PKModel GetModelInfo(int _modelID)
    {
        return NPCConfigInfo.ModelMap[_modelID];
    }

    /// <summary>
    /// 重赛需要的费用
    /// </summary>
    /// <param name="_turn">PK局ID</param>
    /// <param name="_modelID">模式ID</param>
    /// <returns>重赛费用</returns>
    public CurrencyTypeValuePair GetReplayCostFee(int _modelID, int _turn)
    {
        return NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn].ReplayCost;
    }

    /// <summary>
    /// 根据当局，道路多少获取困难程度
    /// </summary>
    /// <param name="_modelID">_modelID</param>
    /// <param name="_turn">局ID</param>
    /// <param name="_roadNum">_road</param>
    /// <returns>_RoadHardLevel</returns>
    public RoadHardLevel GetRoadHardLevel(int _modelID, int _turn, int _roadNum)
    {
        // The rule string holds three ascending road-count thresholds. With 5;10;20, 3 roads give
        // SIMPLE, 7 give NORMAL, 15 give HARD, and 20 or more give VERYHARD.
        string[] levelConfig = NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn].RoadDiffChangeRuleParam.Split(';');

        if (_roadNum < int.Parse(levelConfig[0]))
        {
            return RoadHardLevel.ROAD_SIMPLE;
        }

        else if (_roadNum < int.Parse(levelConfig[1]))
        {
            return RoadHardLevel.ROAD_NORMAL;
        }

        else if (_roadNum < int.Parse(levelConfig[2]))
        {
            return RoadHardLevel.ROAD_HARD;
        }

        else
        {
            return RoadHardLevel.ROAD_VERYHARD;
        }
    }

    /// <summary>
    /// 接收当局，当前触发器数量，取随机下标
    /// </summary>
    /// <param name="_modelID">_modelID</param>
    /// <param name="_themeID">_themeID</param>
    /// <param name="_turn">局ID</param>
    /// <param name="_roadNum">_road</param>
    /// <param name="_shapeType">当前的形状种类</param>
    /// <returns>道路ID</returns>
    public RoadID RndRoadID(int _modelID, int _themeID, int _turn, int _roadNum, RoadShapeType _shapeType)
    {
        // Difficulty is chosen from the model and turn, then the theme picks a random road of that
        // difficulty and shape.
        RoadHardLevel _level = GetRoadHardLevel(_modelID, _turn, _roadNum);

        return NPCConfigInfo.ThemeMap[_themeID].RndRoadID(_level, _shapeType);
    }

    /// <summary>
    /// 获取道路数量变更
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <param name="_turn">回合数</param>
    /// <returns>道路计数</returns>
    public int GetRoadNum2Change(int _modelID, int _turn)
    {
        return NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn].RoadNumberToChange;
    }

    /// <summary>
    /// 获取PK总长度
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <param name="_turn">回合数</param>
    /// <returns>长度</returns>
    public int GetRoadDistance (int _modelID, int _turn)
    {
        // Only the model is checked here; for an unknown model a fixed distance of 2250 is
        // returned.
        if (NPCConfigInfo.ModelMap.ContainsKey(_modelID))
        {
            return NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn].Distance;
        }

        return 2250;
    }

    /// <summary>
    /// 获取该回合主题信息
    /// </summary>
    /// <param name="_themeID">主题ID</param>
    /// <returns>主题信息</returns>
    public PKTheme GetThemeInfo(int _themeID)
    {
        return NPCConfigInfo.ThemeMap[_themeID];
    }

    /// <summary>
    /// 获取胜负奖励
    /// </summary>
    /// <param name="_turn">回合数</param>
    /// <param name="_success">是否胜利</param>
    /// <returns>奖励</returns>
    public string[] GetAward(int _turn, bool _success)
    {
        // This overload takes the current model from PKProgressInfoObj, which exists only after
        // Init.
        return GetAward(PKProgressInfoObj.CurModelID, _turn, _success);
    }

    /// <summary>
    /// 获取胜负奖励
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <param name="_turn">回合数</param>
    /// <param name="_success">是否胜利</param>
    /// <returns>奖励</returns>
    public string[] GetAward(int _modelID, int _turn, bool _success)
    {
        TurnInfo info = NPCConfigInfo.ModelMap[_modelID].TurnInfoMap[_turn];
        string[] awards;

        // Activity and normal races read different award strings from the same turn; each string
        // is a semicolon-separated list of type:amount entries.
        if (!Singleton<PKActivityManager>.Instance.IsActive())//如果是非活动赛，正常获取奖励
        {
            awards = _success ? info.SuccessAward.Split(';') : info.FailAward.Split(';');
        }
        else
        {
            awards = _success ? info.SuccessAwardWhenActivity.Split(';') : info.FailAwardWhenActivity.Split(';');
        }
        

        // The split list is converted so that rewards the player cannot use directly become
        // currency.
        return CorrectAward(awards);
    }

    /// <summary>
    /// 处理奖励表
    /// </summary>
    /// <param name="_strArr">奖励表</param>
    /// <returns>处理后的</returns>
    public string[] CorrectAward(string[] _strArr)
    {
        // Amounts are merged per resulting chip type, so two entries that both end up as Gem are
        // summed into one.
        IDictionary<ChipType, int> correctAwardMap = new Dictionary<ChipType, int>();
        for (int i = 0; i < _strArr.Length; i++)
        {
            // Empty entries, such as the one a trailing semicolon produces, are skipped.
            if (_strArr[i].Equals(string.Empty)) continue;

            // Each entry is type:amount; the type name is converted to ChipType and the amount is
            // parsed as an int.
            string[] tempStrArr = _strArr[i].Split(':');
            ChipType tChipType = tempStrArr[0].Convert2EnumType<ChipType>();
            int tValue = int.Parse(tempStrArr[1]);


            if (tChipType.IsRoleChip())//如果是角色碎片
            {
                int roleType = HeroType.GetRoleTypeByChipType(tChipType);

                // When the hero's state is UNLOCK, the role chip is converted to currency instead
                // of being kept.
                if(GameRunningData.m_pIns.LoadedHeroInfoMap[roleType].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)//没有英雄
                {
                    // Without existing chips, the conversion pays one gem per chip.
                    if (!(RolePropertyManager.m_pIns.ContainsChip(roleType)))//无碎片
                    {
                        tChipType = ChipType.Gem;
                        if (!correctAwardMap.ContainsKey(tChipType))
                        {
                            correctAwardMap.Add(tChipType, tValue * 1);
                        }
                        else
                        {
                            correctAwardMap[tChipType] += tValue * 1;
                        }
                    }
                    else//有碎片
                    {
                        // With existing chips, each chip is converted at the role's chip purchase
                        // price. For a price of 20 gems, 3 chips add 60 to Gem; non-gem currencies
                        // go to Coin.
                        NewRoleConfig _data = RolePropertyManager.m_pIns.GetRoleConfig(roleType);
                        CurrencyTypeValuePair[] needCurrencyArr = GameRunningData.m_pIns.GetNeedCurrencyArr(_data.ChipPurchaseType, _data.ChipPurchasePrice);
                        for (int j = 0; j < needCurrencyArr.Length; j++)
                        {
                            if (needCurrencyArr[j].CurrencyType == CURRENCY_TYPE.GEM)
                            {
                                tChipType = ChipType.Gem;
                            }
                            else
                            {
                                tChipType = ChipType.Coin;
                            }

                            if (!correctAwardMap.ContainsKey(tChipType))
                            {
                                correctAwardMap.Add(tChipType, tValue * (int)needCurrencyArr[j].CurrencyValue);
                            }
                            else
                            {
                                correctAwardMap[tChipType] += tValue * (int)needCurrencyArr[j].CurrencyValue;
                            }
                        }
                    }
                }
                else//有英雄
                {
                    // Any other hero state keeps the role chip unchanged, summed per type.
                    if (!correctAwardMap.ContainsKey(tChipType))
                    {
                        correctAwardMap.Add(tChipType, tValue);
                    }
                    else
                    {
                        correctAwardMap[tChipType] += tValue;
                    }
                }
            }
            else if (tChipType.IsCloth())//换装
            {
                // An already unlocked suit is paid out as ClothGemValue gems per unit instead of
                // as the cloth itself.
                if(Singleton<SuitManager>.Instance.SuitIsUnlock(tChipType))//如果已经解锁
                {
                    tChipType = ChipType.Gem;//更换为钻石
                    if (!correctAwardMap.ContainsKey(tChipType))
                    {
                        correctAwardMap.Add(tChipType, tValue * ClothGemValue);
                    }
                    else
                    {
                        correctAwardMap[tChipType] += tValue * ClothGemValue;
                    }
                }
                else//否则进行装扮奖励
                {
                    correctAwardMap.Add(tChipType, tValue);
                }
            }
            else
            {
                // All other chip types pass through unchanged and are summed.
                if (!correctAwardMap.ContainsKey(tChipType))
                {
                    correctAwardMap.Add(tChipType, tValue);
                }
                else
                {
                    correctAwardMap[tChipType] += tValue;
                }
            }
            
        }

        // One extra slot holds a trailing empty string, matching the split format whose empty
        // entries this method and AcceptAwards skip. Gem 60 and Coin 100 become Gem:60, Coin:100
        // and an empty string, in the map's enumeration order.
        string[] awards = new string[correctAwardMap.Count + 1];
        int count = 0;
        foreach (var kvp in correctAwardMap)
        {
            awards[count++] = kvp.Key.ToString() + ":" + kvp.Value;
        }
        awards[count++] = string.Empty;

        return awards;
    }

    /// <summary>
    /// 校正奖励表
    /// </summary>
    /// <param name="_awardMap">奖励表</param>
    /// <returns>校正后的</returns>
    public IDictionary<ChipType, int> CorrectAward(IDictionary<ChipType, int> _awardMap)
    {
        // Applies the same conversion rules as the string overload to an already parsed map. The
        // input map is not modified; a new map is returned.
        IDictionary<ChipType, int> CorrectAwardMap = new Dictionary<ChipType, int>();
        
        foreach (var kvp in _awardMap)
        {
            var tKey = kvp.Key;

            if (tKey.IsRoleChip())//如果是角色碎片
            {
                int roleType = HeroType.GetRoleTypeByChipType(tKey);

                if (GameRunningData.m_pIns.LoadedHeroInfoMap[roleType].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)//没有英雄
                {
                    if (!(RolePropertyManager.m_pIns.ContainsChip(roleType)))//无碎片
                    {
                        tKey = ChipType.Gem ;
                        if (!CorrectAwardMap.ContainsKey(tKey))
                        {
                            CorrectAwardMap.Add(tKey, kvp.Value * 1);
                        }
                        else
                        {
                            CorrectAwardMap[tKey] += kvp.Value * 1;
                        }
                    }
                    else//有碎片
                    {
                        // Each currency in the role's chip price adds value times price, to Gem
                        // for gem prices and to Coin otherwise.
                        NewRoleConfig _data = RolePropertyManager.m_pIns.GetRoleConfig(roleType);
                        CurrencyTypeValuePair[] needCurrencyArr = GameRunningData.m_pIns.GetNeedCurrencyArr(_data.ChipPurchaseType, _data.ChipPurchasePrice);
                        for (int j = 0; j < needCurrencyArr.Length; j ++ )
                        {
                            if (needCurrencyArr[j].CurrencyType == CURRENCY_TYPE.GEM)
                            {
                                tKey = ChipType.Gem;
                            }
                            else
                            {
                                tKey = ChipType.Coin;
                            }

                            if (!CorrectAwardMap.ContainsKey(tKey))
                            {
                                CorrectAwardMap.Add(tKey, kvp.Value * (int)needCurrencyArr[j].CurrencyValue);
                            }
                            else
                            {
                                CorrectAwardMap[tKey] += kvp.Value * (int)needCurrencyArr[j].CurrencyValue;
                            }
                        }
                    }
                }
                else//有英雄
                {
                    if (!CorrectAwardMap.ContainsKey(tKey))
                    {
                        CorrectAwardMap.Add(tKey, kvp.Value);
                    }
                    else
                    {
                        CorrectAwardMap[tKey] += kvp.Value;
                    }
                }
            }
            else if (tKey.IsCloth())//换装
            {
                // Unlocked suits become ClothGemValue gems per unit, as in the string overload.
                if (Singleton<SuitManager>.Instance.SuitIsUnlock(tKey))//如果已经解锁
                {
                    tKey = ChipType.Gem;//更换为钻石
                    if (!CorrectAwardMap.ContainsKey(tKey))
                    {
                        CorrectAwardMap.Add(tKey, kvp.Value * ClothGemValue);
                    }
                    else
                    {
                        CorrectAwardMap[tKey] += kvp.Value * ClothGemValue;
                    }
                }
                else//否则进行装扮奖励
                {
                    CorrectAwardMap.Add(tKey, kvp.Value);
                }
            }
            else
            {
                if (!CorrectAwardMap.ContainsKey(tKey))
                {
                    CorrectAwardMap.Add(tKey, kvp.Value);
                }
                else
                {
                    CorrectAwardMap[tKey] += kvp.Value;
                }
            }
        }
        
        return CorrectAwardMap;
    }

    /// <summary>
    /// 接受奖励
    /// </summary>
    /// <param name="_awardsArr">奖励</param>
    public void AcceptAwards(string[] _awardsArr)
    {
        // Entries use the type:amount format produced by CorrectAward. The trailing empty entry is
        // skipped, and every other entry goes to GameRunningData as a ChipInfo built from its two
        // strings.
        for (int i = 0; i < _awardsArr.Length; i++)
        {
            if (_awardsArr[i].Equals(string.Empty)) continue;

            string[] temp = _awardsArr[i].Split(':');
            GameRunningData.m_pIns.AcceptReward(new ChipInfo(temp[0], temp[1]));
        }
    }

    /// <summary>
    /// 本赛模式配置表获取ID，用于主题
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <returns>主题ID</returns>
    public int RndThemeID(int _modelID)
    {
        // The model's configuration picks the theme; this method only looks the model up.
        return NPCConfigInfo.ModelMap[_modelID].RndThemeID();
    }

    /// <summary>
    /// 本赛模式配置获取对手ID
    /// </summary>
    /// <param name="_modelID">模式ID</param>
    /// <returns>角色类型</returns>
    public PKNPCType RndNPCType(int _modelID)
    {
        // Reading PKHistoryInfo here creates and initialises the history on first use; its
        // UsedNPCLst is passed to the model's random choice.
        return NPCConfigInfo.ModelMap[_modelID].RndNPCType(PKHistoryInfo.UsedNPCLst);
    }

    #endregion

    #region 记录

    /// <summary>
    /// PK赛状态记录
    /// </summary>
    private PKHistory pkHistoryInfo;
    /// <summary>
    /// PK历史信息
    /// </summary>
    public PKHistory PKHistoryInfo  
    {
        get 
        {
            if(pkHistoryInfo == null)
            {
                pkHistoryInfo = new PKHistory();
                // The new history is stored in the field before Init runs, so reading the property
                // here returns that instance instead of creating another.
                PKHistoryInfo.Init();
            }

            return pkHistoryInfo; 
        }
        private set { pkHistoryInfo = value; }
    }

    /// <summary>
    /// 初始化纪录
    /// </summary>
    private void initHistory()
    {
        // Progress starts with -1 for its three values before LoadLocalArchive is called on it, so
        // the runtime logic receives the object only after loading.
        PKProgressInfoObj = new PKProgressInfo(-1, -1, -1);
        PKProgressInfoObj.LoadLocalArchive();//加载上次PK进度

        PKRunningLogic.m_pIns.Init(PKProgressInfoObj);//设置PK运行时
    }

    /// <summary>
    /// 击杀倍数计算
    /// </summary>
    /// <param name="_npcType">npc类型</param>
    /// <param name="_needArr">参数组</param>
    /// <param name="_multiArr">需要数组</param>
    public void MultiCompute(PKNPCType _npcType, int[] _needArr, float[] _multiArr)
    {
        // The kill count is raised first, and the new count is then walked through the thresholds
        // in _needArr to find the current multiplier step.
        CurNPCMap[_npcType].CurStatisticsInfo.MonsterKill++;
        int _killCount = CurNPCMap[_npcType].CurStatisticsInfo.MonsterKill;
        // index stays at 1 when the kill count never drops below zero across all the thresholds.
        int index = 1;
        for (int i = 0; i < _needArr.Length; i++)
        {
            // With needs of 5 and 10, 3 kills go negative at i=0 and give index 1, while 7 kills
            // leave 2 and then -8, giving index 2.
            _killCount -= _needArr[i];
            if (_killCount < 0)
            {
                index = i + 1;
                break;
            }
        }
        // The score is rescaled by _multiArr[index] / _multiArr[index - 1], and only the
        // difference goes to UpdateScore, so it joins the accumulated delta. A score of 200 with
        // multipliers 1 and 1.5 adds 100.
        UpdateScore(_npcType, (int)(CurNPCMap[_npcType].CurStatisticsInfo.Score * _multiArr[index] / _multiArr[index - 1])
            - CurNPCMap[_npcType].CurStatisticsInfo.Score);
    }

    /// <summary>
    /// 结算（道路自然结束才会调用）
    /// </summary>
    public void Accounts(PKNPCType _npcType)
    {
        //检查每个npc是否有技能效果

        foreach (var kvp in CurNPCMap)
        {
            // Each NPC's end bonus depends on its current skill: ScoreBuff derives extra score
            // from the current score, CoinBuff derives extra gold from the current gold, and other
            // skills add nothing.
            int tempScore = 0;
            int tempGold = 0;
            
            PKControl tControl = (PKControl)kvp.Value.NPC4ThisTurn.GetComponent(typeof(PKControl));
            
            if (tControl.CurSkill.CurSkillType == SkillType.ScoreBuff)
            {
                tempScore += ((NPCSkillScoreBuff)tControl.CurSkill).UseScoreBuffSkill(kvp.Value.CurStatisticsInfo.Score);
            }
            else if (tControl.CurSkill.CurSkillType == SkillType.CoinBuff)
            {
                tempGold += ((NPCSkillCoinBuff)tControl.CurSkill).UseCoinBuffSkill(kvp.Value.CurStatisticsInfo.Gold);
            }

            // The score bonus goes through UpdateScore so it joins the accumulated delta; the gold
            // bonus is added after that call.
            UpdateScore(kvp.Key, tempScore);
            kvp.Value.CurStatisticsInfo.Gold += tempGold;
        }
    }

    /// <summary>
    /// 分数计算量
    /// </summary>
    /// <param name="_length">距离</param>
    /// <param name="_coins">金币数</param>
    /// <param name="monsterKill">ghost数目</param>
    /// <returns>分数</returns>
    private int computeScore(int _length, int _coins, int monsterKill)
    {
        // With the current weights, each unit of length counts 1, gold counts 0 and each kill
        // counts 50, so length 300, gold 40 and 2 kills give 400.
        return _length * SCORE_AFFECT_DIS + _coins * SCORE_AFFECT_COINS + monsterKill * SCORE_AFFECT_GHOST;
    }

    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="_npcType">npc类型</param>
    /// <param name="_deltaScore">技能特有值</param>
    public void UpdateScore(PKNPCType _npcType, int _deltaScore = 0)
    {
        int npcDeltaScore;
        // deltaScoreMap is keyed by the PKCurNPC instance, so a replaced NPC of the same type
        // starts again from zero. TryGetValue leaves 0 when no delta exists yet.
        deltaScoreMap.TryGetValue(CurNPCMap[_npcType], out npcDeltaScore);
        npcDeltaScore += _deltaScore;
        deltaScoreMap[CurNPCMap[_npcType]] = npcDeltaScore;
        // The score is rebuilt from the base statistics plus the whole accumulated delta rather
        // than incremented, so a call with 0 just refreshes it. A base of 400 with deltas of 30
        // and 20 gives 450.
        CurNPCMap[_npcType].CurStatisticsInfo.Score = computeScore((int)CurNPCMap[_npcType].CurStatisticsInfo.Length,
                                                                CurNPCMap[_npcType].CurStatisticsInfo.Gold, 
                                                                CurNPCMap[_npcType].CurStatisticsInfo.MonsterKill) + npcDeltaScore;
    }

    /// <summary>
    /// 设置本次PK的回合与对手
    /// </summary>
    /// <param name="_turnId">回合ID</param>
    /// <param name="_hero">英雄ID</param>
    /// <param name="_modeId">模式ID</param>
    /// <param name="_level">玩家等级</param>
    public void PKGameSet(ref int _turnId, int _hero, int _modeId, int _level)
    {
        PKNPCType toSetNPCType = PKNPCType.Role1;
        // HistoryMap is keyed by turn ID and turns count down, so its smallest key is the furthest
        // turn reached.
        if (PKHistoryInfo.HistoryMap.Count > 0)//目前PK局数量大于0
        {
            int tMinKey = PKHistoryInfo.HistoryMap.GetMinKey();
            // A won turn moves on to the next lower turn against a random opponent. Winning turn 1
            // instead opens the champion panel and returns without starting a PK, leaving _turnId
            // unchanged.
            if (PKHistoryInfo.HistoryMap[tMinKey].Success == true)
            {
                if (tMinKey == 1)//是冠军赛了
                {
                    UILogic.m_pIns.RegistPanel(PANEL_NAME.PKCHAMPIONPANEL, "PKChampionPanel");
                    PKChampingPanel.m_pIns.InitShow();
                    UILogic.m_pIns.BringIn(PANEL_NAME.PKCHAMPIONPANEL);
                    return;
                }
                _turnId = tMinKey - 1;
                toSetNPCType = m_pIns.RndNPCType(_modeId);
            }
            else
            {
                // A lost turn is replayed against the NPC type recorded for it.
                _turnId = tMinKey;
                toSetNPCType = PKHistoryInfo.HistoryMap[tMinKey].NPCType;
            }
        }
        else//目前PK局数量等于0，要从它的总局数中选择最大的
        {
            // With no history the run starts at the total turn count, so a total of 8 turns starts
            // at turn 8 and ends at turn 1.
            _turnId = NPCConfigInfo.GetTurnCount();//从总局数开始
            toSetNPCType = m_pIns.RndNPCType(_modeId);
        }

        //确定当前其实的局数
        PKLogic.m_pIns.PKProgressInfoObj.CurTurnID = _turnId;
        // The NPC level follows the chosen turn's rule, so it can only be computed once _turnId is
        // final.
        int toSetLvNum = m_pIns.ComputeNPCLevel(_modeId, _turnId, _level);
        //以上数据需要确定之后，再设置PK历史，保证了历史的记录token与PK界面显示的token一致！
        PKHistoryInfo.StartPK(_turnId, _hero, toSetNPCType, toSetLvNum);
    }

    #endregion
}
