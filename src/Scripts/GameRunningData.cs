/*
 * Holds the player's runtime state on one Unity object: currencies, statistics, settings, the
 * loaded hero table and the current hero, reachable through the static m_pIns. Awake fills the
 * hero table from the HeroType constants. InitArchiveLogic must run next: it reads saved values
 * through LocalInfoLogic, binds the shared currency dictionary to UI panels and creates
 * CollectionManager. Spending operations test a cost array with IsCurrencyEnough before
 * UseCurrency deducts it from that dictionary. Rewards are routed by ChipType to the owning
 * manager. Hero states move between LOCK, ACTIVE and EQUIP, and ActiveHero moves EQUIP from one
 * hero to another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;

public class GameRunningData : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several instances exist, the one whose Awake ran last is the one
    /// every caller reaches.
    /// </summary>
    public static GameRunningData m_pIns = null;
    public enum PK_BATTLE_TYPE { PK_DISTANCE = 1 }

    public event Action<int> OnChangeCurHeroEvent;

    public PlayerInfo PlayerInfoObj;

    public bool curBuyRoel;
    public bool m_bIsActivityAwared = false;
    public bool m_bIsUnityVer = false;
    public bool m_bIsKugouChannel = false;
    public bool m_bIsBaiduChannel = false;
    public bool m_bIsAloneEgame = false;
    public bool m_bIsUc = false;
    public bool m_bIsGamebaseVer = false;
    public bool SuperReviveFlag = false;
    public float BounceTiming = 0.0f;

    /// <summary>
    /// Set back to ROW_TYPE.OLD by ResetBounceTrick.
    /// </summary>
    public ROW_TYPE BounceRowType = ROW_TYPE.OLD;

    /// <summary>
    /// Static, so the series is shared by every instance and can be read through CurLevelSeries
    /// without m_pIns.
    /// </summary>
    private static int curLevelSeries;
    private LevelConfig levelConfig;
    public bool m_BIsAnswerRound = false;
    /// <summary>
    /// Starts at 0. The CurHeroType setter compares against this field, so the first assignment of
    /// any other type takes the change path.
    /// </summary>
    int curHeroType;

    /// <summary>
    /// Keyed by the int value of each public HeroType field and filled in Awake. The Dictionary
    /// indexer throws KeyNotFoundException for a hero type that is not a key.
    /// </summary>
    public IDictionary<int, GameLogicNew.RoleLogicNew.HeroInfoBase> LoadedHeroInfoMap = new Dictionary<int, GameLogicNew.RoleLogicNew.HeroInfoBase>();
    public bool justNeedBuyOnceMaxLevel = false;
    /// <summary>
    /// Read by loadGameConfigInfo: when true, the tutorial is switched off whatever TutorialState
    /// was saved.
    /// </summary>
    public bool DisableTutorial = false;

    /// <summary>
    /// Inspector flag: when true, Awake spawns the Fps prefab.
    /// </summary>
    [SerializeField]
    private bool showFPS;

    #region SoundState
    /// <summary>
    /// Written only in loadGameConfigInfo, where these two flags seed the SimpleGameConfigBase
    /// constructor.
    /// </summary>
    private bool enableMusic = true;
    private bool enableSound = true;
    #endregion

    /// <summary>
    /// The instance is set before the hero table is built. loadLoadedHeroInfoMap dereferences
    /// RolePropertyManager.m_pIns, so that manager must already be assigned when this Awake runs.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        loadLoadedHeroInfoMap();
        if (showFPS)
        {
            GameObject fpsObj = Instantiate(Resources.Load<GameObject>("Prefabs/Fps")) as GameObject;

            // Hidden from the hierarchy view. Clearing the parent keeps it a root object.
            fpsObj.hideFlags = HideFlags.HideInHierarchy;
            fpsObj.transform.parent = null;
        }
    }

    #region Attribute
    public IDictionary<PROP_TYPE, PropBase> PropMap { get; private set; }

    /// <summary>
    /// 当前玩家拥有的货币信息集合
    /// </summary>
    public IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> CurrencyInfoMap { get; private set; }

    /// <summary>
    /// 玩家统计信息
    /// </summary>
    public TotalStatistics TotalStatisticsInfo { get; private set; }

    /// <summary>
    /// 单次统计信息
    /// </summary>
    public SingleStatistics SingleStatisticsInfo { get; private set; }

    /// <summary>
    /// 游戏中的设置信息
    /// </summary>
    public SimpleGameConfigBase GameConfigInfo { get; private set; }


    /// <summary>
    /// Forwards only while MusicState is on, so slider moves made with music off leave the volume
    /// at the 0 set in loadGameConfigInfo. GameConfigInfo is null until InitArchiveLogic has run.
    /// </summary>
    public void UpdateMusicVolume(float _volume)
    {
        if (GameConfigInfo.MusicState)
        {
            AudioManager.m_pIns.UpdateMusicVolume(_volume);
        }
    }

    /// <summary>
    /// 当前集合牌的信息
    /// </summary>
    public ItemCollectionManager CollectionManager { get; private set; }

    /// <summary>
    /// 重置滑道变形状态
    /// </summary>
    public void ResetBounceTrick()
    {
        // Restores the default row type and gives back horizontal movement to the role.
        BounceRowType = ROW_TYPE.OLD;
        RoleControl.m_pIns.CanHorizontalMove = true;
    }

    /// <summary>
    /// 标记当前开始游戏的关卡系列
    /// 因第一关，只有一个系列，故默认为0
    /// </summary>
    public static int CurLevelSeries
    {
        get { return curLevelSeries; }
        set
        {
            curLevelSeries = value;
        }
    }

    /// <summary>
    /// 当前关卡设置
    /// </summary>
    public LevelConfig LevelConfig
    {
        get
        {
            return levelConfig;
        }
    }


    /// <summary>
    /// An unknown id is logged and leaves levelConfig null, so readers of LevelConfig must handle
    /// null.
    /// </summary>
    public void InitLevelInfo(int _levelId)
    {
        levelConfig = BoxContentManager.Instance.GetLevelInfo(_levelId);
        if(levelConfig == null)
        {
            Debug.LogError("levelConfig == null   " + _levelId);
            return;
        }
    }


    public void InitArchiveLogic()
    {
        // loadArchive assigns CurHeroType, whose setter calls RoleRunLogic.m_pIns, so RoleRunLogic
        // must already exist when this runs. Its GameStart calls come only after the saved data is
        // in place.
        loadArchive();//GameRunningDataIns是首先加载的类，所以在下面的函数中调用它们是没有问题的
        RoleRunLogic.m_pIns.GameStart(false);
        RoleRunLogic.m_pIns.GameRealStart(false);

        // The only place CollectionManager is created. CanUnlockHero, ComputeUnlockNeed and the
        // chip rewards dereference it, so they need InitArchiveLogic to have run first.
        CollectionManager = new ItemCollectionManager();
    }

    /// <summary>
    /// 标记是否能解锁英雄
    /// </summary>
    /// <param name="_heroType"></param>
    /// <returns></returns>
    public int CanUnlockHero(int _heroType)
    {
        // Returns 1 when enough chips are collected, 0 when currency can pay instead, and -1
        // otherwise. IronFaceMan always gets 0. Example: chips short but gold enough gives 0.
        if (_heroType != GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
        {
            if (CollectionManager.IsEnough(RolePropertyManager.m_pIns.GetRoleConfig(_heroType).RoleChip, RolePropertyManager.m_pIns.GetRoleConfig(_heroType).UnlockNum))
            {
                return 1;
            }
            return IsEnough4Unlock(_heroType) ? 0 : -1;
        }
        return 0;
    }

    public bool IsEnough4Unlock(int _heroType)
    {
        // Cost comes from the hero's UnlockCondition and UnlockNum. A failure is logged and
        // reported as false, and nothing is deducted.
        CurrencyTypeValuePair[] costArr = GetNeedCurrencyArr(LoadedHeroInfoMap[_heroType].NewRolePropertyConfigInfoObj.UnlockCondition, LoadedHeroInfoMap[_heroType].NewRolePropertyConfigInfoObj.UnlockNum);
        if (!CurrencyInfoMap.IsCurrencyEnough(costArr))
        {
            MyDebug.LogError("Currency Not Enoug To Unlockh!!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only ChipType.Gem maps to a GEM cost; every other chip type is priced in GOLD. Example:
    /// (Gem, 50) builds "GEM:50;", which the extension converts into the pair array.
    /// </summary>
    public CurrencyTypeValuePair[] GetNeedCurrencyArr(ChipType _currencyType, int _num)
    {
        string currencyInfo = string.Empty;
        if (_currencyType.Equals(ChipType.Gem))
        {
            currencyInfo = "GEM:" + _num + ";";
        }
        else
        {
            currencyInfo = "GOLD:" + _num + ";";
        }
        return currencyInfo.Conver2CurrencyTypeValuePairArr();
    }

    public int GetItemLevel(int _itemType)
    {
        // The stored level is cast to int for callers.
        return (int)ItemClassManager.m_pIns.ItemRunningObj.ItemTypeLevelMap[_itemType];
    }

    /// <summary>
    /// Assigned only by the CurHeroType setter.
    /// </summary>
    public GameLogicNew.RoleLogicNew.HeroInfoBase CurHeroInfo { get; private set; }

    /// <summary>
    /// 当前使用的英雄类型
    /// </summary>
    public int CurHeroType
    {
        get
        {
            return curHeroType;
        }
        set
        {
            //因点击其他英雄，才触发更换英雄逻辑
            if (curHeroType != value)
            {
                curHeroType = value;
                // Any value above Panada or below BHSon is replaced by BHSon. The clamped value,
                // not the requested one, is saved, looked up and sent to RoleRunLogic.
                if (curHeroType > GameLogicNew.RoleLogicNew.HeroType.Panada || curHeroType < GameLogicNew.RoleLogicNew.HeroType.BHSon)//防错
                {
                    curHeroType = GameLogicNew.RoleLogicNew.HeroType.BHSon;
                }
                LocalInfoLogic.m_pIns.SetInt("CurActiveHeroType", curHeroType);
                CurHeroInfo = LoadedHeroInfoMap[curHeroType];
                RoleRunLogic.m_pIns.NotifeHeroChange(curHeroType);
            }
            // Runs even when the value is unchanged, so assigning the current type still fills
            // CurHeroInfo if it is still null.
            if (CurHeroInfo == null)
            {
                //当退出玩家的时候，回到行军的地方，有些管理对角色的操作，却获取不到当前英雄的职业信息，而初始化成为null，
                CurHeroInfo = LoadedHeroInfoMap[curHeroType];
            }
        }
    }
    #endregion

    #region Operation

    /// <summary>
    /// 升级选中零件的操作
    /// </summary>
    /// <param name="_curItemType">当前</param>
    public void UpgradeHeroItem(int _curItemType)
    {
        // Both checks come before any deduction, so a failed affordability or max-level check
        // leaves currency untouched.
        CurrencyTypeValuePair[] curItemCostArr = ItemClassManager.m_pIns.GetCurrencyNeed4Upgrade(_curItemType);
        if (!CurrencyInfoMap.IsCurrencyEnough(curItemCostArr))
        {
            MyDebug.LogError("Currency Not Enough To Upgrade Item!!");
            return;
        }
        if (ItemClassManager.m_pIns.IsMaxLevel(_curItemType))
        {
            MyDebug.LogError("Item Be Max Level!!");
            return;
        }

        CurrencyInfoMap.UseCurrency(curItemCostArr);
        ItemClassManager.m_pIns.UpgradeItem(_curItemType);
    }

    /// <summary>
    /// 购买选中零件的操作
    /// </summary>
    /// <param name="_curItemType"></param>
    /// <param name="_itemCount"></param>
    ///  <param name="_forceFlag">如购买临时道具时此参数传进来为true</param>
    public void PurchaseHeroItem(int _curItemType, int _itemCount = 1,bool _forceFlag = false)
    {
        // The cost is looked up per item type only, and _itemCount is passed only to GetItem. If
        // GetItem refuses because the count is at max, the method returns before UseCurrency, so
        // nothing is charged.
        CurrencyTypeValuePair[] curItemCostArr = ItemClassManager.m_pIns.GetCurrencyNeed4Purchase(_curItemType);
        if (!CurrencyInfoMap.IsCurrencyEnough(curItemCostArr))
        {
            MyDebug.LogError("Currency Not Enough To Purchase Item!!");
            return;
        }

        if (!ItemClassManager.m_pIns.GetItem(_curItemType, _itemCount, _forceFlag))
        {
            MyDebug.LogError("!!!!!!!!!Item Count Has Been Max!!!!!!!!!");
            return;
        }

        CurrencyInfoMap.UseCurrency(curItemCostArr);
    }

    public int GetPropertyAndSkillLevel(int _selectedRoleType)
    {
        // Returns the HP property level only, whatever skill the caller has in mind.
        return LoadedHeroInfoMap[_selectedRoleType].RoleRunningInfoObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP);
    }

    /// <summary>
    /// Checks in order that the hero is unlocked, below GetCurMaxRoleLevel, and able to pay the
    /// cost of its current level. It then raises and saves the property before deducting. Returns
    /// true only when the upgrade went through.
    /// </summary>
    public bool UpgradeHeroSkill(int _selectedRoleType, int _curRoleProperty)
    {
        GameLogicNew.RoleLogicNew.HeroInfoBase curHeroInfo = LoadedHeroInfoMap[_selectedRoleType];
        if (curHeroInfo.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
        {
            MyDebug.LogError("Need Unlock First!!");
            ///没有解锁的时候会且不能进行升级操作的
            return false;
        }
        int maxLevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(_selectedRoleType);
        int curLevel = curHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(_curRoleProperty);
        if (maxLevel <= curLevel)
        {
            MyDebug.LogError("Have Been Max Level !!");
            return false;
        }

        // The price is taken from the property row at curLevel, that is, the cost of going from
        // curLevel to curLevel + 1.
        CurrencyTypeValuePair[] curRolePropertyCostArr = GetNeedCurrencyArr(RolePropertyManager.m_pIns.GetRoleProperty(_selectedRoleType, curLevel).UpgradeCurrencyType, RolePropertyManager.m_pIns.GetRoleProperty(_selectedRoleType, curLevel).UpgradeCurrencyNeed);
        if (!CurrencyInfoMap.IsCurrencyEnough(curRolePropertyCostArr))
        {
            MyDebug.LogError("Currency Not Enough To Upgrade Skill!!");
            return false;
        }

        curHeroInfo.RoleRunningInfoObj.UpdateAndSaveProperty(_curRoleProperty);
        CurrencyInfoMap.UseCurrency(curRolePropertyCostArr);
        //点击升级之后向服务器发送请求
        //数据有：英雄/道具等级；单个道具升级花费的钱；消费的地方
        //道具等级要++++才和界面上显示的等级一样，除此，全部数据通过参数传过来，服务器直接记录。
        CurrencyTypeValuePair currencyInfor = null;
        // Only GEM entries of the cost are reported to CollectInfoManager; gold spending is not
        // sent.
        for (int i = 0; i < curRolePropertyCostArr.Length; i++)
        {
            currencyInfor = curRolePropertyCostArr[i];
            if (currencyInfor.CurrencyType.Equals(CURRENCY_TYPE.GEM))
            {
                // Needs SuitCharacterPanel.m_pInstance and a RoleNameMap entry for this hero to
                // build the report label.
                CollectInfoManager.instance.OnUseItem("棒棒糖", currencyInfor.CurrencyValue.ToString(), "角色升级_" + SuitCharacterPanel.m_pInstance.RoleNameMap[_selectedRoleType], (curLevel + 1) + string.Empty);
            }
        }
        return true;
    }

    /// <summary>
    /// Unlike the upgrade methods, this uses GetTrueMaxRoleLevel and the HP level. A locked hero
    /// reports false.
    /// </summary>
    public bool RoleLevelMax(int _rType)
    {
        GameLogicNew.RoleLogicNew.HeroInfoBase curHeroInfo = LoadedHeroInfoMap[_rType];
        if (curHeroInfo.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
        {
            ///没有解锁的时候会且不能进行升级操作的
            return false;
        }
        int maxLevel = RolePropertyManager.m_pIns.GetTrueMaxRoleLevel(_rType);
        int curLevel = curHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP);
        return maxLevel <= curLevel;
    }

    /// <summary>
    /// Clears MyDebug.m_bStartTest and calls LevelBossManager.Instance.None() once. Update then
    /// forwards every frame to LevelBossManager.
    /// </summary>
    void Start()
    {
        MyDebug.m_bStartTest = false;

        LevelBossManager.Instance.None();
    }

    /// <summary>
    /// Simulates consecutive upgrades against a copy of the wallet and counts how many are
    /// affordable. Locked heroes give -1, and type 0 is read as BHSon. Example: 250 gold, levels 3
    /// to 5 each costing 100 gold: two deductions leave 50, the third fails, so the result is 2.
    /// </summary>
    public int GetCanUpgradeHeroSkillNum(int _selectedRoleType, int _curRoleProperty)
    {
        _selectedRoleType = _selectedRoleType == 0 ? GameLogicNew.RoleLogicNew.HeroType.BHSon : _selectedRoleType;
        GameLogicNew.RoleLogicNew.HeroInfoBase curHeroInfo = LoadedHeroInfoMap[_selectedRoleType];
        if (curHeroInfo.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
        {
            MyDebug.LogError("Need Unlock First!!");
            ///没有解锁的时候会且不能进行升级操作的
            return -1;
        }
        int maxLevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(_selectedRoleType);
        int curLevel = curHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(_curRoleProperty);

        // The copy shares the pair objects with CurrencyInfoMap. Safety comes from the loop
        // replacing entries with new pairs instead of changing them, so the real wallet is never
        // altered.
        IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> currencyCanUse = new Dictionary<CURRENCY_TYPE, CurrencyTypeValuePair>();
        foreach (var kv in CurrencyInfoMap)
        {
            currencyCanUse.Add(kv.Key, kv.Value);
        }
        int canUpgreadNum = 0;
        for (int i = curLevel; i < maxLevel; i++)
        {
            bool isEnougNext = false;
            NewRoleProperty __newRoleProperty = RolePropertyManager.m_pIns.GetRoleProperty(_selectedRoleType, i);
            CurrencyTypeValuePair[] curRolePropertyCostArr = GetNeedCurrencyArr(__newRoleProperty.UpgradeCurrencyType, __newRoleProperty.UpgradeCurrencyNeed);
            for (int j = 0; j < curRolePropertyCostArr.Length; j++)
            {
                // Every CURRENCY_TYPE is a key here because loadCurrencyInfoMap adds one entry per
                // enum name.
                if ((int)currencyCanUse[curRolePropertyCostArr[j].CurrencyType].CurrencyValue < (int)curRolePropertyCostArr[j].CurrencyValue)
                {
                    // Set when a currency runs short; the outer loop then stops counting.
                    isEnougNext = true;
                    break;
                }
                currencyCanUse[curRolePropertyCostArr[j].CurrencyType] = new CurrencyTypeValuePair(curRolePropertyCostArr[j].CurrencyType, (int)(currencyCanUse[curRolePropertyCostArr[j].CurrencyType].CurrencyValue - curRolePropertyCostArr[j].CurrencyValue));
            }
            if (!isEnougNext)
            {
                canUpgreadNum++;
            }
            else
            {
                break;
            }
        }

        return canUpgreadNum;
    }

    /// <summary>
    /// Sums the cost of every level from curLevel up to maxLevel - 1 into one GEM total and one
    /// GOLD total. It then sets the property to maxLevel and deducts both totals. Example: costs of
    /// 100 gold, 200 gold and 5 gems give GEM 5 and GOLD 300.
    /// </summary>
    public bool UpgradeHeroSkillToFull(int _selectedRoleType, int _curRoleProperty)
    {
        GameLogicNew.RoleLogicNew.HeroInfoBase curHeroInfo = LoadedHeroInfoMap[_selectedRoleType];
        if (curHeroInfo.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
        {
            MyDebug.LogError("Need Unlock First!!");
            ///没有解锁的时候会且不能进行升级操作的
            return false;
        }
        int maxLevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(_selectedRoleType);
        int curLevel = curHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(_curRoleProperty);
        if (maxLevel <= curLevel)
        {
            MyDebug.LogError("Have Been Max Level !!");
            return false;
        }
        CurrencyTypeValuePair[] costArr = new CurrencyTypeValuePair[] { new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 0), new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, 0) };
        for (int i = curLevel; i < maxLevel; i++)
        {
            CurrencyTypeValuePair[] curRolePropertyCostArr = GetNeedCurrencyArr(RolePropertyManager.m_pIns.GetRoleProperty(_selectedRoleType, i).UpgradeCurrencyType, RolePropertyManager.m_pIns.GetRoleProperty(_selectedRoleType, i).UpgradeCurrencyNeed);
            for (int j = 0; j < costArr.Length; j++)
            {
                var item = costArr[j];
                for (int k = 0; k < curRolePropertyCostArr.Length; k++)
                {
                    if (item.CurrencyType.Equals(curRolePropertyCostArr[k].CurrencyType))
                    {
                        // AddCurrency is called on the pair stored in costArr, so the running
                        // total builds up inside the array itself.
                        item.AddCurrency((int)curRolePropertyCostArr[k].CurrencyValue);
                    }
                }
            }
        }
        curHeroInfo.RoleRunningInfoObj.UpdateAndSavePropertyToFull(_curRoleProperty, maxLevel);
        CurrencyInfoMap.UseCurrency(costArr);
        return true;
    }

    /// <summary>
    /// A hero without a chip entry gets a null cost and the method does nothing. Otherwise, after
    /// paying, the hero goes to ACTIVE and ActiveHero then equips it and makes it the current hero.
    /// </summary>
    public void UnlockHero(int _curRoleType)
    {
        CurrencyTypeValuePair[] costArr = ComputeUnlockNeed(_curRoleType);
        if (costArr == null)
        {
            return;
        }
        if (!CurrencyInfoMap.IsCurrencyEnough(costArr))
        {
            MyDebug.LogError("Currency Not Enoug To Unlockh!!");
            return;
        }
        CurrencyInfoMap.UseCurrency(costArr);
        LoadedHeroInfoMap[_curRoleType].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
        ActiveHero(_curRoleType);
        SoundController.m_pIns.PlaySoundByName("UnlockHero");
    }

    public CurrencyTypeValuePair[] ComputeUnlockNeed(int _curRoleType)
    {
        if (!RolePropertyManager.m_pIns.ContainsChip(_curRoleType))
        {
            return null;
        }
        NewRoleConfig cfg = RolePropertyManager.m_pIns.GetRoleConfig(_curRoleType);

        // Only the missing chips are bought. Example: 30 needed and 12 owned gives 18 chips,
        // priced with the per-chip cost from GetNeedCurrencyArr.
        int needCount = (int)cfg.ChipCountNeed - (int)CollectionManager.PersistantCollectionMap[cfg.RoleChip].ItemCount;
        CurrencyTypeValuePair[] costArr = CurrencyTypeValuePair.GetCurrencyNeed4Purchase(GetNeedCurrencyArr(cfg.ChipPurchaseType, cfg.ChipPurchasePrice), needCount);
        return costArr;
    }


    /// <summary>
    /// Locked heroes are ignored. The chosen hero becomes EQUIP, and the first other hero found in
    /// EQUIP drops back to ACTIVE; the loop then stops. CurHeroType and the wing display follow.
    /// </summary>
    public void ActiveHero(int _curRoleType)
    {
        if (LoadedHeroInfoMap[_curRoleType].RoleRunningInfoObj.HeroState != HERO_STATE.LOCK)
        {
            LoadedHeroInfoMap[_curRoleType].RoleRunningInfoObj.ChangeState(HERO_STATE.EQUIP);
            foreach (var item in LoadedHeroInfoMap)
            {
                if (item.Key != _curRoleType && item.Value.RoleRunningInfoObj.HeroState == HERO_STATE.EQUIP)
                {
                    item.Value.RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
                    break;
                }
            }
            CurHeroType = _curRoleType;
            RoleRunLogic.m_pIns.UpdateHeroWing();
        }
    }

    /// <summary>
    /// Reflects over the public fields of HeroType; GetValue must yield an int for the cast, and
    /// static fields ignore the objInfo argument. Each call replaces the entries with fresh results
    /// from GetHeloInfoBase. testUnlock marks each hero ACTIVE, then BHSon is forced to EQUIP.
    /// </summary>
    public void loadLoadedHeroInfoMap(bool testUnlock = false)
    {
        Type roleType = typeof(GameLogicNew.RoleLogicNew.HeroType);
        FieldInfo[] fieldInfoArr = roleType.GetFields();
        GameLogicNew.RoleLogicNew.HeroType objInfo = new GameLogicNew.RoleLogicNew.HeroType();
        for (int i = 0; i < fieldInfoArr.Length; i++)
        {
            int roleTypeValue = (int)fieldInfoArr[i].GetValue(objInfo);
            LoadedHeroInfoMap[roleTypeValue] = RolePropertyManager.m_pIns.GetHeloInfoBase(roleTypeValue);
            if (testUnlock)
            {
                LoadedHeroInfoMap[roleTypeValue].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
            }
        }
        //自动装备Son的目的是BHSon这个状态必须装备，其他未装备的角色自然为ACTIVE
        LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHSon].RoleRunningInfoObj.ChangeState(HERO_STATE.EQUIP);
    }

    /// <summary>
    /// Every hero except Panada and IronFaceMan is set to ACTIVE, including one currently in EQUIP.
    /// The saved SuperRoleFlag then makes IsAllHeroUnlcok return true from then on.
    /// </summary>
    public void UnlockAllHero()
    {
        Type roleType = typeof(GameLogicNew.RoleLogicNew.HeroType);
        FieldInfo[] fieldInfoArr = roleType.GetFields();
        GameLogicNew.RoleLogicNew.HeroType objInfo = new GameLogicNew.RoleLogicNew.HeroType();
        for (int i = 0; i < fieldInfoArr.Length; i++)
        {
            int roleTypeValue = (int)fieldInfoArr[i].GetValue(objInfo);
            if (roleTypeValue == GameLogicNew.RoleLogicNew.HeroType.Panada || roleTypeValue == GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
            {
                continue;
            }
            LoadedHeroInfoMap[roleTypeValue].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);

        }

        LocalInfoLogic.m_pIns.SetString("SuperRoleFlag", "true");
    }

    /// <summary>
    /// Panada and IronFaceMan are skipped. The first locked hero gives false. When none are locked,
    /// the flag is saved so later calls skip the scan; an empty table also counts as all unlocked.
    /// </summary>
    private bool isPopularRoleUnlocked()
    {
        foreach (var item in LoadedHeroInfoMap)
        {
            if (item.Value.ThisRoleType == GameLogicNew.RoleLogicNew.HeroType.Panada || item.Value.ThisRoleType == GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
            {
                continue;
            }
            if (item.Value.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
            {
                return false;
            }
        }
        LocalInfoLogic.m_pIns.SetString("SuperRoleFlag", "true");
        return true;
    }

    public bool IsAllHeroUnlcok()
    {
        //是公有角色全部解锁
        if(LocalInfoLogic.m_pIns.GetString("SuperRoleFlag", "false").Equals("true"))
        {
            return true;
        }
        return isPopularRoleUnlocked();
    }
    #endregion

    /// <summary>
    /// 更新总体统计信息
    /// </summary>
    /// <param name="_curStatisticsInfo"></param>
    public void UpdateTotalStatisticsInfo(StatisticsInfoBase _curStatisticsInfo)
    {
        // Each call counts as one more played game before the run's values are added to the
        // totals.
        TotalStatisticsInfo.GamePlayCount += 1;
        TotalStatisticsInfo.Add(_curStatisticsInfo);
    }

    /// <summary>
    /// 更新当前单次游戏统计信息
    /// </summary>
    /// <param name="_curStatisticsInfo"></param>
    public void UpdateSingleStatisticsInfo(StatisticsInfoBase _curStatisticsInfo)
    {
        SingleStatisticsInfo.Update(_curStatisticsInfo);
    }

    public void UpdateCurrencyInfo(StatisticsInfoBase _curStatisticsInfo)
    {
        // In rank mode, the score sent comes from RoleRunLogic's current statistics, not from the
        // argument. It also needs CurHeroInfo to be set. The argument supplies only the gold and
        // gem added below.
        if (PrixLogic.Instance.IsInRankModel)
        {
            ClientRankLogic.Instance.UpdateServerRankInfo(RoleRunLogic.m_pIns.CurStatisticsInfo.Score, CurHeroType,
              CurHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP),
              SuitManager.Instance.NowDressSuit(CurHeroType).GetSuitIndex().ToString());
        }

        CurrencyInfoMap[CURRENCY_TYPE.GOLD].AddCurrency(_curStatisticsInfo.Gold);
        CurrencyInfoMap[CURRENCY_TYPE.GEM].AddCurrency(_curStatisticsInfo.Gem);

    }

    public void UpdateCurrencyInfo(CurrencyTypeValuePair _currencyInfo)
    {
        // The value is truncated to int before it is added.
        CurrencyInfoMap[_currencyInfo.CurrencyType].AddCurrency((int)_currencyInfo.CurrencyValue);
    }

    public void UpdateGold(int _gold)
    {
        CurrencyInfoMap[CURRENCY_TYPE.GOLD].AddCurrency(_gold);
    }

    public void UpdateGem(int _gem)
    {
        CurrencyInfoMap[CURRENCY_TYPE.GEM].AddCurrency(_gem);
    }

    public void UpdateLotteryCoinCount(CurStatistics _curStatistics)
    {
        // The coins are handed to LotteryManager and then zeroed, so calling again with the same
        // statistics grants nothing more.
        LotteryManager.m_pIns.Get(_curStatistics.LotteryCoinCount, true);

        _curStatistics.LotteryCoinCount = 0;
    }


    /// <summary>
    /// 通过本地的存档数据加载所有玩家拥有的东东
    /// </summary>
    private void loadArchive()
    {
        // Currencies load first because they bind the panels. The current hero is assigned last,
        // defaulting to BHSon. Its setter saves the type and notifies RoleRunLogic whenever it
        // differs from the held value.
        loadCurrencyInfoMap();
        loadTotalStatisticsInfo();
        loadSingleStatisticsInfo();
        loadGameConfigInfo();
        loadPlayerInfo();

        CurHeroType = LocalInfoLogic.m_pIns.GetInt("CurActiveHeroType", GameLogicNew.RoleLogicNew.HeroType.BHSon);
    }



    /// <summary>
    /// Builds a new dictionary on every call, with one entry per CURRENCY_TYPE name, each read from
    /// a saved int under that name with default 0. The else branch runs only if two names convert
    /// to the same value; the later name's amount then wins.
    /// </summary>
    private void loadCurrencyInfoMap()
    {
        CurrencyInfoMap = new Dictionary<CURRENCY_TYPE, CurrencyTypeValuePair>();
        string[] curCurrencyNames = Enum.GetNames(typeof(CURRENCY_TYPE));
        for (int i = 0; i < curCurrencyNames.Length; i++)
        {
            CURRENCY_TYPE curType = curCurrencyNames[i].Convert2EnumType<CURRENCY_TYPE>();
            if (!CurrencyInfoMap.ContainsKey(curType))
            {
                CurrencyInfoMap.Add(curType, new CurrencyTypeValuePair(curType, LocalInfoLogic.m_pIns.GetInt(curCurrencyNames[i], 0)));
            }
            else
            {
                CurrencyInfoMap[curType] = new CurrencyTypeValuePair(curType, LocalInfoLogic.m_pIns.GetInt(curCurrencyNames[i], 0));
            }
        }

        // The panels are bound again here because each load replaces the dictionary object they
        // display.
        MainPanelLogic.m_pIns.BindCurrencyValueShow(CurrencyInfoMap);
        CharacterPanelLogic.m_pIns.BindCurStatisticsInfoShow(CurrencyInfoMap);
        MainPanelLogic.m_pIns.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }

    /// <summary>
    /// These Regist methods hand the current dictionary or config to panels created later. Before
    /// InitArchiveLogic has run, they pass null.
    /// </summary>
    public void RegistPowerups(PowerupsPanelLogic _powerupsPanelLogic)
    {
        _powerupsPanelLogic.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }

    public void RegistQuestion()
    {
        QuestionPanelLogic.m_pIns.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }
    public void RegistPKLottery()
    {
        PKLotteryPanel.m_pIns.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }

    public void RegistOption()
    {
        OptionPanelLogic.m_pIns.BindGameConfigSetting(GameConfigInfo);
    }

    public void RegistItemBegin()
    {
        ItemBeginPanelLogic.m_pIns.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }

    public void RegistUpgrade(UpgradePanelLogic _upgradePanelLogic)
    {
        _upgradePanelLogic.BindCurStatisticsInfoShow(CurrencyInfoMap);
    }

    /// <summary>
    /// 加载总统计信息
    /// </summary>
    private void loadTotalStatisticsInfo()
    {
        // The constructor zeros are overwritten by each public property's saved int under "Total_"
        // plus its name. SetValue with an int needs every property to be an int.
        TotalStatisticsInfo = new TotalStatistics(0, 0, 0, 0, 0, 0, 0);
        PropertyInfo[] propertyInfoList = typeof(TotalStatistics).GetProperties();
        PropertyInfo curPropertyInfo = null;
        for (int i = 0; i < propertyInfoList.Length; i++)
        {
            curPropertyInfo = propertyInfoList[i];
            curPropertyInfo.SetValue(TotalStatisticsInfo, LocalInfoLogic.m_pIns.GetInt("Total_" + curPropertyInfo.Name, 0), null);
        }
    }

    /// <summary>
    /// 加载单次比赛统计信息
    /// </summary>
    private void loadSingleStatisticsInfo()
    {
        // Same scheme as the totals, using the "Single_" key prefix.
        SingleStatisticsInfo = new SingleStatistics(0, 0, 0, 0, 0, 0);
        PropertyInfo[] propertyInfoList = typeof(SingleStatistics).GetProperties();
        PropertyInfo curPropertyInfo = null;
        for (int i = 0; i < propertyInfoList.Length; i++)
        {
            curPropertyInfo = propertyInfoList[i];
            curPropertyInfo.SetValue(SingleStatisticsInfo, LocalInfoLogic.m_pIns.GetInt("Single_" + curPropertyInfo.Name, 0), null);
        }
    }

    /// <summary>
    /// 加载(界面)游戏设置信息
    /// </summary>
    private void loadGameConfigInfo()
    {
        MusicController.m_pIns.PlayOriginalMusic();
        // On first launch, music, sound and the third flag start true and FirstStartGame is saved
        // as 1; later launches start all three false. In both cases loadGameConfig then applies
        // the stored values on top.
        if (LocalInfoLogic.m_pIns.GetInt("FirstStartGame", 0) == 0)
        {
            enableMusic = true;
            enableSound = true;
            GameConfigInfo = new SimpleGameConfigBase(enableMusic, enableSound, true);
            LocalInfoLogic.m_pIns.SetInt("FirstStartGame", 1);
        }
        else
        {
            enableMusic = false;
            enableSound = false;
            GameConfigInfo = new SimpleGameConfigBase(enableMusic, enableSound, false);
        }
        loadGameConfig();

        // Forcing the tutorial off also stores ReviveCount4Tutorial as 2.
        if (DisableTutorial)
        {
            GameConfigInfo.SetTutorialState(false);
            //防止没有能完成教程而
            LocalInfoLogic.m_pIns.SetInt("ReviveCount4Tutorial", 2);
        }
        else
        {
            GameConfigInfo.SetTutorialState(LocalInfoLogic.m_pIns.GetInt("TutorialState", 0) == 1);
        }


        // An enabled state plays music at 0.35 and sounds at 1.0. A disabled state sets volume 0
        // rather than stopping playback.
        AudioManager.m_pIns.UpdateMusicVolume(GameConfigInfo.MusicState ? 0.35f : 0.0f);
        AudioManager.m_pIns.UpdateSoundVolume(GameConfigInfo.SoundState ? 1.0f : 0.0f);


        TutorialControl.Instance.IsTutorialEnable = GameConfigInfo.TutorialState;
    }

    /// <summary>
    /// 加载游戏配置
    /// </summary>
    private void loadGameConfig()
    {
        // Each property is read under its own name and chosen by type: a LANGUAGE_TYPE name
        // defaulting to CHINESE, a float string defaulting to "1.0", or an int where 1 means true.
        // Properties of any other type keep their constructed value. float.Parse throws
        // FormatException on a stored string that is not a number.
        PropertyInfo[] propertyInfoList = GameConfigInfo.GetType().GetProperties();
        PropertyInfo curPropertyInfo = null;
        for (int i = 0; i < propertyInfoList.Length; i++)
        {
            curPropertyInfo = propertyInfoList[i];
            if (curPropertyInfo.PropertyType == typeof(LANGUAGE_TYPE))
            {
                curPropertyInfo.SetValue(GameConfigInfo, LocalInfoLogic.m_pIns.GetString(curPropertyInfo.Name, "" + LANGUAGE_TYPE.CHINESE).Convert2EnumType<LANGUAGE_TYPE>(), null);
            }
            else if (curPropertyInfo.PropertyType == typeof(float))
            {
                curPropertyInfo.SetValue(GameConfigInfo, float.Parse(LocalInfoLogic.m_pIns.GetString(curPropertyInfo.Name, "1.0")), null);
            }
            else if (curPropertyInfo.PropertyType == typeof(bool))
            {
                curPropertyInfo.SetValue(GameConfigInfo, LocalInfoLogic.m_pIns.GetInt(curPropertyInfo.Name, 0) == 1, null);
            }
        }
    }

    /// <summary>
    /// 加载玩家信息(propertySingle)
    /// </summary>
    private void loadPlayerInfo()
    {
        // Uses the "Own_" key prefix, defaulting to 0, like the statistics loaders.
        PlayerInfoObj = new PlayerInfo(0, 0);
        PropertyInfo[] propertyInfoList = typeof(PlayerInfo).GetProperties();
        PropertyInfo curPropertyInfo = null;
        for (int i = 0; i < propertyInfoList.Length; i++)
        {
            curPropertyInfo = propertyInfoList[i];
            curPropertyInfo.SetValue(PlayerInfoObj, LocalInfoLogic.m_pIns.GetInt("Own_" + curPropertyInfo.Name, 0), null);
        }
        bindPlayerInfo(PlayerInfoObj);
    }


    private void bindPlayerInfo(PlayerInfo _playerInfo)
    {
        _playerInfo.OnReviveCountChange = (int _reviveCount) =>
        {
        };

    }

    public void AcceptReward(KeyValuePair<ChipType, int> _info)
    {
        // Both single-argument overloads unpack into the (ChipType, int) overload.
        AcceptReward(_info.Key, _info.Value);
    }
    public void AcceptReward(ChipInfo _info)
    {
        AcceptReward(_info.CType, _info.CCount);
    }

    void Update()
    {
        LevelBossManager.Instance.Update();
    }

    /// <summary>
    /// Tests run in order and only the first matching branch applies; a type that matches none is
    /// ignored. Cloth unlocks one suit whatever the count, and a level item always grants 1. Role
    /// chips are stored first, then every hero using that chip is tried for an unlock.
    /// </summary>
    public void AcceptReward(ChipType _type, int _count)
    {
        if (_type.IsRoleChip())
        {
            CollectionManager.GetItem((StudyItemType)_type, _count);

            StudyItemType chipType = (StudyItemType)_type;
            IList<int> heroTypeLst = RolePropertyManager.m_pIns.GetHeroTypeByChipType(chipType);
            for (int i = 0; i < heroTypeLst.Count; i++)
            {
                UnlockHeroByChips(chipType, heroTypeLst[i]);
            }
        }
        else if (_type.IsTicket())
        {
            PKLotteryManager.Instance.GetAndSave(_type.ToString(), _count);
        }
        else if (_type.IsCloth())
        {
            SuitManager.Instance.UnlockRoleOneSuit(_type);
        }
        else if (_type == ChipType.Coin)
        {
            UpdateGold(_count);
        }
        else if (_type == ChipType.Gem)
        {
            UpdateGem(_count);
        }
        else if (_type == ChipType.Lantern)
        {
            CollectionManager.GetItem(StudyItemType.LANTERN, _count);
        }
        else if (_type.IsItem())
        {
            ItemClassManager.m_pIns.ItemRunningObj.GetItem(_type.ToString(), _count, true);
        }
        else if (_type.IsLevelItem())
        {
            Singleton<LevelIBItemManager>.Instance.GetItem(_type, 1, false);
        }
    }

    /// <summary>
    /// Same as the role-chip branch of AcceptReward, with the StudyItemType given directly.
    /// </summary>
    public void AcceptReward(UnlockChipInfo _info)
    {
        CollectionManager.GetItem(_info.CType, _info.CCount);

        StudyItemType chipType = _info.CType;
        IList<int> heroTypeLst = RolePropertyManager.m_pIns.GetHeroTypeByChipType(chipType);
        for (int i = 0; i < heroTypeLst.Count; i++)
        {
            UnlockHeroByChips(chipType, heroTypeLst[i]);
        }
    }

    /// <summary>
    /// Returns 0 for a hero that is not locked, the chip count when enough chips are held, and -1
    /// otherwise. The config is read at index _heroType - 1, so hero type 3 uses entry 2. A locked
    /// hero whose count needed is 0 also returns 0.
    /// </summary>
    public int CheckCanUnlockHeroByChips(StudyItemType _chipType, int _heroType)
    {
        if (LoadedHeroInfoMap[_heroType].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
        {
            int needCount = RolePropertyManager.m_pIns.newRoleConfigLst[_heroType - 1].ChipCountNeed;
            if (CollectionManager.CanUnLockHeroByChips(_chipType, needCount))
            {
                return needCount;
            }
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Only a positive count consumes chips and tells CharacterPanelLogic. HeroState is not changed
    /// here.
    /// </summary>
    public void UnlockHeroByChips(StudyItemType _chipType, int _heroType)
    {
        int needCount = CheckCanUnlockHeroByChips(_chipType, _heroType);
        if (needCount > 0)
        {
            CollectionManager.UseItem(_chipType, needCount);
            CharacterPanelLogic.m_pIns.AutoLockRoleSuccess(_heroType);
        }
    }

    public void LanternExchange(StudyItemType _chipType, int _chipCounts)
    {
        // Counts of zero or less are ignored.
        if (_chipCounts > 0)
        {
            CollectionManager.UseItem(_chipType, _chipCounts);
        }
    }

    /// <summary>
    /// Grants the gems, then the chip, then a random box reward. The random reward is returned so
    /// the caller can show it.
    /// </summary>
    public KeyValuePair<ChipType, int> AcceptReward(AddupAward _info)
    {
        UpdateGem(_info.Gem);
        AcceptReward(_info.ChipObj);
        KeyValuePair<ChipType, int> rewardRetInfo = BoxManager.m_pIns.Rnd(_info.BType);
        AcceptReward(rewardRetInfo);
        return rewardRetInfo;
    }

    public bool UseSuitSpecialEff(int _hero, CLOTH_INDEX_TYPE _suit)
    {
        ///不需要再按照类型如果穿戴这个，则赠送这个
        return false;
    }

    public bool UseSuitSpecialEff(int _hero, int _suit)
    {
        ///不需要再按照类型如果穿戴这个，则赠送这个
        return false;
    }

    public bool HasHealHPBuff()
    {
        return false;
    }

    public bool HasReviveBuff()
    {
        return false;
    }

    /// <summary>
    /// Marks the current hero as bought to max under the key made of the type number plus
    /// "BuyMaxLevel" (hero 2 gives "2BuyMaxLevel"). It raises HP to GetTrueMaxRoleLevel and then
    /// refreshes whichever panels are open. ActiveHero re-equips the current hero, but does nothing
    /// if that hero is locked.
    /// </summary>
    public void UpgradeAllByOneClickSuccess()
    {
        //BuyOneClickProduct Buy全满值

	LocalInfoLogic.m_pIns.SetInt(CurHeroType + "BuyMaxLevel", 1);
        int maxLevel = RolePropertyManager.m_pIns.GetTrueMaxRoleLevel(CurHeroType);
        CurHeroInfo.RoleRunningInfoObj.UpdateAndSavePropertyToFull(GameLogicNew.RoleLogicNew.RolePropertyType.HP, maxLevel);
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.UPGRADE_PANEL)
        {
            UpgradePanelLogic.m_pIns.UpgradeAllByOneClickSuccess(CurHeroType);
        }
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        PopPackageLogic.m_pIns.ShowMaxLevel();
        ActiveHero(CurHeroType);
        CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
        CharacterPanelLogic.m_pIns.ShowUnlockPanel(CurHeroType);

        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
        {
            CharacterManager.m_pIns.ShowCurHeroModel(CurHeroType);
        }
    }
}
