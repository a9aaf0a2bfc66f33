/*
 * Drives the ranking panel, switching between the current season's list and last season's results.
 * Its data comes from the ClientRankLogic singleton, and the rows are rendered through
 * RankViewManager. Attending a match turns rank mode on through PrixLogic and pushes this panel so
 * that return comes back here. While the panel is enabled it listens to
 * ClientRankLogic.OnRankChangeEvent: a rise opens RankUpPanel, anything else shows the downward
 * tip. Update rewrites the season countdown label every frame.
 */
using System;
using LitJson;
using UnityEngine;

public class RankPanel : BaseWin
{
    [SerializeField]
    private GameObject refreshRootObj;

    [SerializeField]
    private UILabel bottomDescTxt;

    [SerializeField]
    private RankViewItem ownRankInfoObj;

    [SerializeField]
    private GameObject lastRankResultRoot;

    [SerializeField]
    private UILabel lastRankTxt;

    [SerializeField]
    private GameObject lastRankNoneObj;

    [SerializeField]
    private NGUIButton attendRankBtn;

    [SerializeField]
    private GameObject[] clickCurRankResultShowObj;

    [SerializeField]
    private GameObject[] clickLastRankResultShowObj;

    [SerializeField]
    private GameObject newRankStartTip;
    [SerializeField]
    private GameObject lastRankEndTip;
    [SerializeField]
    private GameObject rankDownwardTip;

    [SerializeField]
    private UILabel lastRankTipTxt;
    [SerializeField]
    private UILabel curRankTipTxt;

    /// <summary>
    /// True while the current-season list is shown; OnEnable reads it to restore the dark mask for
    /// the last-season view.
    /// </summary>
    private bool CurShowCurRank = true;

