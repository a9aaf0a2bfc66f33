/*
 * Fetches remote configuration and reports the outcome through static events. Configuration
 * settings come in as one semicolon-separated string in CallBackJava. They are stored in idg,
 * secretKey and url, and a fetch starts through ActivityLogic. A pause notification updates
 * channelID from the active pay channel before fetching, and a reconnect fetches when activity
 * ticking is off. RequestServer downloads with a timeout and reads "Info|" replies into
 * m_ServerInfo. It retries from a shared retry budget before raising the failure event.
 */
using UnityEngine;
using System.Collections;

public partial class ServerControl : MonoBehaviour {

    #region -------------singleton----------
    //instance
    public static ServerControl m_pIns = null;

    private void Awake()
    {
        //单例化操作
        m_pIns = this;

        // Subscribes in Awake, so the ServerTimeManager singleton must be usable this early.
        Singleton<ServerTimeManager>.Instance.OnConnectNetEvent += new System.Action<bool>(onConnectNetHandler);
    }

    // 连接成功后，如果活动没有在计时，立即重新拉取远程配置
    private void onConnectNetHandler(bool _state)
    {
        // Needs ActivityLogic.m_pIns to be set before any connect event fires.
        if (_state && !ActivityLogic.m_pIns.TickEnable)
        {
            this.fetchInfo();
        }
    }

    #endregion -------------singleton----------

    #region -------------events---------------
    public static event EventResultWithServerInfo OnGetServerControlInfoSuccess;
    public static event EventResultNoParam OnGetServerControlInfoFailed;
    public static event EventResult OnConnectionFailed;
    public static event EventResult OnConnectionSuccess;
    public static event System.Action<bool> On360SDKSwitchChangeEvent;
    #endregion -------------events---------------
   

    #region -------------member---------------
    /// <summary>
    /// Holds the most recent ServerInfo built by RequestServer. Each successful parse replaces it.
    /// </summary>
    public ServerInfo m_ServerInfo;
    /// <summary>
    /// Set only after CallBackJava has stored the settings; ReCheckVersion checks it.
    /// </summary>
    private bool isInitSuccess = false;
    private bool active360SDK;
    private string idg = "YOUR_APP_ID";
    private string secretKey = "YOUR_SECRET_KEY";
    private string url = "http://config.example/2.0/manager_channel_name.php";
    /// <summary>
    /// waitTime is the number of seconds before a request counts as timed out. yieldWait is how
    /// often, in seconds, completion is checked.
    /// </summary>
    private float waitTime = 20f;
    private float yieldWait = 0.5f;
    /// <summary>
    /// Shared by every RequestServer run, and each retry uses one. Once it reaches 0, a failed
    /// attempt raises OnGetServerControlInfoFailed instead of retrying.
    /// </summary>
    private int requestTimes = 2;
    private string dataString = string.Empty;
    /// <summary>
    /// Stays "unknown" until the pause handler sets it. It is sent with every fetch.
    /// </summary>
    private string channelID = "unknown";
    private string channelAppleId = "APPLE";
    #endregion -------------member---------------

    #region -------------public interface----------

    public string IDG
    {
        get { return idg; }
    }

    public string SecretKey
    {
        get { return secretKey; }
    }

    public string ChannelID
    {
        get { return channelID; }
    }

    void OnApplicationPause()
    {
        #region pay channel initial
        // Only the three-net and Apple channels change channelID. Any other channel keeps the
        // previous value.
        if(PGIAPManager.sharedInstance.payChannel==PAY_CHANNEL.PC_THREENET)
        {
            // The cast throws InvalidCastException if payInfo is not a PayThreeNet while this
            // channel is selected.
            PayThreeNet threeNetInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
            channelID = threeNetInfo.GetChannelID();
        }else if(PGIAPManager.sharedInstance.payChannel==PAY_CHANNEL.PC_APPLE)
        {
            channelID = channelAppleId;
        }
        
        
        #endregion
        fetchInfo();
    }

    private void CallBackJava(string _result)
    {

        // idg,secretKey,url;
        Debug.LogError("CallBackJava result received");

      
        // Expected fields are idg;secretKey;url;DB env name, plus an optional fifth "true"/"false"
        // that switches the 360 SDK. With fewer than four fields the [3] access throws before
        // anything is stored.
        string[] _strArr = _result.Split(';');
        PGIAPManager.sharedInstance.dbEnv = ExMethod.Convert2EnumType<DB_ENV>(_strArr[3]);
        // CallBack2Java gets the new values directly. The fields are assigned only afterwards.
        CallBack2Java(_strArr[0], _strArr[1], _strArr[2]);

        if (_strArr.Length >= 5)
        {
            Init360SDK(_strArr[4]);
        }

        
        
        #region 按照DB_ENV初始化配置表最先下载的地址
        idg = _strArr[0];
     
        secretKey = _strArr[1];
        
        url = _strArr[2];
        #endregion

        // The fetch comes after the assignments, so it uses the new idg and secretKey.
        this.fetchInfo();

        #region MyDebugTest

        Debug.LogError("result idg:" + idg);
        // The flag is set last, so a call that throws earlier leaves ReCheckVersion doing nothing.
        isInitSuccess = true;

        #endregion


    }

