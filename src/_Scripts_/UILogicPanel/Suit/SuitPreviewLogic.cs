/*
 * Drives the suit preview display. It shows or hides the hero unlock boxes, the access condition,
 * price and currency icons for a previewed locked suit, and the per-suit buttons. It also routes
 * the go-get button to the panel named in the suit's Cloth record. Display refreshes go through
 * UpdateSuitAboutShow, which DressThisSuit also calls. curClothInfo is set only in
 * updateSuitAccessCondition, so Invoke_GoToGetCloth relies on a locked suit having been previewed
 * first. Other scripts reach this class through m_pIns, set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuitPreviewLogic : MonoBehaviour {

    public static SuitPreviewLogic m_pIns = null;

    public GameObject UnlockIconFaceBoxObj;
    public GameObject UnlockBoxObj;
    public GameObject SuitAccessConditionObj;
    public UILabel SuitAccessConditionTxt;
    public UILabel SuitCandyPriceNum;

    public GameObject SuitAccessUseLantObj;
    public UILabel SuitAccessUseLantTxt;

    public List<UISprite> CurrencyIconLst;

    public GameObject FingerAnimObj;

    /// <summary>
    /// The Cloth last shown as an access condition; Invoke_GoToGetCloth and enterLevel read its
    /// panel, level, type and ticket fields.
    /// </summary>
    Cloth curClothInfo;


    void Awake()
    {
        m_pIns = this;
    }

    [SerializeField]
    private SuitButtonItem[] suitButtonItem;

    /// <summary>
    /// A positive lantern cost shows only the lantern count. Otherwise the condition text is shown,
    /// with a label width chosen by the target panel. Price and currency icons are updated in both
    /// cases.
    /// </summary>
    private void updateSuitAccessCondition(int _hero = 1, CLOTH_INDEX_TYPE _index = CLOTH_INDEX_TYPE.FIRST)
    {
        Cloth cl = Singleton<ClothInfo>.Instance.GetClothInfo(_hero, _index);
        curClothInfo = cl;
        int lanternCounts = Singleton<LanternShopInfo>.Instance.GetSuitNeedLantern(cl.ClothType);
        if (lanternCounts > 0)
        {
            SuitAccessUseLantObj.SetActive(true);
            SuitAccessUseLantTxt.SetText(lanternCounts);
            SuitAccessConditionTxt.SetText(string.Empty);
        }
        else
        {
            SuitAccessUseLantObj.SetActive(false);

            SuitAccessConditionTxt.SetText(cl.GetCondition);
            if ((cl.IntoPanel == PANEL_NAME.CHARACTER_PANEL) ||
                (cl.IntoPanel == PANEL_NAME.VIPSYSTEM_PANEL))
            {
                // Widths: 82 for character or VIP, and 60 for PK lottery. For level info the width
                // is 60 when LevelID is 10 or more, else 50. Other panels keep the current width.
                SuitAccessConditionTxt.width = 82;
            }
            else if (cl.IntoPanel == PANEL_NAME.PKLOTTERY_PANEL)
            {
                SuitAccessConditionTxt.width = 60;
            }
            else if (cl.IntoPanel == PANEL_NAME.LEVELINFO_PANEL)
            {
                if (cl.LevelID >= 10)
                {
                    SuitAccessConditionTxt.width = 60;
                }
                else
                {
                    SuitAccessConditionTxt.width = 50;
                }
            }

            // For these three cloth types, a nonzero HeroState on the owning hero replaces the
            // condition text with a fixed label. The width set above still applies.
            if (cl.ClothType == ChipType.BHFatherCloth_S &&
                GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHFather].RoleRunningInfoObj.HeroState != 0)
            {
                SuitAccessConditionTxt.SetText("直接购买");
            }
            else if (cl.ClothType == ChipType.MotherCloth_S &&
                GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHMother].RoleRunningInfoObj.HeroState != 0)
            {
                SuitAccessConditionTxt.SetText("直接购买");
            }
            else if (cl.ClothType == ChipType.IronFaceManCloth_B &&
                GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState != 0)
            {
                SuitAccessConditionTxt.SetText("直接购买");
            }
        }

        CURRENCY_TYPE ct = cl.PriceType;
        for (int i = 0; i < CurrencyIconLst.Count; i++)
        {
            // GEM pricing uses the candy sprite at height 33; any other currency uses the gold
            // sprite at height 27.
            CurrencyIconLst[i].spriteName = ct == CURRENCY_TYPE.GEM ? "Icon_Candy" : "Icon_Gold";
            CurrencyIconLst[i].height = ct == CURRENCY_TYPE.GEM ? 33 : 27;
        }

        SuitCandyPriceNum.SetText(cl.PriceValue);
    }

    /// <summary>
    /// Marks the suit as dressed and passes it to CharacterManager as a one-bit flag. If the suit
    /// is unlocked and the hero's HeroState is nonzero, it also reskins and re-renders the running
    /// model. The display is refreshed last.
    /// </summary>
    public void DressThisSuit(int _hero, CLOTH_INDEX_TYPE _index)
    {
        // Suit index 3 gives 1 << 2 = 4, and index 1 gives 1.
        CLOTH_INDEX_TYPE _clothType = (CLOTH_INDEX_TYPE)(1 << (_index.GetSuitIndex() - 1));
        Singleton<SuitManager>.Instance.GetHeroSuitInfo(_hero).DressOneSuit(_index);
        CharacterManager.m_pIns.ChangeThisSuit(_hero, _clothType);

        if (Singleton<SuitManager>.Instance.SuitIsUnlock(_hero, _index) &&
           GameRunningData.m_pIns.LoadedHeroInfoMap[_hero].RoleRunningInfoObj.HeroState != 0)
        {
            RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>().ChangeSuit(_index, false, true);
            RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender();
        }
        UpdateSuitAboutShow(_hero, _index);
    }

    /// <summary>
    /// IronFaceMan uses UnlockIconFaceBoxObj and every other hero uses UnlockBoxObj. Either box
    /// shows only when that hero's HeroState is 0.
    /// </summary>
    public void UpdateSuitAboutShow(int _hero, CLOTH_INDEX_TYPE _index)
    {
        if (_hero != GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
        {
            if (GameRunningData.m_pIns.LoadedHeroInfoMap[_hero].RoleRunningInfoObj.HeroState == 0)
            {
                UnlockBoxObj.SetActive(true);
            }
            else
            {
                UnlockBoxObj.SetActive(false);
            }
            UnlockIconFaceBoxObj.SetActive(false);
        }
        else
        {
            UnlockBoxObj.SetActive(false);
            if (GameRunningData.m_pIns.LoadedHeroInfoMap[_hero].RoleRunningInfoObj.HeroState == 0)
            {
                UnlockIconFaceBoxObj.SetActive(true);
            }
            else
            {
                UnlockIconFaceBoxObj.SetActive(false);
            }
        }

        // A previewed suit that is still locked hides both unlock boxes and shows its access
        // condition, which also sets curClothInfo.
        if (Singleton<SuitManager>.Instance.PreviewSuit(_hero) == _index && !Singleton<SuitManager>.Instance.SuitIsUnlock(_hero, _index))
        {
            UnlockBoxObj.SetActive(false);
            UnlockIconFaceBoxObj.SetActive(false);
            SuitAccessConditionObj.SetActive(true);
            updateSuitAccessCondition(_hero, _index);
        }
        else
        {
            SuitAccessConditionObj.SetActive(false);
        }

        UpdateSuitButton();
    }

    public void UpdateSuitButton()
    {
        for (int i = 0; i < suitButtonItem.Length; i++)
        {
            suitButtonItem[i].Init();
        }
    }

    public void AutomaticPreview(CLOTH_INDEX_TYPE _type)
    {
        // Buttons start at suit index 2, so index 2 maps to element 0. The index must be at least
        // 2 and fit the array.
        suitButtonItem[_type.GetSuitIndex() - 2].Invoke_ClickSuitBtn();
    }

    #region GoToGetCloth

    private LevelNotGoTip _levelNotGoTipObj;

    /// <summary>
    /// Registered with PopPackageLogic on first use and cached after that.
    /// </summary>
    private LevelNotGoTip levelNotGoTipObj
    {
        get
        {
            if (null == _levelNotGoTipObj)
            {
                _levelNotGoTipObj = PopPackageLogic.m_pIns.RegistTip<LevelNotGoTip>("LevelNotGoTip");
            }
            return _levelNotGoTipObj;
        }
    }

    /// <summary>
    /// Initializes the level data in GameRunningData, the road config, the finish logic and the
    /// scene builder's first road type. Only then is the level info panel opened. Also passed as
    /// the continuation of the full-box tips.
    /// </summary>
    void enterLevel()
    {
        int levelId = curClothInfo.LevelID;

        GameRunningData.m_pIns.InitLevelInfo(levelId);
        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo(levelId);
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
        SceneBuilder.m_pIns.FirstRoadType = Singleton<BoxContentManager>.Instance.GetLevelInfo(levelId).InitSceneType;

        UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELINFO_PANEL, "LevelInfoPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.LEVELINFO_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
    }

    public void Invoke_GoToGetCloth()
    {
        if (curClothInfo.IntoPanel == PANEL_NAME.LEVELINFO_PANEL)
        {
            int levelId = curClothInfo.LevelID;
            // A negative LevelID means no target level; it is logged and nothing opens.
            if (levelId < 0)
            {
                Debug.LogError("error ! go to level but level = -1");
                return;
            }
            int curLevelId = (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress;
            // Only levels up to one past LevelProgress are open, and the next level needs STAR_1
            // on the current one. With progress 5, level 6 opens only if level 5 has STAR_1, and
            // level 7 shows the tip.
            if (levelId > curLevelId + 1
                || ((levelId == curLevelId + 1)
                && ((Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(curLevelId).LevelStar & STAR_TYPE.STAR_1) != STAR_TYPE.STAR_1)))
            {
                levelNotGoTipObj.Show();
                return;
            }

            // A full box shows a tip first, with enterLevel as its continuation. The older tip
            // variant is used when entering with a full box is allowed.
            if (Singleton<BoxInfoManager>.Instance.BoxRunningInfo.IsFull)
            {
                if (Singleton<RoleGiftManager>.Instance.AllowEnterLevelWhenFull)
                {
                    LevelChoicePanelLogic.m_pIns.ShowOldFullBoxTip(enterLevel);
                }
                else
                {
                    LevelChoicePanelLogic.m_pIns.ShowFullBoxTip(enterLevel);
                }
            }
            else
            {
                enterLevel();
            }
        }
        else if (curClothInfo.IntoPanel == PANEL_NAME.PKLOTTERY_PANEL)
        {
            if (!Singleton<PKActivityManager>.Instance.IsActive())
            {
                PopPackageLogic.m_pIns.ShowRequestFail("PK活动暂未开启，请稍后再试！");
            }
            else
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.PKLOTTERY_PANEL, "PKLotteryPanel");
                GameRunningData.m_pIns.RegistPKLottery();
                UILogic.m_pIns.BringIn(PANEL_NAME.PKLOTTERY_PANEL);
                UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
                PKLotteryPanel.m_pIns.PlayLotterySound();
                // TicketType 2 selects Au and 0 selects Cu; 1 and every other value select Ag.
                if (curClothInfo.TicketType == 1)
                {
                    PKLotteryPanel.m_pIns.Invoke_SwitchAgLottery();
                }
                else if (curClothInfo.TicketType == 2)
                {
                    PKLotteryPanel.m_pIns.Invoke_SwitchAuLottery();
                }
                else if(curClothInfo.TicketType == 0)
                {
                    PKLotteryPanel.m_pIns.Invoke_SwitchCuLottery();
                }
                else
                {
                    PKLotteryPanel.m_pIns.Invoke_SwitchAgLottery();
                }
            }
        }
        else if (curClothInfo.IntoPanel == PANEL_NAME.LANTERNSHOPPANEL)
        {
            CharacterPanelLogic.m_pIns.Invoke_EnterLanternShop();
        }
        else if (curClothInfo.IntoPanel == PANEL_NAME.VIPSYSTEM_PANEL)
        {
            CharacterPanelLogic.m_pIns.Invoke_EnterVipSystemPanel();
        }
        else if (curClothInfo.IntoPanel == PANEL_NAME.CHARACTER_PANEL)
        {
            // Each of these three cloth types offers the suit for purchase when its hero's
            // HeroState is nonzero, and otherwise opens that hero's package. Other cloth types on
            // this panel do nothing.
            if (curClothInfo.ClothType == ChipType.BHFatherCloth_S)
            {
                if (GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHFather].RoleRunningInfoObj.HeroState != 0)
                {
                    SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(GameLogicNew.RoleLogicNew.HeroType.BHFather, CLOTH_INDEX_TYPE.FOURTH);
                }
                else
                {
                    PopPackageLogic.m_pIns.ShowMrRightPackage();
                }
            }
            else if (curClothInfo.ClothType == ChipType.MotherCloth_S)
            {
                if (GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHMother].RoleRunningInfoObj.HeroState != 0)
                {
                    SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(GameLogicNew.RoleLogicNew.HeroType.BHMother, CLOTH_INDEX_TYPE.FOURTH);
                }
                else
                {
                    PopPackageLogic.m_pIns.ShowGoddesPackage();
                }
            }
            else if (curClothInfo.ClothType == ChipType.IronFaceManCloth_B)
            {
                if (GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState != 0)
                {
                    SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(GameLogicNew.RoleLogicNew.HeroType.IronFaceMan, CLOTH_INDEX_TYPE.SECOND);
                }
                else
                {
                    PopPackageLogic.m_pIns.ShowIconFacePackage();
                }
            }
        }
    }

    #endregion
}
