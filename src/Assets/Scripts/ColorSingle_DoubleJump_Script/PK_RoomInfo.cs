/*
 * Shows one PK room entry on the room selection screen. Init loads the model by id and shows
 * either the daily first-free marker or the entry fee. It also restores or rolls the room's theme,
 * stored in LocalInfoLogic under "ModelID" plus the id, and picks the VIP or normal button. The
 * two Invoke entry methods gate entry by first-free, paid fee or VIP free count. Each then
 * registers the tree-view panel, calls SetPKData to push the model and theme into PKRunningLogic
 * and PKLogic's progress object, and brings the panel in.
 */
using UnityEngine;
using System;

public class PKRoomInfo : MonoBehaviour
{
    public UISprite ChampionAwardTex; //冠军奖励

    public UISprite EntryFeeTex; //进入房间费用
    public UILabel EntryFeeTxt;
    public GameObject FirstFree;

    [HideInInspector]
    public UISprite ThemeIcon; //主题
    public UISprite[] UnlockDarkenTex;
    public GameObject LockObj;
    public GameObject LockDesc;
    public GameObject NormalBtn;
    public GameObject VIPBtn;

    public int CurModelID { get; private set; }
    public int CurThemeID { get; private set; }
    public bool IsLock { get; private set; }

    public CURRENCY_TYPE cType;
    private int NeedCurrency = 0;

    public UILabel vipPkFreeTimes_Text;

    public void Init(int _modelID)
    {
        PKModel curModelInfo = PKLogic.m_pIns.GetModelInfo(_modelID);
        CurModelID = curModelInfo.ID;

        // Room 1 is free on the day's first entry while the stored flag equals 1.
        if (CurModelID == 1 && GamePlayerPrefsData.Instance.TodayFirstEntryPKRoom1 == 1)
        {
            FirstFree.SetActive(true);
            EntryFeeTex.gameObject.SetActive(false);
            EntryFeeTxt.gameObject.SetActive(false);
        }
        else
        {
            EntryFeeTex.spriteName = getEntryFeeTexName(curModelInfo.EntryFee.CurrencyType);
            EntryFeeTxt.SetText(curModelInfo.EntryFee.CurrencyValue.ToString());
        }

        this.vipPkFreeTimes_Text.SetText(Singleton<VipRunningData>.Instance.GetcurRoomCount(this.CurModelID));

        // The stored theme is kept across Init calls until CloseThisModel deletes the key or
        // RefreshThemeID overwrites it. RndThemeID is still evaluated on every call, because the
        // default argument is computed before GetInt runs.
        CurThemeID = LocalInfoLogic.m_pIns.GetInt("ModelID" + CurModelID, curModelInfo.RndThemeID());
        LocalInfoLogic.m_pIns.SetInt("ModelID" + CurModelID, CurThemeID);

        // Lock visuals follow IsLock; each darken sprite and the fee label are reset to white.
        for (int i = 0; i < UnlockDarkenTex.Length; i++)
        {
            LockObj.SetActive(IsLock);
            LockDesc.SetActive(IsLock);
            UnlockDarkenTex[i].color = Color.white;
            EntryFeeTxt.color = Color.white;
        }

        updateBtnShow();
    }

    private void hideLockIcon()
    {
        LockObj.SetActive(false);
        LockDesc.SetActive(false);
    }

    private string getNPCIconName(PKNPCType _npcType)
    {
        return IconTool.GetRoleIconName(_npcType);
    }

    private string getEntryFeeTexName(CURRENCY_TYPE _type)
    {
        return IconTool.GetIconName(_type);
    }

    private string getChampionAwardTexName(string _sa)
    {
        return _sa;
    }

    public void CloseThisModel()
    {
        LocalInfoLogic.m_pIns.DeleteKey("ModelID" + CurModelID);
    }

    /// <summary>
    /// Copies the model id into PKRunningLogic and the progress object before NPCReset and
    /// PKGameSet run. A new theme is rolled only when _isContinue is false or the turn id has
    /// changed, and that flag is cleared first. The entry methods here pass false, so each entry
    /// picks a fresh theme.
    /// </summary>
    public void SetPKData(bool _isContinue = true)
    {
        PKModel curModel = PKLogic.m_pIns.GetModelInfo(CurModelID);

        PKRunningLogic.m_pIns.CurModelID = CurModelID;
        PKLogic.m_pIns.PKProgressInfoObj.CurModelID = CurModelID;
        PKLogic.m_pIns.NPCReset(true);
        RoleControl.m_pIns.PKGameSet();

        if (!_isContinue || PKLogic.m_pIns.PKProgressInfoObj.TurnIDChange)
        {
            PKLogic.m_pIns.PKProgressInfoObj.TurnIDChange = false;
            RefreshThemeID();
        }

        PKRunningLogic.m_pIns.ThemeID = CurThemeID;
        PKLogic.m_pIns.PKProgressInfoObj.CurThemeID = CurThemeID;
        PKTreeViewPanelLogic.m_pIns.SetAndInit(this, false);
        ThemeIcon.spriteName = IconTool.GetGoalIconName(CurThemeID);
    }

