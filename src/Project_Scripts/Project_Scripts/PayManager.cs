/*
 * Handles shop and package purchases through one singleton component. Most entry points either
 * grant the goods directly when debugMode is set, or pass a PayType to the payment plugin through
 * callPluginPurchase. The plugin's success handler switches on the returned item index and grants
 * rewards, mostly through AcceptPurchaseItem. That method looks the PayType up in ShopItemMap (one
 * currency amount) or PurchaseConfigMap (a bundle) and credits gold, gems or items entry by entry.
 * Persistent flags such as FirstBuyGem, FirstBuy6RMBGem and the Restored keys live in
 * LocalInfoLogic. The failure handler resets pending-purchase flags held on several other UI
 * singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameLogicNew.ItemLogic;
using GameLogicNew.RoleLogicNew;

public class PayManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake so other scripts reach the manager without a reference; it stays null until
    /// this component's Awake has run.
    /// </summary>
    public static PayManager m_pIns;

    [SerializeField]
    private bool debugMode = false;
    /// <summary>
    /// Set by callbackPurchaseCurrencySuccess before it grants currency. While the FirstBuyGem flag
    /// is still 0, this makes AcceptPurchaseItem double gem amounts. Nothing in this class clears
    /// it again.
    /// </summary>
    public bool purchaseSuccess;
    /// <summary>
    /// Read and cleared by BuyVipSuccessHandle to run LevelChoicePanelLogic.AutoUnlockBox after a
    /// VIP purchase; the failure handler also clears it.
    /// </summary>
    public bool NeedAutoUnlockBox;
    /// <summary>
    /// Sentinel keys in both reward maps: an entry keyed by CoinID credits gold, one keyed by GemID
    /// credits gems, and any other key is treated as an ItemType id.
    /// </summary>
    public static readonly int CoinID = 10000;
    //钻石前缀
    public static readonly int GemID = 20000;
    /// <summary>
    /// PayTypes checked by IsAllItemsRestored; each counts as restored once the local int
    /// "Restored" plus its enum name is non-zero.
    /// </summary>
    PayType[] _restoreItems = new PayType[]
    {
        PayType.Item12,
        PayType.Item21,
        PayType.Item30,
        PayType.Item31,
        PayType.Item32,
        PayType.Item33
    };

    void Awake() {
        m_pIns = this;
    }

    #region 购买免费礼包
    /// <summary>
    /// Grants the free package at once, with no plugin call and no debugMode check.
    /// </summary>
    public void Invoke_BuyFreePackage() {
        SuccessBuyFreePackage();
        SoundController.m_pIns.PlaySoundByName("GetProp");
    }
    #endregion

    #region 购买首次特价礼包
    public void Invoke_BuySpecialOfferPackage(Action _callBack = null) {
        // With no callback while the main panel is current, it calls itself once, passing the
        // resurrect-continue handler, so the run resumes after the purchase. That second call
        // takes the else branch because the callback is now non-null.
        if (null == _callBack && UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL) {
            Invoke_BuySpecialOfferPackage(MainPanelLogic.m_pIns.Invoke_ResurrectYesGoOn);
        }
        else {
            // No debugMode branch here; the callback reaches
            // specialOfferPackageTipObj.GetSpecialOfferPackage from the plugin's Item2 success
            // case.
            callPluginPurchase(PayType.Item2, _callBack);
        }
    }
    #endregion

    #region 超值礼包
    public void Invoke_BuyOverValuePackage() {
        // The debug path plays the reward sound and grants the package; the real path only plays
        // the button sound and waits for the plugin.
        if (debugMode) {
            SuccessBuyOverValuePackage();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
        else {
            SoundController.m_pIns.PlaySoundByName("Button");
            callPluginPurchase(PayType.Item3);
        }
    }
    #endregion

    #region 超级大礼包
    public void Invoke_BuySuperPackage() {
        if (debugMode) {
            SuccessBuySuperPackage();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
        else {
            SoundController.m_pIns.PlaySoundByName("Button");
            callPluginPurchase(PayType.Item4);
        }
    }
    #endregion

    #region 新手月卡
    public void Invoke_BuyMonthPackage() {
        if (debugMode) {
            SuccessBuyMonthPackage();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
        else {
            SoundController.m_pIns.PlaySoundByName("Button");
            callPluginPurchase(PayType.Item5);
        }

    }
    #endregion

    #region 回调成功购买后续操作
    //成功购买免费礼包
    public void SuccessBuyFreePackage() {
        // Item1 is found in PurchaseConfigMap, so this grants one IPDash and one IPShield and also
        // reinitialises the main panel's surplus number.
        AcceptPurchaseItem(PayType.Item1);
        FinishPanelLogic.m_pIns.HidePackage();
        PopPackageLogic.m_pIns.Invoke_CloseFreePackage();
    }

    //成功购买首次特价礼包
    public void SuccessBuySpecialOfferPackage(Action _callBack = null) {
        // Item2 grants 800 gold plus one each of IPDash, IPHealHP and IPShield before the tip
        // object shows the package and receives the callback.
        AcceptPurchaseItem(PayType.Item2);
        specialOfferPackageTipObj.GetSpecialOfferPackage(_callBack);
    }

    //成功购买超值礼包
    public void SuccessBuyOverValuePackage() {
        // Item3 grants 8000 gold, 15 gems and one each of IBDash, IBMoreHP and IBPlane.
        AcceptPurchaseItem(PayType.Item3);
        PopPackageLogic.m_pIns.GetOverValuePackage();
    }

    //成功购买超级大礼包
    public void SuccessBuySuperPackage() {
        AcceptPurchaseItem(PayType.Item4);
        PopPackageLogic.m_pIns.GetSuperPackage();
    }

    //成功购买新手月卡
    public void SuccessBuyMonthPackage() {

    }

    #endregion
    #region 绑定货币购买的回调

    //金币消耗
    public void Invoke_BuyCoin1() {
        // The currency buttons differ only in the PayType; the granted amount comes from
        // ShopItemMap, for example Item6 gives 5000 gold.
        purchaseCurrency(PayType.Item6);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyCoin2() {
        purchaseCurrency(PayType.Item7);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyCoin3() {
        purchaseCurrency(PayType.Item8);
        SoundController.m_pIns.PlaySoundByName("Button");

    }
    public void Invoke_BuyCoin4() {
        purchaseCurrency(PayType.Item22);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    //钻石消耗
    public void Invoke_BuyCandy1() {
        purchaseCurrency(PayType.Item9);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyCandy2() {
        purchaseCurrency(PayType.Item10);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_BuyCandy3() {
        purchaseCurrency(PayType.Item11);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Only this gem pack forwards both callbacks; it also hides the first-buy double-gem tip as
    /// soon as the button is pressed, before the purchase result is known.
    /// </summary>
    public void Invoke_BuyCandy4(Action _callBack = null, Action _callBack4Pop = null) {
        purchaseCurrency(PayType.Item23, _callBack, _callBack4Pop);
        SoundController.m_pIns.PlaySoundByName("Button");
        PowerupsPanelLogic.m_pIns.SetFirstBuyGemDoubleTipShow(false);
    }

    public void Invoke_BuyCandy4360() {
        purchaseCurrency(PayType.Item17);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Mirrors Invoke_BuySuperPackage but sends Item18 to the plugin. Item18 carries the same
    /// bundle as Item4, so the debug path granting Item4 gives identical goods.
    /// </summary>
    public void Invoke_BuySuperPackage4360() {
        if (debugMode) {
            SuccessBuySuperPackage();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
        else {
            SoundController.m_pIns.PlaySoundByName("Button");
            callPluginPurchase(PayType.Item18);
        }
    }

    public void Invoke_BuyAllHeroPackage4360() {
        callPluginPurchase(PayType.Item16);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// In debug mode the caller's callback runs before the grant, and _callBack4Pop is dropped.
    /// Otherwise both callbacks travel to the plugin and only run from its success handler.
    /// </summary>
    private void purchaseCurrency(PayType _payType, Action _callBack = null, Action _callBack4Pop = null) {
        if (debugMode) {
            if (null != _callBack) {
                _callBack();
            }
            callbackPurchaseCurrencySuccess(_payType);
        }
        else {
            this.callPluginPurchase(_payType, _callBack, _callBack4Pop);
        }
    }

    private void callbackPurchaseCurrencySuccess(PayType _payType) {
        // Must be set before AcceptPurchaseItem so that a gem pack bought while FirstBuyGem is 0
        // is credited double.
        this.purchaseSuccess = true;
        this.AcceptPurchaseItem(_payType);
        // The ShopItemMap indexer throws for a PayType missing from the map; every PayType passed
        // here from this class has an entry.
        int _typeId = this.ShopItemMap[_payType].Key;
        CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
        if (_typeId == CoinID) {
            // Item22 uses image 3; any other coin pack uses its enum integer minus 6, e.g. an enum
            // value of 7 gives image 1.
            int _imgIndex = _payType == PayType.Item22 ? 3 : (int) _payType - 6;
            // Item16 is forced to image 2 whatever its enum value gives.
            if (_payType == PayType.Item16) {
                _imgIndex = 2;
            }
            PopPackageLogic.m_pIns.ShowSuccessBuy(CURRENCY_TYPE.GOLD, this.ShopItemMap[_payType].Value, _imgIndex);
        }
        else if (_typeId == GemID) {
            // Gem packs use their enum integer minus 9, while Item23 and Item17 both use image 3.
            int _imgIndex = _payType == PayType.Item23 ? 3 : (int) _payType - 9;
            if (_payType == PayType.Item17) {
                _imgIndex = 3;
            }
            PopPackageLogic.m_pIns.ShowSuccessBuy(CURRENCY_TYPE.GEM, this.ShopItemMap[_payType].Value, _imgIndex);
        }
        else {
            // The goods were already granted above; this branch only skips the success popup and
            // logs the pair.
            Debug.LogError("_payType = " + _payType + "\t\ttType = " + _typeId);
        }
        SoundController.m_pIns.PlaySoundByName("GetProp");

        // Refreshes the count of upgradable items, since the new gold or gems may make more
        // upgrades affordable.
        PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
    }

    /// <summary>
    /// Bundle contents per PayType: each inner entry maps CoinID, GemID or an ItemType id to a
    /// count, granted entry by entry by AcceptPurchaseItem. Gem entries follow the same rules as
    /// shop packs. Example: Item4's 80 gems exceed 20 and so trigger FirstBuy6RMBGem on the first
    /// such grant, while Item3's 15 gems do not.
    /// </summary>
    public readonly IDictionary<PayType, IDictionary<int, int>> PurchaseConfigMap = new Dictionary<PayType, IDictionary<int, int>> {
        { PayType.Item1, 
            new Dictionary<int, int> {
                { ItemType.IPDash, 1 },
                { ItemType.IPShield, 1 },
            }
        },
        { PayType.Item2, 
            new Dictionary<int, int> {
                { CoinID, 800 },
                { ItemType.IPDash, 1 },
                { ItemType.IPHealHP, 1 },
                { ItemType.IPShield, 1 },
            }
        },
        { PayType.Item3,
            new Dictionary<int, int> {
                { CoinID, 8000 },
                { GemID, 15 },
                { ItemType.IBDash, 1 },
                { ItemType.IBMoreHP, 1 },
                { ItemType.IBPlane, 1 },
            }
        },
        { PayType.Item4,
            new Dictionary<int, int> {
                { CoinID, 45000 },
                { GemID, 80 },
                { ItemType.IPDash, 3 },
                { ItemType.IPHealHP, 3 },
                { ItemType.IPShield, 3 },
            }
        },
        { PayType.Item5,
            new Dictionary<int, int> {
                { CoinID, 30000 },
                { GemID, 100 },
            }
        },
        { PayType.Item12,
          new Dictionary<int, int> {
            { GemID, 50 },
            { ItemType.IBDash, 3 },
            { ItemType.IBMoreHP, 3 },
            { ItemType.IBPlane, 3 },
              } 
        },
        {PayType.Item18,
          new Dictionary<int, int> {
            { CoinID, 45000 },
            { GemID, 80 },
            { ItemType.IPDash, 3 },
            { ItemType.IPHealHP, 3 },
            { ItemType.IPShield, 3 },
              } 
        },
        {PayType.Item19,
          new Dictionary<int, int> {
            { CoinID, 3000 },
            { ItemType.IBDash, 2 },
            { ItemType.IBMoreHP, 2 },
            { ItemType.IBPlane, 2 },
              } 
        },
        {PayType.Item20,
          new Dictionary<int, int> {
            { CoinID, 30000 },
            { GemID, 100 },
              } 
        },
        {PayType.Item30,
          new Dictionary<int, int> {
            { GemID, 10 },
            { CoinID, 3000 },
            { ItemType.IBDash, 1 },
            { ItemType.IBMoreHP, 1 },
            { ItemType.IBPlane, 1 },
              } 
        },
        {PayType.Item31,
          new Dictionary<int, int> {
            { GemID, 10 },
            { CoinID, 15000 },
            { ItemType.IBDash, 1 },
            { ItemType.IBMoreHP, 1 },
            { ItemType.IBPlane, 1 },
              } 
        },
    };
    /// <summary>
    /// Single-currency packs. AcceptPurchaseItem checks this map before PurchaseConfigMap, so it
    /// wins for a PayType found in both. Example: Item9 gives 20 gems, or 40 on a first purchase;
    /// 20 is not above 20, so FirstBuy6RMBGem is not triggered.
    /// </summary>
    public readonly IDictionary<PayType, KeyValuePair<int, int>> ShopItemMap = new Dictionary<PayType, KeyValuePair<int, int>> {
        { PayType.Item6, new KeyValuePair<int, int>(CoinID, 5000) },
        { PayType.Item7, new KeyValuePair<int, int>(CoinID, 18000) },
        { PayType.Item8, new KeyValuePair<int, int>(CoinID, 45000) },
        { PayType.Item9, new KeyValuePair<int, int>(GemID, 20) },
        { PayType.Item10, new KeyValuePair<int, int>(GemID, 100) },
        { PayType.Item11, new KeyValuePair<int, int>(GemID, 150) },
        {PayType.Item16, new KeyValuePair<int, int>(CoinID, 45000)},
        {PayType.Item17, new KeyValuePair<int, int>(GemID, 250)},
        {PayType.Item22, new KeyValuePair<int, int>(CoinID, 80000)},
        { PayType.Item23, new KeyValuePair<int, int>(GemID, 250) },
    };

    #endregion

    public void ShowBuyRoleSuccess() {
        // Acts only when the unlock window flagged a role IAP: it re-enters the window for the
        // stored role index, then clears the flag so a later call does nothing.
        if (UnLockCharacterWin.m_pInstance.buyRoleIAP) {
            UnLockCharacterWin.m_pInstance.OnEnter(UnLockCharacterWin.m_pInstance.curBuyRoleIndex);
            UnLockCharacterWin.m_pInstance.buyRoleIAP = false;

        }
    }

    public void ShowBuySuitSuccess() {
    }

    #region 通用代码
    /// <summary>
    /// Returns true only the first time for a PayType and sets the flag in the same call, so
    /// restored goods can be granted once. The key is "Restored" followed by the enum member name.
    /// </summary>
    private bool CheckRestoredItem(PayType _payType)
    {
        string keyStr = "Restored" + _payType;
        if (LocalInfoLogic.m_pIns.GetInt(keyStr, 0) == 0)
        {
            LocalInfoLogic.m_pIns.SetInt(keyStr, 1);
            return true;
        }
        return false;
    }

    public bool IsAllItemsRestored()
    {
        int i;
        // Stops at the first flag still 0, so i reaches the array length only when every listed
        // item has been restored.
        for (i = 0; i < _restoreItems.Length; i++) {
            string keyStr = "Restored" + _restoreItems[i];
            if (LocalInfoLogic.m_pIns.GetInt(keyStr, 0) == 0) {
                break;
            }
        }
        return i >= _restoreItems.Length;
    }

    public void AddRestoreProductCallback()
    {
    }
    /// <summary>
    /// Sends the PayType as an int to PGIAPManager.BuyItemTrigger together with a success and a
    /// failure handler. The callbacks given here are captured and run only by the cases that use
    /// them.
    /// </summary>
    public void callPluginPurchase(PayType _payType, Action _callBack = null, Action _callBack4Pop = null) {

        PGIAPManager.sharedInstance.BuyItemTrigger((int)_payType, new EventResultWithPayItem((PayItem payItem) => {
            // Switches on the index the plugin reports rather than on _payType. An index with no
            // case grants nothing, but the refresh after the switch still runs.
            switch ((PayType)payItem.index) {

                case PayType.Item1:
                    AcceptPurchaseItem(PayType.Item1);
                    PopPackageLogic.m_pIns.GetFreePackage();
                    FinishPanelLogic.m_pIns.HidePackage();
                    break;
                case PayType.Item2:
                    AcceptPurchaseItem(PayType.Item2);
                    // Only the Item2 case hands _callBack to the tip object instead of invoking it
                    // directly.
                    specialOfferPackageTipObj.GetSpecialOfferPackage(_callBack);
                    FinishPanelLogic.m_pIns.HidePackage();
                    break;
                case PayType.Item3:
                    AcceptPurchaseItem(PayType.Item3);
                    PopPackageLogic.m_pIns.GetOverValuePackage();
                    FinishPanelLogic.m_pIns.HidePackage();
                    break;
                case PayType.Item4:
                    AcceptPurchaseItem(PayType.Item4);
                    PopPackageLogic.m_pIns.GetSuperPackage();
                    break;
                case PayType.Item5:
                    break;
                case PayType.Item6:
                    callbackPurchaseCurrencySuccess(PayType.Item6);
                    break;
                case PayType.Item7:
                    callbackPurchaseCurrencySuccess(PayType.Item7);
                    break;
                case PayType.Item8:
                    callbackPurchaseCurrencySuccess(PayType.Item8);
                    break;
                case PayType.Item9:
                    callbackPurchaseCurrencySuccess(PayType.Item9);
                    // FirstBuyGem is set only after the grant, so the doubling in
                    // AcceptPurchaseItem applies to this purchase but to none after it.
                    LocalInfoLogic.m_pIns.SetInt("FirstBuyGem", 1);
                    PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
                    break;
                case PayType.Item10:
                    callbackPurchaseCurrencySuccess(PayType.Item10);
                    LocalInfoLogic.m_pIns.SetInt("FirstBuyGem", 1);
                    PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
                    break;
                case PayType.Item11:
                    callbackPurchaseCurrencySuccess(PayType.Item11);
                    LocalInfoLogic.m_pIns.SetInt("FirstBuyGem", 1);
                    PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
                    break;
                case PayType.Item12:
                    AcceptPurchaseItem(PayType.Item12);
                    CharacterPanelLogic.m_pIns.BuyIconFaceSuccess();
                    CollectInfoManager.instance.OnSelfItem("12", "购买铁面侠");
                    // The pop callback is stored on PopPackageLogic for the popup to use later,
                    // while the caller's callback runs immediately.
                    PopPackageLogic.m_pIns.callBack = _callBack4Pop;
                    FinishPanelLogic.m_pIns.HidePackage();
                    if (null != _callBack) { _callBack(); }
                    break;
                case PayType.Item13:
                    MainPanelLogic.m_pIns.Invoke_ResurrectYesGoOn();
                    // The first bought relive also credits 20 gems; the FirstBuyRelive flag keeps
                    // this to once.
                    if (LocalInfoLogic.m_pIns.GetInt("FirstBuyRelive", 0) == 0) {
                        GameRunningData.m_pIns.UpdateGem(20);
                        LocalInfoLogic.m_pIns.SetInt("FirstBuyRelive", 1);
                    }
                    if (Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
                        // Appending string.Empty turns the current level id into the string the
                        // event expects.
                        CollectInfoManager.instance.OnSelfItem("20", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + string.Empty);

                    }
                    break;
                case PayType.Item14:
                    MainPanelLogic.m_pIns.Invoke_ResurrectYesSuper();
                    if (Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
                        CollectInfoManager.instance.OnSelfItem("20", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + string.Empty);

                    }
                    break;
                case PayType.Item15:
                    GameRunningData.m_pIns.UpgradeAllByOneClickSuccess();
                    break;
                case PayType.Item16:
                    GameRunningData.m_pIns.UnlockAllHero();
                    PopPackageLogic.m_pIns.GetAllHeroPackage();
                    FinishPanelLogic.m_pIns.HidePackage();
                    PopPackageLogic.m_pIns.callBack = _callBack4Pop;
                    if (null != _callBack) { _callBack(); }
                    break;
                case PayType.Item17:
                    callbackPurchaseCurrencySuccess(PayType.Item17);
                    LocalInfoLogic.m_pIns.SetInt("FirstBuyGem", 1);
                    PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
                    PopPackageLogic.m_pIns.callBack = _callBack4Pop;
                    if (null != _callBack) { _callBack(); }
                    break;
                case PayType.Item18:
                    AcceptPurchaseItem(PayType.Item18);
                    PopPackageLogic.m_pIns.GetSuperPackage();
                    break;
                case PayType.Item19:
                    AcceptPurchaseItem(PayType.Item19);
                    CharacterPanelLogic.m_pIns.BuyIconFaceSuccess();
                    FinishPanelLogic.m_pIns.HidePackage();
                    break;
                case PayType.Item20:
                    break;
                case PayType.Item21:
                    GameRunningData.m_pIns.UnlockAllHero();
                    PopPackageLogic.m_pIns.GetAllHeroPackage();
                    FinishPanelLogic.m_pIns.HidePackage();
                    CharacterPanelLogic.m_pIns.RefreshBtnStateForAllHeroPackage();
                    PopPackageLogic.m_pIns.callBack = _callBack4Pop;
                    if (null != _callBack) { _callBack(); }
                    break;
                case PayType.Item22:
                    callbackPurchaseCurrencySuccess(PayType.Item22);
                    break;
                case PayType.Item23:
                    callbackPurchaseCurrencySuccess(PayType.Item23);
                    LocalInfoLogic.m_pIns.SetInt("FirstBuyGem", 1);
                    PopPackageLogic.m_pIns.callBack = _callBack4Pop;
                    if (null != _callBack) { _callBack(); }
                    break;
                case PayType.Item30:
                    AcceptPurchaseItem(PayType.Item30);
                    PopPackageLogic.m_pIns.BuyPreferencePackageSuccess();
                    // Besides its bundle, Item30 unlocks BHSon's second suit and records
                    // hasBuyPreferencePackage.
                    Singleton<SuitManager>.Instance.UnlockOneSuit(HeroType.BHSon, CLOTH_INDEX_TYPE.SECOND);
                    LocalInfoLogic.m_pIns.SetInt("hasBuyPreferencePackage", 1);
                    break;
                case PayType.Item31:
                    // Item31, Item32 and Item33 all take the same VIP upgrade path.
                    BuyVipSuccessHandle();
                    break;
                case PayType.Item32:
                    BuyVipSuccessHandle();
                    break;
                case PayType.Item33:
                    BuyVipSuccessHandle();
                    break;
                case PayType.Item40:
                    BuySummerPackageSuccess();
                    break;
                case PayType.Item41:
                    BuyMrRightPackageSuccess();
                    break;

                case PayType.Item42:
                    BuyGoddesPackageSuccess();
                    break;
            }
            // Runs after any reported index: it refreshes the upgrade count and then performs a
            // pending gem-to-coin exchange if PopPackageLogic asked for one.
            PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
            if (PopPackageLogic.m_pIns.NeedExchangeCoin) {
                PopPackageLogic.m_pIns.Invoke_GemExCoin();
            }
        }), new EventResultWithPayItem((PayItem payItem) => {
            // Clears the pending-purchase flags on the unlock window, suit panel, package popup
            // and this manager, so a later unrelated purchase does not act on stale state.
            Debug.LogError("pay faield");
            UnLockCharacterWin.m_pInstance.buyRoleIAP = false;
            SuitCharacterPanel.m_pInstance.m_bIsBuying = false;
            SuitCharacterPanel.m_pInstance.BuySuitIAP = false;
            PopPackageLogic.m_pIns.NeedExchangeCoin = false;
            SuitCharacterPanel.m_pInstance.Buy2ExchangeRole = false;
            PopPackageLogic.m_pIns.ToBuyPayBox = false;
            PopPackageLogic.m_pIns.ToOpenLevelBox = false;
            NeedAutoUnlockBox = false;
        }));
    }

    private void BuyVipSuccessHandle() {
        Singleton<VipRunningData>.Instance.UpdateVipLevel();
        PopPackageLogic.m_pIns.ShowVipUpgradeSuccess();
        PKEntrancePanelLogic.m_pIns.VipUpgradeRefreshFreeTimes();
        // The PK entrance panel is refreshed and then hidden unless it is the current panel.
        if (UILogic.m_pIns.CurPanelName != PANEL_NAME.PKENTERANCEPANEL) {
            PKEntrancePanelLogic.m_pIns.gameObject.SetActive(false);
        }
        // On the main panel the resurrect tip is shown again, presumably with the new VIP level
        // taken into account.
        if(UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL) {
            MainPanelLogic.m_pIns.ShowResurrectTipReal();
        }
        // Cleared after use so a later VIP purchase does not unlock a box again.
        if (NeedAutoUnlockBox) {
            LevelChoicePanelLogic.m_pIns.AutoUnlockBox();
            NeedAutoUnlockBox = false;
        }
    }

    #region 通用接受物品
    /// <summary>
    /// A PayType found in neither map grants nothing. Only the bundle path reinitialises the main
    /// panel's surplus number.
    /// </summary>
    public void AcceptPurchaseItem(PayType _payType) {
        if (ShopItemMap.ContainsKey(_payType)) {
            AcceptPurchaseItem(ShopItemMap[_payType]);
        }
        else if (PurchaseConfigMap.ContainsKey(_payType)) {
            AcceptPurchaseItem(PurchaseConfigMap[_payType]);
            MainPanelLogic.m_pIns.surplusNumberInit();
        }
        else {

        }
    }

    public void AcceptPurchaseItem(KeyValuePair<int, int> _pair) {


        if (_pair.Key == CoinID) {
            GameRunningData.m_pIns.UpdateGold(_pair.Value);
        }
        else if (_pair.Key == GemID) {
            // Gems are doubled only while FirstBuyGem is still 0 and purchaseSuccess is set, e.g.
            // Item10 credits 200 instead of 100 on the first gem purchase.
            if (LocalInfoLogic.m_pIns.GetInt("FirstBuyGem", 0) == 0 && purchaseSuccess) {
                GameRunningData.m_pIns.UpdateGem(_pair.Value * 2);
            }
            else {
                GameRunningData.m_pIns.UpdateGem(_pair.Value);
            }
            // The test uses the configured value, not the doubled one, and runs once per install
            // through the FirstBuy6RMBGem flag: 50, 80, 100, 150 and 250 qualify, while 10, 15 and
            // 20 do not.
            if (_pair.Value > 20 && LocalInfoLogic.m_pIns.GetInt("FirstBuy6RMBGem", 0) == 0) {
                FirstBuy6RMBGem();
                LocalInfoLogic.m_pIns.SetInt("FirstBuy6RMBGem", 1);
            }
        }
        else {
            // An item key is granted only when ItemType.GetNameByType gives a non-empty name;
            // otherwise the pair is logged and dropped.
            if (!ItemType.GetNameByType(_pair.Key).Equals(string.Empty)) {
                ItemClassManager.m_pIns.GetItem(_pair.Key, _pair.Value, false);
            }
            else {
                Debug.LogError("_pair = " + _pair);
            }
        }
    }

    public void FirstBuy6RMBGem() {
        // Does nothing if BHSon's third suit is already unlocked. NeedShowFirst6GemSuit stays true
        // when a suit IAP is in progress, which also skips the unlock here.
        if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD)) {
            NeedShowFirst6GemSuit = true;//用于界面Close消失的整个过程中的镜头切换问题
            if (!SuitCharacterPanel.m_pInstance.BuySuitIAP) {
                Singleton<SuitManager>.Instance.UnlockOneSuit(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD);
                // The preview is redressed only when the character panel is current and showing
                // BHSon.
                if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL && CharacterPanelLogic.m_pIns.PreSeeRoleType == HeroType.BHSon) {
                    SuitPreviewLogic.m_pIns.DressThisSuit(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD);
                    SuitPreviewLogic.m_pIns.UpdateSuitButton();
                    CharacterManager.m_pIns.UpdatePreviewSee();
                    CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
                }
                NeedShowFirst6GemSuit = false;
            }
        }
    }

    /// <summary>
    /// Grants each entry through the pair overload, so an empty map grants nothing.
    /// </summary>
    public void AcceptPurchaseItem(IDictionary<int, int> _map) {
        foreach (KeyValuePair<int, int> _value in _map) {
            AcceptPurchaseItem(_value);
        }
    }
    #endregion

    private SpecialOfferPackageTip _specialOfferPackageTipObj;
    #endregion
    /// <summary>
    /// Registers the tip with PopPackageLogic on first access and caches it, so later reads reuse
    /// the same object.
    /// </summary>
    public SpecialOfferPackageTip specialOfferPackageTipObj {
        get {
            if (null == _specialOfferPackageTipObj) {
                _specialOfferPackageTipObj = PopPackageLogic.m_pIns.RegistTip<SpecialOfferPackageTip>("SpecialOffer_Package");
            }
            return _specialOfferPackageTipObj;
        }
    }

    #region 铁面侠
    /// <summary>
    /// The debug path grants Item12 but runs neither callback, unlike the plugin path, which runs
    /// both.
    /// </summary>
    public void Invoke_BuyIronMan(Action _callBack = null, Action _callBack4Pop = null) {
        if(debugMode) {
            SuccessBuyIronMan();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        } else {
            callPluginPurchase(PayType.Item12, _callBack, _callBack4Pop);
        }
    }
    public void SuccessBuyIronMan() {
        AcceptPurchaseItem(PayType.Item12);
        CharacterPanelLogic.m_pIns.BuyIconFaceSuccess();
    }

    public void Invoke_BuyDisIronMan() {

    }

    #endregion

    #region 新手月卡(已取消，都包含在超值礼包中)

    public void Invoke_BuyDisMonth() {

    }

    #endregion

    #region 购买全英雄礼包
    /// <summary>
    /// No debug branch; the plugin's Item21 case unlocks all heroes and runs both callbacks.
    /// </summary>
    public void Invoke_BuyAllHeroPackage(Action _callBack = null, Action _callBack4Pop = null) {
        callPluginPurchase(PayType.Item21, _callBack, _callBack4Pop);
    }

    #endregion

    #region 特惠礼包
    public void Invoke_BuyPreferencePackage() {
        callPluginPurchase(PayType.Item30);
        
    }

    #endregion


    #region 死亡复活
    public bool NeedShowFirst6GemSuit = false;
    /// <summary>
    /// Checks in priority order: a tutorial or tutorial revive is free, and a pending VIP relive is
    /// free and consumed. If ReviveAnswerChance is 1, the quiz panel opens. Otherwise the special
    /// offer is shown until HaveBuySpecialOfferPackage is set, and only after that is Item13
    /// bought.
    /// </summary>
    public void Invoke_BuyRevive() {
        SoundController.m_pIns.PlaySoundByName("Button");

        if (Singleton<TutorialControl>.Instance.IsTutorialEnable || GameUIController.m_pIns.IsTutorialRevive) {
            MainPanelLogic.m_pIns.Invoke_ResurrectYesGoOn();
            CollectInfoManager.instance.GuideEvent("Guide_Fuhuo");
            GameUIController.m_pIns.IsTutorialRevive = false;
        }
        else {
            if (MainPanelLogic.m_pIns.b_mIsVipRelive) {
                MainPanelLogic.m_pIns.Invoke_ResurrectYesGoOn();
                MainPanelLogic.m_pIns.b_mIsVipRelive = false;
            }
            else {
                if (GamePlayerPrefsData.Instance.ReviveAnswerChance == 1) {
                    PreWarAnswerPanelLogic.m_pInstance.ReviveOnEnter();
                }
                else {
                    if (LocalInfoLogic.m_pIns.GetInt("HaveBuySpecialOfferPackage", 0) == 0) {
                        specialOfferPackageTipObj.ShowSpecialOfferPackage(true);
                    }
                    else {
                        callPluginPurchase(PayType.Item13);
                    }
                }
            }
        }
    }

    public void Invoke_BuySuperRevive() {
        // During the tutorial the call returns before even the button sound plays.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable) {
            return;
        }
        SoundController.m_pIns.PlaySoundByName("Button");

        if (debugMode) {
            MainPanelLogic.m_pIns.Invoke_ResurrectYesSuper();
        } else {
            callPluginPurchase(PayType.Item14);
        }
    }
    #endregion


    #region 关卡中所有武器一键XXX
    /// <summary>
    /// The debug path upgrades at once; otherwise the Item15 success case calls the same
    /// GameRunningData method.
    /// </summary>
    public void Invoke_UpgradeAllByOneClick() {
        if (debugMode) {
            GameRunningData.m_pIns.UpgradeAllByOneClickSuccess();
        } else {
            callPluginPurchase(PayType.Item15);
        }
        
    }
    #endregion


    #region 观看视频领金币

    /// <summary>
    /// Only logs the failed video playback.
    /// </summary>
    private void PlayVideoFail() {
        Debug.LogError("PlayVideoFail!");
    }
    #endregion

    #region 熊猫礼包购买

    /// <summary>
    /// Opens the unlock window on the Panada hero, starts that window's own IAP purchase, then
    /// closes the panda package popup.
    /// </summary>
    public void Invoke_BuyPandaPackage() {
        UnLockCharacterWin.m_pInstance.OnEnter(HeroType.Panada);
        UnLockCharacterWin.m_pInstance.Invoke_IAPBuy();
        PopPackageLogic.m_pIns.ClosePandaPackage();
    }

    #endregion

    #region 仙女包购买

    /// <summary>
    /// Activates BHMother, records the unlock, shows the success tip and persists
    /// GoddesPackageHasBuy. The preview switches to her only if another role is currently
    /// previewed.
    /// </summary>
    public void BuyGoddesPackageSuccess() {
        PopPackageLogic.m_pIns.CloseGoddesPackage();
        GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHMother].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
        CollectInfoManager.instance.UnlockRole(HeroType.BHMother);
        PopPackageLogic.m_pIns.unlockSuccessTipObj.HandRoleSucesss(HeroType.BHMother, RolePropertyManager.m_pIns.GetRoleName(HeroType.BHMother), true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        LocalInfoLogic.m_pIns.SetInt("GoddesPackageHasBuy", 1);
        GameRunningData.m_pIns.ActiveHero(HeroType.BHMother);
        if (CharacterPanelLogic.m_pIns.PreSeeRoleType != HeroType.BHMother) {
            CharacterPanelLogic.m_pIns.PreSeeRoleType = HeroType.BHMother;
            GameRunningData.m_pIns.ActiveHero(HeroType.BHMother);
            CharacterManager.m_pIns.ShowCurHeroModel(HeroType.BHMother);
            SuitPreviewLogic.m_pIns.DressThisSuit(HeroType.BHMother, Singleton<SuitManager>.Instance.PreviewSuit(HeroType.BHMother));
            
        }
        CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
        CharacterPanelLogic.m_pIns.ShowUnlockPanel(HeroType.BHMother);
        SoundController.m_pIns.PlaySoundByName("ChangeRoles");
        SuitCharacterPanel.m_pInstance.SwitchRole(HeroType.BHMother);
        
        // Refreshes the role navigation and package display after the unlock, and updates the
        // powerups panel only when it is current.
        CharacterPanelLogic.m_pIns.SetNextLastBtn();
        CharacterPanelLogic.m_pIns.UpdateNewPackage();
        if(UILogic.m_pIns.CurPanelName == PANEL_NAME.POWERUPS_PANEL) {
            PowerupsPanelLogic.m_pIns.UpdatePackageShow();
        }
    }
    public void Invoke_BuyGoddesPackage(Action _callBack = null,Action _callBack4Pop = null) {
        if (debugMode) {
            BuyGoddesPackageSuccess();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        } else {
            callPluginPurchase(PayType.Item42, _callBack, _callBack4Pop);
        }
        
    }
    #endregion

    #region 正义爸爸包购买

    /// <summary>
    /// Runs the same unlock sequence as BuyGoddesPackageSuccess, applied to BHFather.
    /// </summary>
    public void BuyMrRightPackageSuccess() {
        PopPackageLogic.m_pIns.CloseMrRightPackage();
        GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHFather].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
        CollectInfoManager.instance.UnlockRole(HeroType.BHFather);
        PopPackageLogic.m_pIns.unlockSuccessTipObj.HandRoleSucesss(HeroType.BHFather, RolePropertyManager.m_pIns.GetRoleName(HeroType.BHFather), true);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        LocalInfoLogic.m_pIns.SetInt("GoddesPackageHasBuy", 1);
        GameRunningData.m_pIns.ActiveHero(HeroType.BHFather);
        if (CharacterPanelLogic.m_pIns.PreSeeRoleType != HeroType.BHFather) {
            CharacterPanelLogic.m_pIns.PreSeeRoleType = HeroType.BHFather;
            GameRunningData.m_pIns.ActiveHero(HeroType.BHFather);
            CharacterManager.m_pIns.ShowCurHeroModel(HeroType.BHFather);
            SuitPreviewLogic.m_pIns.DressThisSuit(HeroType.BHFather, Singleton<SuitManager>.Instance.PreviewSuit(HeroType.BHFather));

        }
        CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
        CharacterPanelLogic.m_pIns.ShowUnlockPanel(HeroType.BHFather);
        SoundController.m_pIns.PlaySoundByName("ChangeRoles");
        SuitCharacterPanel.m_pInstance.SwitchRole(HeroType.BHFather);

        CharacterPanelLogic.m_pIns.SetNextLastBtn();
        CharacterPanelLogic.m_pIns.UpdateNewPackage();
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.POWERUPS_PANEL) {
            PowerupsPanelLogic.m_pIns.UpdatePackageShow();
        }
    }    

    /// <summary>
    /// The debug path unlocks directly; otherwise the plugin's Item41 case calls
    /// BuyMrRightPackageSuccess.
    /// </summary>
    public void Invoke_BuyMrRightPackage(Action _callBack = null, Action _callBack4Pop = null) {
        if (debugMode) {
            BuyMrRightPackageSuccess();
            SoundController.m_pIns.PlaySoundByName("GetProp");
        } else {
            callPluginPurchase(PayType.Item41, _callBack, _callBack4Pop);
        }
    }

    #endregion

    #region 夏日活动礼包购买
    /// <summary>
    /// The debug path calls the success handler, which plays the reward sound itself.
    /// </summary>
    public void Invoke_BuySummerPackage(Action _callBack = null, Action _callBack4Pop = null) {
        if (debugMode) {
            BuySummerPackageSuccess();
        } else {
            callPluginPurchase(PayType.Item40, _callBack, _callBack4Pop);
        }
        
    }

    /// <summary>
    /// Grants whatever the maps hold for Item40, then 10 Panada chips. It persists
    /// SummerPackageHasBuy and mirrors it on SummerTimeLimit, so the summer package no longer
    /// shows.
    /// </summary>
    public void BuySummerPackageSuccess() {
        AcceptPurchaseItem(PayType.Item40);
        GameRunningData.m_pIns.AcceptReward(ChipType.PanadaChip, 10);
        LocalInfoLogic.m_pIns.SetInt("SummerPackageHasBuy", 1);
        SummerTimeLimit.m_pIns.SummerPackageHasBuy = true;
        SoundController.m_pIns.PlaySoundByName("GetProp");
        CharacterPanelLogic.m_pIns.UpdateSummerPackageShow(false);
    }
    #endregion
}
