/*
 * Turns the server-time callback into this week's login state. While enabled it listens to
 * ServerTime.OnGetServerTimeSuccess, takes the login date from the server string (or from the
 * device clock when useLocalTime is set outside the DEV environment), and keeps its weekday. It
 * then resets the LoginDayOfWeek0..6 flags and ThisWeekSignNumber once the stored ThisWeekLastDay
 * has passed, sets DailyLogLogic.HasAcceptAward from today's flag, resets daily counters on a new
 * day and requests the popup. RecordThisDayLog is called when the reward is claimed.
 */
using System;
using UnityEngine;

public class DayilyLoginLogic : MonoBehaviour
{
    public static DayilyLoginLogic m_pInstance = null;
    string currentDayStr;
    DateTime thisLoginDate;
    DayOfWeek thisDayOfWeek;
    [SerializeField]    
    bool useLocalTime = false;
    private void Awake()
    {
        m_pInstance = this;
    }

    public int GetDayOfWeek()
    {
        return (int)thisDayOfWeek;
    }

    public event Delegate_Refresh_Notice event_refreshNotice;
    public delegate void Delegate_Refresh_Notice();

    /// <summary>
    /// 是否该刷下周啦 清除所有本周为1项 重置签到数量 
    /// </summary>
    
    public void CheckNewWeek()
    {
        DateTime thisLastDate = new DateTime();
        // An empty or failed parse leaves thisLastDate at DateTime.MinValue, so the week is reset.
        string getLastDateStr = LocalInfoLogic.m_pIns.GetString("ThisWeekLastDay", string.Empty);
        DateTime.TryParse(getLastDateStr, out thisLastDate );

        if ( getLastDateStr == string.Empty ||  ( thisLoginDate.Date - thisLastDate.Date ).Days > 0 )//新的一周里面 清除所有本周为1项  
        {
            for (int i = 0; i < 7; i++)
            {
                string keyWord = "LoginDayOfWeek" + i.ToString();
                LocalInfoLogic.m_pIns.SetInt(keyWord, 0);
            }

            LocalInfoLogic.m_pIns.SetInt( "ThisWeekSignNumber", 0);
            // Days until Sunday are (7 - dow) % 7, so Wednesday (3) gives 4 and Sunday (0) gives
            // 0; weeks therefore run Monday through Sunday.
            thisLastDate = thisLoginDate.AddDays((6-(int)thisDayOfWeek+1)%7);
            // Written in the current culture's format and read back with TryParse above.
            string endDateStr = thisLastDate.ToString();
            LocalInfoLogic.m_pIns.SetString("ThisWeekLastDay", endDateStr);
        }
    }
    
    /// <summary>
    /// 登记有签到项目
    /// </summary>

    public void RecordThisDayLog()
    {
        // Each call sets today's flag and adds one to the week count.
        string keyWord = "LoginDayOfWeek" + (int)thisDayOfWeek;
        LocalInfoLogic.m_pIns.SetInt(keyWord, 1 );

        int ThisWeekSignNumber = LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0);
        ThisWeekSignNumber++;
        LocalInfoLogic.m_pIns.SetInt("ThisWeekSignNumber", ThisWeekSignNumber );
        Singleton<DailyLogLogic>.Instance.HasAcceptAward = true;
    }

    /// <summary>
    /// 每日登陆成功 
    /// </summary>
    
    void whetherThisWeek()
    {
        // The week reset runs first so that a stale flag from last week is not read as today's
        // claim.
        m_pInstance.CheckNewWeek();
        string keyWord = "LoginDayOfWeek" + (int)thisDayOfWeek;
        int thisWeek = LocalInfoLogic.m_pIns.GetInt(keyWord, 0 );

        if (thisWeek == 0)                          //是否领取每日登陆奖励，每一天只能领取一次每日奖励
        {
            Singleton<DailyLogLogic>.Instance.HasAcceptAward = false;
            Singleton<VipRunningData>.Instance.RefreshCurVipInfo();
            GamePlayerPrefsData.Instance.RefreshGameData();
        }
        else
        {
            Singleton<DailyLogLogic>.Instance.HasAcceptAward = true;
        }
    }

    public void HandleOnGetServerTimeSuccess(string[] strs)
    {
        currentDayStr = strs[0];        // 当天时间yyyy-MM-dd
        thisLoginDate = new DateTime();

        // In the DEV environment the server string is always used; useLocalTime applies only in
        // other environments.
        if ( PGIAPManager.sharedInstance.dbEnv == DB_ENV.DEV)
        {
            DateTime.TryParse(strs[0], out thisLoginDate);
        }
        else
        {
            if ( useLocalTime )
            {
                thisLoginDate = DateTime.Now;
                
            }else
            {
                DateTime.TryParse(strs[0], out thisLoginDate);
            }
        }
        // The weekday must be set before whetherThisWeek, which uses it for the week end and for
        // the flag key.
        thisDayOfWeek    = thisLoginDate.DayOfWeek;

        Singleton<DailyLogLogic>.Instance.IsSuccessGetDate = true;
        whetherThisWeek();
        bool isNewDay = IsNewDay();
        if ( isNewDay )
        {
            LocalInfoLogic.m_pIns.SetInt("TodayGameScore", 0);
            LocalInfoLogic.m_pIns.SetInt("TodayShareAwardGet", 0);
        }
        // Set last, after the claim state is known; DailyLogLogic.Popup consumes it.
        Singleton<DailyLogLogic>.Instance.NeedPopup = true;
    }

    /// <summary>
    /// 是否隔天
    /// </summary>
    public bool IsNewDay()
    {
        // Only the day of the month is stored and compared. The default of -1 makes the first call
        // return true, and returning true also stores today's day.
        int logginDay = LocalInfoLogic.m_pIns.GetInt("loginDays", -1 );
        if (logginDay != thisLoginDate.Day)
        {
            LocalInfoLogic.m_pIns.SetInt("loginDays", thisLoginDate.Day);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps a single handler attached while the
    /// component is active.
    /// </summary>
    void OnEnable()
    {
        ServerTime.OnGetServerTimeSuccess += HandleOnGetServerTimeSuccess;
    }

    void OnDisable()
    {
        ServerTime.OnGetServerTimeSuccess -= HandleOnGetServerTimeSuccess;
    }
}
