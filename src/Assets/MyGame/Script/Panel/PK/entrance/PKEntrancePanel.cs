/*
 * PK entrance screen: sets up the per-model room entries, resumes saved tournament progress,
 * confirms exits and routes to the lottery and detail panels. The m_pIns getter registers the
 * panel when no instance exists yet, and Awake stores the instance. Init refreshes the lottery
 * button, loads the local archive, initializes every room with its 1-based model ID and may pop
 * the archive or champion view from history. Until the lottery has been entered once, a flag kept
 * in PGPlayerPrefs forces a finger hint onto the lottery button and blocks the detail and return
 * buttons. The three tips are created lazily on first use.
 */
using UnityEngine;
using GameLogicNew.ItemLogic;
using LitJson;

//*********************************************
//功能：PK选择界面
//*********************************************
public class PKEntrancePanelLogic : BaseWin 
{
    private static PKEntrancePanelLogic _pIns = null;
    public static PKEntrancePanelLogic m_pIns
    {
        get
        {
            // Returns _pIns right after registering, so the result is non-null only if
            // registration has already run this panel's Awake.
            if(null == _pIns)
            {
            	UILogic.m_pIns.RegistPanel(PANEL_NAME.PKENTERANCEPANEL, "PKEntrancePanel");
            }
            return _pIns;
        }
        private set
        {
        	_pIns = value;
        }
    }

	void Awake()
	{
		m_pIns = this;

        PKReset();

        for (int i = 0; i < RoomInfo.Length; i++)
        {
            // Every room uses the same theme icon as the main panel.
            RoomInfo[i].ThemeIcon = MainPanelLogic.m_pIns.ThemeIcon;
        }
    }

    public PKRoomInfo[] RoomInfo;
    public bool forceIntoLotery;

    private PKArchiveTip _pkArchiveTipObj = null;

    /// <summary>
    /// Created and bound to this panel once, on first access.
    /// </summary>
    private PKArchiveTip pkArchiveTipObj
    {
        get 
        { 
            if (null == _pkArchiveTipObj)
            {
                _pkArchiveTipObj = PopPackageLogic.m_pIns.RegistTip<PKArchiveTip>("PKArchiveTip");
                _pkArchiveTipObj.Init(this);
            }
            return _pkArchiveTipObj;
        }
    }

    

    private PKExitTip _pkExitTipObj = null;

    /// <summary>
    /// Set when the exit pop opens and cleared by both of its answers.
    /// </summary>
    public bool HaveShowExit = false;

    private PKExitTip pkExitTipObj
    {
        get
        {
            if (null == _pkExitTipObj)
            {
                _pkExitTipObj = PopPackageLogic.m_pIns.RegistTip<PKExitTip>("PKExitTip");
                _pkExitTipObj.Init(this);
            }
            return _pkExitTipObj;
        }
    }

    private PKExitInGameTip _pkExitInGameTipObj = null;

    public bool HaveShowExitInGame = false;

    private PKExitInGameTip pkExitInGameTipObj
    {
        get
        {
            if (null == _pkExitInGameTipObj)
            {
                _pkExitInGameTipObj = PopPackageLogic.m_pIns.RegistTip<PKExitInGameTip>("PKExitInGameTip");
                _pkExitInGameTipObj.Init(this);
            }
            return _pkExitInGameTipObj;
        }
    }

    [SerializeField]
    GameObject enterPKLotteryBtnObj;
    public Transform FingerAnimObj;

    /// <summary>
    /// The archive is loaded before the rooms are initialized and progress is shown; room i
    /// receives model ID i+1, which Invoke_ArchivePopContinue maps back with CurModelID - 1.
    /// </summary>
    public void Init()
    {
        refreshPKLotteryBtnShow();

        PKSet();

        PKLogic.m_pIns.PKProgressInfoObj.LoadLocalArchive();
        for (int i = 0; i < RoomInfo.Length; i++)
        {
            RoomInfo[i].Init(i + 1);
        }
        ShowPKProgress();
        // The finger is hidden first, so only the forced-lottery check can show it again.
        FingerAnimObj.gameObject.SetActive(false);
        forceIntoPKLottery();
    }

