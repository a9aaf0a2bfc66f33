/*
 * Shows 360 login status tips. While the component is enabled it listens to ServerControl's 360
 * switch event, and when the switch turns on it lazily loads three tip objects through
 * PopPackageLogic. QHLoginMsg then activates one of them from a numeric status string.
 * Invoke_Close360TipPanel hides all three, plays the button sound and clears Is360LoginState.
 */
using UnityEngine;

public class LayoutManager4360SDK : MonoBehaviour {
    public static LayoutManager4360SDK m_pIns = null;

    public bool Is360LoginState = false;//标识是否与360登录相关

    private GameObject m_360LoginIng;
    private GameObject m_360LoginSuccess;
    private GameObject m_360LoginFailed;

    private void Awake()
    {
        m_pIns = this;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled component receives no
        // switch events.
        ServerControl.On360SDKSwitchChangeEvent += switchIn360Mode;
    }

    private void OnDisable()
    {
        ServerControl.On360SDKSwitchChangeEvent -= switchIn360Mode;
    }

    private void switchIn360Mode(bool _beIn360Mode)
    {
        if (_beIn360Mode)
        {
            // Each tip is loaded once and reused on later switch-ons; switching off leaves the
            // tips loaded.
            if (m_360LoginIng == null)
            {
                m_360LoginIng = PopPackageLogic.m_pIns.LoadTip<MonoBehaviour>("360LoginIng").gameObject;
            }
            if (m_360LoginSuccess == null)
            {
                m_360LoginSuccess = PopPackageLogic.m_pIns.LoadTip<MonoBehaviour>("360LoginSuccess").gameObject;
            }
            if (m_360LoginFailed == null)
            {
                m_360LoginFailed = PopPackageLogic.m_pIns.LoadTip<MonoBehaviour>("360LoginFailed").gameObject;
            }
        }
    }

    public void QHLoginMsg(string _msg)
    {
        Is360LoginState = true;
        // All tips are hidden first so at most one shows; the fields must already be set by
        // switchIn360Mode(true).
        m_360LoginIng.SetActive(false);
        m_360LoginSuccess.SetActive(false);
        m_360LoginFailed.SetActive(false);
        int loginState = int.Parse(_msg);
        switch(loginState)
        {
            case 0:
                m_360LoginIng.SetActive(true);
                break;
            case 1:
                m_360LoginSuccess.SetActive(true);
                break;
            case 2:
                m_360LoginFailed.SetActive(true);
                break;
            default:
                Debug.LogError("360SDK Login error!!!!!!!");
                break;
        }
    }

    public void Invoke_Close360TipPanel()
    {
        m_360LoginIng.SetActive(false);
        m_360LoginSuccess.SetActive(false);
        m_360LoginFailed.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
        Is360LoginState = false;
    }
}