    public void RefreshThemeID()
    {
        // Rolls the theme from the current turn's info of this model and persists it under the
        // room key.
        CurThemeID = PKLogic.m_pIns.GetModelInfo(CurModelID).TurnInfoMap[PKLogic.m_pIns.PKProgressInfoObj.CurTurnID].RndThemeID();
        LocalInfoLogic.m_pIns.SetInt("ModelID" + CurModelID, CurThemeID);
        ThemeIcon.spriteName = IconTool.GetGoalIconName(CurThemeID);
    }

    public void Invoke_EnterThisRoom()
    {
        // Entry is blocked while the entrance panel forces the lottery.
        if (PKEntrancePanelLogic.m_pIns.forceIntoLotery) return;
        if (CurModelID == 1 && GamePlayerPrefsData.Instance.TodayFirstEntryPKRoom1 == 1)
        {
            // First-free path: the daily flag is cleared before entering and the fee display
            // returns. No fee is taken and no start event is recorded.
            GamePlayerPrefsData.Instance.SetTodayFirstEntryPKRoom1Value(0);
            FirstFree.SetActive(false);
            EntryFeeTex.gameObject.SetActive(true);
            EntryFeeTxt.gameObject.SetActive(true);
            UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
            SetPKData(false);
            UILogic.m_pIns.BringIn(PANEL_NAME.PKTREEVIEWPANEL);
        }
        else
        {
            // couldPayEntryFee deducts the fee itself, so the panel opens only after payment.
            if (couldPayEntryFee())
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
                SetPKData(false);
                UILogic.m_pIns.BringIn(PANEL_NAME.PKTREEVIEWPANEL);
                ColletEnterPK();
            }
        }
    }


    /// <summary>
    /// Reports a start event by model id; any id other than 1 to 3 is reported under the last name.
    /// </summary>
    private void ColletEnterPK()
    {
        if (CurModelID == 1)
        {
            CollectInfoManager.instance.PKEvent("Child_Start");
            CollectInfoManager.instance.OnSelfItem("46", "轻松的赛跑");
        }
        else if (CurModelID == 2)
        {
            CollectInfoManager.instance.PKEvent("Primary_Start");
            CollectInfoManager.instance.OnSelfItem("46", "普通的运动会");
        }
        else if (CurModelID == 3)
        {
            CollectInfoManager.instance.PKEvent("Senior_Start");
            CollectInfoManager.instance.OnSelfItem("46", "困难的长跑");
        }
        else
        {
            CollectInfoManager.instance.PKEvent("University_Start");
            CollectInfoManager.instance.OnSelfItem("46", "地狱的马拉松");
        }
    }

    /// <summary>
    /// When the balance is short, plays the button sound and returns false without charging.
    /// Otherwise deducts the fee, records gem spending when the fee is in gems, and plays the
    /// pickup sound.
    /// </summary>
    bool couldPayEntryFee()
    {
        CurrencyTypeValuePair curModelFee = PKLogic.m_pIns.GetModelInfo(CurModelID).EntryFee;
        Debug.LogError("CurModelID:" + CurModelID);
        if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, curModelFee))
        {
            MyDebug.LogError("Currency Not Enough To Pay Room Entry Fee");

            SoundController.m_pIns.PlaySoundByName("Button");

            return false;
        }

        ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, curModelFee);

        if (curModelFee.CurrencyType.Equals(CURRENCY_TYPE.GEM))
            CollectInfoManager.instance.OnUseItem("棒棒糖", curModelFee.CurrencyValue.ToString(), "进入pk房间" + CurModelID, 1 + string.Empty);

        SoundController.m_pIns.PlaySoundByName("GetProp");

        return true;
    }

    /// <summary>
    /// When the VIP count allows a free entry, refreshes the remaining-count label and enters.
    /// Otherwise it opens the VIP panel with the entrance panel pushed behind it, unless a tutorial
    /// is active. The button sound plays except on the early returns.
    /// </summary>
    public void Invoke_vipEnterThisRoon()
    {
        if (PKEntrancePanelLogic.m_pIns.forceIntoLotery) return;
        if (Singleton<VipRunningData>.Instance.CanEnterPKRoomFree(this.CurModelID))
        {
            this.vipPkFreeTimes_Text.SetText(Singleton<VipRunningData>.Instance.GetcurRoomCount(this.CurModelID));
            UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
            SetPKData(false);
            UILogic.m_pIns.BringIn(PANEL_NAME.PKTREEVIEWPANEL);

            ColletEnterPK();
        }
        else
        {
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable) return;

            UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL, "VIPInfoPannel");
            UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.PKENTERANCEPANEL);
            VipSystemPanelLogic.m_pIns.OnEnter();
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// The VIP button replaces the normal one while this room has a positive VIP count.
    /// </summary>
    private void updateBtnShow()
    {
        if (Singleton<VipRunningData>.Instance.GetcurRoomCount(CurModelID) > 0)
        {
            VIPBtn.SetActive(true);
            NormalBtn.SetActive(false);
        }
        else
        {
            NormalBtn.SetActive(true);
            VIPBtn.SetActive(false);
        }
    }
}