    /// <summary>
    /// Static handle set in Awake, which RankUpPanel uses to reopen a list after confirm.
    /// </summary>
    public static RankPanel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        // When the slide-in tween ends, PopPackageLogic refreshes the content under
        // refreshRootObj.
        EventDelegate.Add(GetComponent<TweenPosition>().onFinished, () => PopPackageLogic.m_pIns.CallBack_RefreshUI(refreshRootObj));
    }

    void Start()
    {
        attendRankBtn.gameObject.SetActive(true);
        lastRankResultRoot.SetActive(false);
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
    }

    /// <summary>
    /// 预设值
    /// </summary>
    public void PreSet()
    {
        // The own entry may not be loaded yet, so the row is only filled when it exists.
        if (Singleton<ClientRankLogic>.Instance.OwnCurRankInfo != null)
        {
            ownRankInfoObj.Init(Singleton<ClientRankLogic>.Instance.OwnCurRankInfo);
        }
    }

    public void Invoke_ShowCurRankLst()
    {
        // Outside an active season the panel is left as it is.
        if (!Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            return;
        }

        if (Singleton<ClientRankLogic>.Instance.CanNewRankStartTipShow())
        {
            newRankStartTip.SetActive(true);
        }

        RankViewManager.m_pIns.ShowMailInfo(Singleton<ClientRankLogic>.Instance.CurRankManager.ItemLst);

        ownRankInfoObj.Init(Singleton<ClientRankLogic>.Instance.OwnCurRankInfo);
        attendRankBtn.gameObject.SetActive(true);
        lastRankResultRoot.SetActive(false);
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);

        // The two arrays toggle in opposite states, so the current view shows the controls for
        // switching to last season and the other way round.
        for (int i = 0; i < clickCurRankResultShowObj.Length; i++)
        {
            clickCurRankResultShowObj[i].SetActive(false);
            clickLastRankResultShowObj[i].SetActive(true);
        }

        CurShowCurRank = true;

        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
    }

    public void Invoke_ShowLastRankLst()
    {
        if (Singleton<ClientRankLogic>.Instance.CanLastRankEndTipShow())
        {
            lastRankEndTip.SetActive(true);
        }

        if (Singleton<ClientRankLogic>.Instance.LastRankManager != null)
        {
            RankViewManager.m_pIns.ShowMailInfo(Singleton<ClientRankLogic>.Instance.LastRankManager.ItemLst);
        }

        ownRankInfoObj.Init(Singleton<ClientRankLogic>.Instance.OwnLastRankInfo);
        attendRankBtn.gameObject.SetActive(false);
        // A negative rank means there was no placement last season, so the none marker replaces
        // the number.
        int lastRank = Singleton<ClientRankLogic>.Instance.OwnLastRankInfo.CurRank;
        if (lastRank < 0)
        {
            lastRankTxt.gameObject.SetActive(false);
            lastRankNoneObj.SetActive(true);
        }
        else
        {
            lastRankNoneObj.SetActive(false);
            lastRankTxt.gameObject.SetActive(true);
            lastRankTxt.SetText(lastRank);
        }
        lastRankResultRoot.SetActive(true);
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(true);

        for (int i = 0; i < clickCurRankResultShowObj.Length; i++)
        {
            clickCurRankResultShowObj[i].SetActive(true);
            clickLastRankResultShowObj[i].SetActive(false);
        }
        CurShowCurRank = false;

        PopPackageLogic.m_pIns.ShowBlackLastRankMask(true);
    }

    public void Invoke_AttendRank()
    {
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
        // Rank mode is switched on before the character panel comes in, and pushing RANKLST_PANEL
        // makes a return from that panel land back here.
        Singleton<PrixLogic>.Instance.GameStart_Rank();
        UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.RANKLST_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    void Update()
    {
        // The label only updates while the server clock ticks and a season is active; otherwise it
        // keeps its last text.
        if (Singleton<ServerTimeManager>.Instance.TickEnable && Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            bottomDescTxt.SetText(getCountDownTimeStr(Singleton<ClientRankLogic>.Instance.CurRankSeasonInfo.EndTime, Singleton<ServerTimeManager>.Instance.CurTime));
        }
    }

    private string getCountDownTimeStr(DateTime _endTime, DateTime _curTime)
    {
        string result = string.Empty;
        // After the end time the result is an empty string. Example: 1 day, 2 hours, 0 minutes
        // left gives the prefix plus 1 day 2 hours. Zero parts are dropped and seconds are
        // ignored, so under a minute left gives only the prefix.
        if (_endTime.CompareTo(_curTime) >= 0)
        {
            result += "本期大奖赛倒计时：";
            TimeSpan delta = _endTime.Subtract(_curTime);
            if (delta.Days > 0)
            {
                result += delta.Days + "天";
            }
            if (delta.Hours > 0)
            {
                result += delta.Hours + "小时";
            }
            if (delta.Minutes > 0)
            {
                result += delta.Minutes + "分钟";
            }
        }
        return result;
    }

    public void Invoke_Return()
    {
        UILogic.m_pIns.BringLastPanelIn();
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
    }

    public void Invoke_RankRule()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.CURRANKRULE_PANEL, "CurRankRulePanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.CURRANKRULE_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.RANKLST_PANEL);
        RankRuleViewManager.m_pIns.RefreshShow();

        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a hidden panel ignores rank
        // changes.
        ClientRankLogic.OnRankChangeEvent += onRankChangeHandler;
        if (Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            RankViewManager.m_pIns.RefreshShow();
        }

        if (PopPackageLogic.m_pIns != null)
        {
            // Restores the mask that matches the view shown last, guarded in case PopPackageLogic
            // is not set yet.
            PopPackageLogic.m_pIns.ShowBlackLastRankMask(!CurShowCurRank);
        }
    }

    void OnDisable()
    {
        ClientRankLogic.OnRankChangeEvent -= onRankChangeHandler;
        PopPackageLogic.m_pIns.ShowBlackLastRankMask(false);
    }

    private void onRankChangeHandler(RankItem _lastRankInfo, RankItem _curRankInfo, RankItem _curOtherRankInfo, bool _status)
    {
        // True opens RankUpPanel and pushes this list so its confirm can return here; false shows
        // the downward tip with the old and new rank numbers.
        if (_status)
        {
            UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKUP_PANEL, "CurRankUpPanel");
            UILogic.m_pIns.BringIn(PANEL_NAME.RANKUP_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.RANKLST_PANEL);
            RankUpPanel.m_pIns.Init(_lastRankInfo, _curRankInfo, _curOtherRankInfo);
        }
        else
        {
            rankDownwardTip.SetActive(true);
            lastRankTipTxt.SetText(_lastRankInfo.CurRank);
            curRankTipTxt.SetText(_curRankInfo.CurRank);
        }
    }

    public void Invoke_CloseRankDownwardTip()
    {
        rankDownwardTip.SetActive(false);
    }

    public void Invoke_RankDownGoToGame()
    {
        rankDownwardTip.SetActive(false);
        // After the tip is dismissed, playing again takes the same path as the attend button.
        Invoke_AttendRank();
    }

    public void Invoke_CloseNewRankStartTip()
    {
        newRankStartTip.SetActive(false);
    }

    public void Invoke_CloseLastRankEndTip()
    {
        lastRankEndTip.SetActive(false);
    }
}
