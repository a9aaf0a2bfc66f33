/*
 * Runs the game's pop-up panels for packages, purchase results, currency exchange, gift-code
 * redemption, VIP rewards and request failures from one scene component, reached through the
 * static m_pIns. Each panel is a prefab loaded from Resources under "Tip/" the first time its
 * property is read. It is parented under UILogic's pop root and is usually given this object
 * through Init, so its buttons can call the Invoke_ methods here. Show methods open a tip and play
 * a sound. The matching Invoke_ handlers close it and then run pending work flagged by other
 * panels, such as SuitCharacterPanel or MainPanelLogic flags or the one-shot callBack.
 * Month-package progress is read from LocalInfoLogic in Start and written back when a day is
 * claimed, while the daily VIP award is tracked in memory and re-armed by the server date-change
 * event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GameLogicNew.RoleLogicNew;
public class PopPackageLogic : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it only after this component has awoken. A second
    /// instance would replace the reference with itself.
    /// </summary>
    public static PopPackageLogic m_pIns = null;

    private void Awake()
    {
        m_pIns = this;
    }

    #region tip
    /// <summary>
    /// Backing fields for the lazily created tips. Null means the prefab has not been instantiated
    /// yet, and the matching property creates it on first read.
    /// </summary>
    private FreePackageTip _freePackageTipObj;
    private OverValuePackageTip _overValuePackageTipObj;
    private SuperPackageTip _superPackageTipObj;    
    private MonthPackageTodayTip _monthPackageTodayTipObj;
    /// <summary>
    /// Scene object assigned in the inspector. It is shown by ShowFailureBuy and hidden by
    /// Invoke_CloseFailureBuy.
    /// </summary>
    public GameObject FailureBuyPackage;
    private PandaPackageTip _pandaPackageTipObj;
    private IronFacePackageTip _ironFacePackageTipObj;
    /// <summary>
    /// Collects the root GameObject of every tip created through RegistTip&lt;T&gt;. Tips created
    /// through LoadTip are not added.
    /// </summary>
    public List<GameObject> AllPackageParObjLst;



    private TweenScale monthTween;

    private RedeemGiftTip _redeemGiftTipObj;

    public TweenScale FailureBuyTween;

    /// <summary>
    /// Loaded from the "HaveBuySpecialOfferPackage" key in Start, defaulting to 0 when the key is
    /// missing.
    /// </summary>
    public int haveBuySpecialOfferPackage = 0;
    /// <summary>
    /// Copy of the stored "HaveBuyMonthPackage" flag, read once in Start. Invoke_BuyMonthPackageBtn
    /// reads the stored key directly instead of this copy.
    /// </summary>
    private int haveBuyMonthPackage = 0;
    private int timesPlayGame = 0;

    /// <summary>
    /// Set to 1 when today's month-package reward is claimed in Invoke_CloseMonthPackageToday, and
    /// mirrored to GamePlayerPrefsData.
    /// </summary>
    public int haveGetTodayMonthPackage = 0;
    /// <summary>
    /// Day counter of the month package, starting at 1. Each claim adds one, and once it passes
    /// oneMonthDays (7) the stored value goes back to 1.
    /// </summary>
    private int GetMonthPackageallDays = 1;

    /// <summary>
    /// True from ShowMonthPackageToday until the month tip is closed through
    /// Invoke_CloseMonthPackageToday.
    /// </summary>
    private bool isShowMonthPackageToday = false;

    /// <summary>
    /// When true, closing the iron-face package or the unlock-success panel while the PK entrance
    /// panel is current clears the flag and shows PK progress.
    /// </summary>
    public bool IsShowPKIF = false;

    /// <summary>
    /// One-shot action shared by three close handlers. It is run by
    /// Invoke_CloseSuccessBuyAllHeroPop and Invoke_CloseHandRoleSucesssPanel, and by
    /// Invoke_CloseSuccessBuy only when the last purchase index was 3. Each of them sets it to null
    /// after calling it, so it never runs twice.
    /// </summary>
    public System.Action callBack;

    public GameObject SuccessBuyAllHeroPop;

    public FreePackageTip freePackageTipObj
    {
        get
        {
            // Creating the tip also calls Init(this), so the tip can call back into this component
            // before it is first shown.
            if (null == _freePackageTipObj)
            {
                _freePackageTipObj = RegistTip<FreePackageTip>("FreePackageTip");
                _freePackageTipObj.Init(this);
            }
            return _freePackageTipObj;
        }
    }

    public OverValuePackageTip overValuePackageTipObj
    {
        get
        {
            if (null == _overValuePackageTipObj)
            {
                _overValuePackageTipObj = RegistTip<OverValuePackageTip>("OverValuePackageTip");
                _overValuePackageTipObj.Init(this);
            }
            return _overValuePackageTipObj;
        }
    }

    public SuperPackageTip superPackageTipObj
    {
        get
        {
            if (null == _superPackageTipObj)
            {
                _superPackageTipObj = RegistTip<SuperPackageTip>("SuperPackageTip");
                _superPackageTipObj.Init(this);
            }
            return _superPackageTipObj;
        }
    }

    public MonthPackageTodayTip monthPackageTodayTipObj
    {
        get
        {
            // Unlike the other tips, this one is hidden right after creation. Start reaches this
            // property through ConfigCurMonthPackage, so the tip exists from startup without
            // appearing.
            if (null == _monthPackageTodayTipObj)
            {
                _monthPackageTodayTipObj = RegistTip<MonthPackageTodayTip>("MonthPackageTodayTip");
                _monthPackageTodayTipObj.Init(this);
                _monthPackageTodayTipObj.Show(false);
            }
            return _monthPackageTodayTipObj;
        }
    }

    public PandaPackageTip pandaPackageTipObj
    {
        get
        {
            if (null == _pandaPackageTipObj)
            {
                _pandaPackageTipObj = RegistTip<PandaPackageTip>("PandaPackageTip");
                _pandaPackageTipObj.Init(this);
            }
            return _pandaPackageTipObj;

        }
    }

    public IronFacePackageTip IronFacePackageTipObj
    {
        get
        {
            // Deactivated as soon as it is created, so reading the property never makes the panel
            // visible. ShowIconFacePackage decides visibility.
            if (null == _ironFacePackageTipObj)
            {
                _ironFacePackageTipObj = RegistTip<IronFacePackageTip>("IronFacePackageTip");
                _ironFacePackageTipObj.Init(this);
                _ironFacePackageTipObj.gameObject.SetActive(false);
            }
            return _ironFacePackageTipObj;
        }
    }

    /// <summary>
    /// Records a tip root so it appears in AllPackageParObjLst alongside the tips created by
    /// RegistTip&lt;T&gt;.
    /// </summary>
    public void RegistTip(GameObject _tipObj)
    {
        AllPackageParObjLst.Add(_tipObj);
    }

    /// <summary>
    /// Loads the prefab component at Resources path "Tip/&lt;name&gt;", clones it, puts it under
    /// UILogic's pop-package root and registers it. A wrong name makes Resources.Load return null,
    /// and the Instantiate call then fails. UILogic.m_pIns must already exist.
    /// </summary>
    public T RegistTip<T>(string _tipName) where T : UnityEngine.MonoBehaviour
	{
		T tipInitObj = UnityEngine.Resources.Load<T>(string.Format("Tip/{0}",_tipName));
		T tipObj = GameObject.Instantiate(tipInitObj) as T;
		tipInitObj = null;
        // Assigning transform.parent keeps the clone's world position, so the local position and
        // scale are reset on the next lines to centre it at unit scale under the root.
        tipObj.transform.parent = UILogic.m_pIns.PopPackageRootTrans;
        tipObj.transform.localPosition = UnityEngine.Vector3.zero;
        tipObj.transform.localScale = UnityEngine.Vector3.one;
        RegistTip(tipObj.gameObject);
        return tipObj;
	}

    /// <summary>
    /// Same loading and parenting as RegistTip&lt;T&gt;, but the clone is not added to
    /// AllPackageParObjLst. The VIP tip and the request cache animation use this path.
    /// </summary>
    public T LoadTip<T>(string _tipName) where T : UnityEngine.MonoBehaviour
    {
        T tipInitObj = UnityEngine.Resources.Load<T>(string.Format("Tip/{0}", _tipName));
        T tipObj = GameObject.Instantiate(tipInitObj) as T;
        tipInitObj = null;
        tipObj.transform.parent = UILogic.m_pIns.PopPackageRootTrans;
        tipObj.transform.localPosition = UnityEngine.Vector3.zero;
        tipObj.transform.localScale = UnityEngine.Vector3.one;
        return tipObj;
    }

    #endregion



    /// <summary>
    /// Taken from the discounted-month tip on first read, which also creates that tip through its
    /// lazy property.
    /// </summary>
    public TweenScale MonthTween
    {
        get
        {
            if (null == monthTween)
            {
                monthTween = disMonthTipObj.GetMonthTween();
            }
            return monthTween;
        }
    }



    public RedeemGiftTip redeemGiftTipObj
    {
        get
        {
            if (null == _redeemGiftTipObj)
            {
                _redeemGiftTipObj = RegistTip<RedeemGiftTip>("RedeemGiftTip");
                _redeemGiftTipObj.Init(this);
            }
            return _redeemGiftTipObj;
        }
    }

    public int HaveBuyMonthPackage
    {
        get { return haveBuyMonthPackage; }
    }

    /// <summary>
    /// Deactivating then reactivating the object fires its OnDisable and OnEnable, and those of its
    /// active children, so their scripts refresh what they display.
    /// </summary>
    public void CallBack_RefreshUI(GameObject _obj)
    {
        _obj.SetActive(false);
        _obj.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // Restores persisted package state. LocalInfoLogic.m_pIns and GamePlayerPrefsData must be
        // ready before this Start runs. The day counter defaults to 1 on a first run.
        haveBuySpecialOfferPackage = LocalInfoLogic.m_pIns.GetInt("HaveBuySpecialOfferPackage",0);
        haveBuyMonthPackage = LocalInfoLogic.m_pIns.GetInt("HaveBuyMonthPackage",0);
        timesPlayGame = LocalInfoLogic.m_pIns.GetInt("TimesOfPlayGame",0);
        GetMonthPackageallDays = LocalInfoLogic.m_pIns.GetInt("GetMonthPackageallDay", 1);
        haveGetTodayMonthPackage = GamePlayerPrefsData.Instance.HaveGetTodayMonthPackage;
        // Must follow the read of GetMonthPackageallDays, because the remaining days and rewards
        // are derived from it.
        ConfigCurMonthPackage();      
    }


    //自定义礼包的回调函数必须无参且返回void或bool
    public void ShowFreePackage()
    {
        freePackageTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void ShowSpecialOfferPackage(bool _isReviver = false)
    {
        PayManager.m_pIns.specialOfferPackageTipObj.ShowSpecialOfferPackage();
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void ShowOverValuePackage()
    {
        // When enableGameWin is false the tip is skipped, and the over-value purchase starts
        // straight away through PayManager.
        if (GameUIController.m_pIns.enableGameWin)
        {
            overValuePackageTipObj.Show(true);
        }
        else
        {
            PayManager.m_pIns.Invoke_BuyOverValuePackage();
        }
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void ShowSuperPackage()
    {
        superPackageTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void ShowMonthPackageToday()
    {
        // Set before showing, so the flag is already true while the tip is open.
        isShowMonthPackageToday = true;
        monthPackageTodayTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public bool ShowIconFacePackage()
    {
        // The tip decides whether it can show and reports that result back to the caller.
        return IronFacePackageTipObj.ShowIconFacePackage();
    }


    public void ClosePandaPackage()
    {
        pandaPackageTipObj.Show(false);
    }

    public void GetFreePackage()
    {
        freePackageTipObj.GetFreePackage();
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void GetOverValuePackage()
    {
        // The tip's received-state view is turned off before the tip is shown. The close handler
        // turns it back on.
        overValuePackageTipObj.ShowPackageGet(false);
        overValuePackageTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void GetAllHeroPackage()
    {
        // Opens the success pop and hides the package tip, then refreshes the shop so the bought
        // package's state is shown.
        SuccessBuyAllHeroPop.SetActive(true);
        allHeroPackageTipObj.Show(false);
        PowerupsPanelLogic.m_pIns.RefreshShopPackage();
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    /// <summary>
    /// Runs any pending callBack once, then hides both the success pop and the all-hero package
    /// tip.
    /// </summary>
    public void Invoke_CloseSuccessBuyAllHeroPop()
    {
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
        SuccessBuyAllHeroPop.SetActive(false);
        allHeroPackageTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void GetSuperPackage()
    {
        superPackageTipObj.ShowPackageGet(false);
        superPackageTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    /// <summary>
    /// The Invoke_Close package handlers all reset the tip's received-state view to true before
    /// hiding it. GetOverValuePackage and GetSuperPackage set it back to false when those tips
    /// reopen.
    /// </summary>
    public void Invoke_CloseFreePackage()
    {
        freePackageTipObj.ShowPackageGet(true);
        freePackageTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_CloseOverValuePackage()
    {
        overValuePackageTipObj.ShowPackageGet(true);
        overValuePackageTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_CloseSuperPackage()
    {
        superPackageTipObj.ShowPackageGet(true);
        superPackageTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    /// <summary>
    /// Claims today's month-package reward. It accepts the PayType.Item5 purchase, hides the tip,
    /// marks today as claimed and advances and stores the day counter.
    /// </summary>
    public void Invoke_CloseMonthPackageToday()
    {


        // The reward is granted through PayManager before any local state changes.
        PayManager.m_pIns.AcceptPurchaseItem(PayType.Item5);

        monthPackageTodayTipObj.Show(false);
        isShowMonthPackageToday = false;

        haveGetTodayMonthPackage = 1;

        // Example: a counter at 3 becomes 4 and is stored. A counter at 7 becomes 8, which goes
        // past the 7-day limit and triggers the reset below.
        GetMonthPackageallDays++;
        LocalInfoLogic.m_pIns.SetInt("GetMonthPackageallDay", GetMonthPackageallDays);
        GamePlayerPrefsData.Instance.SethaveGetTodayMonthPackageValue(haveGetTodayMonthPackage);
        SoundController.m_pIns.PlaySoundByName("Button");

        // Only the stored values are reset here: the bought flag and today's flag go to 0 and the
        // day counter to 1. The in-memory fields keep their values until Start reads storage
        // again.
        if (GetMonthPackageallDays > 7)//每月购买的天数满了 再置0  GetMonthPackageallDays为7之前若购买将无法领奖
        {
            LocalInfoLogic.m_pIns.SetInt("HaveBuyMonthPackage", 0);
            GamePlayerPrefsData.Instance.SethaveGetTodayMonthPackageValue(0);
            LocalInfoLogic.m_pIns.SetInt("GetMonthPackageallDay", 1);
        }
    }

    /// <summary>
    /// Length of one month-package period in days. ConfigCurMonthPackage and the reset check in
    /// Invoke_CloseMonthPackageToday both use this count of 7.
    /// </summary>
    private readonly int oneMonthDays = 7;
    private int hadGetMonthPackageDays = 0;
    private int remainderDays = 0;
    private int remainderCandys = 0;
    private int remainderCoins = 0;


    /// <summary>
    /// Derives what is left of the period from the day counter. Example: counter 1 gives 6
    /// remaining days, 6 × 30000 = 180000 coins and 6 × 100 = 600 candies. A counter of 7 gives
    /// zeros.
    /// </summary>
    public void ConfigCurMonthPackage()
    {
        hadGetMonthPackageDays = GetMonthPackageallDays;
        remainderDays = oneMonthDays - hadGetMonthPackageDays;
        remainderCoins = remainderDays * 30000;
        remainderCandys = remainderDays * 100;
        monthPackageTodayTipObj.ConfigCurMonthPackage(hadGetMonthPackageDays, remainderDays, remainderCandys, remainderCoins);
    }





    /// <summary>
    /// Hides the iron-face tip. If a PK prompt was pending and the PK entrance panel is current, it
    /// clears the prompt and shows PK progress.
    /// </summary>
    public void Invoke_CloseIconFacePackage()
    {
        IronFacePackageTipObj.gameObject.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");

        if (IsShowPKIF && UILogic.m_pIns.CurPanelName == PANEL_NAME.PKENTERANCEPANEL)
        {
            IsShowPKIF = false;
            PKEntrancePanelLogic.m_pIns.ShowPKProgress();
        }
    }
    #region Max Level
    private MaxLevelTip _maxLvTipObj;
    /// <summary>
    /// Created without Init, so this tip does not hold a reference to this component.
    /// </summary>
    private MaxLevelTip maxLvTipObj
    {
        get
        {
            if (null == _maxLvTipObj)
            {
                _maxLvTipObj = RegistTip<MaxLevelTip>("MaxLevelTip");
            }
            return _maxLvTipObj;
        }
    }

    /// <summary>
    /// Passes the current hero type as an int minus one, together with that hero's display name, to
    /// the max-level tip.
    /// </summary>
    public void ShowMaxLevel()
    {
        maxLvTipObj.ShowMaxLevel((int)GameRunningData.m_pIns.CurHeroType - 1,
            RolePropertyManager.m_pIns.GetRoleName(GameRunningData.m_pIns.CurHeroType));

		SoundController.m_pIns.PlaySoundByName("LevelUp");

    }

    /// <summary>
    /// Replays the role model's special effect only when the character panel is current.
    /// </summary>
    public void Invoke_CloseMaxLevel()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
        {
            RoleModel.m_pIns.ShowSpecialEffect();
        }
    }
    #endregion

    #region success to buy
    private SuccessPayTip _successPayTipObj;
    public SuccessPayTip successPayTipObj
    {
        get
        {
            if (null == _successPayTipObj)
            {
                _successPayTipObj = RegistTip<SuccessPayTip>("SuccessPayTip");
                _successPayTipObj.Init(this);
            }
            return _successPayTipObj;
        }
    }

    /// <summary>
    /// Purchase index from the last ShowSuccessBuy. A value of 3 lets Invoke_CloseSuccessBuy run
    /// callBack. It starts at -1, which never matches.
    /// </summary>
    private int tIndex = -1;
    /// <summary>
    /// Set by other panels before a purchase. After a successful buy is closed, the pay box is
    /// bought or the level box opened automatically, then the flag is cleared.
    /// Invoke_GetMoreCoinCandyNO clears both flags when the player declines.
    /// </summary>
    public bool ToBuyPayBox;
    public bool ToOpenLevelBox;
    /// <summary>
    /// Routes a successful purchase. A pending role exchange completes at once unless the open-box
    /// panel is current. A pending suit IAP buys the suit and clears its flag. Only when neither is
    /// pending is the success tip shown.
    /// </summary>
    public void ShowSuccessBuy(CURRENCY_TYPE _type, int _number, int _index)
    {
        tIndex = _index;

       
        if (SuitCharacterPanel.m_pInstance.Buy2ExchangeRole)
        {
            if (UILogic.m_pIns.CurPanelName != PANEL_NAME.OPENBOX_PANEL)
            {
                SuitCharacterPanel.m_pInstance.Invoke_BuyNewRoleEnough();
            }
        }
        else if (SuitCharacterPanel.m_pInstance.BuySuitIAP)
        {
            SuitCharacterPanel.m_pInstance.Invoke_BuyNewSuitBtn();
            SuitCharacterPanel.m_pInstance.BuySuitIAP = false;
        }
        else
        {
            successPayTipObj.ShowSuccessBuy(_type, _number, _index);
        }
        
      
    }

    /// <summary>
    /// Closes the success tip and then runs each piece of pending work that other panels flagged.
    /// Every flag is cleared after its action, so one purchase triggers each follow-up once.
    /// </summary>
    public void Invoke_CloseSuccessBuy()
    {
        // The role exchange is completed here for every panel except the open-box panel.
        if (SuitCharacterPanel.m_pInstance.Buy2ExchangeRole)
        {
            PANEL_NAME currentPanelName = UILogic.m_pIns.CurPanelName;
            switch (currentPanelName)
            {
                case PANEL_NAME.OPENBOX_PANEL:
                    break;
                default:
                    SuitCharacterPanel.m_pInstance.Invoke_BuyNewRoleEnough();
                    break;
            }
        }
        
        successPayTipObj.Show(false);
        // Cleared so PayManager no longer treats the last purchase as successful once the tip is
        // closed.
        PayManager.m_pIns.purchaseSuccess = false;
        SoundController.m_pIns.PlaySoundByName("Button");

        PayManager.m_pIns.ShowBuyRoleSuccess();
        if (MainPanelLogic.m_pIns.buyItem)
        {
            // buyItemIndex 1 buys the dash item and 2 the shield. Any other value buys the heal
            // item. Each purchase is reported to CollectInfoManager.
            if (MainPanelLogic.m_pIns.buyItemIndex == 1)
            {
                MainPanelLogic.m_pIns.Invoke_BuyIPDash();
                CollectInfoManager.instance.FinishBuyItem("IPDash");
            }
            else if (MainPanelLogic.m_pIns.buyItemIndex == 2)
            {
                MainPanelLogic.m_pIns.Invoke_BuyIPShield();
                CollectInfoManager.instance.FinishBuyItem("IPShield");
            }
            else
            {
                MainPanelLogic.m_pIns.Invoke_BuyIPHealHP();
                CollectInfoManager.instance.FinishBuyItem("IPHealHP");
            }
            MainPanelLogic.m_pIns.buyItem = false;
        }
        // The question panel may not exist in the current scene, so its instance is checked before
        // its flag is read.
        if (QuestionPanelLogic.m_pIns != null)
        {
            if (QuestionPanelLogic.m_pIns.BuyQuesChance)
            {
                QuestionPanelLogic.m_pIns.Invoke_MoreAnswerChanceYes();
                QuestionPanelLogic.m_pIns.BuyQuesChance = false;
            }
        }
        // callBack runs here only for purchase index 3. It is then cleared so no other close
        // handler runs it again.
        if (tIndex == 3 && callBack != null)
        {
            callBack();
            callBack = null;
        }

        if (SuitCharacterPanel.m_pInstance.m_bIsBuying)
        {
            SuitCharacterPanel.m_pInstance.Invoke_CandyNotEnoughBuyBtn();
        }

        // Also handled in ShowSuccessBuy. The flag is cleared there, so this block acts only if
        // the flag was set again after the tip opened.
        if (SuitCharacterPanel.m_pInstance.BuySuitIAP)
        {
            SuitCharacterPanel.m_pInstance.Invoke_BuyNewSuitBtn();
            SuitCharacterPanel.m_pInstance.BuySuitIAP = false;
        }
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.RANKDETAIL_PANEL)
        {
            RankDetailPanel.m_pIns.RefreshBtnShow();
        }

        if (ToBuyPayBox)
        {
            PowerupsPanelLogic.m_pIns.AutioBuyPayBox();
            ToBuyPayBox = false;
        }
        if (ToOpenLevelBox)
        {
            LevelChoicePanelLogic.m_pIns.AutoOpenBox();
            ToOpenLevelBox = false;
        }
    }
    #endregion

    #region failure buy
    public void ShowFailureBuy()
    {
        FailureBuyPackage.SetActive(true);
        // Rewinding before PlayForward makes the scale tween replay from its start each time the
        // failure pop appears.
        FailureBuyTween.ResetToBeginning();
        FailureBuyTween.PlayForward();
    }

    public void Invoke_CloseFailureBuy()
    {
        FailureBuyPackage.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion

    #region PayButton
    /// <summary>
    /// Reads the stored bought flag rather than the cached field. When it is 1, the purchase is not
    /// started and no sound plays.
    /// </summary>
    public void Invoke_BuyMonthPackageBtn()
    {
        int temp = LocalInfoLogic.m_pIns.GetInt("HaveBuyMonthPackage", 0);
        if (temp == 1)//若已购买则return
        {
            return;
        }
        PayManager.m_pIns.Invoke_BuyMonthPackage();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyOverValuePackageBtn()
    {
        PayManager.m_pIns.Invoke_BuyOverValuePackage();
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_BuySuperPackageBtn()
    {
        PayManager.m_pIns.Invoke_BuySuperPackage();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    #endregion

    #region Coins And Candy Not Enough and need to exchange
    private NeedMoreCoinCandyTip _needMoreCoinCandyTipObj;
    public NeedMoreCoinCandyTip needMoreCoinCandyTipObj
    {
        get
        {
            if (null == _needMoreCoinCandyTipObj)
            {
                _needMoreCoinCandyTipObj = RegistTip<NeedMoreCoinCandyTip>("NeedMoreCoinCandyTip");
                _needMoreCoinCandyTipObj.Init(this);
            }
            return _needMoreCoinCandyTipObj;
        }
    }


    /// <summary>
    /// Public so other scripts can set it, but hidden from the inspector.
    /// Invoke_GetMoreCoinCandyYES buys this PayType.
    /// </summary>
    [HideInInspector]
    public PayType curBuyIndex;

    /// <summary>
    /// Coin amount of the exchange tier picked by the last GetNeedGems call. It is shown in the
    /// need-more tip.
    /// </summary>
    private int coinNum;
    /// <summary>
    /// Tier index 0 to 3, written by GetNeedGems and read by Invoke_GemExCoin and
    /// Invoke_GemExCoin4Suit. ShowNeedMoreCoinCandy must run first so the index matches the cost on
    /// screen.
    /// </summary>
    private int exchangeIndex;

    private bool needExchangeCoin;

    public int ExchangeIndex
    {
        get { return exchangeIndex; }
        set { exchangeIndex = value; }
    }

    public bool NeedExchangeCoin
    {
        get { return needExchangeCoin; }
        set { needExchangeCoin = value; }
    }

    /// <summary>
    /// Works out the gem price and coin tier for the missing amount, then opens the tip with those
    /// values.
    /// </summary>
    public void ShowNeedMoreCoinCandy(CURRENCY_TYPE _type,int _curCost)
    {
        int curNeedGems = GetNeedGems(_curCost);
        needMoreCoinCandyTipObj.ShowNeedMoreCoinCandy(_type, _curCost, curNeedGems, coinNum, beIn360Mode);
    }

    #region 公用方法
    public void Invoke_GemExCoin()
    {
        // The exchange flag is set before PowerupsPanelLogic performs the exchange, so that code
        // can see it.
        NeedExchangeCoin = true;
        PowerupsPanelLogic.m_pIns.GemExchangeCoin(ExchangeIndex);
        needMoreCoinCandyTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_GemExCoin4Suit()
    {
        GemExCoin4Suit(ExchangeIndex);
    }

    public void GemExCoin4Suit(int _index)
    {
        PowerupsPanelLogic.m_pIns.GemExchangeCoin4SuitAbout(_index);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    #endregion


    /// <summary>
    /// Maps a coin cost onto one of four exchange tiers. As side effects it sets coinNum and
    /// ExchangeIndex. Example: a cost of 30000 is above 25000 and at most 55000, giving 120 gems,
    /// 55000 coins and index 2. A cost of zero or below falls into the first tier, and anything
    /// above 55000 into the last.
    /// </summary>
    public int GetNeedGems(int _curCost)
    {
        int need_Gems = 0;
        if (_curCost <= 10000)
        {
            need_Gems = 30;
            coinNum = 10000;
            ExchangeIndex = 0;
        }
        else if (_curCost > 10000 && _curCost <= 25000)
        {
            need_Gems = 60;
            coinNum = 25000;
            ExchangeIndex = 1;
        }
        else if (_curCost > 25000 && _curCost <= 55000)
        {
            need_Gems = 120;
            coinNum = 55000;
            ExchangeIndex = 2;
        }
        else
        {
            need_Gems = 200;
            coinNum = 98000;
            ExchangeIndex = 3;
        }
        return need_Gems;
    }
    /// <summary>
    /// Same tier thresholds as GetNeedGems, but it only returns the coin amount and changes no
    /// state. Example: a cost of 12000 returns 25000.
    /// </summary>
    public int GetExchangeCoins(int _curCost)
    {
        if (_curCost <= 10000)
        {
            return 10000;
        }
        else if (_curCost > 10000 && _curCost <= 25000)
        {
            return 25000;
        }
        else if (_curCost > 25000 && _curCost <= 55000)
        {
            return 55000;
        }
        else
        {
            return 98000;
        }
    }

    public void Invoke_GetMoreCoinCandyYES()
    {
        GetMoreCoinCandyYES(curBuyIndex);
    }

    /// <summary>
    /// Hides the tip before the platform purchase starts for the given PayType.
    /// </summary>
    public void GetMoreCoinCandyYES(PayType _payType)
    {
        needMoreCoinCandyTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
        PayManager.m_pIns.callPluginPurchase(_payType);
    }

    /// <summary>
    /// Declining clears every pending follow-up, so a later successful purchase does not complete
    /// the role exchange or auto-open boxes.
    /// </summary>
    public void Invoke_GetMoreCoinCandyNO()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        SuitCharacterPanel.m_pInstance.Buy2ExchangeRole = false;
        NeedExchangeCoin = false;
        ToOpenLevelBox = false;
        ToBuyPayBox = false;
        needMoreCoinCandyTipObj.Show(false);
    }

    //设置兑换数额档位
    public int ComputeIndexByCoinsNeed(int _needCoins)
    {
        // Same thresholds as GetNeedGems, returning only the index. Example: 25000 needed gives 1,
        // and 25001 gives 2.
        int curIndex = 0;
        if (_needCoins <= 10000)
        {
            curIndex = 0;
        }
        else if (_needCoins > 10000 && _needCoins <= 25000)
        {
            curIndex = 1;
        }
        else if (_needCoins > 25000 && _needCoins <= 55000)
        {
            curIndex = 2;
        }
        else
        {
            curIndex = 3;
        }
        return curIndex; 
    }

    #endregion
    //hand hero


    private UnlockSuccessTip _unlockSuccessTipObj;


    /// <summary>
    /// Created without Init.
    /// </summary>
    public UnlockSuccessTip unlockSuccessTipObj
    {
        get
        {
            if (null == _unlockSuccessTipObj)
            {
                _unlockSuccessTipObj = RegistTip<UnlockSuccessTip>("UnlockSuccessTip");
            }
            return _unlockSuccessTipObj;
        }
    }

    /// <summary>
    /// Shows the unlock tip for the role index with its name, then refreshes the character panel's
    /// upgrade and unlock state.
    /// </summary>
    public void HandRoleSucesss(int _index)
    {
        unlockSuccessTipObj.HandRoleSucesss(_index,RolePropertyManager.m_pIns.GetRoleName(_index),false);
        CharacterPanelLogic.m_pIns.RefreshUpdateAndUnlockState();
        SoundController.m_pIns.PlaySoundByName("GetProp");
    }

    /// <summary>
    /// Runs a pending callBack once, then handles a pending PK prompt and refreshes the rank detail
    /// buttons when those panels are current.
    /// </summary>
    public void Invoke_CloseHandRoleSucesssPanel()
    {
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }

        SoundController.m_pIns.PlaySoundByName("Button");
        if (IsShowPKIF && UILogic.m_pIns.CurPanelName == PANEL_NAME.PKENTERANCEPANEL)
        {
            IsShowPKIF = false;
            PKEntrancePanelLogic.m_pIns.ShowPKProgress();
        }
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.RANKDETAIL_PANEL)
        {
            RankDetailPanel.m_pIns.RefreshBtnShow();
        }
    }
    //Internet Request Fail

    public GameObject ConnectionFailed;

    public void ShowConnectionFailedPanel()
    {
        ConnectionFailed.SetActive(true);
    }

    /// <summary>
    /// Closing the connection-failed panel quits the application. The Unity editor ignores
    /// Application.Quit.
    /// </summary>
    public void Invoke_CloseConnectPanel()
    {
        UnityEngine.Application.Quit();
    }

    #region Request Fail
    private RequestFailTip _requestFailTipObj;



    public RequestFailTip requestFailTipObj
    {
        get
        {
            if (null == _requestFailTipObj)
            {
                _requestFailTipObj = RegistTip<RequestFailTip>("RequestFailTip");
                _requestFailTipObj.Init(this);
            }
            return _requestFailTipObj;
        }
    }

    public void ShowRequestFailTip()
    {
        requestFailTipObj.Show(true);
    }

    public void Invoke_CloseRequestFailTip()
    {
        requestFailTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion


    #region 360 IPA
    private bool beIn360Mode = false;
    /// <summary>
    /// Both 360 purchase handlers hide the need-more tip and buy a fixed PayType directly, without
    /// using curBuyIndex.
    /// </summary>
    public void Invoke_IAPBuy_360_Gem()
    {
        needMoreCoinCandyTipObj.Show(false);
        PayManager.m_pIns.callPluginPurchase(PayType.Item17);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_IAPBuy_360_Coin()
    {
        needMoreCoinCandyTipObj.Show(false);
        PayManager.m_pIns.callPluginPurchase(PayType.Item16);
        SoundController.m_pIns.PlaySoundByName("Button");
    }


    #endregion


    #region 礼包兑换

    private GiftAwardLogic _giftAwardLogic;
    /// <summary>
    /// The award component lives on the redeem success tip, so the first read also creates and
    /// registers that tip.
    /// </summary>
    private GiftAwardLogic giftAwardLogic
    {
        get
        {
            if (null == _giftAwardLogic)
            {
                _giftAwardLogic = redeemGiftSuccessTipObj.GetComponent<GiftAwardLogic>();
            }
            return _giftAwardLogic;
        }
    }

    private RedeemGiftSuccessTip _redeemGiftSuccessTipObj = null;
    public RedeemGiftSuccessTip redeemGiftSuccessTipObj
    {
        get
        {
            if (null == _redeemGiftSuccessTipObj)
            {
                _redeemGiftSuccessTipObj = RegistTip<RedeemGiftSuccessTip>("RedeemGiftSuccessTip");
                _redeemGiftSuccessTipObj.Init(this);
            }
            return _redeemGiftSuccessTipObj;
        }
    }

    public void Invoke_OpenRedeemPanel()
    {
        redeemGiftTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("Button");
        // Clears the code input each time the panel opens, so an old code is not submitted again.
        redeemGiftTipObj.CDK.value = string.Empty;
    }

    public void Invoke_CloseRedeemPanel()
    {
        redeemGiftTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Hides both failure panels and the success tip, whichever is open.
    /// </summary>
    public void Invoke_CloseRedeemFailedPanel()
    {
        RedeemFailedPanel.SetActive(false);
        RedeemNetFailedPanel.SetActive(false);
        redeemGiftSuccessTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Blocks a second submit while a request is pending. Both result handlers clear it.
    /// </summary>
    private bool bInGiftRedeem = false;
    private string cdKey = string.Empty;
    public void Invoke_Submit()
    {
        if (bInGiftRedeem) return;
        bInGiftRedeem = true;
        cdKey = redeemGiftTipObj.CDK.value;
        // Sends the player's UID and the URL-escaped code to the gift endpoint. Escaping keeps
        // characters such as "&" or spaces inside the code from breaking the query. A reply
        // starting with "Error" is treated as a rejected code, and any other reply as the award
        // list.
        ActivityControl.m_pIns.RequestWWW(Singleton<ServerLogic>.Instance.Url + "gift_system.php?uid=" + UserAccount.Instance.UID + "&cdkey=" + WWW.EscapeURL(cdKey),
            (www) => { if (www.text.StartsWith("Error")) OnRedeemGiftFail(www.text); else OnRedeemGiftSuccess(www.text); }, OnRedeemGiftFail);
    }
    private void OnRedeemGiftSuccess(string msg)
    {
        bInGiftRedeem = false;
        // The display map and the granted rewards are built separately: getAwardMap feeds the tip,
        // and AnalyseGift grants the items from the same message.
        PopGiftAwardTip(PKLogic.m_pIns.CorrectAward(getAwardMap(msg)), true);
        AnalyseGift(msg);
        redeemGiftTipObj.Show(false);
        redeemGiftSuccessTipObj.Show(true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    private void OnRedeemGiftFail(string msg)
    {
        bInGiftRedeem = false;
        redeemGiftTipObj.Show(false);
        // A server reply beginning with "Error" opens the failed-code panel. Any other message,
        // such as one from the request's failure callback, opens the network-failure panel.
        if (msg.StartsWith("Error"))
        {
            RedeemNetFailedPanel.SetActive(false);
            RedeemFailedPanel.SetActive(true);
        }
        else
        {
            RedeemNetFailedPanel.SetActive(true);
            RedeemFailedPanel.SetActive(false);
        }
    }


    public GameObject RedeemFailedPanel;
    public GameObject RedeemNetFailedPanel;

    public void PopGiftAwardTip(IDictionary<ChipType, int> _map, bool _flag)
    {
        giftAwardLogic.Bind(_map);
        giftAwardLogic.InitShow(_flag);
    }

    /// <summary>
    /// Same as PopGiftAwardTip, but it also opens the success tip, for callers outside the redeem
    /// flow.
    /// </summary>
    public void SetAndPopGiftAwardTip(IDictionary<ChipType, int> _map, bool _flag)
    {
        PopGiftAwardTip(_map, _flag);
        redeemGiftSuccessTipObj.Show(true);
    }

    /// <summary>
    /// Parses "type:count" pairs separated by semicolons. Example: "3:100;5:2;" gives {3:100, 5:2},
    /// and the empty part after the trailing ";" is skipped. Parts without exactly one ":" are
    /// ignored. Non-numeric text makes int.Parse throw, and a repeated type makes Dictionary.Add
    /// throw.
    /// </summary>
    private IDictionary<ChipType, int> getAwardMap(string _msg)
    {
        IDictionary<ChipType, int> map = new Dictionary<ChipType, int>();
        string[] lst = _msg.Split(new char[] { ';' });
        for (int i = 0; i < lst.Length; i++)
        {
            if (lst[i].Equals(string.Empty))
            {
                continue;
            }
            string[] ret = lst[i].Split(new char[] { ':' });
            if (ret.Length == 2)
            {
                map.Add((ChipType)int.Parse(ret[0]), int.Parse(ret[1]));
            }
        }

        return map;
    }

    /// <summary>
    /// Grants each "type:count" pair after PKLogic adjusts the split list. Empty parts and parts
    /// without exactly one ":" are skipped, as in getAwardMap.
    /// </summary>
    private void AnalyseGift(string msg)
    {
        string[] lst = PKLogic.m_pIns.CorrectAward(msg.Split(new char[] { ';' }));

        for (int i = 0; i < lst.Length; i++)
        {
            if (lst[i].Equals(string.Empty))
            {
                continue;
            }
            string[] ret = lst[i].Split(new char[] { ':' });
            if (ret.Length == 2)
            {
                GameRunningData.m_pIns.AcceptReward(ret[0].Convert2EnumType<ChipType>(), int.Parse(ret[1]));
            }
        }
    }

    #endregion


    private DisMonthPackageTip _disMonthTipObj;
    private AllHeroPackageTip _allHeroPackageTipObj;
    private NewYearPackageTip _newYearPackageTipObj;
    private LimitActivityTip _limitActivityTipObj;
    public GameObject BuyingPopPackage;
    private VipTip _vipTipObj;
    /// <summary>
    /// Cached GameObject of the VIP tip, filled on first read of VipLevelInfpLittlePanel.
    /// </summary>
    private GameObject vipLevelInfpLittlePanel;
    private VipUpgradeSuccessTip _vipUpgradeSuccessTipObj;
    private VipDailyGetAwardTip _vipDailyGetAwardTipObj;
    /// <summary>
    /// VIP buff type from the last ShowCurVipTipInfo call. ShowVipUpgradeSuccess reuses it to
    /// reopen the VIP tip.
    /// </summary>
    private VipBuffType curType;
    private VipGoldEXAwardTip _vipGoldEXAwardTipObj;



    private DisMonthPackageTip disMonthTipObj
    {
        get
        {
            if (null == _disMonthTipObj)
            {
                _disMonthTipObj = RegistTip<DisMonthPackageTip>("DisMonthPackageTip");
            }
            return _disMonthTipObj;                
        }
    }

    //所有英雄服装礼包
    private AllHeroPackageTip allHeroPackageTipObj
    {
        get
        {
            if (null == _allHeroPackageTipObj)
            {
                _allHeroPackageTipObj = RegistTip<AllHeroPackageTip>("AllHeroPackageTip");
                _allHeroPackageTipObj.Init(this);
            }
            return _allHeroPackageTipObj;
        }
    }

    //首次购买礼包
    private NewYearPackageTip newYearPackageTipObj
    {
        get
        {
            if (null == _newYearPackageTipObj)
            {
                _newYearPackageTipObj = RegistTip<NewYearPackageTip>("NewYearPackageTip");
            }
            return _newYearPackageTipObj;
        }
    }

    public void HideNewYearPackage()
    {
        newYearPackageTipObj.Hide();
    }

    /// <summary>
    /// Updates the shown count, and hides the tip once the package is reported as over.
    /// </summary>
    public void RefreshNewYearPackageNum(bool _isOver, int _showNum)
    {
        newYearPackageTipObj.RefreshNewYearPackageNum(_isOver, _showNum);
        if (_isOver)
        {
            HideNewYearPackage();
        }
    }

    /// <summary>
    /// Opens the new-year tip and starts the package count-down in TimeLimitActivityColdDown.
    /// </summary>
    public void Invoke_OpenIconFacePackage()
    {
        newYearPackageTipObj.Show(true);
        TimeLimitActivityColdDown.instance.StartPackageNumDown();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// After a successful buy, the tip and its entry button are hidden and the count-down is marked
    /// over.
    /// </summary>
    public void BuyPreferencePackageSuccess()
    {
        newYearPackageTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        TimeLimitView.instance.IconFacePackageBtn_Obj.SetActive(false);
        TimeLimitActivityColdDown.instance.m_bIsCountDownOver = true;
    }

    public void Invoke_CloseDiscountIconFacePackage()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_CloseDisMonth()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    //活动介绍
    private LimitActivityTip limitActivityTipObj
    {
        get
        {
            if (null == _limitActivityTipObj)
            {
                _limitActivityTipObj = RegistTip<LimitActivityTip>("LimitActivityTip");
            }
            return _limitActivityTipObj;
        }
    }

    /// <summary>
    /// Opens the activity intro only when the activity is ticking and the time-limit view allows
    /// entry. Otherwise it does nothing.
    /// </summary>
    public void Invoke_OpenLimitActivityIntro()
    {
        if (!ActivityLogic.m_pIns.TickEnable || !TimeLimitView.instance.AllowEnter)
        {
            return;
        }

        limitActivityTipObj.OpenLimitActivityTip(ActivityLogic.m_pIns);
    }

    //启动游戏时弹出的支付条
    public void ShowBuyingPop()
    {
        BuyingPopPackage.SetActive(true);
    }

    /// <summary>
    /// Hiding the purchase bar also cancels the pending purchase in PGIAPManager.
    /// </summary>
    public void HideBuyingPop()
    {
        BuyingPopPackage.SetActive(false);
        PGIAPManager.sharedInstance.CancelBuy();
    }

    #region VIP
    /// <summary>
    /// Loaded through LoadTip, so this tip is not added to AllPackageParObjLst.
    /// </summary>
    private VipTip vipTipObj
    {
        get
        {
            if (null == _vipTipObj)
            {
                _vipTipObj = LoadTip<VipTip>("VipTip");
                _vipTipObj.Init(this);
            }
            return _vipTipObj;
        }
    }

    public GameObject VipLevelInfpLittlePanel
    {
        get
        {
            if(null == vipLevelInfpLittlePanel)
            {
                vipLevelInfpLittlePanel = vipTipObj.gameObject;
            }
            return vipLevelInfpLittlePanel;
        }
    }

    private VipUpgradeSuccessTip vipUpgradeSuccessTipObj
    {
        get
        {
            if (null == _vipUpgradeSuccessTipObj)
            {
                _vipUpgradeSuccessTipObj = RegistTip<VipUpgradeSuccessTip>("VipUpgradeSuccessTip");
                _vipUpgradeSuccessTipObj.Init(this);
            }
            return _vipUpgradeSuccessTipObj;
        }
    }

    private VipDailyGetAwardTip vipDailyGetAwardTipObj
    {
        get
        {
            if (null == _vipDailyGetAwardTipObj)
            {
                _vipDailyGetAwardTipObj = RegistTip<VipDailyGetAwardTip>("VipDailyGetAwardTip");
                _vipDailyGetAwardTipObj.Init(this);
            }
            return _vipDailyGetAwardTipObj;
        }
    }
    /// <summary>
    /// 弹出添加 VIP 说明 界面
    /// </summary>
    /// <param name="_tType"></param>
    public void ShowCurVipTipInfo(VipBuffType _tType)
    {
        // The tip is skipped while the VIP info panel is open, while the level-choice panel is
        // current, or during the tutorial. The buff type is recorded before the tutorial check, so
        // it is remembered even when the tutorial blocks the tip.
        if(VipSystemPanelLogic.m_pIns != null && VipSystemPanelLogic.m_pIns.m_bIsVipInfoPanel)
        {
            return;
        }
        if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL)
        {
            return;
        }
        curType = _tType;
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        int _curVipLevel = Singleton<VipRunningData>.Instance.CurVipLevel;
        // Always passes the VIP info for level 1, whatever the current level. The icon tag is
        // looked up by the current level, which must be a key from 0 to 3 in ViplevelTagMap.
        Vip curVipInfo = Singleton<VipRunningData>.Instance.GetVipInfo(1);
        vipTipObj.ShowCurVipTipInfo(_tType,ViplevelTagMap[_curVipLevel], _curVipLevel, curVipInfo);
    }

    /// <summary>
    /// Maps a VIP level to an icon sprite name. Levels 2 and 3 share the same icon.
    /// </summary>
    private IDictionary<int, string> ViplevelTagMap = new Dictionary<int, string>() 
    {
        {0,"Icon_Gold Vip"},
        {1,"Icon_Platinum Vip"},
        {2,"Icon_Diamonds Vip"},
        {3,"Icon_Diamonds Vip"}
    };
    /// <summary>
    /// 弹出，升 VIP 成功界面
    /// </summary>
    public void ShowVipUpgradeSuccess()
    {
        // Re-arms the daily award, so closing the upgrade panel grants a daily award for the new
        // level through ShowDailyGetAwardPanel.
        hasAcceptThisDayVipAward = false;
        // Uses the level below the current one. Example: current level 2 looks up key 1,
        // "Icon_Platinum Vip".
        vipUpgradeSuccessTipObj.ShowVipUpgradeSuccess(ViplevelTagMap[ Singleton<VipRunningData>.Instance.CurVipLevel - 1]);
        ShowCurVipTipInfo(curType);
		SoundController.m_pIns.PlaySoundByName("GetProp");
    }

    public void Invoke_CloseVipUpVipLevelSuccessPanel()
    {
        vipUpgradeSuccessTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
        
        ShowDailyGetAwardPanel();
    }

    /// <summary>
    /// 领取每日 额外奖励
    /// </summary>
    /// <param name="_state"></param>
    public void ShowDailyGetAwardPanel(bool _state=false)
    {
        // Stores the state in DailyLogLogic before acceptVipAward either grants today's VIP award
        // or pops the add-up log award.
        Singleton<DailyLogLogic>.Instance.GetAwardstate =_state;
        acceptVipAward();
    }

    private VipGoldEXAwardTip vipGoldEXAwardTipObj
    {
        get
        {
            if (null == _vipGoldEXAwardTipObj)
            {
                _vipGoldEXAwardTipObj = RegistTip<VipGoldEXAwardTip>("VipGoldEXAwardTip");
                _vipGoldEXAwardTipObj.Init(this);
            }
            return _vipGoldEXAwardTipObj;
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void Invoke_CloseDailyGetAwardPanel()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        Singleton<DailyLogLogic>.Instance.PopAddUpLogAward();
    }

    /// <summary>
    /// VIP 购买
    /// </summary>
    public void Invoke_ButtomVipTipBuy()
    {
        // At the top VIP level no purchase starts and no sound plays.
        if(Singleton<VipRunningData>.Instance.IsMaxVipLevel)
        {
            return;
        }
        BuyVip();
        SoundController.m_pIns.PlaySoundByName("Button");

    }

    /// <summary>
    /// Buys the next VIP level: level 0 buys Item31, 1 buys Item32 and 2 buys Item33. Any other
    /// level only logs an error.
    /// </summary>
    private void BuyVip()
    {
        switch (Singleton<VipRunningData>.Instance.CurVipLevel)
        {
            case 0:
                PayManager.m_pIns.callPluginPurchase(PayType.Item31);
                break;
            case 1:
                PayManager.m_pIns.callPluginPurchase(PayType.Item32);
                break;
            case 2:
                PayManager.m_pIns.callPluginPurchase(PayType.Item33);
                break;
            default:
                Debug.LogError("vip Upgrade Error!!!");
                break;
        }
    }

    #endregion

    #region Request Cache Anim

    private RequestCacheAnim _requestCacheAnimObj;
    public bool IsCacheAnimShow = true;
    public bool IsCaching = true;
    public RequestCacheAnim requestCacheAnimObj
    {
        get
        {
            if (null == _requestCacheAnimObj)
            {
                _requestCacheAnimObj = LoadTip<RequestCacheAnim>("RequestCacheAnim");
            }
            return _requestCacheAnimObj;
        }
    }

    /// <summary>
    /// Records whether the animation is shown, for other scripts, before the animation is told to
    /// show or hide.
    /// </summary>
    public void ShowRequestCacheAnim (bool _state ,bool _needMask = false)
    {
        IsCacheAnimShow = _state; 
        requestCacheAnimObj.ShowRequestCacheAnim(_state, _needMask);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion


    #region 失败通用提示
    private RequestFailNewTip _requestFailNewTipObj;

    private RequestFailNewTip requestFailNewTipObj
    {
        get
        {
            if (null == _requestFailNewTipObj)
            {
                _requestFailNewTipObj = RegistTip<RequestFailNewTip>("RequestFailNewTip");
                _requestFailNewTipObj.Init(this);
            }
            return _requestFailNewTipObj;
        }
    }

    /// <summary>
    /// The text is set before the tip is shown, so the tip never appears with old content.
    /// </summary>
    public void ShowRequestFail(string _str)
    {
        requestFailNewTipObj.SetContent(_str);
        requestFailNewTipObj.Show(true);
    }

    public void Invoke_CloseRequestFail()
    {
        requestFailNewTipObj.Show(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion

    #region 无尽模式失败弹框
    private FailTip _requestFailEndlessTip;

    private FailTip requestFailEndlessTip
    {
        get
        {
            if (null == _requestFailEndlessTip)
            {
                _requestFailEndlessTip = RegistTip<FailTip>("RequestFailEndlessTip");
                _requestFailEndlessTip.Init(this);
            }
            return _requestFailEndlessTip;
        }
    }

    /// <summary>
    /// Fills the endless-mode failure tip with its title, body and two buttons, each with optional
    /// text, hint and callback, then shows it.
    /// </summary>
    public void ShowFailTip(string _tip,string _content,string _btn1Content,string _btn2Content,string _btn1Tip,string _btn2Tip,Action _btn1CallBack = null,Action _btn2CallBack = null)
    {
        requestFailEndlessTip.InitContent(_tip,_content, _btn1Content, _btn2Content, _btn1Tip, _btn2Tip, _btn1CallBack, _btn2CallBack);
        requestFailEndlessTip.Show(true);
    }

    #endregion



    [SerializeField]
    private GameObject blackLastRankMask;

    public void ShowBlackLastRankMask(bool _state)
    {
        blackLastRankMask.SetActive(_state);
    }

    #region 每日领取奖励处理

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps the date-change event from calling
    /// this object while it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        ServerTimeManager.OnDateChangeEvent += onDateChangeGetDailyAwardEventHandler;
    }
    void OnDisable()
    {
        
        ServerTimeManager.OnDateChangeEvent -= onDateChangeGetDailyAwardEventHandler;
    }
    /// <summary>
    /// A new server date re-arms the daily VIP award and grants it straight away.
    /// </summary>
    void onDateChangeGetDailyAwardEventHandler(DateTime _newDate)
    {
        hasAcceptThisDayVipAward = false;
        acceptVipAward();
    }

    /// <summary>
    /// Tracks only this session. It starts false and is reset by a date change or a VIP upgrade.
    /// </summary>
    private bool hasAcceptThisDayVipAward = false;

    /// <summary>
    /// Grants the daily VIP award once per day, or pops the add-up log award if today's award was
    /// already given. VIP level 0 gets nothing.
    /// </summary>
    void acceptVipAward()
    {
        if (Singleton<VipRunningData>.Instance.CurVipLevel == 0)
        {
            return;
        }
        // At VIP level 1 the Panada fourth suit is unlocked if still locked. If Panada is the
        // current hero outside the main panel, the running model's suit is switched and
        // re-rendered.
        if (Singleton<VipRunningData>.Instance.CurVipLevel == 1 && !Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.Panada, CLOTH_INDEX_TYPE.FOURTH))
        {
            Singleton<SuitManager>.Instance.UnlockOneSuit(HeroType.Panada, CLOTH_INDEX_TYPE.FOURTH);
            if (UILogic.m_pIns.CurPanelName != PANEL_NAME.MAIN_PANEL && GameRunningData.m_pIns.CurHeroType == HeroType.Panada)
            {
                RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>().ChangeSuit(CLOTH_INDEX_TYPE.SECOND, false, true);
                RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender();
            }
        }
        if (!hasAcceptThisDayVipAward)
        {
            // The flag is set before the rewards are granted, so a repeated call on the same day
            // goes to the add-up log branch.
            hasAcceptThisDayVipAward = true;
            vipDailyGetAwardTipObj.ShowVipAward(Singleton<VipRunningData>.Instance.CurVipLevel);
            IDictionary<ChipType,int> getDaiylAwardMap = Singleton<VipManager>.Instance.GetVipAward(Singleton<VipRunningData>.Instance.GetVipInfo());

            foreach (KeyValuePair<ChipType, int> item in getDaiylAwardMap)
            {
                GameRunningData.m_pIns.AcceptReward(item);
            }
            SoundController.m_pIns.PlaySoundByName("GetProp");
            // The item-begin panel may not exist. When it does, its counts are refreshed to show
            // the new rewards.
            if (ItemBeginPanelLogic.m_pIns != null)
            {
                ItemBeginPanelLogic.m_pIns.RefreshSurplusNumber();
            }
        }
        else
        {
            Singleton<DailyLogLogic>.Instance.PopAddUpLogAward();
        }
    }

    #endregion


    #region 女王，国王 
    private GoddesPackageTip _goddesPackageTipObj;
    private GoddesPackageTip goddesPackageTipObj
    {
        get
        {
            if (null == _goddesPackageTipObj)
            {
                _goddesPackageTipObj = RegistTip<GoddesPackageTip>("GoddesPackageTip");
            }
            return _goddesPackageTipObj;
        }
    }

    private MrRightPackageTip _mrRightPackageTipObj;
    private MrRightPackageTip mrRightPackageTipObj
    {
        get
        {
            if (null == _mrRightPackageTipObj)
            {
                _mrRightPackageTipObj = RegistTip<MrRightPackageTip>("MrRightPackageTip");
            }
            return _mrRightPackageTipObj;
        }
    }

    /// <summary>
    /// With both gifts enabled: if neither hero is unlocked, nothing shows. If only one is
    /// unlocked, that hero's package is tried. If both are, Random.Range(0, 2) returns 0 or 1,
    /// picking either package with even chance. With one gift enabled, only that hero's unlock
    /// state is checked.
    /// </summary>
    public void ShowGodGoddesPackage()
    {
        bool goddessIsUnlock = GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHMother].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK;
        bool pkingIsUnlock = GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHFather].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK;

        if (Singleton<RoleGiftManager>.Instance.EnableGodnessGift && Singleton<RoleGiftManager>.Instance.EnableGodGift)
        {
            if (!goddessIsUnlock && !pkingIsUnlock)
            {
                return;
            }
            if (goddessIsUnlock && !pkingIsUnlock)
            {
                ShowGoddesPackage();
                return;
            }

            if (!goddessIsUnlock && pkingIsUnlock)
            {
                ShowMrRightPackage();
                return;
            }

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                ShowGoddesPackage();
            }
            else
            {
                ShowMrRightPackage();
            }
        }
        else if (Singleton<RoleGiftManager>.Instance.EnableGodnessGift)
        {
            if (goddessIsUnlock)
            {
                ShowGoddesPackage();
            }
        }
        else if (Singleton<RoleGiftManager>.Instance.EnableGodGift && pkingIsUnlock)
        {
            ShowMrRightPackage();
        }

    }
    /// <summary>
    /// Shows the package only while the father hero is in NOT_UNLOCK_CAN_UNLOCK, and returns
    /// whether it was shown.
    /// </summary>
    public bool ShowMrRightPackage()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHFather].RoleRunningInfoObj.HeroState == HERO_STATE.NOT_UNLOCK_CAN_UNLOCK)
        {
            mrRightPackageTipObj.Show(true);
            return true;
        }
        return false;

    }
    public void CloseMrRightPackage()
    {
        mrRightPackageTipObj.Show(false);
    }

    /// <summary>
    /// Same rule as ShowMrRightPackage, applied to the mother hero.
    /// </summary>
    public bool ShowGoddesPackage()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHMother].RoleRunningInfoObj.HeroState == HERO_STATE.NOT_UNLOCK_CAN_UNLOCK)
        {
            goddesPackageTipObj.Show(true);
            return true;
        }
        return false;
    }

    public void CloseGoddesPackage()
    {
        goddesPackageTipObj.Show(false);
    }
    #endregion


    #region 夏家兄弟

    private SummerPackageTip _summerPackageTipObj;

    private SummerPackageTip summerPackageTipObj
    {
        get
        {
            if (null == _summerPackageTipObj)
            {
                _summerPackageTipObj = RegistTip<SummerPackageTip>("SummerPackageTip");
            }
            return _summerPackageTipObj;
        }
    }

    public void ShowSummerPackage()
    {
        summerPackageTipObj.Show(true);
    }

    public void CloseSummerPackage()
    {
        summerPackageTipObj.Show(false);
    }

    public void UpdatePackageNumber(string _numStr)
    {
        summerPackageTipObj.UpdatePackageNumber(_numStr);
    }

    /// <summary>
    /// Game count kept for the summer package. The setter wraps it back to 0 on reaching 5.
    /// </summary>
    private int gameTimes4Summer = 0;
    public int GameTimes4Summer
    {
        get
        {
            return gameTimes4Summer;
        }
        set
        {
            // Example: setting 5 while the count is at 4 stores 0 and clears the character panel's
            // HaveShowSummerPack, so the summer package can be shown again.
            if (value >= 5)
            {
                gameTimes4Summer = 0;
                CharacterPanelLogic.m_pIns.HaveShowSummerPack = false;
            }
            else
            {
                gameTimes4Summer = value;
            }
        }
    }

    #endregion


}
