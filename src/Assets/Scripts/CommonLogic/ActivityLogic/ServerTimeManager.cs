/*
 * Keeps a running server clock. ServerTime's success event supplies a server timestamp, and each
 * Tick adds the local time that has passed since then. Date changes are reported through static
 * events, and connectivity through OnConnectNetEvent whenever TickEnable is assigned. The last
 * server time is cached in LocalInfoLogic so that a new day can be detected on the next successful
 * fetch.
 */
using UnityEngine;
using System;

public class ServerTimeManager
{
    public static ServerTimeManager Instance { get { return Singleton<ServerTimeManager>.Instance; } }
    //用于注册获取今日排行榜信息事件的
    public static event Action<DateTime> OnDateChange4RefreshEvent;
    //设置网络连接状态时调用
    public event Action<bool> OnConnectNetEvent;
    //当检测到前后两次访问时间不同时调用事件
    public static event Action<DateTime> OnDateChangeEvent;

    private bool tickEnable;
    private bool isInit = false;
    
    //记录服务器获取到时间时候的时间
    private System.DateTime serverTimeWhenStart;
    //同理
    private System.DateTime curLocalTimeWhenSuccess;
    //当前时间，等于服务器获取时间加上服务器自运行时间
    private System.DateTime curTime = System.DateTime.Now.AddYears(-1000);

    private ServerTimeManager()
    {
        ServerTime.OnGetServerTimeSuccess += onGetServerTimeSuccessHandler;
        ServerTime.OnGetServerTimeFailed += onGetServerTimeFailedHandler;
    }

    private void onGetServerTimeSuccessHandler(string[] _strs)
    {
        //设置连接上网络
        TickEnable = true;
        System.DateTime serverTime = new System.DateTime();
        // Only the first string is read; it must parse with DateTime.Parse under the current
        // culture.
        serverTime = System.DateTime.Parse(_strs[0]);
        CurTime = serverTimeWhenStart = serverTime;
        // The server stamp and the local stamp are taken together, and Tick measures elapsed time
        // from this pair.
        curLocalTimeWhenSuccess = System.DateTime.Now;

        //如果是新的一天就注册事件通知前端更新排行榜数据
        //调用排行榜刷新方法
        if (IsNewDate() && OnDateChange4RefreshEvent != null)
        {
            OnDateChange4RefreshEvent(CurTime);
        }
        //设置本地缓存的服务器时间
        LocalInfoLogic.m_pIns.SetString("LastServerTime", serverTime.ToString());
        LocalInfoLogic.m_pIns.SetString("curLoginTime", serverTime.ToString());

        //刷新图标上得限时活动次数
        TimeLimitActivityColdDown.instance.RefreshFaceIconGetNum();
    }

    private void onGetServerTimeFailedHandler(string[] _strs)
    {
        //设置未连接上网络
        TickEnable = false;
    }

    //是否可以得到当前服务器时间
    public bool TickEnable
    {
        get { return tickEnable; }
        private set
        {
            // Listeners run before the field changes, so reading TickEnable inside them still
            // gives the old value.
            if (OnConnectNetEvent != null)
            {
                OnConnectNetEvent.Invoke(value);
            }
            tickEnable = value;
        }
    }
    //从本地数据获取上次缓存的服务器时间
    private System.Nullable<DateTime> lastServerTime
    {
        get
        {
            // A missing key yields the fallback string, so null comes back only when an empty
            // string was stored.
            string lastTime = LocalInfoLogic.m_pIns.GetString("LastServerTime", "1/1/2016 12:00:00");
            if (lastTime.Equals(string.Empty))
            {
                return null;
            }

            return System.DateTime.Parse(lastTime);
        }
    }

    /// <summary>
    /// 是否是新的一天
    /// </summary>
    /// <returns>与上次缓存的服务器日期不同时返回true</returns>
    public bool IsNewDate()
    {
        // True only when connected, a cached time exists, and its date differs from CurTime's
        // date.
        return TickEnable && !(!lastServerTime.HasValue || lastServerTime.Value.Date == CurTime.Date);
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    public System.DateTime CurTime
    {
        get { return curTime; }
        private set
        {
            // The first assignment only marks initialisation, so leaving the placeholder value a
            // thousand years back fires no date event.
            if (!isInit)
            {
                isInit = true;
            }
            else if (curTime.Date != value.Date)
            {
                if (OnDateChangeEvent != null)
                {
                    OnDateChangeEvent(value);
                }
                if (OnDateChange4RefreshEvent != null)
                {
                    OnDateChange4RefreshEvent(CurTime);
                }
            }

            curTime = value;
        }
    }

    /// <summary>
    /// 每帧调用，使用差值修改整个时间
    /// </summary>
    public void Tick()
    {
        if (!TickEnable) return;

        // Example: the server said 10:00:00 when local time was 08:00:00; at local 08:05:30,
        // CurTime becomes 10:05:30.
        CurTime = serverTimeWhenStart.Add(System.DateTime.Now.Subtract(curLocalTimeWhenSuccess));
    }
}