    /// <summary>
    /// Resends the stored idg, secretKey and url. Before the first complete CallBackJava it does
    /// nothing.
    /// </summary>
    public void ReCheckVersion()
    {
        if (isInitSuccess)
        {
            CallBack2Java(idg, secretKey, url);
            Debug.LogError("idg:" + idg);
        }
    }

    /// <summary>
    /// Every fetch path in this class goes through this call. It passes the current idg, secretKey
    /// and channelID.
    /// </summary>
    private void fetchInfo()
    {
        ActivityLogic.m_pIns.FetchInfo(idg, secretKey, channelID, ActivityControl.m_pIns.RequestServer, ActivityView.m_pIns);
    }

    public bool Active360SDK 
    {
        get { return this.active360SDK; }
        // Each assignment raises On360SDKSwitchChangeEvent, even when the value does not change.
        private set {
            this.active360SDK = value;
            if (On360SDKSwitchChangeEvent != null)
            {
                On360SDKSwitchChangeEvent(value);
            }
        }
    }

    #endregion -------------public interface----------

    #region -------------private function---------------

    private void Init360SDK(string _active360SDK)
    {
        Debug.LogError("---------Init360SDK!!!!!!!!!!!!!!!!");
        // Case-insensitive match: "TRUE" gives true, while "1" or "yes" give false.
        this.Active360SDK = _active360SDK.ToLower().Equals("true");
    }

    /// <summary>
    /// Returns false only when the network is NotReachable, and then raises OnConnectionFailed with
    /// code "100". Otherwise it returns true and raises OnConnectionSuccess with "Carrier used" or
    /// "Wifi used".
    /// </summary>
    public bool checkNetwork()
    {
        bool _state = true;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (OnConnectionFailed != null)
            {
                OnConnectionFailed(new string[] { "100", "Network is not reachable" });
            }

            _state = false;
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                if (OnConnectionSuccess != null)
                {
                    OnConnectionSuccess(new string[] { "0", "Carrier used" });
                }
            }
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                if (OnConnectionSuccess != null)
                {
                    OnConnectionSuccess(new string[] { "0", "Wifi used" });
                }
            }
        }

        return _state;
    }

    public IEnumerator RequestServer(string _url)
    {
  
        Debug.Log("RequestServer:" + url);
        // The check only raises the connection events. The download below starts whatever it
        // returns.
        checkNetwork();

        WWW wwwPost = new WWW(_url);

        float stop = Time.time + waitTime;

        // Checks every 0.5 s until the download finishes or 20 s pass, so there are about 40
        // checks at most.
        while (!wwwPost.isDone && (stop > Time.time))
        {
            yield return new WaitForSeconds(yieldWait);
        }
        if (!wwwPost.isDone)
        {
            dataString = string.Empty;
        }
        else if (wwwPost.error != null)
        {
            dataString = string.Empty;
        }
        else if (wwwPost.text.StartsWith("Info|"))
        {
            // A reply looks like "Info|x|payload", and the third field is used only when it is
            // longer than 3 characters. For example, "Info|1|abcd" succeeds, while "Info|1|abc"
            // counts as a failure.
            string[] _strs = wwwPost.text.Split('|');
            if (_strs.Length>=3 && _strs[2].Length > 3)
            {
                dataString = _strs[2];
                ServerInfo _sInfo = new ServerInfo(dataString);
                this.m_ServerInfo = _sInfo;
                if (ServerControl.OnGetServerControlInfoSuccess != null)
                {
                    ServerControl.OnGetServerControlInfoSuccess(_sInfo);
                }
                _sInfo = null;
            }
            else
            {
                dataString = string.Empty;
            }

        }
        else
        {
            dataString = string.Empty;
        }

        // An empty dataString from any branch counts as failure. A retry runs as a new coroutine
        // with the same _url, and this one ends.
        if (dataString == string.Empty)
        {
            if (requestTimes > 0)
            {
                requestTimes--;
                this.StartCoroutine(RequestServer(_url));
            }
            else
            {
                if (ServerControl.OnGetServerControlInfoFailed != null)
                {
                    ServerControl.OnGetServerControlInfoFailed();
                }
            }
        }
    }

    #endregion -------------private function---------------

}