    private void forceIntoPKLottery()
    {
        // A stored 0 (the default) means the lottery has never been entered from here.
        if (PGPlayerPrefs.GetInt("HaveForceIntoPKLottery", 0) == 0)
        {
            forceIntoLotery = true;
            FingerAnimObj.gameObject.SetActive(true);
            FingerAnimObj.localPosition = new Vector3(31f, 214f, 0f);
        }
    }

    public void VipUpgradeRefreshFreeTimes()
    {
        for (int i = 0; i < RoomInfo.Length; i++)
        {
            RoomInfo[i].Init(i + 1);
        }
    }

    //PK一轮轮挑战
    public void ShowPKProgress()
    {
        // The smallest history key is the latest turn reached, since turns count down. With keys
        // {4,3,2}, turn 2 won pops the archive for turn 1 and turn 2 lost pops it for turn 2; a
        // won turn 1 opens the champion panel instead.
        if (!PopPackageLogic.m_pIns.IsShowPKIF && PKLogic.m_pIns.PKHistoryInfo.HistoryMap.Count > 0)
        {
            int _turn = PKLogic.m_pIns.PKHistoryInfo.HistoryMap.GetMinKey();
            if (_turn == 1 && PKLogic.m_pIns.PKHistoryInfo.HistoryMap[_turn].Success)
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.PKCHAMPIONPANEL, "PKChampionPanel");
                PKChampingPanel.m_pIns.InitShow();
                UILogic.m_pIns.BringIn(PANEL_NAME.PKCHAMPIONPANEL);
            }
            else
            {
                if (PKLogic.m_pIns.PKHistoryInfo.HistoryMap[_turn].Success)
                {
                    ShowArchivePop(_turn - 1);
                }
                else
                {
                    ShowArchivePop(_turn);
                }
            }
        }
    }

    void Start()
    {
        // Runs on every start and marks model 1 as unlocked.
        LocalInfoLogic.m_pIns.SetInt("Model1LockState", (int)PK_LOCK_STATE.UNLOCK);
    }

    public void ShowArchivePop(int _turn)
    {
        pkArchiveTipObj.ShowArchivePop(_turn);
    }

    public void Invoke_ArchivePopContinue()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
        pkArchiveTipObj.Show(false);
        RoomInfo[PKLogic.m_pIns.PKProgressInfoObj.CurModelID - 1].SetPKData(true);
        UILogic.m_pIns.BringIn(PANEL_NAME.PKTREEVIEWPANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKENTERANCEPANEL);
    }

    public void Invoke_ArchivePopGiveUp()
    {
        pkArchiveTipObj.Show(false);
        string[] tourAward;
        string[] thisAward;
        int turn = PKRunningLogic.m_pIns.TurnID;
        // If the current turn was won, both awards come from the success table, for this turn and
        // for the next turn (turn - 1); otherwise the tournament award uses false. The champion
        // award always uses turn 1.
        if (PKLogic.m_pIns.PKHistoryInfo.HistoryMap[turn].Success)
        {
            tourAward = PKLogic.m_pIns.GetAward(turn, true);
            thisAward = PKLogic.m_pIns.GetAward(turn - 1, true);
        }
        else
        {
            tourAward = PKLogic.m_pIns.GetAward(turn, false);
            thisAward = PKLogic.m_pIns.GetAward(turn, true);
        }
        string[] chamAward = PKLogic.m_pIns.GetAward(1, true);
		UILogic.m_pIns.RegistPanel(PANEL_NAME.PKLOSEORGIVEUPPANEL, "PKLoseOrGiveUpPanel");
		PKLoseOrGiveUpPanelLogic.m_pIns.InitShow(false, tourAward, thisAward, chamAward);
		UILogic.m_pIns.BringIn(PANEL_NAME.PKLOSEORGIVEUPPANEL);
    }

    public void ShowExitPKPop()
    {
        pkExitTipObj.Show(true);
        HaveShowExit = true;
    }
    
    public void Invoke_ExitPKPopOK()
    {
        pkExitTipObj.Show(false);
        // Goes back, resets the NPC without keeping it and resets PK state; the in-game variant
        // below skips PKReset.
        UILogic.m_pIns.BringLastPanelIn();
		PKLogic.m_pIns.NPCReset(false);
        HaveShowExit = false;
        PKReset();
    }

    public void Invoke_ExitPKPopNO()
    {
        pkExitTipObj.Show(false);
        HaveShowExit = false;
    }

    public void ShowExitInGamePop()
    {
        pkExitInGameTipObj.Show(true);
        HaveShowExitInGame = true;
    }

    public void Invoke_ExitInGamePopOK()
    {
        UILogic.m_pIns.BringLastPanelIn();
        pkExitInGameTipObj.Show(false);
        PKLogic.m_pIns.NPCReset(false);
        HaveShowExitInGame = false;
    }

    public void Invoke_ExitInGamePopNO()
    {
        pkExitInGameTipObj.Show(false);
        HaveShowExitInGame = false;
    }
    
    public void PKSet()
    {
        MainPanelLogic.m_pIns.PKSet();
    }

    public void PKReset()
    {
		MainPanelLogic.m_pIns.PKReset();
    }

    public void Invoke_EnterPKLottery()
    {
        // The forced-lottery flag is cleared and saved before the activity check, so one tap ends
        // the tutorial even while the activity is closed.
        if (forceIntoLotery)
        {
            forceIntoLotery = false;
            FingerAnimObj.gameObject.SetActive(false);
            PGPlayerPrefs.SetInt("HaveForceIntoPKLottery", 1);
        }
		if(!Singleton<PKActivityManager>.Instance.IsActive())
        {
            PopPackageLogic.m_pIns.ShowRequestFail("PK活动暂未开启，请稍后再试！");
			return;
		}
        UILogic.m_pIns.RegistPanel(PANEL_NAME.PKLOTTERY_PANEL, "PKLotteryPanel");
        GameRunningData.m_pIns.RegistPKLottery();
        UILogic.m_pIns.BringIn(PANEL_NAME.PKLOTTERY_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKENTERANCEPANEL);
        PKLotteryPanel.m_pIns.PlayLotterySound();
        PKLotteryPanel.m_pIns.Invoke_SwitchAuLottery();
    }

    private void refreshPKLotteryBtnShow()
    {
		enterPKLotteryBtnObj.SetActive(Singleton<PKActivityManager>.Instance.IsActive());
	}

	public void Invoke_DetailBtn()
    {
        // Blocked while the forced-lottery hint is active.
        if (forceIntoLotery)
        {
            return;
        }
        UILogic.m_pIns.RegistPanel(PANEL_NAME.PKDETAIL_PANEL, "PKDetailPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.PKDETAIL_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKENTERANCEPANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Init can place the finger at the lottery position; a ticket type other than Ag, Au or Cu
    /// leaves it there.
    /// </summary>
    public void ShowHowToGetTicket(TICKET_TYPE _ticket)
    {
        Init();
        FingerAnimObj.gameObject.SetActive(true);
        if (_ticket == TICKET_TYPE.Ag)
        {
            FingerAnimObj.localPosition = new Vector3(-83f, -311f, 0f);
        }
        else if (_ticket == TICKET_TYPE.Au)
        {
            FingerAnimObj.localPosition = new Vector3(137f, -311f, 0f);
        }
        else if(_ticket == TICKET_TYPE.Cu)
        {
            FingerAnimObj.localPosition = new Vector3(137f, -55f, 0f);
        }
    }

	public void Invoke_Return()
	{
		if(forceIntoLotery)
		{
			return;
		}
        UILogic.m_pIns.BringLastPanelIn();
	}

    /// <summary>
    /// Hides the finger whenever the panel is disabled, so no hint outlives it.
    /// </summary>
    void OnDisable()
    {
        FingerAnimObj.gameObject.SetActive(false);
    }
}
