/*
 * Sets itself as the static m_pIns in Awake and caps the frame rate at 30. Start initializes road
 * data, asks ServerLogic to register the device only when UserAccount reports it unregistered, and
 * initializes the payment user id. Each frame tells the atlas manager whether the main panel is
 * current and lets the daily log popup act only on the init panel. Destroying the object finishes
 * the forced tutorial.
 */
using UnityEngine;

public class LoadControl : MonoBehaviour
{
    public static LoadControl m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        Application.targetFrameRate = 30;
    }

    private void Main()
    {
        GameRunningData.m_pIns.InitArchiveLogic();
        RankLogic.m_pIns.Init();

        UILogic.m_pIns.Init();
        PKLogic.m_pIns.Init();
    }

    void Start()
    {
        RoadInfoManager.GetSingleton().Init();

        if (!UserAccount.Instance.IsDeviceRegisted)
        {
            Singleton<ServerLogic>.Instance.RegistDevice(registSuccess, registFail);
        }

        #region Init User Id
        PayThreeNet payInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        payInfo.UserIdInit();
        #endregion
    }

    private void registSuccess(string _param)
    {
        // The payload is split on '|' and only the second segment is parsed as JSON, so the
        // callback expects at least one '|'.
        string[] _split = _param.Split('|');
        LitJson.JsonData _jdata = LitJson.JsonMapper.ToObject(_split[1]);
        UserAccount.Instance.RegistDeviceSuccess(_jdata);
    }

    private void registFail(string _param)
    {
        Debug.LogError("Regist Device Fail:\t" + _param);
    }

    void Update()
    {
        Singleton<UIAtlasManager>.Instance.DriveUpdate(UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL);

        Singleton<DailyLogLogic>.Instance.Popup(UILogic.m_pIns.CurPanelName == PANEL_NAME.INIT_PANEL);
    }

    void OnDestroy()
    {
        Singleton<UpgradeTutorial>.Instance.FinishForceTutorial(true);
    }
}
