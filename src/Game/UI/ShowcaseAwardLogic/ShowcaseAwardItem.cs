/*
 * Drives one showcase slot, identified by a SHOWCASE_ITEM and an award index. RefurbishUnlockShow
 * decides from level progress whether the slot is unlocked and tints it white or gray. Refurbish
 * decides whether the bubble and its one-time award are available, using a flag persisted in
 * LocalInfoLogic under a key built from index and item. A click on an unlocked slot grants the
 * mapped gold or gem once, saves the flag, and after 1.3 seconds shows an item-specific popup.
 * Later clicks show the popup at once.
 */
using GameLogicNew.RoleLogicNew;
using System.Collections.Generic;
using UnityEngine;

public class ShowcaseAwardItem : MonoBehaviour
{
    #region Editor
    /// <summary>
    /// Serialized so it can be set in the inspector; Init overwrites it at runtime.
    /// </summary>
    [SerializeField]
    private SHOWCASE_ITEM showcaseItem;
    [SerializeField]
    private int awardIndex;
    #endregion
    #region Const
    /// <summary>
    /// Per-item icon sprite name plus bubble position and Euler rotation.
    /// </summary>
    private struct itemInfo
    {
        public string IconName;
        public Vector3 BubblePos;
        public Vector3 BubbleEur;
        public itemInfo(string _name, Vector3 _pos, Vector3 _eur)
        {
            this.IconName = _name;
            this.BubblePos = _pos;
            this.BubbleEur = _eur;
        }
    }
    private struct awardInfo
    {
        public CURRENCY_TYPE currencyType;
        public int currencyNum;
        public awardInfo(CURRENCY_TYPE _type, int _num)
        {
            this.currencyType = _type;
            this.currencyNum = _num;
        }
    }
    private static readonly IDictionary<SHOWCASE_ITEM, itemInfo> iconNameMap = new Dictionary<SHOWCASE_ITEM, itemInfo>()
    {
        { SHOWCASE_ITEM.ONE_DUDU,  new itemInfo("Pic_CatClouth", new Vector3(38f, 40.5f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.TWO_DAD,  new itemInfo("Pic_supermanClouth", new Vector3(-36.5f, 35.2f, 0f), new Vector3(0f, 0f, 0f)) },
        { SHOWCASE_ITEM.THREE_MOM, new itemInfo("Pic_QueenClouth", new Vector3(30.6f, 38.6f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.FOUR_IRONMAN, new itemInfo("Pic_SpiderClouth", new Vector3(52f, 83f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.FIVE_MEIXIAN, new itemInfo("Pic_SoundClouth", new Vector3(24f, 88f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.SIX_CANDY, new itemInfo("Pic_Anan", new Vector3(38f, 40.5f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.SEVEN_KENAN, new itemInfo("Pic_KeNan", new Vector3(38f, 40.5f, 0f), new Vector3(0f, -180f, 0f)) },
        { SHOWCASE_ITEM.EIGHT_SPACE, new itemInfo("Pic_Space suit", new Vector3(38f, 40.5f, 0f), new Vector3(0f, -180f, 0f)) }
    };
    /// <summary>
    /// Keyed by awardIndex 1 to 8: odd indices give 1 gem, even indices give gold rising from 333
    /// to 666. Invoke_Click indexes this map directly, so an awardIndex outside 1 to 8 throws
    /// KeyNotFoundException on the first claim.
    /// </summary>
    private static readonly IDictionary<int, awardInfo> awardMap = new Dictionary<int, awardInfo>()
    {
        { 1, new awardInfo(CURRENCY_TYPE.GEM, 1) },
        { 2, new awardInfo(CURRENCY_TYPE.GOLD, 333) },
        { 3, new awardInfo(CURRENCY_TYPE.GEM, 1) },
        { 4, new awardInfo(CURRENCY_TYPE.GOLD, 444) },
        { 5, new awardInfo(CURRENCY_TYPE.GEM, 1) },
        { 6, new awardInfo(CURRENCY_TYPE.GOLD, 555) },
        { 7, new awardInfo(CURRENCY_TYPE.GEM, 1) },
        { 8, new awardInfo(CURRENCY_TYPE.GOLD, 666) },
    };
    #endregion
    #region Field
    /// <summary>
    /// Stays false until RefurbishUnlockShow unlocks the slot; Invoke_Click ignores clicks while it
    /// is false.
    /// </summary>
    private bool unlock = false;
    private bool couldAcceptAward = true;
    [SerializeField]
    private UISprite[] iconSpr;
    [SerializeField]
    private GameObject bubbleObj;
    [SerializeField]
    private NGUIButton iconButton;
    #endregion
    #region Init
    public void Init(SHOWCASE_ITEM _item, int _index)
    {
        this.showcaseItem = _item;
        this.awardIndex = _index;
    }
    #endregion
    /// <summary>
    /// Passing true re-arms the award by writing 0 to the persisted flag and showing the bubble.
    /// Passing false only reads the flag: 0 (or absent) means claimable, anything else hides the
    /// bubble. For index 3 and THREE_MOM the key is "3_THREE_MOMHaveAccept", because the enum
    /// concatenates by name.
    /// </summary>
    public void Refurbish(bool _showBubb)
    {
        if (_showBubb)
        {
            this.couldAcceptAward = true;
            this.bubbleObj.SetActive(true);
            LocalInfoLogic.m_pIns.SetInt(this.awardIndex + "_" + this.showcaseItem + "HaveAccept", 0);
        }
        else
        {
            if (LocalInfoLogic.m_pIns.GetInt(this.awardIndex + "_" + this.showcaseItem + "HaveAccept", 0) == 0)
            {
                this.couldAcceptAward = true;
                this.bubbleObj.SetActive(true);
            }
            else
            {
                this.couldAcceptAward = false;
                this.bubbleObj.SetActive(false);
            }
        }
    }
    #region OnClick
    /// <summary>
    /// Guards run in order: the level choice panel must allow leaving, no tutorial may be active,
    /// and the slot must be unlocked. Any early return also skips the button sound.
    /// </summary>
    public void Invoke_Click()
    {
        if (!LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel)
            return;
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            return;
        if (!this.unlock)
            return;
        if (this.couldAcceptAward)
        {
            ShowcaseAwardItem.awardInfo _info = ShowcaseAwardItem.awardMap[this.awardIndex];
            if (_info.currencyType == CURRENCY_TYPE.GOLD)
            {
                // Gold and gem are the only two branches; any other currency type in awardMap
                // would be granted as gems.
                GameRunningData.m_pIns.UpdateGold(_info.currencyNum);
            }
            else
            {
                GameRunningData.m_pIns.UpdateGem(_info.currencyNum);
            }
            LevelChoicePanelLogic.m_pIns.PlayAcceptAward(_info.currencyType, _info.currencyNum);
            // Unity's Invoke finds the method by its string name, so renaming showThisPop silently
            // stops the delayed popup. The delay lets PlayAcceptAward start before the popup
            // appears.
            base.Invoke("showThisPop", 1.3f);
            this.couldAcceptAward = false;
            this.bubbleObj.SetActive(false);
            // Writing 1 makes later Refurbish(false) calls keep the award claimed across sessions.
            LocalInfoLogic.m_pIns.SetInt(this.awardIndex + "_" + this.showcaseItem + "HaveAccept", 1);
            // Reports event id "21" with the item's numeric enum value as a string.
            CollectInfoManager.instance.OnSelfItem("21", (int)this.showcaseItem + string.Empty);
        }
        else
        {
            showThisPop();
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    #endregion
    #region ClickPop
    private void showThisPop()
    {
        // There is no default case: any other SHOWCASE_ITEM value shows nothing.
        switch (this.showcaseItem)
        {
            case SHOWCASE_ITEM.ONE_DUDU: duduPop(); break;
            case SHOWCASE_ITEM.TWO_DAD: dadPop(); break;
            case SHOWCASE_ITEM.THREE_MOM: momPop(); break;
            case SHOWCASE_ITEM.FOUR_IRONMAN: ironFacePop(); break;
            case SHOWCASE_ITEM.FIVE_MEIXIAN: meiXianPop(); break;
            case SHOWCASE_ITEM.SIX_CANDY: candyPop(); break;
            case SHOWCASE_ITEM.SEVEN_KENAN: xiaomingPop(); break;
            case SHOWCASE_ITEM.EIGHT_SPACE: sonPop(); break;
        }
    }
    /// <summary>
    /// The VIP panel is registered before BringIn. The level choice panel is pushed so it can be
    /// returned to, and OnEnter runs only after the panel is brought in.
    /// </summary>
    private void duduPop()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL, "VIPInfoPannel");
        UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
        VipSystemPanelLogic.m_pIns.OnEnter();
    }
    /// <summary>
    /// When the hero's state equals HERO_STATE.UNLOCK, a package popup is shown. Otherwise the
    /// buy-suit popup offers the highest locked suit, THIRD before SECOND; with both unlocked
    /// nothing appears. The LoadedHeroInfoMap indexer throws if the hero is absent.
    /// </summary>
    private void dadPop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHFather].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            PopPackageLogic.m_pIns.ShowMrRightPackage();
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHFather, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHFather, CLOTH_INDEX_TYPE.THIRD);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHFather, CLOTH_INDEX_TYPE.SECOND))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHFather, CLOTH_INDEX_TYPE.SECOND);
            }
        }
    }
    /// <summary>
    /// Same decision as dadPop for the mother hero, with a different package popup.
    /// </summary>
    private void momPop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.BHMother].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            PopPackageLogic.m_pIns.ShowGoddesPackage();
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHMother, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHMother, CLOTH_INDEX_TYPE.THIRD);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHMother, CLOTH_INDEX_TYPE.SECOND))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHMother, CLOTH_INDEX_TYPE.SECOND);
            }
        }
    }
    /// <summary>
    /// Same pattern, but checks the FOURTH suit before the THIRD.
    /// </summary>
    private void ironFacePop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.IronFaceMan].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            PopPackageLogic.m_pIns.ShowIconFacePackage();
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.IronFaceMan, CLOTH_INDEX_TYPE.FOURTH))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.IronFaceMan, CLOTH_INDEX_TYPE.FOURTH);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.IronFaceMan, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.IronFaceMan, CLOTH_INDEX_TYPE.THIRD);
            }
        }
    }
    /// <summary>
    /// Same pattern as ironFacePop, except the UNLOCK state shows the new-role popup instead of a
    /// package; candyPop and xiaomingPop follow it too.
    /// </summary>
    private void meiXianPop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.MeiXian].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(HeroType.MeiXian);
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.MeiXian, CLOTH_INDEX_TYPE.FOURTH))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.MeiXian, CLOTH_INDEX_TYPE.FOURTH);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.MeiXian, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.MeiXian, CLOTH_INDEX_TYPE.THIRD);
            }
        }
    }
    private void candyPop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.Sugar].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(HeroType.Sugar);
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.Sugar, CLOTH_INDEX_TYPE.FOURTH))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.Sugar, CLOTH_INDEX_TYPE.FOURTH);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.Sugar, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.Sugar, CLOTH_INDEX_TYPE.THIRD);
            }
        }
    }
    private void xiaomingPop()
    {
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.XiaoMing].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
        {
            SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(HeroType.XiaoMing);
        }
        else
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.XiaoMing, CLOTH_INDEX_TYPE.FOURTH))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.XiaoMing, CLOTH_INDEX_TYPE.FOURTH);
            }
            else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.XiaoMing, CLOTH_INDEX_TYPE.THIRD))
            {
                SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.XiaoMing, CLOTH_INDEX_TYPE.THIRD);
            }
        }
    }
    /// <summary>
    /// Has no hero-state check and walks three suit tiers, FOURTH, THIRD, then SECOND, offering the
    /// first locked one.
    /// </summary>
    private void sonPop()
    {
        if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.FOURTH))
        {
            SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHSon, CLOTH_INDEX_TYPE.FOURTH);
        }
        else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD))
        {
            SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD);
        }
        else if (!Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.SECOND))
        {
            SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(HeroType.BHSon, CLOTH_INDEX_TYPE.SECOND);
        }
    }
    #endregion
    public void RefurbishUnlockShow(int _progress)
    {
        // GetValueByKey returns null when the level is unknown, which disables the star-based
        // unlock below.
        LevelRunningInfo _levelInfo = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey<int, LevelRunningInfo>(_progress, null);
        // (_progress + 4) / 5 is the ceiling of _progress / 5, so progress 7 unlocks indices 1 and
        // 2. On a multiple of five, the next index also unlocks once that level has the STAR_1
        // flag. For example, progress 10 unlocks indices 1 and 2, plus index 3 if level 10 has
        // STAR_1.
        if (awardIndex <= (_progress + 4) / 5
            || (_progress % 5 == 0
                  && awardIndex == (_progress / 5 + 1) && _levelInfo != null && (_levelInfo.LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1))
        {
            this.unlock = true;
            for (int _index = 0; _index < iconSpr.Length; _index++)
            {
                this.iconSpr[_index].color = Color.white;
            }
            // The button's default, pressed and hover colors are all set, so hovering or pressing
            // does not change the tint.
            this.iconButton.defaultColor = Color.white;
            this.iconButton.pressed = Color.white;
            this.iconButton.hover = Color.white;
        }
        else
        {
            this.unlock = false;
            for (int _index = 0; _index < iconSpr.Length; _index++)
            {
                this.iconSpr[_index].color = Color.gray;
            }
            this.iconButton.defaultColor = Color.gray;
            this.iconButton.pressed = Color.gray;
            this.iconButton.hover = Color.gray;
        }
    }
}
