/*
 * Lantern exchange panel with two tabs, new clothes and festival gifts. Awake gives each clothes
 * and gift entry this panel and its slot index, fits the background and refreshes the UI when the
 * slide-in tween finishes. Each OnEnable reopens the clothes tab, shows the lantern count and
 * hides claimed suits and one-time gifts. The three tip popups are registered on first use and
 * reached through ShowExPanel, Bind and Invoke_CloseExPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanternShopPanelLogic : BaseWin
{
    public UILabel lanternNumText;

    [SerializeField]
    private UISprite BG;


    [SerializeField]
    GameObject refreshRoot;

    //optional page
    public GameObject[] OptionItems;
    /// <summary>
    /// OptionItems, OptionCards, OptionNamesLabel and OptionNamesPic are parallel arrays indexed by
    /// LanTernOptionItems, so they need equal lengths.
    /// </summary>
    public UISprite[] OptionCards;
    public GameObject[] OptionNamesLabel;
    public GameObject[] OptionNamesPic;

    #region   newClothes
    //OptionItem items
    public SuitItemInLanternShop[] SuitItemInLanternShop;

    [SerializeField]
    private UIGrid clothesGrid;
    //exchange success tip panel
    private ExchangeClothSuccessTip _exchangeClothSuccessTipObj;

    public GameObject NewSuitIsMakeObj;
    #endregion

    #region springFestivalGift
    //OptionItem items
    public GiftInLanternShop[] GiftItemInLanternShop;
    [SerializeField]
    private UIGrid giftGrid;
    //exchange fail tip panel
    private ExchangeAwardFailTip _exchangeFailTipObj;
    //exchange success tip panel
    private ExchangeAwardSuccessTip _exchangeAwardSuccessTipObj;
    #endregion
    void Awake()
    {
        // Slot i is assumed to show entry i of the lantern shop cloth list, which
        // ClothesExchangeStateInit relies on.
        for (int i =0;i< SuitItemInLanternShop.Length;i++)
        {
            SuitItemInLanternShop[i].InitSuitShow(this, Singleton<LanternLogic>.Instance, i);
        }
        for (int i = 0; i < GiftItemInLanternShop.Length; i++)
        {
            GiftItemInLanternShop[i].InitGiftShow(this, i);
        }

        UIBackgroundFit.AdaptiveBG(BG);

        
        // Set replaces any earlier onFinished delegates, so the refresh is the only handler.
        EventDelegate.Set(GetComponent<TweenPosition>().onFinished, () =>
        {
            PopPackageLogic.m_pIns.CallBack_RefreshUI(refreshRoot);
        }
        );
    }
    void OnEnable()
    {
        Invoke_NewClothes();
        RefreshLanternNum();
        ClothesExchangeStateInit();
        GiftsExchangeStateInit();
    }

    //clothes page
    public void Invoke_NewClothes()
    {
        ShowOneOptionItem(LanTernOptionItems.NewClothes);
    }

    //spring festival gift
    public void Invoke_SpringFestivalGift()
    {
        ShowOneOptionItem(LanTernOptionItems.SpringFestivalGift);
    }

    public void ShowOneOptionItem(LanTernOptionItems option)
    {
        // Every tab is first reset to the up look, then the tab at the enum's index is switched to
        // the down look and its page shown.
        for (int i = 0; i < OptionItems.Length; ++i)
        {
            OptionItems[i].SetActive(false);
            OptionNamesPic[i].SetActive(false);
            OptionNamesLabel[i].SetActive(true);
            OptionCards[i].spriteName = "UI_Up";
            OptionCards[i].gameObject.GetComponent<NGUIButton>().normalSprite = "UI_Up";


        }
        int _index = (int)option;
        OptionItems[_index].SetActive(true);
        OptionNamesPic[_index].SetActive(true);
        OptionNamesLabel[_index].SetActive(false);
        OptionCards[_index].spriteName = "UI_Down";
        OptionCards[_index].gameObject.GetComponent<NGUIButton>().normalSprite = "UI_Down";
        // Each tab switch resets the vertical scroll bar, so the page needs a UIScrollView with
        // that bar assigned.
        OptionItems[_index].gameObject.GetComponent<UIScrollView>().verticalScrollBar.value = 0f;
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_Return()
    {
        UILogic.m_pIns.BringLastPanelIn();
    }
    private ExchangeClothSuccessTip exchangeClothSuccessTipObj
    {
        get
        {
            if (null == _exchangeClothSuccessTipObj)
            {
                // Registered once through PopPackageLogic on first access, then cached in the
                // backing field.
                _exchangeClothSuccessTipObj = PopPackageLogic.m_pIns.RegistTip<ExchangeClothSuccessTip>("GetClothesSuccessPopTip");
            }
            return _exchangeClothSuccessTipObj;
        }
    }
    public void ClothesExchangeStateInit()
    {
        // Hides the slot of each unlocked suit and repositions the grid to close the gaps. The
        // new-suit object shows only when the unlocked count equals the slot count.
        int suitUnlockCount = 0;
        IList<LanternShop> shopCloths = Singleton<LanternShopInfo>.Instance.GetLanternShopClothLst();
        for (int i = 0; i < shopCloths.Count; i++)
        {
            if (Singleton<SuitManager>.Instance.SuitIsUnlock(shopCloths[i].GiftContent1))
            {
                SuitItemInLanternShop[i].gameObject.SetActive(false);
                suitUnlockCount++;
            }
        }
        clothesGrid.repositionNow = true;
        NewSuitIsMakeObj.SetActive(suitUnlockCount == SuitItemInLanternShop.Length);
    }

    private ExchangeAwardFailTip exchangeFailTipObj
    {
        get
        {
            if (null == _exchangeFailTipObj)
            {
                _exchangeFailTipObj = PopPackageLogic.m_pIns.RegistTip<ExchangeAwardFailTip>("ExchangeFailTip");
            }
            return _exchangeFailTipObj;
        }
    }

    //exchange fail tip show and close
    public void ShowExPanel()
    {
        exchangeFailTipObj.ShowExPanel();
    }

    private ExchangeAwardSuccessTip exchangeAwardSuccessTipObj
    {
        get
        {
            if (null == _exchangeAwardSuccessTipObj)
            {
                _exchangeAwardSuccessTipObj = PopPackageLogic.m_pIns.RegistTip<ExchangeAwardSuccessTip>("ExchangeAwardSuccessTip");
                // Only this tip gets Init with the panel, and it happens once, at registration.
                _exchangeAwardSuccessTipObj.Init(this);
            }
            return _exchangeAwardSuccessTipObj;
        }
    }

    public void Bind(IDictionary<ChipType, int> _awardMap)
    {
        exchangeAwardSuccessTipObj.Bind(_awardMap);
    }
    public void Invoke_CloseExPanel()
    {
        // Going through the properties registers any tip not yet created, just so it can be
        // closed.
        exchangeFailTipObj.Close();
        exchangeAwardSuccessTipObj.Close();
        exchangeClothSuccessTipObj.Close();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void GiftsExchangeStateInit()
    {
        string key;
        for (int i = 0; i < Singleton<LanternLogic>.Instance.ExOneTimesGift.Count; i++)
        {
            // Every entry reads the same key, and the entry's value indexes GiftItemInLanternShop
            // directly. A stored 1 hides that slot, while a missing key reads as 0 and leaves it
            // visible.
            key = "Gifts5";
            if (LocalInfoLogic.m_pIns.GetInt(key, 0) == 1)
            {
                GiftItemInLanternShop[Singleton<LanternLogic>.Instance.ExOneTimesGift[i]].gameObject.SetActive(false);
            }
        }
        giftGrid.repositionNow = true;
    }
    public void RefreshLanternNum()
    {
        CharacterPanelLogic.m_pIns.RefeshExChangeNum();
        // Needs a persistent collection entry for StudyItemType.LANTERN in the map.
        ExMethod.SetText(lanternNumText, GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount);
    }
    public void Invoke_GetLantern()
    {
        Singleton<WebView>.Instance.OpenUrl(Singleton<LanternLogic>.Instance.LanternActivityUrl);
    }

    public void SetAtlas(ref UISprite _sprite, ChipType _type)
    {
        // A role type below 6 selects ADD2_ATLAS, so role type 5 gives ADD2 and role type 6 gives
        // ADD1.
        if (Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(_type) < 6)
        {
            ExMethod.SetAtlas(_sprite, ATLAS_TYPE.ADD2_ATLAS);
        }
        else
        {
            ExMethod.SetAtlas(_sprite, ATLAS_TYPE.ADD1_ATLAS);
        }
    }
}
