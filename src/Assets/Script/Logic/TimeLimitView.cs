/*
 * Limited-time activity display. Awake copies label and picture references from
 * InitPanelLogic.m_pIns, so that instance must exist first. Awake then shows the connect prompt
 * with AllowEnter false. TimeLimitActivityColdDown drives DisplayColdTime and DiaplayPackNumDown.
 * DisPlayActivityCountDown shows a start or end countdown and sets AllowEnter, and ActivityOver
 * returns to the prompt.
 */
using UnityEngine;
using System;

public class TimeLimitView : MonoBehaviour
{
    public static TimeLimitView instance = null;

    [HideInInspector]
    public GameObject IconFacePackageBtn_Obj;

    [HideInInspector]
    public UILabel OneMinCountDown_lab;
    [HideInInspector]
    public UILabel LimitPreActivity_lab;
    [HideInInspector]
    public UILabel LimitActivityNotStart_Lab;
    [HideInInspector]
    public GameObject Limit_Pic;
    [HideInInspector]
    public GameObject Active_Pic;

    /// <summary>
    /// Only this class sets it: false in Awake and ActivityOver, true once a countdown has been
    /// displayed.
    /// </summary>
    public bool AllowEnter
    {
        private set;
        get;
    }

    void Awake()
    {
        instance = this;

        OneMinCountDown_lab = InitPanelLogic.m_pIns.OneMinCountDown_lab;
        LimitPreActivity_lab = InitPanelLogic.m_pIns.LimitPreActivity_lab;
        LimitActivityNotStart_Lab = InitPanelLogic.m_pIns.LimitActivityNotStart_Lab;
        Limit_Pic = InitPanelLogic.m_pIns.Limit_Pic;
        Active_Pic = InitPanelLogic.m_pIns.Active_Pic;

        LimitPreActivity_lab.gameObject.SetActive(false);
        LimitActivityNotStart_Lab.SetText("[107ff2]请联网[-]");
        LimitActivityNotStart_Lab.gameObject.SetActive(true);
        AllowEnter = false;
    }

    public bool m_bIsCountDownOver;


    //显示在特价礼包界面的冷却时间
    public void DisplayColdTime(bool _isover,Int32 _time)
    {
        m_bIsCountDownOver = _isover;
        // The minutes field is fixed at "00" and D2 pads seconds to two digits, so 5 shows as
        // "05". A value of 100 or more prints three digits.
        OneMinCountDown_lab.SetText(string.Format("00:[ed3504]{0}[-]", _time.ToString("D2")));
    }

    public bool m_bIsPackageNumCountDownOver;

    /// <summary>
    /// Every count is forwarded to PopPackageLogic. The over flag is only ever set to true here,
    /// never reset.
    /// </summary>
    public void DiaplayPackNumDown(bool _isOver , Int32 _showNum)
    {
        PopPackageLogic.m_pIns.RefreshNewYearPackageNum(_isOver , _showNum);
        if(_isOver)
        {
            m_bIsPackageNumCountDownOver = _isOver;
        }
    }

    //-------------------------限时活动,倒计时显示--------------------------------------
    public void DisPlayActivityCountDown(System.TimeSpan _countDown, bool _active)
    {
        // While the init panel is inactive, nothing changes, including AllowEnter.
        if (!InitPanelLogic.m_pIns.gameObject.activeSelf )
            return;

        LimitActivityNotStart_Lab.gameObject.SetActive(false);
        LimitPreActivity_lab.gameObject.SetActive(true);
        // Exactly one of the two pictures is shown: Active_Pic while the activity runs, Limit_Pic
        // before it opens.
        Active_Pic.SetActive(_active);
        Limit_Pic.SetActive(!_active);
        if (_active)
        {
            LimitPreActivity_lab.SetText("[107ff2]" + _countDown.GetTimeStr(2, true) + "[-][ff0000]后结束[-]");
        }
        else
        {
            LimitPreActivity_lab.SetText("[107ff2]" + _countDown.GetTimeStr(2, true) + "[-][ff0000]后开启[-]");
        }

        AllowEnter = true;
    }

    public void ActivityOver()
    {
        
        LimitActivityNotStart_Lab.gameObject.SetActive(true);
        LimitPreActivity_lab.gameObject.SetActive(false);
        Limit_Pic.SetActive(true);
        Active_Pic.SetActive(false);

        AllowEnter = false;
    }
}
