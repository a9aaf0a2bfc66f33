/*
 * Drives the mailbox screen. On Awake it stores itself in m_pIns and subscribes to MailManager
 * events, so the unread badge, the empty-box hint and request-failure handling follow the
 * manager's state. Its buttons open the delete confirmation tip or claim all attachments, showing
 * a blocking request animation until the reply arrives. The award tip and the confirmation tip are
 * loaded on first use through PopPackageLogic and reused afterwards.
 */
using UnityEngine;


/// <summary>
/// 邮箱界面，负责邮箱の奖励领取显示和删除
/// </summary>
public class MailPanel : BaseWin
{
    [SerializeField]
    UISprite bg;
    #region member
    /// <summary>
    /// Not serialized; Awake fetches it from InitPanelLogic.
    /// </summary>
    UILabel mailNewCountTxt;

    /// <summary>
    /// 为空时提示
    /// </summary>
    [SerializeField]
    GameObject noMailObj;

    public GameObject Root;

    MailAwardLogic _mailAwardLogicTipObj;
    MailAwardLogic mailAwardLogicTipObj
    {
        get
        {
            if (null == _mailAwardLogicTipObj)
            {
                _mailAwardLogicTipObj = PopPackageLogic.m_pIns.RegistTip<MailAwardLogic>("MailAwardLogic");
            }
            return _mailAwardLogicTipObj;
        }
    }

    MailPopTip _mailPopTipObj;
    MailPopTip mailPopTipObj
    {
        get
        {
            if (null == _mailPopTipObj)
            {
                _mailPopTipObj = PopPackageLogic.m_pIns.LoadTip<MailPopTip>("MailPopTip");
            }
            return _mailPopTipObj;
        }
    }
    public MailPanel() { }
    #endregion

    #region life cycle
    public static MailPanel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        Singleton<MailManager>.Instance.OnMailNewCountChangeEvent += refreshMailNewCount;
        Singleton<MailManager>.Instance.OnRequestResultEvent += onRequestResultHandler;
        Singleton<MailManager>.Instance.OnMailCountChangeEvent += onMailCountChangeHandler;
        mailNewCountTxt = InitPanelLogic.m_pIns.GetMailNewCountTxt();
        UIBackgroundFit.AdaptiveBG(bg);
    }

    void OnEnable()
    {
        // A null or empty list shows the empty-box hint.
        noMailObj.SetActive(Singleton<MailManager>.Instance.ItemLst == null || Singleton<MailManager>.Instance.ItemLst.Count == 0);
    }

    void onMailCountChangeHandler(int _count)
    {
        noMailObj.SetActive(_count == 0);
    }

    public void Invoke_Return()
    {
        UILogic.m_pIns.BringLastPanelIn();
    }

    void refreshMailNewCount(int _mailNewCount)
    {
        if (_mailNewCount == 0)
        {
            // A zero count hides the badge rather than showing 0.
            mailNewCountTxt.gameObject.SetActive(false);
        }
        else
        {
            mailNewCountTxt.gameObject.SetActive(true);
            mailNewCountTxt.SetText(_mailNewCount);
        }
    }
    #endregion

    #region logic method
    /// <summary>
    /// 全部删除选中，同时删除服务器和本地上的数据
    /// </summary>
    public void Invoke_DeleteAllCheckedMail()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        // No mails are deleted here; this only shows the delete tip.
        mailPopTipObj.SetDeleteTipShow(true);
    }

    /// <summary>
    /// 全部收取附件奖励
    /// </summary>
    public void Invoke_AcceptAllMailAward()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        // The mask goes up only when a request was actually sent: with no attachments,
        // AcceptAllMailAward returns false and no reply would ever lower the mask.
        if (Singleton<MailManager>.Instance.AcceptAllMailAward(acceptAllSuccess))
        {
            UpdateReceiveAwardMask(true);
        }
    }

    void acceptAllSuccess()
    {
        UpdateReceiveAwardMask(false);
        SoundController.m_pIns.PlaySoundByName("GetProp");

        mailPopTipObj.SetReceiveTipShow(true);

        // By the time this runs, the accepted mails have already been removed from MailManager, so
        // the redraw reflects the smaller list.
        MailViewManager.m_pIns.RefreshShow();
    }

    #endregion

    #region internal method

    /// <summary>
    /// 显示附件奖励面板
    /// </summary>
    /// <param name="_mailInfo">邮件内容</param>
    public void ShowAwardPop(Mail _mailInfo)
    {
        mailAwardLogicTipObj.Bind(_mailInfo);
        mailAwardLogicTipObj.gameObject.SetActive(true);
        // Root is hidden while the award tip shows; Close reverses both steps.
        Root.SetActive(false);
    }

    public void Close()
    {
        mailAwardLogicTipObj.gameObject.SetActive(false);
        Root.SetActive(true);
    }

    /// <summary>
    /// 显示接收前置阻挡动画
    /// </summary>
    /// <param name="_state">如果为false，则相反，而且允许边玩边刷新</param>
    public void UpdateReceiveAwardMask(bool _state)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(_state, true);
    }
    #endregion

    #region event hanler
    void onRequestResultHandler(bool _state)
    {
        // Only failures are handled; a true result is ignored.
        if (!_state)
        {
            UpdateReceiveAwardMask(false);
            PopPackageLogic.m_pIns.ShowRequestFailTip();
        }
    }
    #endregion
}
