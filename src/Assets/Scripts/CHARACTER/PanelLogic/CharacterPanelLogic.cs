/*
 * Runs the character-selection screen. It steps a previewed role through a fixed chain of heroes,
 * shows that hero's model and suit, and sets the upgrade, unlock, full-level preview and gift-pack
 * widgets to match the hero's saved state. Init prepares the screen each time it is entered, and
 * the Invoke_ handlers serve button clicks, mostly by bringing another panel in and then pushing
 * this one. Most refresh methods read PreSeeRoleType, and per-role flags are kept through
 * LocalInfoLogic. Invoke_StartGame can stop a start press once to show an unlock or suit offer,
 * and it records that in two bool fields so the next press goes through.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using HeroType = GameLogicNew.RoleLogicNew.HeroType;


public class CharacterPanelLogic : BaseWin
{
    /// <summary>
    /// Backing field for the panel instance; Awake is the only place shown that assigns it.
    /// </summary>
    private static CharacterPanelLogic _pIns = null;
    /// <summary>
    /// Lazy accessor: when no instance is set it registers the character panel with UILogic and
    /// then returns _pIns as it stands after that call, so the result is non-null only if that
    /// registration led to this component's Awake.
    /// </summary>
    public static CharacterPanelLogic m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.CHARACTER_PANEL, "CharacterPanel");
            }
            return _pIns;
        }
        private set
        {
            _pIns = value;
        }
    }

    [SerializeField]
    private GameObject goldObj;
    [SerializeField]
    private GameObject candyObj;

    /// <summary>
    /// Cached 0/1 flag from the IconFaceHasBuy key, 0 when never saved; ShowUnlockPanel reads the
    /// key again because BuyIconFaceSuccess can write it after Start has run.
    /// </summary>
    private int IconFaceBuy;
    public UISprite BG;

    [SerializeField]
    private NGUIButton suitBtn;
    private GameObject effect;

    public UISprite SpecialPakagePrice_Sprite;

    public UILabel TotalCoinsTxt;
    public UILabel TotalGemsTxt;

    #region White-----------Character Panel Control-----------
    /// <summary>
    /// Relative pick weights for roles 1 through 8, used by randomOne. They add up to 100, so with
    /// every role eligible role 7 is drawn 20% of the time and role 2 15%. randomOne indexes this
    /// map with its loop counter 1..8, so every key in that range must stay present.
    /// </summary>
    static readonly IDictionary<int, int> roleProMap = new Dictionary<int, int>()
    { {1,10},
      {2,15},
      {3,15},
      {4,10},
      {5,10},
      {6,10},
      {7,20},
      {8,10}
    };
    /// <summary>
    /// When true, the next Init outside PK mode may move the preview to a random role in a
    /// still-locked suit; Init clears it after that single use.
    /// </summary>
    public bool NeedAutoFixedRole = true;

    /// <summary>
    /// Forward chain of preview roles from BHSon to IronFaceMan. The next button looks up the
    /// current role as a key, and the previous button looks up the key whose value is the current
    /// role, so each value must appear once and the chain must stay a single line. SetNextLastBtn
    /// treats BHSon and IronFaceMan as the two ends.
    /// </summary>
    static readonly Dictionary<int, int> preNextRoleMap = new Dictionary<int, int>
    {
        {HeroType.BHSon, HeroType.Panada},
        {HeroType.Panada, HeroType.BHFather},
        {HeroType.BHFather, HeroType.BHMother},
        {HeroType.BHMother, HeroType.Sugar},
        {HeroType.Sugar, HeroType.XiaoMing},
        {HeroType.XiaoMing, HeroType.MeiXian},
        {HeroType.MeiXian, HeroType.IronFaceMan},
    };

    /// <summary>
    /// Role currently previewed on the panel; Init copies it from CurHeroType outside PK mode, and
    /// the arrow buttons step it through preNextRoleMap.
    /// </summary>
    int preSeeRoleType = HeroType.BHSon;
    public int PreSeeRoleType
    {
        get
        {
            return preSeeRoleType;
        }
        set
        {
            preSeeRoleType = value;
        }
    }

    public UnityEngine.GameObject LastRoleBtn;
    public UnityEngine.GameObject NextRoleBtn;

    public UnityEngine.GameObject unlockPanel;
    public UISprite FullTxt;
    NGUIButton _fullBtn;
    /// <summary>
    /// Button on the FullTxt sprite, fetched on first use and cached so both the sprite and the
    /// button's normal sprite can be swapped together.
    /// </summary>
    NGUIButton fullBtn
    {
        get
        {
            if (null == _fullBtn)
            {
                _fullBtn = FullTxt.GetComponent<NGUIButton>();
            }
            return _fullBtn;
        }
    }
    public UnityEngine.GameObject unlock_IconFace;

    public UISprite curRoleIcon;
    public UILabel text_CurRoleChipNum;
    public UILabel text_CurRoleNeedChipNum;
    public UILabel text_PanelNeedRoleNum;
    /// <summary>
    /// Chip counts for the previewed role; ShowUnlockPanel updates them only for roles that use
    /// chips.
    /// </summary>
    int CurRoleChipNum = 0;
    int NeedChipNum = 0;

    public UnityEngine.GameObject button_Upgrade;
    public UILabel button_UpgradeTxt;
    public UnityEngine.GameObject button_Unlock;
    public UnityEngine.GameObject button_MaxSee;
    public UnityEngine.GameObject button_OneClickMax;

    public UnityEngine.GameObject UnlockPanel_gemIcon;
    public UnityEngine.GameObject UnlockPanel_goldIcon;
    public UILabel text_PanelUnlockCost;

    //for power
    public CURRENCY_TYPE Panel_cType = CURRENCY_TYPE.GEM;
    /// <summary>
    /// Unlock price shown on the unlock panel, paired with Panel_cType. ShowUnlockPanel sets both
    /// from the last entry returned by ComputeUnlockNeed and keeps the previous values when that
    /// call returns null.
    /// </summary>
    public int Panel_NeedNum = 0;

    /// <summary>
    /// Hint text for each chip type saying where its chips are earned. ShowUnlockPanel reads it
    /// with the indexer, so a chip role whose chip type is missing here throws
    /// KeyNotFoundException.
    /// </summary>
    public IDictionary<StudyItemType, string> RoleUnlockWhereMap = new Dictionary<StudyItemType, string>()//解锁卡片的地方.
    {
        {StudyItemType.SugarChip, "答题获得角色碎片"},
        {StudyItemType.MeiXianChip, "答题获得角色碎片"},
        {StudyItemType.FatherChip, "每日登陆获得角色碎片"},
        {StudyItemType.MotherChip, "乐跑中获得角色碎片"},
        {StudyItemType.XiaoMingChip, "乐跑中获得角色碎片"},
        {StudyItemType.PanadaChip, "PK模式中获得角色碎片"},
    };
    #endregion

    /// <summary>
    /// One-shot guards for Invoke_StartGame. Each one lets the press after an interruption skip
    /// that interruption, and the press that goes through resets both.
    /// </summary>
    public bool ShowCurSuitBeforeStartGame = false;
    public bool ShowNeedUnlockBeforeStartGame = false;

    public UILabel couldUpdateNum;

    void Awake()
    {
         // Set before anything else, so any call that reaches m_pIns during the rest of Awake sees
         // this instance instead of registering the panel again.
         m_pIns = this;

        //Init Character
        CharacterManager.m_pIns.Init(GetComponent<CharacterBase>());

        EventDelegate.Set(suitBtn.onClick, delegate()
                  {
            SuitCharacterPanel.m_pInstance.Invoke_CharacterPanelBuySuitBtn();
                  });

        #region White-----------Character Panel Control-----------
        // Fits the background and the coin and gem bars to the screen.
        UIBackgroundFit.AdaptiveBG(BG);

        UIBackgroundFit.AdaptiveCoinGem(goldObj);
        UIBackgroundFit.AdaptiveCoinGem(candyObj);
        #endregion

        // Keeps the upgrade badge in step with PowerupLogic; OnEnable also applies the current
        // count directly, so the badge is right before the first event arrives.
        Singleton<PowerupLogic>.Instance.OnCouldUpgradeNumChangeEvent += onCouldUpgradeNumChangeHandler;
    }

    public void ShowEffect()
    {
    }

    public void HideEffect()
    {
    }

    void Start()
    {
        IconFaceBuy = LocalInfoLogic.m_pIns.GetInt("IconFaceHasBuy", 0);
        InitSpecialPakageBtn();
    }

    void InitSpecialPakageBtn()
    {
        SpecialPakagePrice_Sprite.spriteName = "Text_0.01";
    }

    #region White-----------CharacterPanel Methods-----------
    /// <summary>
    /// Writes the current gold and gem totals and subscribes to later changes. Both currency types
    /// must be keys of the map. Each call adds another pair of handlers, and nothing in this class
    /// removes them.
    /// </summary>
    public void BindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        ExMethod.SetText(TotalCoinsTxt, _currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        ExMethod.SetText(TotalGemsTxt, _currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);

        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(TotalCoinsTxt, _currencyValue);
        };
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(TotalGemsTxt, _currencyValue);
        };
    }

    /// <summary>
    /// Returns a role to dress with probability 0.6, and -1 otherwise. Roles whose third and fourth
    /// suits are both unlocked are skipped, and the rest are drawn by weight from roleProMap using
    /// a running sum. Example: with roles 2 and 7 skipped, s is 65 and l is 1,3,4,5,6,8 with
    /// running sums 10,25,35,45,55,65, so rdm 30 lands on role 4. If every role is skipped, l is
    /// empty and -1 is returned.
    /// </summary>
    int randomOne()
    {
        if (UnityEngine.Random.Range(0f, 1f) <= 0.6f)
        {
            int s = 0;
            List<int> l = new List<int>();
            for (int i = 1; i <= 8; i++)
            {
                if (Singleton<SuitManager>.Instance.SuitIsUnlock(i, CLOTH_INDEX_TYPE.FOURTH) && Singleton<SuitManager>.Instance.SuitIsUnlock(i, CLOTH_INDEX_TYPE.THIRD))
                {
                    continue;
                }
                s += roleProMap[i];
                l.Add(i);
            }

            // Integer Random.Range excludes its upper bound, so rdm runs from 0 to s-1, and the
            // strict comparison below always matches an entry when s is above zero.
            int rdm = UnityEngine.Random.Range(0, s);
            int ss = 0;
            for (int i = 0; i < l.Count; i++)
            {
                ss += roleProMap[l[i]];
                if (rdm < ss)
                {
                    return l[i];
                }
            }
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Outside the tutorial, moves the preview to a random role from randomOne and dresses it in a
    /// suit that is still locked. randomOne skips roles with both suits unlocked, so a role with
    /// its fourth suit unlocked has its third suit locked, and the reverse. When neither suit is
    /// unlocked, the fourth suit is chosen 70% of the time.
    /// </summary>
    void fixedPosition()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        int r = randomOne();
        if (r > 0)
        {
            PreSeeRoleType = r;
            CLOTH_INDEX_TYPE ct;
            if (Singleton<SuitManager>.Instance.SuitIsUnlock(PreSeeRoleType, CLOTH_INDEX_TYPE.FOURTH))
            {
                ct = CLOTH_INDEX_TYPE.THIRD;
            }
            else if (Singleton<SuitManager>.Instance.SuitIsUnlock(PreSeeRoleType, CLOTH_INDEX_TYPE.THIRD))
            {
                ct = CLOTH_INDEX_TYPE.FOURTH;
            }
            else
            {
                if (UnityEngine.Random.Range(0f, 1f) < 0.7f)
                {
                    ct = CLOTH_INDEX_TYPE.FOURTH;
                }
                else
                {
                    ct = CLOTH_INDEX_TYPE.THIRD;
                }
            }
            Singleton<SuitManager>.Instance.DressOneSuit(PreSeeRoleType, ct);
        }
    }
    /// <summary>
    /// Prepares the panel each time it is entered. A role bought in game becomes the current hero
    /// first. Outside PK mode the preview then follows CurHeroType; in PK mode the last previewed
    /// role stays. The summer pack is shown on the first Init of this instance while the
    /// SummerPackageHasBuy key is 0. Every other call hides it and lets setNewPackageShow pick a
    /// role gift pack.
    /// </summary>
    public void Init()
    {
        if (UnLockCharacterWin.m_pInstance.gameBuyRole)
        {
            GameRunningData.m_pIns.CurHeroType = UnLockCharacterWin.m_pInstance.gameBuyRoleIndex;
        }
        if (!PKRunningLogic.m_pIns.BeInPKModel)
        {
            PreSeeRoleType = GameRunningData.m_pIns.CurHeroType;
            if (NeedAutoFixedRole)
            {
                fixedPosition();
                NeedAutoFixedRole = false;
            }
        }
        GameRunningData.m_pIns.ActiveHero(PreSeeRoleType);
        showCurHeroModel();
        SetNextLastBtn();

        Singleton<QuestionLogic>.Instance.BoxAnimPlaying = false;

        ShowCouldUpdateNumber();
        RefeshExChangeNum();
       
        // Runs before the summer pack update. On the first call couldShowOtherPack is still false,
        // so setNewPackageShow inside it shows nothing. UpdateSummerPackageShow(false) below calls
        // it again once role packs are allowed.
        ShowUnlockPanel(PreSeeRoleType);

        if (!HaveShowSummerPack && LocalInfoLogic.m_pIns.GetInt("SummerPackageHasBuy",0) == 0)
        {
            HaveShowSummerPack = true;
            UpdateSummerPackageShow(true);
        }
        else
        {
            UpdateSummerPackageShow(false);
        }
    }

    /// <summary>
    /// Refreshes the gift packs. It leaves the summer pack alone while that pack has not yet been
    /// shown and is unbought; otherwise it hides the summer pack and lets setNewPackageShow choose
    /// a role pack.
    /// </summary>
    public void UpdateNewPackage()
    {
        if (!HaveShowSummerPack && LocalInfoLogic.m_pIns.GetInt("SummerPackageHasBuy", 0) == 0)
        {
            return;
        }
        else
        {
            UpdateSummerPackageShow(false);
        }
    }

    /// <summary>
    /// Sets the arrows for the ends of preNextRoleMap: IronFaceMan has no next role and BHSon has
    /// no previous one.
    /// </summary>
    public void SetNextLastBtn()
    {
        if (PreSeeRoleType == HeroType.IronFaceMan)
        {
            NextRoleBtn.SetActive(false);
            LastRoleBtn.SetActive(true);
        }
        else if (PreSeeRoleType == HeroType.BHSon)
        {
            LastRoleBtn.SetActive(false);
            NextRoleBtn.SetActive(true);
        }
        else
        {
            NextRoleBtn.SetActive(true);
            LastRoleBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the cancel sprite while the role's full-level flag is 1 and the full-level sprite
    /// otherwise. The key is the text followed by the role's int, so each role keeps its own flag.
    /// </summary>
    void updateFullSeeBtn()
    {
        if (LocalInfoLogic.m_pIns.GetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0) == 1)
        {
            FullTxt.spriteName = "Text_Quxiao";
            fullBtn.normalSprite = "Text_Quxiao";
        }
        else
        {
            FullTxt.spriteName = "Text_Full level";
            fullBtn.normalSprite = "Text_Full level";
        }
    }

    /// <summary>
    /// Swaps the hero model and dresses it in the suit that SuitManager reports as the preview for
    /// this role.
    /// </summary>
    void showCurHeroModel()
    {
        CharacterManager.m_pIns.ShowCurHeroModel(PreSeeRoleType);
        SuitPreviewLogic.m_pIns.DressThisSuit(PreSeeRoleType, Singleton<SuitManager>.Instance.PreviewSuit(PreSeeRoleType));
    }

    #region Click-----------Button Method-----------
    /// <summary>
    /// During the LV_2 tutorial this click works only at dialog step 5; any other step ignores it.
    /// </summary>
    public void Invoke_Powerups()
    {
        if(Singleton<TutorialControl>.Instance.IsTutorialEnable&&Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2 && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex != 5)
        {
            return;
        }

        // Opens the power-ups panel on its prop tab, then pushes this panel after BringIn, as the
        // other panel-opening handlers here do.
        DialogManager.m_pIns.ResetForceClick();
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        HideEffect();
        SoundController.m_pIns.PlaySoundByName("Button");
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Prop);
        Singleton<UpgradeTutorial>.Instance.CharacterPowerUpTutorial();
    }

    /// <summary>
    /// Same tutorial gate as Invoke_Powerups, but at step 4. The upgrade panel is registered before
    /// its InitShow is called.
    /// </summary>
    public void Invoke_Upgrade()
    {
        if(Singleton<TutorialControl>.Instance.IsTutorialEnable&&Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2 && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex != 4)
        {
            return;
        }
        DialogManager.m_pIns.ResetForceClick();
        UILogic.m_pIns.RegistPanel(PANEL_NAME.UPGRADE_PANEL, "UpgradePanel");
        UpgradePanelLogic.m_pIns.InitShow();
        UILogic.m_pIns.BringIn(PANEL_NAME.UPGRADE_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        HideEffect();
        SoundController.m_pIns.PlaySoundByName("Button");
        Singleton<UpgradeTutorial>.Instance.UpgradeRoleTutorial();
    }

    /// <summary>
    /// Hides the unlock widgets and chooses between the upgrade button and the one-click-max button
    /// from the role's full-level flag.
    /// </summary>
    public void RefreshUpdateAndUnlockState()
    {
        button_Unlock.SetActive(false);
        unlockPanel.SetActive(false);
        if (LocalInfoLogic.m_pIns.GetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0) == 1)
        {
            button_Upgrade.SetActive(false);
            button_OneClickMax.SetActive(true);
        }
        else
        {
            button_Upgrade.SetActive(true);
            button_OneClickMax.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the plain upgrade button for the previewed role. Panada, IronFaceMan and roles already
    /// at maximum level are skipped and keep their current widgets.
    /// </summary>
    public void RefreshBtnStateForAllHeroPackage()
    {
        if (PreSeeRoleType == HeroType.Panada || PreSeeRoleType == HeroType.IronFaceMan)
        {
            return;
        }
        if (GameRunningData.m_pIns.RoleLevelMax(PreSeeRoleType))
        {
            return;
        }
        button_Unlock.SetActive(false);
        unlockPanel.SetActive(false);
        button_Upgrade.SetActive(true);

        ExMethod.SetText(button_UpgradeTxt, "升级角色");
    }
    /// <summary>
    /// Steps the preview to the next role; ignored during the tutorial. At IronFaceMan the role
    /// does not change, but the widgets are still refreshed. The BHSon default of GetValueByKey
    /// applies only when the current role is not a key of the map.
    /// </summary>
    public void Invoke_NextPresentShowRole()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        if (PreSeeRoleType != HeroType.IronFaceMan)
        {
            PreSeeRoleType = ExMethod.GetValueByKey<int, int>(preNextRoleMap, PreSeeRoleType, HeroType.BHSon);
            GameRunningData.m_pIns.ActiveHero(PreSeeRoleType);
            showCurHeroModel();
        }

        if (PreSeeRoleType == HeroType.IronFaceMan)
        {
            NextRoleBtn.SetActive(false);
        }

        ShowCouldUpdateNumber();
        ShowUnlockPanel(PreSeeRoleType);
        LastRoleBtn.SetActive(true);
        SoundController.m_pIns.PlaySoundByName("ChangeRoles");

        SuitCharacterPanel.m_pInstance.SwitchRole(PreSeeRoleType);
    }

    /// <summary>
    /// Sets every role-dependent widget for _roleType: gift packs, the upgrade, unlock and
    /// full-level buttons, the IronFaceMan offer, the unlock price, the chip counter and the suit
    /// preview. Several checks read PreSeeRoleType instead of _roleType, so the widgets agree only
    /// when both name the same role.
    /// </summary>
    public void ShowUnlockPanel(int _roleType)
    {
        // Weather Need Unlock,Then Change BtnState
        setNewPackageShow();
        button_MaxSee.SetActive(true);
        button_OneClickMax.SetActive(false);
        // For an unlocked role the upgrade button is shown. At max level it is relabeled as an
        // info button and the full-level preview button is hidden. With the full-level flag on,
        // the one-click-max button replaces the upgrade button.
        if ( (HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [_roleType].RoleRunningInfoObj.HeroState ) != HERO_STATE.LOCKED ) 
        {
            unlockPanel.SetActive( false );
            button_Upgrade.SetActive( true );
            ExMethod.SetText(button_UpgradeTxt, "升级角色");
            button_Unlock.SetActive( false );
            if (GameRunningData.m_pIns.RoleLevelMax(PreSeeRoleType))
            {
                ExMethod.SetText(button_UpgradeTxt, "角色信息");
                button_MaxSee.SetActive(false);
            }
            else if (LocalInfoLogic.m_pIns.GetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0) == 1)
            {
                button_Upgrade.SetActive(false);
                button_OneClickMax.SetActive(true);
            }
        }
        else
        {
            unlockPanel.SetActive( true );
            button_Unlock.SetActive( true );
            button_Upgrade.SetActive( false );
        }

        // IronFaceMan never shows the normal unlock panel. Its purchase offer is visible only
        // while its preview suit index is below 2 and the saved IconFaceHasBuy flag is 0.
        if (_roleType == HeroType.IronFaceMan)
        {
            unlockPanel.SetActive(false);
            if ((int)Singleton<SuitManager>.Instance.PreviewSuit(HeroType.IronFaceMan) >= 2)
            {
                unlock_IconFace.SetActive(false);
            }
            else
            {
                IconFaceBuy = LocalInfoLogic.m_pIns.GetInt("IconFaceHasBuy", 0);
                unlock_IconFace.SetActive(IconFaceBuy == 0);
            }
        }
        else
        {//假如解锁了铁刺侠。界面就会挡住解锁界面。屏蔽掉就好了...
            //从角色界面冲值。会看不到角色。而加钱。不会改变界面状态
            unlock_IconFace.SetActive(false);
        }
        UnlockPanel_gemIcon.SetActive(false);
        UnlockPanel_goldIcon.SetActive(false);

        // With several cost entries, the loop leaves the last one in Panel_cType and
        // Panel_NeedNum. A null result keeps the old values and leaves both currency icons hidden.
        CurrencyTypeValuePair[] heroUnlockNeed = GameRunningData.m_pIns.ComputeUnlockNeed(PreSeeRoleType);
        if (heroUnlockNeed != null)
        {
            for (int i = 0; i < heroUnlockNeed.Length; i++)
            {
                Panel_cType = heroUnlockNeed[i].CurrencyType;
                Panel_NeedNum = (int)heroUnlockNeed[i].CurrencyValue;
            }
            ExMethod.SetText(text_PanelUnlockCost, Panel_NeedNum);

            if (Panel_cType.Equals(CURRENCY_TYPE.GEM))
            {
                UnlockPanel_gemIcon.SetActive(true);
            }
            else
            {
                UnlockPanel_goldIcon.SetActive(true);
            }
        }


        //角色个数
        if (RolePropertyManager.m_pIns.ContainsChip(_roleType)
            && _roleType != HeroType.BHSon
            && _roleType != HeroType.IronFaceMan)
        {
            // Chip progress is shown only for chip roles other than BHSon and IronFaceMan. The
            // chip item must exist in PersistantCollectionMap and in RoleUnlockWhereMap, or these
            // lookups throw. Other roles leave the chip labels and counters untouched.
            NewRoleConfig rc = RolePropertyManager.m_pIns.GetRoleConfig(_roleType);
            StudyItemType roleChip = rc.RoleChip;
            CurRoleChipNum = (int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[roleChip].ItemCount;
            NeedChipNum = rc.ChipCountNeed;
            ExMethod.SetText(text_CurRoleChipNum, CurRoleChipNum);
            ExMethod.SetText(text_CurRoleNeedChipNum, "/" + NeedChipNum);

            string howToGetRoleChip = RoleUnlockWhereMap[roleChip];
            ExMethod.SetText(text_PanelNeedRoleNum, howToGetRoleChip);
            curRoleIcon.spriteName = IconTool.GetIconName(roleChip);
        }


        updateFullSeeBtn();
        SuitPreviewLogic.m_pIns.UpdateSuitAboutShow(_roleType, Singleton<SuitManager>.Instance.PreviewSuit(_roleType));
    }

    /// <summary>
    /// Turns the full-level preview off for the previewed role and hides the wing, but only if the
    /// role is unlocked; locked roles keep their flag.
    /// </summary>
    public void AutoCancelFullSee()
    {
        //显示满级
        if ((HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [PreSeeRoleType].RoleRunningInfoObj.HeroState ) != HERO_STATE.LOCKED)
        {
            LocalInfoLogic.m_pIns.SetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0);
            CharacterManager.m_pIns.HideHeroWing();
        }

    }

    /// <summary>
    /// Steps the preview back one role by reverse lookup in preNextRoleMap; ignored during the
    /// tutorial. At BHSon nothing changes except the arrows.
    /// </summary>
    public void Invoke_LastPresentShowRole()
    {
                if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
                {
                    return;
                }
        if ( PreSeeRoleType != HeroType.BHSon )
        {
            //Load Last StatePlayer Sam
            PreSeeRoleType = ExMethod.GetKeyByValue<int,int>(preNextRoleMap, PreSeeRoleType);
            GameRunningData.m_pIns.ActiveHero(PreSeeRoleType);
            showCurHeroModel();
            //Refresh
            ShowUnlockPanel(PreSeeRoleType);
            ShowCouldUpdateNumber();
        }
        //Check

        if (PreSeeRoleType == HeroType.BHSon)
        {
            LastRoleBtn.SetActive(false);
        }
        NextRoleBtn.SetActive(true);
        SoundController.m_pIns.PlaySoundByName("ChangeRoles");

        SuitCharacterPanel.m_pInstance.SwitchRole(PreSeeRoleType);
    }

    public void Invoke_ActiveCharacter()
    {
        GameRunningData.m_pIns.ActiveHero(PreSeeRoleType);
    }

    public void Invoke_UnlockCharacter()
    {
        GameRunningData.m_pIns.UnlockHero(PreSeeRoleType);
    }

    /// <summary>
    /// Starts the unlock flow for the previewed role. IronFaceMan goes through UnLockCharacterWin,
    /// and every other role goes through the suit panel's unlock popup.
    /// </summary>
    public void HandUnlockHero()
    {
        if (PreSeeRoleType != HeroType.IronFaceMan)//铁刺侠是铁的.不能开幻灯片.为了完整性
        {
            SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(PreSeeRoleType);
        }
        else
        {
            UnLockCharacterWin.m_pInstance.OnEnter(PreSeeRoleType);
        }
    }

    /// <summary>
    /// Applies an IronFaceMan purchase. It marks the hero active, hides the offers, stores
    /// IconFaceHasBuy as 1 so that Start and ShowUnlockPanel keep the offer hidden, and refreshes
    /// the panel that is in front.
    /// </summary>
    public void BuyIconFaceSuccess()
    {
        GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.IronFaceMan].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
        PopPackageLogic.m_pIns.IronFacePackageTipObj.gameObject.SetActive(false);
        CollectInfoManager.instance.UnlockRole(HeroType.IronFaceMan);
        
        PopPackageLogic.m_pIns.unlockSuccessTipObj.HandRoleSucesss(HeroType.IronFaceMan, RolePropertyManager.m_pIns.GetRoleName(HeroType.IronFaceMan), false);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        RefreshUpdateAndUnlockState();
        LocalInfoLogic.m_pIns.SetInt("IconFaceHasBuy", 1);//储存已经购买过铁刺侠皮肤
        unlock_IconFace.SetActive(false);

        // Outside this panel only the main panel's lock button is refreshed; on this panel
        // IronFaceMan becomes the active hero.
        if (UILogic.m_pIns.CurPanelName != PANEL_NAME.CHARACTER_PANEL)
        {
            MainPanelLogic.m_pIns.RefreshLockBtn();
        }
        else
        {
            GameRunningData.m_pIns.ActiveHero(HeroType.IronFaceMan);
        }
        PopPackageLogic.m_pIns.HideNewYearPackage();
        TimeLimitActivityColdDown.instance.m_bIsCountDownOver = true;

        //full,need to update
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.POWERUPS_PANEL)
        {
            PowerupsPanelLogic.m_pIns.UpdatePackageShow();
        }
    }

    /// <summary>
    /// Marks a role unlocked and active, shows the success tip and redraws the unlock widgets for
    /// that role.
    /// </summary>
    public void AutoLockRoleSuccess(int _RoleType)
    {
        GameRunningData.m_pIns.LoadedHeroInfoMap[_RoleType].RoleRunningInfoObj.ChangeState(HERO_STATE.ACTIVE);
        GameRunningData.m_pIns.ActiveHero(_RoleType);
        PopPackageLogic.m_pIns.unlockSuccessTipObj.HandRoleSucesss(_RoleType, RolePropertyManager.m_pIns.GetRoleName(_RoleType), false);
        SoundController.m_pIns.PlaySoundByName("GetProp");
        ShowUnlockPanel(_RoleType);
    }

    /// <summary>
    /// Hides the three role gift packs, walks the preview back to BHSon by repeated
    /// previous-clicks, and dresses it in the first suit.
    /// </summary>
    public void SelectSon()
    {
        goddesPackageObj.SetActive(false);
        mrRightPackageObj.SetActive(false);
        ironFackPackageObj.SetActive(false);
        while (PreSeeRoleType != HeroType.BHSon)
        {
            Invoke_LastPresentShowRole();
        }
        SuitPreviewLogic.m_pIns.DressThisSuit(PreSeeRoleType, CLOTH_INDEX_TYPE.FIRST);
    }

    /// <summary>
    /// Handles the start button. In the LV_2 tutorial only dialog step 7 passes, and that step
    /// calls FinishForceTutorial. A locked preview role interrupts the first press with the unlock
    /// flow, and a second press falls back to the current hero. An unlocked role whose preview suit
    /// is locked interrupts once with the suit purchase action. Example: press one on a locked role
    /// sets ShowNeedUnlockBeforeStartGame and returns; press two skips the suit check, clears both
    /// flags and goes on.
    /// </summary>
    public void Invoke_StartGame()
    {
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
        {
			if (LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex != 7)
            {
                return;
            }
			DialogManager.m_pIns.ResetForceClick();
			Singleton<UpgradeTutorial>.Instance.FinishForceTutorial(false);
        }

        if ((HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [PreSeeRoleType].RoleRunningInfoObj.HeroState ) == HERO_STATE.LOCKED) 
        {
            //Modify:增加免费解锁。不解锁就开始一下子没判断的.
            if (!ShowNeedUnlockBeforeStartGame)
            {
                ShowNeedUnlockBeforeStartGame = true;
                HandUnlockHero();
                return;
            }
            else
            {
                PreSeeRoleType = GameRunningData.m_pIns.CurHeroType;
            }
        }

        //设计师要求ShowCurSuitBeforeStart中，只显示未解锁的皮肤，不显示解锁了的皮肤
        if (!ShowNeedUnlockBeforeStartGame && !ShowCurSuitBeforeStartGame)
        {
            CLOTH_INDEX_TYPE c = Singleton<SuitManager>.Instance.PreviewSuit(PreSeeRoleType);
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(PreSeeRoleType, c))
            {
                ShowCurSuitBeforeStartGame = true;
                SuitCharacterPanel.m_pInstance.Invoke_CharacterPanelBuySuitBtn();
                return;
            }
        }
        else
        {
            ShowNeedUnlockBeforeStartGame = false;
            ShowCurSuitBeforeStartGame = false;
        }


        // The selection sound comes from CurHeroType, not from the previewed role.
        RoleRunLogic.m_pIns.PlayHeroSound( HeroManager.Instance.GetHeroInfo( GameRunningData.m_pIns.CurHeroType ).GetSelectedSoundName() );
        //新手引导强制过了第一关，直接进第二关
        if (Singleton<InitPanelData>.Instance.EnterLevel)
        {
            enterLevel();
        }
        else
        {
            UILogic.m_pIns.RegistPanel(PANEL_NAME.ITEMBEGIN_PANEL, "ItemBeginPanel");
            GameRunningData.m_pIns.RegistItemBegin();
            ItemBeginPanelLogic.m_pIns.InitShow();
            UILogic.m_pIns.BringIn(PANEL_NAME.ITEMBEGIN_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        }

        HideEffect();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Shows how many HP upgrades are available for the previewed role; zero or a negative count
    /// hides the badge and clears its text.
    /// </summary>
    public void ShowCouldUpdateNumber()
    {
        int canUpNum = GameRunningData.m_pIns.GetCanUpgradeHeroSkillNum(PreSeeRoleType, GameLogicNew.RoleLogicNew.RolePropertyType.HP);

        if (canUpNum <= 0)
        {
            couldUpdateNum.gameObject.SetActive(false);
            ExMethod.SetText(couldUpdateNum, string.Empty);
        }
        else
        {
            couldUpdateNum.gameObject.SetActive(true);
            ExMethod.SetText(couldUpdateNum, canUpNum);
        }
    }

    #region BTNS
    /// <summary>
    /// Opens the power-ups panel on the gold tab; blocked during the tutorial.
    /// </summary>
    public void Invoke_AddCoin()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        //coin
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        HideEffect();
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Gold);
    }

    public void Invoke_AddCandy()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        HideEffect();
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
    }

    public void PlayNowHeroSound(int _roleType, string _soundName)
    {
		RoleRunLogic.m_pIns.PlaySpecifyHeroSound(_roleType, _soundName);
    }

    public void Invoke_QuestionButton()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.QUESTION_PANEL, "QuestionPanel");
        GameRunningData.m_pIns.RegistQuestion();

        QuestionPanelLogic.m_pIns.ChangeQuestionStateShow(QuestionState.REGULATION);
        QuestionPanelLogic.m_pIns.UpdateRemainChance();
        UILogic.m_pIns.BringIn(PANEL_NAME.QUESTION_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_ShowQinZi()
    {
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Toggles the previewed role's full-level preview flag. Turning it off hides the wing and
    /// refreshes the preview; turning it on shows the wing and the special effect. The upgrade
    /// buttons swap only for unlocked roles, because locked roles show the unlock button instead.
    /// </summary>
    public void Invoke_FullLevelBtn()
    {
        //大神要求。新手完成之前，不能点击
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        if (LocalInfoLogic.m_pIns.GetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0) == 1)
        {
            if ((HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [PreSeeRoleType].RoleRunningInfoObj.HeroState ) != HERO_STATE.LOCKED)
            {
                button_Upgrade.SetActive(true);
                button_OneClickMax.SetActive(false);
            }

            LocalInfoLogic.m_pIns.SetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 0);
            CharacterManager.m_pIns.HideHeroWing();
            FullTxt.spriteName = "Text_Full level";
            fullBtn.normalSprite = "Text_Full level";
            CharacterManager.m_pIns.UpdatePreviewSee();
        }
        else
        {
            if ((HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [PreSeeRoleType].RoleRunningInfoObj.HeroState ) != HERO_STATE.LOCKED)
            {
                button_Upgrade.SetActive(false);
                button_OneClickMax.SetActive(true);
            }
            LocalInfoLogic.m_pIns.SetInt("ThisRoleClickFullLevel" + PreSeeRoleType, 1);
            CharacterManager.m_pIns.ShowHeroWing();
            FullTxt.spriteName = "Text_Quxiao";
            fullBtn.normalSprite = "Text_Quxiao";

            RoleModel.m_pIns.ShowSpecialEffect();
        }
    }

    public void Invoke_EnterRank()
    {
        //大神要求。新手完成之前，不能点击
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.RegistPanel(PANEL_NAME.RANK_PANEL, "RankPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.RANK_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        RankPanelLogic.m_pIns.EnterRankPanel(true);
        HideEffect();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_EnterLanternShop()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        UILogic.m_pIns.RegistPanel(PANEL_NAME.LANTERNSHOPPANEL, "LanternShopPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.LANTERNSHOPPANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Marks the role model active while the panel is visible, and refreshes both badges and the
    /// VIP cloth animation.
    /// </summary>
    void OnEnable()
    {
        RoleModel.m_pIns.ActiveState = true;
        ShowCouldUpdateNumber();
        VipGiveClothAnimInit();

        onCouldUpgradeNumChangeHandler(Singleton<PowerupLogic>.Instance.CouldUpgradeItemNumbers);
    }

    void OnDisable()
    {
        RoleModel.m_pIns.ActiveState = false;
    }

    /// <summary>
    /// Shows the gift animation until role 8's fourth suit is unlocked.
    /// </summary>
    public void VipGiveClothAnimInit()
    {
        if(Singleton<SuitManager>.Instance.SuitIsUnlock(8, CLOTH_INDEX_TYPE.FOURTH))
        {
            GiveClothAnimObj.SetActive(false);
        }
        else
        {
            GiveClothAnimObj.SetActive(true);
        }
    }

    public GameObject GiveClothAnimObj;

    public UILabel CanExchangeTypeNumText;
    private int m_nCanExchangeTypeNum;
    /// <summary>
    /// Counts lantern shop entries the player can redeem now. An entry counts if it is affordable
    /// by lantern count and not yet taken. A cloth counts as taken once its suit is unlocked, and
    /// any other gift once its Gifts plus Index key is 1. Example: with 30 lanterns and entries
    /// costing 10, 20 and 50, two are affordable; if the first is an unlocked cloth, the badge
    /// shows 1. A count of zero hides the badge.
    /// </summary>
    public void RefeshExChangeNum()
    {
        IList<LanternShop> lanternShopLst = Singleton<LanternShopInfo>.Instance.GetLanternShopLst();
        m_nCanExchangeTypeNum = 0;
        int LanternNum = (int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount;
        for (int i = 0; i < lanternShopLst.Count; i++)
        {
            if (LanternNum >= lanternShopLst[i].LanternNum)
            {
                if (lanternShopLst[i].IsCloth && Singleton<SuitManager>.Instance.SuitIsUnlock(lanternShopLst[i].GiftContent1))
                {
                    continue;
                }
                else if (!lanternShopLst[i].IsCloth && LocalInfoLogic.m_pIns.GetInt("Gifts" + lanternShopLst[i].Index, 0) == 1)
                {
                    continue;
                }
                m_nCanExchangeTypeNum++;
            }
        }
        CanExchangeTypeNumText.gameObject.SetActive(!(m_nCanExchangeTypeNum == 0));
        ExMethod.SetText(CanExchangeTypeNumText, m_nCanExchangeTypeNum);
    }

    /// <summary>
    /// 角色界面，升级通知小红点
    /// </summary>
    [SerializeField]
    private UILabel couldUpgradeNumTxt;
    /// <summary>
    /// Red-dot badge for upgradeable items. Exactly 0 hides it, and any other value is shown as is.
    /// </summary>
    private void onCouldUpgradeNumChangeHandler(int _num)
    {
        if (_num == 0)
        {
            couldUpgradeNumTxt.gameObject.SetActive(false);
        }
        else
        {
            couldUpgradeNumTxt.gameObject.SetActive(true);
            ExMethod.SetText(couldUpgradeNumTxt, _num);
        }
    }

    public void ShowIconFacePackage()
    {
        PopPackageLogic.m_pIns.ShowIconFacePackage();
    }

    public void Invoke_Return()
    {
        //大神要求。新手完成之前，不能点击
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringLastPanelIn();
    }

    public void ShowSpecialOfferPackage()
    {
        PopPackageLogic.m_pIns.ShowSpecialOfferPackage(false);
    }

    public void ShowOverValuePackage()
    {
        PopPackageLogic.m_pIns.ShowOverValuePackage();
    }

    public void Invoke_OpenLimitActivityIntro()
    {
        PopPackageLogic.m_pIns.Invoke_OpenLimitActivityIntro();
    }

    public void Invoke_OpenIconFacePackage()
    {
        PopPackageLogic.m_pIns.Invoke_OpenIconFacePackage();
    }

    /// <summary>
    /// The button sound plays before the tutorial check, so it also plays when the click is
    /// ignored. The purchase is requested with no callbacks passed from here.
    /// </summary>
    public void Invoke_UpgradeAllByOneClick()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
                return;
        }
        PayManager.m_pIns.callPluginPurchase(PayType.Item15, null, null);
    }
    #region NoCaulculatePower
    /// <summary>
    /// Opens the level choice panel directly instead of the item-begin panel; used when
    /// InitPanelData.EnterLevel is set.
    /// </summary>
    void enterLevel()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.CHOICELEVEL_PANEL, "LevelChoicePanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.CHOICELEVEL_PANEL);


        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion

    public void Invoke_EnterVipSystemPanel()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL, "VIPInfoPannel");
        UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);


        UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
        VipSystemPanelLogic.m_pIns.OnEnter();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    //第一打开显示
    public bool HaveShowSummerPack = false;
    /// <summary>
    /// Lets setNewPackageShow show a role gift pack; false while the summer pack is up.
    /// </summary>
    bool couldShowOtherPack = false;
    #region Gift
    public void Invoke_ShowSummerPackage()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        PopPackageLogic.m_pIns.ShowSummerPackage();
    }

    [SerializeField]
    private GameObject summerPackageObj;
    [SerializeField]
    private GameObject goddesPackageObj;
    [SerializeField]
    private GameObject mrRightPackageObj;
    [SerializeField]
    private GameObject ironFackPackageObj;

    /// <summary>
    /// Shows or hides the summer pack. Showing it hides the three role packs, blocks them and
    /// starts its countdown. Hiding it stops the countdown when SummerTimeLimit exists, unblocks
    /// the role packs and lets setNewPackageShow pick one.
    /// </summary>
    public void UpdateSummerPackageShow(bool _show)
    {
        summerPackageObj.SetActive(_show);

        if (_show)
        {
            goddesPackageObj.SetActive(false);
            mrRightPackageObj.SetActive(false);
            ironFackPackageObj.SetActive(false);
            couldShowOtherPack = false;
            SummerTimeLimit.m_pIns.StartCountDown();
        }
        else
        {
            if (SummerTimeLimit.m_pIns != null)
            {
                SummerTimeLimit.m_pIns.StopCountDown();
            }
            couldShowOtherPack = true;
            setNewPackageShow();
        }
    }

    /// <summary>
    /// Shows at most one role gift pack. b, a and c mark the BHFather, BHMother and IronFaceMan
    /// gifts as enabled while that role is still locked. If the previewed role has such a gift, its
    /// pack is shown at once. Otherwise d picks a slot at random, and an ineligible pick falls back
    /// to the first eligible gift in BHFather, BHMother, IronFaceMan order. Example: with only
    /// BHMother and IronFaceMan eligible and d = 0, the random checks fail and the goddes pack is
    /// shown.
    /// </summary>
    private void setNewPackageShow()
    {
        goddesPackageObj.SetActive(false);
        mrRightPackageObj.SetActive(false);
        ironFackPackageObj.SetActive(false);

        if (!couldShowOtherPack)
        {
            return;
        }

        bool a = false;
        bool b = false;
        bool c = false;
        if (Singleton<RoleGiftManager>.Instance.EnableGodGift && (HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [HeroType.BHFather].RoleRunningInfoObj.HeroState ) == HERO_STATE.LOCKED)
        {
            b = true;
            if (PreSeeRoleType == HeroType.BHFather)
            {
                mrRightPackageObj.SetActive(true);
                return;
            }
        }
        if (Singleton<RoleGiftManager>.Instance.EnableGodnessGift && (HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [HeroType.BHMother].RoleRunningInfoObj.HeroState ) == HERO_STATE.LOCKED)
        {
            a = true;
            if (PreSeeRoleType == HeroType.BHMother)
            {
                goddesPackageObj.SetActive(true);
                return;
            }
        }
        if (Singleton<RoleGiftManager>.Instance.EnableIronFaceGift && (HERO_STATE)((int)GameRunningData.m_pIns.LoadedHeroInfoMap [HeroType.IronFaceMan].RoleRunningInfoObj.HeroState ) == HERO_STATE.LOCKED)
        {
            c = true;
            if (PreSeeRoleType == HeroType.IronFaceMan)
            {
                ironFackPackageObj.SetActive(true);
                return;
            }
        }
        // Range(0, 3) yields 0, 1 or 2. In b&d == 0 the comparison binds first, so it reads b & (d
        // == 0), a bool AND without short-circuit.
        int d = UnityEngine.Random.Range(0, 3);
        if (b&d == 0)
        {
            mrRightPackageObj.SetActive(true);
        }
        else if (a&d == 1)
        {
            goddesPackageObj.SetActive(true);
        }
        else if (c&d == 2)
        {
            ironFackPackageObj.SetActive(true);
        }
        else if (b)
        {
            mrRightPackageObj.SetActive(true);
        }
        else if (a) 
        {
            goddesPackageObj.SetActive(true);
        }
        else if (c) 
        {
            ironFackPackageObj.SetActive(true);
        }
    }

    public void Invoke_ShowMrRightPack()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        PopPackageLogic.m_pIns.ShowMrRightPackage();
    }

    public void Invoke_ShowGoddesPack()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        PopPackageLogic.m_pIns.ShowGoddesPackage();
    }
    public void Invoke_ShowIronPack()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        PopPackageLogic.m_pIns.ShowIconFacePackage();
    }
    #endregion
    //Info
    RoleInfoTip _roleInfoTipObj;
    /// <summary>
    /// Tip window registered through PopPackageLogic on first use and cached.
    /// </summary>
    RoleInfoTip roleInfoTipObj
    {
        get
        {
            if (null == _roleInfoTipObj)
            {
                _roleInfoTipObj = PopPackageLogic.m_pIns.RegistTip<RoleInfoTip>("RoleInfoTip");
            }
            return _roleInfoTipObj;
        }
    }
    
    /// <summary>
    /// Shows the unlock and chip descriptions of the previewed role in the info tip.
    /// </summary>
    public void Invoke_ShowRoleInfo()
    {
        IList<string> roleDesc = RolePropertyManager.m_pIns.GetHeroUnlockDesc(PreSeeRoleType);
        IList<string> chipDesc = RolePropertyManager.m_pIns.GetHeroChipUnlockDesc(PreSeeRoleType);
        roleInfoTipObj.Show(roleDesc, chipDesc);
    }
    #endregion
    #endregion
    #endregion
}
