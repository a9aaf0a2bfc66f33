/*
 * Keeps the client's mailbox list (the inherited ItemLst) in step with the server. Init loads
 * mails and recounts unread ones. Delete and accept requests go to ServerLogic, and on success
 * their handlers parse the returned mail IDs, pay out attachments where needed, close and remove
 * the matching mails, and raise delete and count events. Callbacks passed to the request methods
 * are stored in fields and run from those handlers, so a second request of the same kind sent
 * before the reply replaces the first caller's callback. UID, taken from the first mail, is sent
 * with every request.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MailManager : ItemManager<Mail>
{
    private string uid;

    private int mailNewCount;

    public event System.Action<int> OnMailNewCountChangeEvent;

    public event System.Action<int> OnMailDeleteEvent;

    public event System.Action<bool> OnRequestResultEvent;

    public event System.Action<int> OnMailCountChangeEvent;

    /// <summary>
    /// 服务器定义为接收ID，作为每封邮件的接收者
    /// </summary>
    public string UID
    {
        get { return uid; }
        private set
        {
            uid = value;
        }
    }

    public override void Init(LitJson.JsonData _jsonData, Action<IList<Mail>> _callback = null)
    {
        base.Init(_jsonData, _callback);

        // Resetting to zero and then incrementing once per unchecked mail raises
        // OnMailNewCountChangeEvent at every step, ending on the unread total.
        MailNewCount = 0;

        for (int i = 0; i < ItemLst.Count; i++)
        {
            if (!ItemLst[i].IsChecked)
            {
                MailNewCount++;
            }
        }

        // An empty list leaves UID null, and every later server call passes that null on as is.
        UID = ItemLst.Count == 0 ? null : ItemLst[0].ReceiveID;

        if (OnMailCountChangeEvent != null)
        {
            OnMailCountChangeEvent(ItemLst.Count);
        }
    }

    private MailManager() { }

    public int MailNewCount
    {
        get { return mailNewCount; }
        private set
        {
            // Negative values clamp to 0, so calling RefreshMailNewCount at 0 leaves it at 0; the
            // event fires on every set, even when the value does not change.
            if (value >= 0)
            {
                mailNewCount = value;
            }
            else
            {
                mailNewCount = 0;
            }
            if (OnMailNewCountChangeEvent != null)
            {
                OnMailNewCountChangeEvent(mailNewCount);
            }
        }
    }

    #region 刷新邮箱是否有最新邮箱
    public void RefreshMailNewCount()
    {
        MailNewCount--;
    }
    #endregion

    #region 删除邮件
    /// <summary>
    /// 删除邮件-将邮件ID上传至服务器
    /// </summary>
    /// <param name="_mailID">邮件唯一ID</param>
    public void DeleteMail(int _mailID)
    {
        // Replies go to the shared delete handlers, which also run any callbacks the last
        // DeleteAllCheckedMail stored.
        Singleton<ServerLogic>.Instance.DeleteMail(UID, _mailID.ToString(), onMailDeleteSuccessHandler, onMailDeleteFailHandler);
    }
    /// <summary>
    /// 删除邮件-无返回
    /// </summary>
    /// <param name="_mailID"></param>
    public void DeleteMailSYNC(int _mailID)
    {
        // Sends the delete with no handlers, so the local list is untouched; callers pair it with
        // DeleteClientMail.
        Singleton<ServerLogic>.Instance.DeleteMail(UID, _mailID.ToString(), null, null);
    }

    /// <summary>
    /// 删除本地数据-非服务器调用
    /// </summary>
    /// <param name="_mailID"></param>
    public void DeleteClientMail(int _mailID)
    {
        for (int i = 0; i < ItemLst.Count; i++)
        {
            if (ItemLst[i].EmailID == _mailID)
            {
                ItemLst[i].Close();
                ItemLst.RemoveAt(i);

                if (OnMailDeleteEvent != null)
                {
                    OnMailDeleteEvent(_mailID);
                }
                if (OnMailCountChangeEvent != null)
                {
                    OnMailCountChangeEvent(ItemLst.Count);
                }
            }
        }
    }

    void onMailDeleteSuccessHandler(string _param)
    {
        IList<int> mailIDLst = analyseMailID(_param);

        // Walks backwards so that RemoveAt(i) never shifts an unvisited mail into the current
        // index.
        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            if (mailIDLst.Contains(ItemLst[i].EmailID))
            {
                mailIDLst.Remove(ItemLst[i].EmailID);//去掉，处理精简多余循环
                if (OnMailDeleteEvent != null)
                {
                    OnMailDeleteEvent(ItemLst[i].EmailID);
                }
                ItemLst[i].Close();
                ItemLst.RemoveAt(i);
                if (OnMailCountChangeEvent != null)
                {
                    OnMailCountChangeEvent(ItemLst.Count);
                }
            }
        }
        // These callbacks are not cleared after running, so they fire again on every later
        // successful delete reply.
        if (deleteAllCheckedSuccessCallBack != null)
        {
            deleteAllCheckedSuccessCallBack();
        }
    }

    void onMailDeleteFailHandler(string _param)
    {
        if (deleteAllCheckedFailCallBack != null)
        {
            deleteAllCheckedFailCallBack();
        }

        if (OnRequestResultEvent != null)
        {
            OnRequestResultEvent(false);
        }
    }
    /// <summary>
    /// 解析邮件ID返回集合
    /// </summary>
    /// <param name="_param">一件Json对象数组，加'|'字符串</param>
    IList<int> analyseMailID(string _param)
    {
        // Expects at least one '|' in the reply; the text after the first '|' holds ';'-separated
        // IDs, so "ok|3;7;" yields [3, 7] and the empty piece after the trailing ';' is skipped.
        // Any piece that is not an integer makes int.Parse throw.
        string[] attachArry = _param.Split(new char[] { '|' })[1].Split(new char[] { ';' });
        IList<int> mailIDLst = new List<int>();

        for (int i = 0; i < attachArry.Length; i++)
        {
            if (!attachArry[i].Equals(string.Empty))
            {
                mailIDLst.Add(int.Parse(attachArry[i]));
            }
        }
        return mailIDLst;
    }
    #endregion

    #region 删除多选邮件
    Action deleteAllCheckedFailCallBack;
    Action deleteAllCheckedSuccessCallBack;
    /// <summary>
    /// 删除多选邮件 同时清理客户端数据
    /// </summary>
    /// <param name="_callbackSuccess"></param>
    /// <param name="_callbackFail"></param>
    public void DeleteAllCheckedMail(System.Action _callbackSuccess = null, System.Action _callbackFail = null)
    {
        deleteAllCheckedSuccessCallBack = _callbackSuccess;
        deleteAllCheckedFailCallBack = _callbackFail;

        string strMailIDLst = string.Empty;
        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            if (ItemLst[i].IsChecked)
            {
                // Only checked mails without attachments are sent, so a selected mail with an
                // unclaimed reward stays in the box.
                if (ItemLst[i].AttachmentMap == null || ItemLst[i].AttachmentMap.Count == 0)
                {
                    // IDs are joined with a trailing ';', matching the format analyseMailID reads
                    // back, for example "9;4;".
                    strMailIDLst += ItemLst[i].EmailID.ToString() + ";";
                }
            }
        }
        if (!strMailIDLst.Equals(string.Empty))
        {
            Singleton<ServerLogic>.Instance.DeleteMail(UID, strMailIDLst, onMailDeleteSuccessHandler, onMailDeleteFailHandler);
        }
        else if (deleteAllCheckedSuccessCallBack != null)
        {
            // With nothing to delete, no request is made and success is reported at once.
            deleteAllCheckedSuccessCallBack();
        }
    }
    #endregion

    #region 领取全部邮件奖励
    public bool AcceptAllMailAward(System.Action _callback = null)
    {
        acceptAllAwardSuccessCallBack = _callback;
        string strMailIDLst = string.Empty;
        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            // Any mail with a non-null attachment map counts, including one whose map is empty.
            if (ItemLst[i].AttachmentMap != null)
            {
                strMailIDLst += ItemLst[i].EmailID.ToString() + ";";
            }
        }
        if (!strMailIDLst.Equals(string.Empty))
        {
            Singleton<ServerLogic>.Instance.AcceptMailAward(UID, strMailIDLst, acceptAllMailAwardSuccess, acceptAllMailAwardFail);
            return true;
        }
        else
        {
            // Returns false without sending a request, so the caller can skip its waiting mask; in
            // that case the stored callback is never run.
            return false;
        }
    }

    System.Action acceptAllAwardSuccessCallBack;

    void acceptAllMailAwardSuccess(string _param)
    {
        acceptAllAndClear(_param);
        // Recounts unread mails from what remains after the accepted ones were removed.
        MailNewCount = 0;

        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            if (!ItemLst[i].IsChecked)
            {
                MailNewCount++;
            }
        }

        if (acceptAllAwardSuccessCallBack != null)
        {
            acceptAllAwardSuccessCallBack();
            // Cleared after one use so that a later reply cannot run it again.
            acceptAllAwardSuccessCallBack = null;
        }
    }

    void acceptAllMailAwardFail(string _param)
    {
        if (OnRequestResultEvent != null)
        {
            OnRequestResultEvent(false);
        }
    }

    private void acceptAllAndClear(string _param)
    {
        IList<int> mailIDLst = analyseMailID(_param);

        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            if (mailIDLst.Contains(ItemLst[i].EmailID))
            {
                acceptAwardAll(ItemLst[i]);
                mailIDLst.Remove(ItemLst[i].EmailID);
                if (OnMailDeleteEvent != null)
                {
                    OnMailDeleteEvent(ItemLst[i].EmailID);
                }
                ItemLst[i].Close();
                ItemLst.RemoveAt(i);
                if (OnMailCountChangeEvent != null)
                {
                    OnMailCountChangeEvent(ItemLst.Count);
                }
            }
        }
    }

    void acceptAwardAll(Mail _mail)
    {
        // In this path, attachments pass through CorrectAward before payout; the single-mail path
        // leaves that step to the caller.
        _mail.AttachmentMap = PKLogic.m_pIns.CorrectAward(_mail.AttachmentMap);

        foreach (KeyValuePair<ChipType, int> pair in _mail.AttachmentMap)
        {
            GameRunningData.m_pIns.AcceptReward(pair.Key, pair.Value);
        }
    }
    #endregion
    #region 领取单个邮件奖励
    System.Action acceptAwardSuccessCallBack;
    public void AcceptMailAward(Mail _mail, System.Action _callback = null)
    {
        acceptAwardSuccessCallBack = _callback;
        // The reply's IDs, not this mail, decide which entries acceptAndClear pays and removes.
        Singleton<ServerLogic>.Instance.AcceptMailAward(UID, _mail.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
    }
    public void AcceptMailAward(int _maiID, System.Action _callback = null)
    {
        AcceptMailAward(GetItemByID(_maiID), _callback);
    }

    void acceptMailAwardSuccess(string _param)
    {
        acceptAndClear(_param);

        if (acceptAwardSuccessCallBack != null)
        {
            acceptAwardSuccessCallBack();
            acceptAwardSuccessCallBack = null;
        }
    }

    void acceptMailAwardFail(string _param)
    {
        if (OnRequestResultEvent != null)
        {
            OnRequestResultEvent(false);
        }
    }

    private void acceptAndClear(string _param)
    {
        IList<int> mailIDLst = analyseMailID(_param);

        for (int i = ItemLst.Count - 1; i >= 0; i--)
        {
            if (mailIDLst.Contains(ItemLst[i].EmailID))
            {
                acceptAward(ItemLst[i]);
                mailIDLst.Remove(ItemLst[i].EmailID);
                if (OnMailDeleteEvent != null)
                {
                    OnMailDeleteEvent(ItemLst[i].EmailID);
                }
                ItemLst[i].Close();
                ItemLst.RemoveAt(i);
                if (OnMailCountChangeEvent != null)
                {
                    OnMailCountChangeEvent(ItemLst.Count);
                }
            }
        }
    }

    void acceptAward(Mail _mail)
    {
        // Pays the map as given; MailViewItem.acceptMail has already replaced it with the
        // CorrectAward result before sending the request.
        foreach (KeyValuePair<ChipType, int> pair in _mail.AttachmentMap)
        {
            GameRunningData.m_pIns.AcceptReward(pair.Key, pair.Value);
        }
    }
    #endregion
}
