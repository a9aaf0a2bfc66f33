/*
 * Drives the shop panel: tab switching through ShowOneOptionItem, item upgrades that forward to
 * UpgradeItemInShop entries and report success, gem-to-gold exchanges priced by GemsMap, and
 * purchase buttons that forward to PayManager or PopPackageLogic. Awake publishes the instance as
 * m_pIns, caches the tab components that ShowOneOptionItem depends on, registers with
 * GameRunningData and then deactivates the object. OnEnable refreshes the month-package button,
 * the 360-mode variants, the pay boxes and the hero packages each time the panel is shown.
 * Currency labels follow later balance changes through handlers that BindCurStatisticsInfoShow
 * attaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupsPanelLogic : BaseWin, I360SDKLayout
{
    //GoldCandy Label
    #region GoldCandy
    [SerializeField]
    private GameObject CandyObj;
    [SerializeField]
    private GameObject GoldObj;
    #endregion
    [SerializeField]
    private UISprite BG;

    public GameObject MonthPackageBtn;
    public GameObject HasbuyMonthPackage;

    [SerializeField]
    private UIPlayTween[] forceColseTweenArr;

    public UILabel[] SurplusNumber;
    #region Common
    /// <summary>
    /// Each upgrade entry appears in both InitShow and CouldUpgradeItemNumber and has its own
    /// Invoke_Upgrad button method, so adding an entry means updating all three places.
    /// </summary>
    public UpgradeItemInShop IBPlaneInShop;
    public UpgradeItemInShop IBDashInShop;

    public UpgradeItemInShop ICPBoxFeverInShop;
    public UpgradeItemInShop ICPMagnetInShop;
    public UpgradeItemInShop ICPDashInShop;
    public UpgradeItemInShop ICPJumpInShop;
    public UpgradeItemInShop ICPPlaneInShop;
    public UpgradeItemInShop ICPHealHPInShop;

    public UpgradeItemInShop ICPLotteryInShop;
    #endregion

    [SerializeField]
    private GameObject freshRoot;

    public UILabel TotalCoinsTxt;

    public UILabel TotalGemsTxt;

    /// <summary>
    /// OptionItems, OptionCards, OptionNamesLabel and OptionNamesPic are parallel arrays indexed by
    /// the OptionItem value, so they need the same length and order.
    /// </summary>
    public GameObject[] OptionItems;
    /// <summary>
    /// Filled in init from the UIScrollView on each OptionItems entry, at the same index.
    /// </summary>
    private UIScrollView[] OptionItemScrollViews;
    public UISprite[] OptionCards;
    /// <summary>
    /// Filled in init from the NGUIButton on each OptionCards entry; ShowOneOptionItem changes its
    /// normalSprite together with the card sprite.
    /// </summary>
    private NGUIButton[] optionCardBtns;
    public GameObject[] OptionNamesLabel;
    public GameObject[] OptionNamesPic;
    public GameObject SuperValuePackage;
    public GameObject AllHeroPackage;
    public UIGrid Grid_Obj;
    /// <summary>
    /// First Buy Gem Double
    /// </summary>
    private FirstBuyGemDoubleTip _firstBuyGemDoubleTipObj;
    public GameObject[] FirstBuyGemDoubleAd;
    public UISprite ShopBg_Pic;
    public GameObject VerticalScrollBarObj;
    /// <summary>
    /// ShowFirstDoubleObj and HaveBuyFirstDoubleObj are walked with the same index, so
    /// HaveBuyFirstDoubleObj needs at least as many entries.
    /// </summary>
    public GameObject[] ShowFirstDoubleObj;
    public GameObject[] HaveBuyFirstDoubleObj;
    public UIScrollView ScrollView;
    public GameObject Candy250Common_Obj;
    public GameObject Candy2504360_Obj;
    public GameObject SuperCommon_Obj;
    public GameObject Super4360_Obj;
    public GameObject AllHeroCommon_Obj;
    public GameObject AllHero4360_Obj;

    // exchange coins panel
    public GameObject[] ExchangeBtns;
    private ExchangeCoinSuccessTip _exchangeCoinSuccessTipObj;
    /// <summary>
    /// Key is the exchange index, which matches a button's position in ExchangeBtns; element 0 is
    /// the gem cost and element 1 the gold received, e.g. key 2 costs 120 gems and gives 55000
    /// gold.
    /// </summary>
    public IDictionary<int, CurrencyTypeValuePair[]> GemsMap;

    public UILabel[] CandyRMBNumber;
    public UILabel SuperPackageRMBNumber;
    [SerializeField]
    private PayBoxView goldPayBoxView;
    [SerializeField]
    private PayBoxView gemPayBoxView;
    [SerializeField]
    private GameObject IronFacePackageObj;
    [SerializeField]
    private GameObject GoddesPackageObj;
    [SerializeField]
    private GameObject MrRightPackageObj;
    [SerializeField]
    private GameObject moreObj;

    /// <summary>
    /// Fills GemsMap with the four fixed exchange rates before any exchange method can read it.
    /// </summary>
    public PowerupsPanelLogic()
        : base()
    {
        Dictionary<int, CurrencyTypeValuePair[]> _packageMap = new Dictionary<int, CurrencyTypeValuePair[]>();
        _packageMap.Add(0, new CurrencyTypeValuePair[] { new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 30), new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, 10000) });
        _packageMap.Add(1, new CurrencyTypeValuePair[] { new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 60), new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, 25000) });
        _packageMap.Add(2, new CurrencyTypeValuePair[] { new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 120), new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, 55000) });
        _packageMap.Add(3, new CurrencyTypeValuePair[] { new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, 200), new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, 98000) });
        this.GemsMap = _packageMap;
    }
    #region Giant Pattern
    private static PowerupsPanelLogic _pIns = null;
    /// <summary>
    /// When nothing is stored yet, asks UILogic to register the panel by name and then returns
    /// whatever _pIns holds after that call; within this class only Awake sets it.
    /// </summary>
    public static PowerupsPanelLogic m_pIns
    {
        get
        {
            if (null == _pIns)
                UILogic.m_pIns.RegistPanel(PANEL_NAME.POWERUPS_PANEL, "PowerupsPanel");
            return _pIns;
        }
        private set
        {
            _pIns = value;
        }
    }
    #endregion

    /// <summary>
    /// m_pIns is set first and init runs before anything reads the cached tab components; the
    /// object is deactivated only after registration with GameRunningData.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        init();
        // Null slots in forceColseTweenArr are skipped; every other tween is handed to
        // InitPanelData.
        for (int i = 0; i < forceColseTweenArr.Length; ++i)
        {
            if (forceColseTweenArr[i] != null)
            {
                Singleton<InitPanelData>.Instance.RegistTween(forceColseTweenArr[i]);
            }
        }
        // 自适应大小
        UIBackgroundFit.AdaptiveCoinGem(this.GoldObj);
        UIBackgroundFit.AdaptiveCoinGem(this.CandyObj);
        UIBackgroundFit.AdaptiveBG(this.BG);
        GameRunningData.m_pIns.RegistPowerups(this);

        this.gameObject.SetActive(false);

        judgmentSystemAndUpdateShow();
    }

    void OnEnable()
    {
        // Only the value 1 counts as bought; see initMonthPackageBtn.
        initMonthPackageBtn(PopPackageLogic.m_pIns.HaveBuyMonthPackage);

        if (ServerControl.m_pIns.Active360SDK)
        {
            Debug.LogError("Fresh 360 !!!!!!");
            this.SwitchIn360Mode(true);
        }
        else
        {
             this.SwitchIn360Mode(false);
        }
        // Both pay boxes are re-initialised on every enable rather than once.
        this.goldPayBoxView.Init();
        this.gemPayBoxView.Init();
        UpdatePackageShow();
    }

    void OnDisable()
    { }

    /// <summary>
    /// Hides both objects first so exactly one ends up active: the bought marker for 1, the buy
    /// button for any other value, including 0 and negatives.
    /// </summary>
    private void initMonthPackageBtn(int _haveBuyMonthPackage)
    {
        MonthPackageBtn.SetActive(false);
        HasbuyMonthPackage.SetActive(false);

        if (_haveBuyMonthPackage == 1)
        {
            HasbuyMonthPackage.SetActive(true);
        }
        else
        {
            MonthPackageBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Calls Init on all nine upgrade entries; nothing in this class calls it.
    /// </summary>
    public void InitShow()
    {
        IBPlaneInShop.Init();
        IBDashInShop.Init();

        ICPBoxFeverInShop.Init();
        ICPMagnetInShop.Init();
        ICPDashInShop.Init();
        ICPJumpInShop.Init();
        ICPPlaneInShop.Init();
        ICPHealHPInShop.Init();

        ICPLotteryInShop.Init();
    }

    /// <summary>
    /// 道具界面：
    /// 道具升级按钮调用
    /// </summary>
    public void Invoke_UpgradICPMagnet()
    {
        // Invoke_UpgradeItem reports success, and only a successful upgrade is recorded with
        // CollectInfoManager under the item's name.
        if (ICPMagnetInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("ICPMagnet");
        }
        else
        {}
    }
    public void Invoke_UpgradICPDash()
    {
        if (ICPDashInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("ICPDash");
        }
        else
        { }
    }
    public void Invoke_UpgradICPJump()
    {
        if (ICPJumpInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("ICPJump");
        }
        else
        { }

    }
    public void Invoke_UpgradICPPlane()
    {

        if (ICPPlaneInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("ICPPlane");
        }
        else
        { }

    }

    public void Invoke_UpgradICPHealHP()
    {
        if (ICPHealHPInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("CPHealHP");
        }
        else
        { }
    }
    public void Invoke_UpgradIBPlane()
    {

        if (IBPlaneInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("IBPlane");
        }
        else
        { }

    }
    public void Invoke_UpgradIBDash()
    {
        if (IBDashInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("IBDash");
        }
        else
        { }

    }

    public void Invoke_UpgradICPBoxFever()
    {
        if (ICPBoxFeverInShop.Invoke_UpgradeItem())
        {
            // Only on a successful upgrade is the magic box running data also upgraded, so the two
            // advance together.
            CollectInfoManager.instance.FinishUpgradeItem("ICPBoxFever");
            //--注：道具升级按钮按下时执行 宝箱狂暴等级升级
            //--注：宝箱狂暴等级升级 升级使用道具对应
            MagicBoxManager.m_pIns.MBRunningData.Upgrade();
        }
        else
        { }
    }

    public void Invoke_UpgradICPLottery()
    {
        if (ICPLotteryInShop.Invoke_UpgradeItem())
        {
            CollectInfoManager.instance.FinishUpgradeItem("ICPLottery");
        }
        else
        { }

    }

    /// <summary>
    /// Checks and spends in one call: on shortage it logs and returns false with nothing deducted,
    /// otherwise it deducts the cost for _itemNum items, plays LevelUp and returns true, so a true
    /// result means the currency is already gone.
    /// </summary>
    private bool couldBuyIBItem(int _itemType, int _itemNum = 1)
    {
        CurrencyTypeValuePair[] _costs = ItemClassManager.m_pIns.GetCurrencyNeed4Purchase(_itemType, _itemNum);

        if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, _costs))
        {
            MyDebug.LogError("Currency Not Enough To Buy " + _itemNum + " Item(s)");
            return false;
        }

        ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _costs);
        SoundController.m_pIns.PlaySoundByName("LevelUp");

        return true;
    }

    /// <summary>
    /// 通过传来的玩家当前统计信息对整个界面进行赋值，统计使用的货币
    /// </summary>
    public void BindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        ExMethod.SetText(this.TotalCoinsTxt, _currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        ExMethod.SetText(this.TotalGemsTxt, _currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);

        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(this.TotalCoinsTxt, _currencyValue);
        };
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(this.TotalGemsTxt, _currencyValue);
        };
    }

	/// <summary>
	/// Needs a TweenPosition on the same object; when it finishes, PopPackageLogic refreshes
	/// freshRoot. GetComponent returns null when the component is missing, and reading onFinished
	/// then throws.
	/// </summary>
	private void init()
	{
        #region 刷新界面
        EventDelegate.Add( this.GetComponent<TweenPosition>().onFinished, () =>
        {
            PopPackageLogic.m_pIns.CallBack_RefreshUI( this.freshRoot );
        } );
        #endregion

        // Both caches take their sizes from the public arrays, so their indices line up with
        // OptionCards and OptionItems.
        optionCardBtns = new NGUIButton[OptionCards.Length];
        for (int i = 0; i < optionCardBtns.Length; i++)
        {
            optionCardBtns[i] = OptionCards[i].gameObject.GetComponent<NGUIButton>();
        }

        OptionItemScrollViews = new UIScrollView[OptionItems.Length];
        for (int i = 0; i < OptionItemScrollViews.Length; i++)
        {
            OptionItemScrollViews[i] = OptionItems[i].gameObject.GetComponent<UIScrollView>();
        }
    }

    public void Invoke_PeopCard()
    {
        // Recounts the upgradeable items before the prop tab appears, so PowerupLogic's listeners
        // receive a fresh count.
        CouldUpgradeItemNumber();
        ShowOneOptionItem(OptionItem.Prop);
    }
    public void Invoke_CoinCard()
    {
        ShowOneOptionItem(OptionItem.Gold);
    }
    public void Invoke_CandyCard()
    {
        ShowOneOptionItem(OptionItem.Candy);
    }
    public void Invoke_PackageCard()
    {
        RefreshShopPackage();
        ShowOneOptionItem(OptionItem.Package);
    }

    public void RefreshShopPackage() {
    }

    /// <summary>
    /// Registers the tip through PopPackageLogic on first access and reuses the same instance
    /// afterwards.
    /// </summary>
    private FirstBuyGemDoubleTip firstBuyGemDoubleTipObj
    {
        get
        {
            if (null == _firstBuyGemDoubleTipObj)
            {
                this._firstBuyGemDoubleTipObj = PopPackageLogic.m_pIns.RegistTip<FirstBuyGemDoubleTip>("FirstBuyGemDoubleTip");
            }
            return _firstBuyGemDoubleTipObj;
        }
    }
    public void SetFirstBuyGemDoubleTipShow(bool _state)
    {
        this.firstBuyGemDoubleTipObj.Show(_state);
    }

    /// <summary>
    /// While the tutorial is enabled, tab switches are ignored except at stage LV_2 with that
    /// level's DialogIndex at 5.
    /// </summary>
    public void ShowOneOptionItem(OptionItem option)
    {
        // tutorial conditions
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable )
        {
            if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2 && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5 )
            {
                //success, not to return
            }
            else
            {
                return;
            }
        }

        // 原始道具按钮效果
        for (int i = 0; i < OptionItems.Length; i++)
        {
            OptionItems[i].SetActive(false);
            OptionNamesPic[i].SetActive(false);
            OptionNamesLabel[i].SetActive(true);
            OptionCards[i].spriteName = "Button_Selected";
            optionCardBtns[i].normalSprite = "Button_Selected";
        }
        // The enum value is used directly as the index into every parallel array; a value past
        // their length throws IndexOutOfRangeException.
        int id = (int)option;
        OptionItems[id].SetActive(true);
        OptionNamesPic[id].SetActive(true);
        OptionNamesLabel[id].SetActive(false);
        OptionCards[id].spriteName = "Button_NotSelected";
        optionCardBtns[id].normalSprite = "Button_NotSelected";
        // Needs the tab's scroll view to have a vertical scroll bar assigned; resetting it means
        // the tab opens at the same scroll position every time.
        this.OptionItemScrollViews[id].verticalScrollBar.value = 0;

        SoundController.m_pIns.PlaySoundByName("Button");

        // 金币大放送
        if (LocalInfoLogic.m_pIns.GetInt("FirstBuyGem", 0) == 0)
        {
            if (id == 2)
            {
                this.firstBuyGemDoubleTipObj.Show(true);
            }
            for (int i = 0; i < FirstBuyGemDoubleAd.Length; i++)
            {
                FirstBuyGemDoubleAd[i].SetActive(true);
            }
            for (int i = 0; i < ShowFirstDoubleObj.Length; i++)
            {
                ShowFirstDoubleObj[i].SetActive(true);
                HaveBuyFirstDoubleObj[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < FirstBuyGemDoubleAd.Length; i++)
            {
                FirstBuyGemDoubleAd[i].SetActive(false);
            }


            for (int i = 0; i < ShowFirstDoubleObj.Length; i++)
            {
                ShowFirstDoubleObj[i].SetActive(false);
                HaveBuyFirstDoubleObj[i].SetActive(true);
            }
        }

        // vip
        if( id == 0){
            PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.PropExTime);
        }else{
            PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false); 
        }

        // 背景调整
        ShopBg_Pic.height = 665;
        ShopBg_Pic.transform.localPosition = new Vector3(-1f, -18f, 0f);
        VerticalScrollBarObj.SetActive(false);
        if(id == 0){
            ShopBg_Pic.height = 566;
            ShopBg_Pic.transform.localPosition = new Vector3(-1f, 29.8f, 0f);
            VerticalScrollBarObj.SetActive(true);
        }
    }

    public void CloseDoubleAdPanel()
    {
        for (int i = 0; i < FirstBuyGemDoubleAd.Length; i++)
        {
            FirstBuyGemDoubleAd[i].SetActive(false);
        }
    }

    public void Invoke_AddCoin()
    {
        ShowOneOptionItem(OptionItem.Gold);
    }

    public void Invoke_AddCandy()
    {
        ShowOneOptionItem(OptionItem.Candy);
    }

    public void BanScrollBar()
    {
        ScrollView.enabled = false;
    }
    public void ResetScrollBar()
    {
        ScrollView.enabled = true;
    }

    #region UpgradeItemNumber

    public void CouldUpgradeItemNumber()
    {
        Singleton<PowerupLogic>.Instance.CouldUpgradeItemNumbers = 0;
        IBPlaneInShop.WhetherCouldUpgradeItem();
        IBDashInShop.WhetherCouldUpgradeItem();
        ICPBoxFeverInShop.WhetherCouldUpgradeItem();
        ICPMagnetInShop.WhetherCouldUpgradeItem();
        ICPDashInShop.WhetherCouldUpgradeItem();
        ICPJumpInShop.WhetherCouldUpgradeItem();
        ICPPlaneInShop.WhetherCouldUpgradeItem();
        ICPHealHPInShop.WhetherCouldUpgradeItem();
        ICPLotteryInShop.WhetherCouldUpgradeItem();
    }
    #endregion

    /// <summary>
    /// Each of the three pairs ends with exactly one object active: the 4360 variant when the flag
    /// is true, the common one otherwise.
    /// </summary>
    public void SwitchIn360Mode(bool _beIn360Mode)
    {
        if (_beIn360Mode)
        {
            this.Candy250Common_Obj.SetActive(false);
            this.Candy2504360_Obj.SetActive(true);
            this.SuperCommon_Obj.SetActive(false);
            this.Super4360_Obj.SetActive(true);
            this.AllHeroCommon_Obj.SetActive(false);
            this.AllHero4360_Obj.SetActive(true);
        }
        else
        {
            this.Candy250Common_Obj.SetActive(true);
            this.Candy2504360_Obj.SetActive(false);
            this.SuperCommon_Obj.SetActive(true);
            this.Super4360_Obj.SetActive(false);
            this.AllHeroCommon_Obj.SetActive(true);
            this.AllHero4360_Obj.SetActive(false);
        }
    }

    #region 兑换金币
    private ExchangeCoinSuccessTip exchangeCoinSuccessTipObj
    {
        get
        {
            if (null == _exchangeCoinSuccessTipObj)
            {
                this._exchangeCoinSuccessTipObj = PopPackageLogic.m_pIns.RegistTip<ExchangeCoinSuccessTip>("ExchangeCoinSuccessTip");
            }
            return _exchangeCoinSuccessTipObj;
        }
    }

    /// <summary>
    /// The clicked object's position in ExchangeBtns selects the GemsMap key; an object not in the
    /// array gives -1, and GemsMap[-1] throws KeyNotFoundException. Only the gem cost is checked,
    /// and the Button sound plays whether or not the exchange happens.
    /// </summary>
    public void Invoke_CoinsExchange(GameObject Obj)
    {
        //判断钻石兑换的按钮是否符合要求
        int i = Array.IndexOf(ExchangeBtns, Obj);

        if (ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, GemsMap[i][0]))
        {
            ExchangeSuccess(i);
        }

        SoundController.m_pIns.PlaySoundByName("Button");
    }
    /// <summary>
    /// Does not check the balance itself, so callers must check first. For index 0 it deducts 30
    /// gems, adds 10000 gold, passes 0 and 10000 to the success tip, clears NeedExchangeCoin and
    /// logs the exchange with CollectInfoManager.
    /// </summary>
    public void ExchangeSuccess(int _index)
    {
        //扣钻
        GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].UseCurrency((int)GemsMap[_index][0].CurrencyValue);

        //加金币
        GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].AddCurrency((int)GemsMap[_index][1].CurrencyValue);

        exchangeCoinSuccessTipObj.ExchangeSuccess(_index, (int)GemsMap[_index][1].CurrencyValue);

        SoundController.m_pIns.PlaySoundByName("LevelUp");

        PopPackageLogic.m_pIns.NeedExchangeCoin = false;
        CollectInfoManager.instance.OnUseItem("棒棒糖",GemsMap[_index][0].CurrencyValue.ToString(), "宝石兑换金币",GemsMap[_index][1].CurrencyValue.ToString());
    }

    /// <summary>
    /// After the success tip closes, any pending suit purchase continues: BuySuitIAP re-runs the
    /// suit purchase and is then cleared, while Buy2ExchangeRole re-runs the role purchase and
    /// stays set here.
    /// </summary>
    public void Invoke_CloseExchangeSuccessPanel()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        if (SuitCharacterPanel.m_pInstance.BuySuitIAP)
        {
            Debug.Log("ShowBuySuitSuccess");
            SuitCharacterPanel.m_pInstance.Invoke_BuyNewSuitBtn();
            SuitCharacterPanel.m_pInstance.BuySuitIAP = false;

        }
        if (SuitCharacterPanel.m_pInstance.Buy2ExchangeRole)
        {
            SuitCharacterPanel.m_pInstance.Invoke_BuyNewRoleEnough();
        }
    }

    #endregion

    #region 兑金币
    #region 通用
    /// <summary>
    /// Logs and returns on a gem shortfall, otherwise exchanges through ExchangeSuccess.
    /// </summary>
    public void GemExchangeCoin(int index)
    {
        if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, GemsMap[index][0]))
        {
            Debug.LogError("Currency Not Enough!!!,index:" + index);
            return;
        }
        ExchangeSuccess(index);
    }

    /// <summary>
    /// Same as GemExchangeCoin, except that it uses IsCurrencyEnoughNoPop for the check.
    /// </summary>
    public void GemExchangeCoin4SuitAbout(int index)
    {
        if (!ExMethod.IsCurrencyEnoughNoPop(GameRunningData.m_pIns.CurrencyInfoMap, GemsMap[index][0]))
        {
            Debug.LogError("Currency Not Enough!!!,index:" + index);
            return;
        }
        ExchangeSuccess(index);
    }

    #endregion

    /// <summary>
    /// The purchase buttons below only forward to PayManager or PopPackageLogic; several pass null
    /// for both arguments.
    /// </summary>
    public void Invoke_BuyCandy1()
    {
        PayManager.m_pIns.Invoke_BuyCandy1();
    }
    public void Invoke_BuyCandy2()
    {
        PayManager.m_pIns.Invoke_BuyCandy2();
    }
    public void Invoke_BuyCandy3()
    {
        PayManager.m_pIns.Invoke_BuyCandy3();
    }
    public void Invoke_BuyCandy4()
    {
        PayManager.m_pIns.Invoke_BuyCandy4(null, null);
    }
    public void Invoke_BuyOverValuePackageBtn()
    {
        PopPackageLogic.m_pIns.Invoke_BuyOverValuePackageBtn();
    }

    public void Invoke_BuySuperPackageBtn()
    {
        PopPackageLogic.m_pIns.Invoke_BuySuperPackageBtn();
    }
    public void Invoke_BuyAllHeroPackage()
    {
        PayManager.m_pIns.Invoke_BuyAllHeroPackage(null, null);
    }
    public void Invoke_BuyAllHeroPackage4360()
    {
        PayManager.m_pIns.Invoke_BuyAllHeroPackage4360();
    }
    public void Invoke_BuySuperPackageBtn360()
    {
        PayManager.m_pIns.Invoke_BuySuperPackage4360();
    }

    public void Invoke_BuyCandy360()
    {
        PayManager.m_pIns.Invoke_BuyCandy4360();
    }

    #endregion

    /// <summary>
    /// While the tutorial is enabled, returning is blocked unless ICPMagnetTutorialTipState is true
    /// and IBPlaneTutorialTipState is false; for example, both being true keeps the panel open.
    /// </summary>
    public void Invoke_Return()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable &&
            !(Singleton<UpgradeTutorial>.Instance.ICPMagnetTutorialTipState && !Singleton<UpgradeTutorial>.Instance.IBPlaneTutorialTipState) )
        {
            return;
        }
        UILogic.m_pIns.BringLastPanelIn();
    }

    private void judgmentSystemAndUpdateShow()
    {
    }

    /// <summary>
    /// Each of the three hero packages is shown only when that hero's HeroState is 0 and its gift
    /// flag in RoleGiftManager is enabled. _number counts the shown packages, and moreObj appears
    /// only when none are shown. Each hero must be present in LoadedHeroInfoMap, or the indexer
    /// throws.
    /// </summary>
    public void UpdatePackageShow()
    {
        int _number = 0;
        if ( GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState == 0
            && Singleton<RoleGiftManager>.Instance.EnableIronFaceGift )
        {
            IronFacePackageObj.SetActive(true);
            _number++;
        } else {
            IronFacePackageObj.SetActive(false);
        }

        if ( GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHMother].RoleRunningInfoObj.HeroState == 0
            && Singleton<RoleGiftManager>.Instance.EnableGodnessGift )
        {
            GoddesPackageObj.SetActive(true);
            _number++;
        } else {
            GoddesPackageObj.SetActive(false);
        }


        if ( GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHFather].RoleRunningInfoObj.HeroState == 0
            && Singleton<RoleGiftManager>.Instance.EnableGodGift )
        {
            MrRightPackageObj.SetActive(true);
            _number++;
        } else {
            MrRightPackageObj.SetActive(false);
        }

        // Re-enables the grid and requests a reposition so the shown packages are laid out again
        // after some are hidden.
        this.Grid_Obj.enabled = true;
        Grid_Obj.repositionNow = true;
        moreObj.SetActive( _number == 0);
    }

    public void Invoke_BuyMrRightPackage()
    {
        PayManager.m_pIns.Invoke_BuyMrRightPackage(null, null);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyGoddesPackage()
    {
        PayManager.m_pIns.Invoke_BuyGoddesPackage(null, null);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyIronFacePackage()
    {
        PayManager.m_pIns.Invoke_BuyIronMan(null, null);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Same lazy pattern as the other tips: registered on first access through PopPackageLogic,
    /// then reused.
    /// </summary>
    private CheckPayBoxTip checkPayBoxTipObj
    {
        get
        {
            if (null == _checkPayBoxTip)
            {
                _checkPayBoxTip = PopPackageLogic.m_pIns.RegistTip<CheckPayBoxTip>("CheckPayBoxTip");
            }
            return _checkPayBoxTip;
        }
    }

    private CheckPayBoxTip _checkPayBoxTip;
    public void ShowCheckPayBoxPop(BOX_TYPE _type, int _levelProgress, PayBox _box)
    {
        this.checkPayBoxTipObj.Show(_type, _levelProgress, _box);
    }

    /// <summary>
    /// Buys through the tip's own purchase method, registering the tip first if it has not been
    /// used yet.
    /// </summary>
    public void AutioBuyPayBox()
    {
        checkPayBoxTipObj.Invoke_PurchasePayBox();
    }
}
