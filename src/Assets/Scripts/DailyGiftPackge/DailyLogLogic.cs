/// <summary>
/// 每日登陆逻辑类 
/// </summary>

public class DailyLogLogic
{
    #region  

    /// <summary>
    /// Set by DayilyLoginLogic after server time arrives; Popup clears it, so each request shows
    /// the panel at most once.
    /// </summary>
    bool needPopup = false;  //是否需要弹出每日登陆界面
    public bool HasAcceptAward = false;//登陆成功 今天 领取了每日奖励
    public bool IsSuccessGetDate = false;//登陆成功 是第一次进入游戏 

    #endregion

    #region property

    private DailyLogLogic()
    {
        HasAcceptAward = false;//登陆成功 今天 领取了每日奖励
        IsSuccessGetDate = false;//登陆成功 是第一次进入游戏 
    }


    /// <summary>
    /// 登陆界面是否可以弹出 
    /// </summary>
    public bool NeedPopup { get { return needPopup; } set { needPopup = value; } }

    /// <summary>
    /// 是否弹出登录奖励界面
    /// </summary>

    public void Popup( bool _condition )
    {
        // All three checks must pass: the caller's condition, a pending request and
        // WhetherShowDailyLog.
        if (!_condition)
        {
            return;
        }

        if ( !NeedPopup )
        {
            return;
        }

        if ( !WhetherShowDailyLog )
        {
            return;
        }
        
        // Cleared before the tutorial check, so a request made while the tutorial is enabled is
        // consumed without being shown.
        NeedPopup = false;

        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            ShowDailyLog();
        }
    }

    #endregion

    /// <summary>
    /// True only after server time has arrived and today's award has not yet been recorded.
    /// </summary>
    public bool WhetherShowDailyLog{get{ return  !HasAcceptAward && IsSuccessGetDate; }}

    public void ShowDailyLog()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.DAILYLOG_PANEL, "DailyLogPanel");//注册界面
        DailyLogPanel.m_pIns.ShowDailyLog();
        UILogic.m_pIns.BringPanelIn(PANEL_NAME.DAILYLOG_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
    }


    bool getAwardstate = false;
    public bool GetAwardstate
    {
        get
        {
            return getAwardstate;
        }
        set
        {
           getAwardstate  = value;
        }
    }

    /// <summary>
    /// One-shot: it shows the add-up step only when GetAwardstate was set, then clears the flag.
    /// </summary>
    public void PopAddUpLogAward()
    {
        if ( getAwardstate )
        {
            UILogic.m_pIns.RegistPanel(PANEL_NAME.DAILYLOG_PANEL, "DailyLogPanel");
            DailyLogPanel.m_pIns.ShowAddUpLogAwardPop();
            

            getAwardstate = false;
        }
    }

 }
