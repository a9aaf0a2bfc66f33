/*
 * Runs the reward sequence shown when a box is opened. InitShow removes one reward if it is a
 * cloth the player has already unlocked, grants all the other rewards at once, copies them into
 * awardList and plays the appear clip of the box that matches the box type. AcceptFirstAward,
 * Invoke_ClickAcceptNext and ShowAward then step through awardList one entry at a time.
 * awardLastNum is the cursor they share, and couldClick is a gate that ShowAward opens and the
 * click handler closes. After the last reward, the next click returns to the previous panel, and
 * Invoke_DressNow can jump to the character panel for the last cloth shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.ItemLogic;
using System;

public class OpenBoxPanelLogic : BaseWin {
    /// <summary>
    /// Static handle set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static OpenBoxPanelLogic m_pIns = null;

    /// <summary>
    /// The cloth card and the item card are hidden by setting their scale to zero in initState, not
    /// by deactivating them.
    /// </summary>
    [SerializeField] private GameObject isSuitObj;
    [SerializeField] private GameObject noSuitObj;

    [SerializeField] private UISprite awardIcon;
    [SerializeField] private UILabel awardName;
    [SerializeField] private UILabel awardNumber;
    [SerializeField] private UILabel itemNumber;

    [SerializeField] private UISprite suitIcon;
    [SerializeField] private UILabel suitRole;
    [SerializeField] private UILabel suitName;
    [SerializeField] private UILabel lastNumber;

    /// <summary>
    /// Indexed by the integer value of BOX_TYPE; InitShow activates only the element whose index
    /// equals (int)_boxType.
    /// </summary>
    [SerializeField] private Animation[] boxAnimArr;
    /// <summary>
    /// Prefix for each box's clip names, e.g. GOLD gives "Gold" + "BoxAnim_appear" =
    /// "GoldBoxAnim_appear"; looking up a type missing from this map throws KeyNotFoundException.
    /// </summary>
    private static IDictionary<BOX_TYPE, string> boxNameMap=new Dictionary<BOX_TYPE, string>()
    {
        {BOX_TYPE.WOOD,"Wood"},
        {BOX_TYPE.SILVER,"Silver"},
        {BOX_TYPE.GOLD,"Gold"},
        {BOX_TYPE.JEWEL,"Jewel"},
        {BOX_TYPE.FREE,"Time"},
        {BOX_TYPE.STAR,"Star"},
        {BOX_TYPE.REWARD,"Reward"},
    };

    private string appearAnimName = "BoxAnim_appear";
    private string openAnimName = "BoxAnim_Open";
    private string jumpAnimName = "BoxAnim_Jump";

    /// <summary>
    /// Ordered copy of the granted rewards; awardLastNum indexes the next entry to display.
    /// </summary>
    private List<KeyValuePair<ChipType, int>> awardList = new List<KeyValuePair<ChipType, int>>();
    private string boxName=string.Empty;
    /// <summary>
    /// Number of rewards already displayed, so totalNum - awardLastNum is how many remain.
    /// </summary>
    private int awardLastNum;
    private int totalNum;
    private BOX_TYPE curBoxType;
    private Animation curAnimationObj;
    /// <summary>
    /// Opened by ShowAward and closed again by Invoke_ClickAcceptNext, so a click is only handled
    /// after the current card has been filled in.
    /// </summary>
    private bool couldClick;

    /// <summary>
    /// Created in AcceptFirstAward and destroyed by ShowAward once no rewards remain.
    /// </summary>
    private GameObject boxEffect;

    [SerializeField] private Animation cardAppearAnim;
    [SerializeField] private GameObject cardAppearObj;


    private void Awake() {
        m_pIns = this;
    }

    /// <summary>
    /// Besides toggling the two cards, this clears the item icon so the previous sprite does not
    /// stay visible while the next card animates in.
    /// </summary>
    private void initState(bool _isSuit,bool _noSuit) {
        isSuitObj.transform.localScale = _isSuit ? Vector3.one : Vector3.zero;
        noSuitObj.transform.localScale = _noSuit ? Vector3.one : Vector3.zero;
        awardIcon.spriteName = string.Empty;
    }

    /// <summary>
    /// Changes the caller's dictionary: if several unlocked cloths are present, only the last one
    /// enumerated is kept in suitTyep and removed, so the others are still granted and shown.
    /// </summary>
    public void InitShow(IDictionary<ChipType, int> _award,BOX_TYPE _boxType) {
        CollectInfoManager.instance.OnSelfItem("23", EnumTool.GetDesc(_boxType));
        ChipType suitTyep=ChipType.None;
        foreach(var temp in _award) {
            if(temp.Key.IsCloth()&&Singleton<SuitManager>.Instance.SuitIsUnlock(temp.Key)) {
                Debug.Log("先过滤掉已有的服装 " + temp.Key);
                suitTyep = temp.Key;
            }
        }
        // Removal waits until enumeration ends, because changing a Dictionary while enumerating it
        // throws InvalidOperationException.
        if(suitTyep!=ChipType.None) {
            _award.Remove(suitTyep);
        }
        awardLastNum = 0;
        totalNum = _award.Count;
        curBoxType = _boxType;
        // The remaining-count label is filled with the full count but stays hidden until
        // AcceptFirstAward shows it.
        lastNumber.SetText(totalNum);
        lastNumber.gameObject.SetActive(false);
        initState(false,false);

        // Hides every box and shows only the matching one; if (int)_boxType is not a valid index,
        // no box is shown and curAnimationObj keeps its previous value.
        for(int i=0;i<boxAnimArr.Length;i++) {
            boxAnimArr[i].gameObject.SetActive(false);
            if(i==(int)_boxType){
                boxAnimArr[i].gameObject.SetActive(true);
                curAnimationObj = boxAnimArr[i];
                boxName = boxNameMap[_boxType];
                curAnimationObj.Play((boxName + appearAnimName).Trim());
            }
        }

        // Every reward is granted here, before any is displayed; the later steps only present
        // them.
        awardList.Clear();
        foreach(var temp in _award) {
            awardList.Add(new KeyValuePair<ChipType, int>(temp.Key, temp.Value));
            GameRunningData.m_pIns.AcceptReward(temp);
        }
        couldClick = false;
    }

    /// <summary>
    /// Reveals the counter and the card and starts the card animation. It then picks the persistent
    /// box effect: JEWEL uses the diamond effect, SILVER uses the silver effect, and every other
    /// type falls back to the gold effect. The short burst effect is destroyed after one second.
    /// </summary>
    public void AcceptFirstAward() {
        lastNumber.gameObject.SetActive(true);
        cardAppearObj.SetActive(true);
        showNext();
        if(curBoxType == BOX_TYPE.JEWEL) {
            boxEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DIAMONDBOX);
        }
        else if(curBoxType==BOX_TYPE.SILVER) {
            boxEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SILVERBOX);
        }else {
            boxEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GOLDBOX);
        }
        boxEffect.transform.parent = transform;
        boxEffect.transform.localPosition = new Vector3(10.3f, -163.8f, 1.9f);
        boxEffect.transform.localEulerAngles = new Vector3(-90, 0, 0);
        boxEffect.transform.localScale = Vector3.one;
        GameObject fightTrail = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_BOXAWARDGETBIG);
        fightTrail.transform.parent = transform;
        fightTrail.transform.localPosition = new Vector3(-8f, -154f, 0);
        GameObject.Destroy(fightTrail, 1f);
    }

    /// <summary>
    /// Because ShowAward has already advanced awardLastNum, reaching totalNum here means every
    /// reward has been seen, so the click closes the panel instead of opening another card.
    /// </summary>
    public void Invoke_ClickAcceptNext() {
        if(!couldClick) return;
        if(awardLastNum == totalNum) {
            cardAppearObj.SetActive(false);
            UILogic.m_pIns.BringLastPanelIn();
            Singleton<UpgradeTutorial>.Instance.ForceUnlockBoxNowTutorial();
            if(Singleton<TutorialControl>.Instance.IsTutorialEnable) {
                // During the level 1 tutorial at dialog step 5, a click is forced at a fixed
                // screen position.
                if(LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).DialogIndex == 5) {
                    DialogManager.m_pIns.ForceClick(new Vector3(108, 468, 0), "FingerAnim");
                }
            }
            return;
        }
        initState(false,false);
        showNext();
        curAnimationObj.Play(boxName + openAnimName);
        GameObject fightTrail = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_BOXAWARDGET);
        fightTrail.transform.parent = transform;
        fightTrail.transform.localPosition = new Vector3(0f, -139f, 0f);
        GameObject.Destroy(fightTrail, 1f);

        // awardLastNum already points at the reward about to be revealed, so the cloth burst plays
        // before that cloth's card appears.
        if(awardList[awardLastNum].Key.IsCloth()) {
            GameObject fightTrail_0 = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.OPENBOX_CLOTH);
            fightTrail_0.transform.parent = transform;
            fightTrail_0.transform.localPosition = new Vector3(-28f, -131f, 0);
            GameObject.Destroy(fightTrail_0, 1f);
        }
        couldClick = false;
    }

    private void showNext() {
        SoundController.m_pIns.PlaySoundByName("Sound_BoxOpen1");
        cardAppearAnim.Play();
    }
    /// <summary>
    /// Fills the card for awardList[awardLastNum], then advances the cursor and updates the
    /// remaining count. For example, with totalNum 3 the first call leaves "2" on the label, and
    /// the third call leaves 0 and destroys the box effect.
    /// </summary>
    public void ShowAward() {
        couldClick = true;
        if(awardList[awardLastNum].Key.IsCloth()) {
            // Remembered so Invoke_DressNow can preview the role that wears this cloth.
            clothAwardType = awardList[awardLastNum].Key;
            initState(true, false);
            // Role types of 6 and above use the ROLECARDS_1 atlas; role types below 6 use
            // ROLECARDS_2.
            suitIcon.SetAtlas(Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(awardList[awardLastNum].Key) >= 6 ? ATLAS_TYPE.ROLECARDS_1 : ATLAS_TYPE.ROLECARDS_2);
            suitIcon.spriteName = "Big_" + awardList[awardLastNum].Key.ToString();
            suitRole.SetText(SuitCharacterPanel.m_pInstance.RoleNameMap[Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(awardList[awardLastNum].Key)]);
            suitName.SetText(Singleton<ClothInfo>.Instance.GetClothInfo(awardList[awardLastNum].Key).ClothName);

            GameObject fightTrail = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.LEVELTHREESTAR);
            fightTrail.transform.parent = transform;
            fightTrail.transform.localPosition = new Vector3(-105.7f, 210f, 0f);
            GameObject.Destroy(fightTrail, 1f);

            SoundController.m_pIns.PlaySoundByName("Sound_Settlement3");
            SoundController.m_pIns.PlaySoundByName("Host_New cloth");

            CollectInfoManager.instance.OnSelfItem("14", EnumTool.GetDesc(awardList[awardLastNum].Key) + "+" + EnumTool.GetDesc(curBoxType));
        }else {
            initState(false, true);
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon,awardList[awardLastNum].Key,ATTACHICON_TYPE.ALONE);
            awardName.SetText(EnumTool.GetDesc(awardList[awardLastNum].Key));
            awardNumber.SetText("+" + awardList[awardLastNum].Value);

            ChipType getawardType = awardList[awardLastNum].Key;
            // Shows the player's total after the grant, read from the store for the reward's
            // category. The first matching branch wins; an unmatched type only logs and leaves the
            // label unchanged.
            if(getawardType.IsItem()) {
                itemNumber.SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.GetTypeByName(getawardType.ToString())));
            }else if(getawardType.IsTicket()) {
                itemNumber.SetText(Singleton<PKLotteryManager>.Instance.GetPKLotteryNumber(ExMethod.Convert2EnumType<TICKET_TYPE>(getawardType.ToString())));
            }else if(getawardType.IsRoleChip() || getawardType == ChipType.Lantern) {
                // Relies on ChipType values casting directly to matching StudyItemType keys.
                itemNumber.SetText(GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[((StudyItemType)getawardType)].ItemCount);
            }else if(getawardType==ChipType.Coin) {
                itemNumber.SetText(GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
            }else if(getawardType==ChipType.Gem) {
                itemNumber.SetText(GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
            }else if(getawardType.IsLevelItem()) {
                itemNumber.SetText(Singleton<LevelIBItemManager>.Instance.GetItemSurplusNumber(ExMethod.Convert2EnumType<LEVEL_IB_ITEM>(getawardType.ToString())));
            }
            else {
                Debug.Log("error: type is " + getawardType);
            }
            if(getawardType == ChipType.Gem || getawardType == ChipType.Coin) {
                SoundController.m_pIns.PlaySoundByName("Sound_BoxReward2");
            }else {
                SoundController.m_pIns.PlaySoundByName("Sound_BoxReward1");
            }
        }
        // Advancing after filling the card keeps the cursor one ahead of the displayed reward,
        // which Invoke_ClickAcceptNext depends on.
        awardLastNum++;
        lastNumber.SetText(totalNum - awardLastNum);

        if(totalNum-awardLastNum==0) {
            GameObject.Destroy(boxEffect);
        }
    }

    private ChipType clothAwardType;
    /// <summary>
    /// Sets the preview role first, then leaves two panels before bringing in the character panel;
    /// if that panel is already current, only the card is hidden.
    /// </summary>
    public void Invoke_DressNow() {
        cardAppearObj.SetActive(false);
        if(UILogic.m_pIns.CurPanelName!=PANEL_NAME.CHARACTER_PANEL) {
            CharacterPanelLogic.m_pIns.PreSeeRoleType=Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(clothAwardType);
            UILogic.m_pIns.ExPanel();
            UILogic.m_pIns.ExPanel();
            UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
        }
    }

    /// <summary>
    /// Music track 5 plays while this panel is enabled, and track 6 plays once it is disabled.
    /// </summary>
    private void OnEnable() {
        MusicController.m_pIns.PlayMusicByIndex(5);
    }

    private void OnDisable() {
        MusicController.m_pIns.PlayMusicByIndex(6);
    }
}
