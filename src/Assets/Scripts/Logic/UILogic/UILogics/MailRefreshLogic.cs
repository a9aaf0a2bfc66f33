/*
 * Fetches the mailbox from the server and feeds the result into MailManager.Init, either silently
 * (RefreshBGMail) or with a loading animation and an error prompt (RefreshMail). Both paths share
 * LastRefreshTime as a five-second throttle. When MailViewManager exists, both pass its
 * ShowMailInfo as the Init callback so an open mail list redraws.
 */
using LitJson;
using System;
using UnityEngine;

public class MailRefreshLogic
{
    private MailRefreshLogic() { }

    //记录定时刷新的时间
    public DateTime LastRefreshTime;

    //记录定时刷新成功的时间
    public DateTime LastRefreshSuccessTime;

    /// <summary>
    /// Overwritten on every RefreshBGMail call, even a throttled one, and run only after a
    /// successful background fetch.
    /// </summary>
    System.Action callback;
    /// <summary>
    /// 与服务器的刷新逻辑，_callback指定刷新成功后的事件
    /// </summary>
    /// <param name="_callback"></param>
    public void RefreshBGMail(System.Action _callback = null)
    {
        callback = _callback;
        if (UserAccount.Instance.IsRegisted)
        {
            // LastRefreshTime starts at DateTime.MinValue, so the first call passes; after a
            // request at time t, calls up to t plus 5 seconds are skipped. The time is set before
            // sending, so a failed request still starts the wait.
            if (Singleton<ServerTimeManager>.Instance.CurTime.CompareTo(LastRefreshTime.AddSeconds(5)) > 0)
            {
                LastRefreshTime = Singleton<ServerTimeManager>.Instance.CurTime;
                Singleton<ServerLogic>.Instance.GetMailLst(UserAccount.Instance.UID, refreshMailLstBGSuccess, refreshMailLstBGFail);
            }
        }
    }

    /// <summary>
    /// 刷新邮箱和小红点-若邮件界面打开则刷新邮件界面
    /// </summary>
    /// <param name="_mailJson"></param>
    void refreshMailLstBGSuccess(string _mailJson)
    {
        if (MailViewManager.m_pIns != null)
        {
            // The reply is read as the text after the first '|', parsed as JSON, and its "mail"
            // field is handed to Init.
            Singleton<MailManager>.Instance.Init(JsonMapper.ToObject(_mailJson.Split(new char[] { '|' })[1])["mail"], MailViewManager.m_pIns.ShowMailInfo);
        }
        else
        {
            Singleton<MailManager>.Instance.Init(JsonMapper.ToObject(_mailJson.Split(new char[] { '|' })[1])["mail"], null);
        }
        if (callback != null)
        {
            callback();
        }

        LastRefreshSuccessTime = Singleton<ServerTimeManager>.Instance.CurTime;
    }

    void refreshMailLstBGFail(string _err)
    {
        Debug.LogError("refreshMailLstFail:\t" + _err);
    }

    /// <summary>
    /// 刷新邮箱
    /// </summary>
    public void RefreshMail()
    {
        if (UserAccount.Instance.IsRegisted)
        {
            if (Singleton<ServerTimeManager>.Instance.CurTime.CompareTo(LastRefreshTime.AddSeconds(5)) > 0)
            {
                LastRefreshTime = Singleton<ServerTimeManager>.Instance.CurTime;
                PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, false);
                Singleton<ServerLogic>.Instance.GetMailLst(UserAccount.Instance.UID, refreshMailLstSuccess, refreshMailLstFail);
            }
            else
            {
                // Inside the five-second window, the cached list is shown instead of asking the
                // server.
                MailViewManager.m_pIns.ShowMailInfo(Singleton<MailManager>.Instance.ItemLst);
            }
        }
    }

    void refreshMailLstSuccess(string _mailJson)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        if (MailViewManager.m_pIns != null)
        {
            Singleton<MailManager>.Instance.Init(JsonMapper.ToObject(_mailJson.Split(new char[] { '|' })[1])["mail"], MailViewManager.m_pIns.ShowMailInfo);
        }
        else
        {
            Singleton<MailManager>.Instance.Init(JsonMapper.ToObject(_mailJson.Split(new char[] { '|' })[1])["mail"]);
        }

        LastRefreshSuccessTime = Singleton<ServerTimeManager>.Instance.CurTime;
    }

    void refreshMailLstFail(string _err)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        PopPackageLogic.m_pIns.ShowRequestFail("您的网络连接有问题，请稍后重试！");
    }
}
