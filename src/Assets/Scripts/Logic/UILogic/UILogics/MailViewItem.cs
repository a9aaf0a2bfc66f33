/*
 * Renders one mail row and handles taps on it. Init marks unread mails with a flag and lays out
 * the sender, content and up to three attachment icons according to the size of the attachment
 * map. A tap opens the detail panel for mails without attachments, or claims the reward for mails
 * that have them. A successful claim ends in delete, which drops the mail from the list and shows
 * the award pop-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailViewItem : ViewItem<Mail>
{
    [SerializeField]
    private AttachIconItem icon;//附件icon，固定在0号位置

    #region for two situation sender text
    [SerializeField]
    UILabel senderTxtWhenAttach;
    [SerializeField]
    UILabel senderTxtWhenNoAttach;
    #endregion

    [SerializeField]
    UILabel titleTxt;
    [SerializeField]
    UILabel contentTxt;

    [SerializeField]
    UILabel senderTimeTxt;

    [SerializeField]
    AttachIconItem attachIcon1;

    [SerializeField]
    AttachIconItem attachIcon2;

    [SerializeField]
    UISprite mailNewFlagIcon;

    public MailViewItem() { }

    public override void Init(Mail _mailInfo)
    {
        base.Init(_mailInfo);
        mailNewFlagIcon.gameObject.SetActive(!_mailInfo.IsChecked);

        titleTxt.SetText(item.Title);
        senderTimeTxt.SetText(getDeltaTimeStr(item));


        // No attachments: the fixed icon shows the mail image, the other two icons hide, and the
        // sender goes in the no-attachment label.
        if (item.AttachmentMap == null || item.AttachmentMap.Count == 0)
        {
            senderTxtWhenAttach.SetText(string.Empty);

            contentTxt.SetText(string.Empty);

            attachIcon1.gameObject.SetActive(false);
            attachIcon2.gameObject.SetActive(false);

            MailAwardIconTools.m_pIns.ShowMailIcon(ref icon.AttachIcon);
            icon.AttachCountTxt.SetText(string.Empty);

            senderTxtWhenNoAttach.SetText(item.SendID);

        }
        else if (item.AttachmentMap.Count == 1)
        {
            senderTxtWhenAttach.SetText(string.Empty);
            senderTxtWhenNoAttach.SetText(string.Empty);

            attachIcon1.gameObject.SetActive(false);
            attachIcon2.gameObject.SetActive(false);

            // The single entry goes to the fixed icon; this is the only case that shows the
            // content text.
            foreach (KeyValuePair<ChipType, int> pair in item.AttachmentMap)
            {
                icon.Init(pair, ATTACHICON_TYPE.MAIN);
            }

            contentTxt.SetText(item.Content);
        }
        else if (item.AttachmentMap.Count == 2)
        {
            contentTxt.SetText(string.Empty);
            senderTxtWhenNoAttach.SetText(string.Empty);

            attachIcon2.gameObject.SetActive(false);
            attachIcon1.gameObject.SetActive(true);
            bool bFlag = false;
            // The first enumerated entry goes to the fixed icon and the second to attachIcon1.
            foreach (KeyValuePair<ChipType, int> pair in item.AttachmentMap)
            {
                if (!bFlag)
                {
                    icon.Init(pair, ATTACHICON_TYPE.MAIN);
                    bFlag = true;
                }
                else
                {
                    attachIcon1.Init(pair, ATTACHICON_TYPE.ATTACH);
                }
            }
            senderTxtWhenAttach.SetText(item.SendID);
        }
        else
        {
            contentTxt.SetText(string.Empty);
            senderTxtWhenNoAttach.SetText(string.Empty);

            attachIcon1.gameObject.SetActive(true);
            attachIcon2.gameObject.SetActive(true);
            // Three or more entries: the first goes to the fixed icon, the second to attachIcon1,
            // and every later one to attachIcon2, so with four entries the fourth overwrites the
            // third.
            int i = 0;
            foreach (KeyValuePair<ChipType, int> pair in item.AttachmentMap)
            {
                if (i == 0)
                {
                    icon.Init(pair, ATTACHICON_TYPE.MAIN);
                }
                else if (i == 1)
                {
                    attachIcon1.Init(pair, ATTACHICON_TYPE.ATTACH);
                }
                else
                {
                    attachIcon2.Init(pair, ATTACHICON_TYPE.ATTACH);
                }
                i++;
            }
            senderTxtWhenAttach.SetText(item.SendID);
        }
    }

    string getDeltaTimeStr(Mail _mailInfo)
    {
        if (Singleton<ServerTimeManager>.Instance.TickEnable)
        {
            TimeSpan deltaTime = Singleton<ServerTimeManager>.Instance.CurTime.Subtract(_mailInfo.SendTime);
            // Picks the largest non-zero TimeSpan component: 1 day 5 hours gives "1天前", 90 minutes
            // gives "1小时前" because Hours is 1, and 40 seconds gives "40秒前".
            if (deltaTime.Days > 0)
            {
                return deltaTime.Days + "天前";
            }
            else if (deltaTime.Hours > 0)
            {
                return deltaTime.Hours + "小时前";
            }
            else if (deltaTime.Minutes > 0)
            {
                return deltaTime.Minutes + "分钟前";
            }
            else
            {
                return deltaTime.Seconds + "秒前";
            }
        }
        else
        {
            // No age is shown while server time is not ticking.
            return string.Empty;
        }
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    public void Invoke_Delete()
    {
        UILogic.m_pIns.BringLastPanelIn();
        // The server delete has no reply handling, so the row is dropped locally straight away and
        // the list is redrawn.
        Singleton<MailManager>.Instance.DeleteMailSYNC(item.EmailID);
        Singleton<MailManager>.Instance.DeleteClientMail(item.EmailID);
        MailViewManager.m_pIns.RefreshShow();
    }

    /// <summary>
    /// 点击从数据池取出数据，初始化界面并发送内容
    /// </summary>
    public void Invoke_Click()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        if (item.AttachmentMap == null || item.AttachmentMap.Count == 0)
        {
            openMail();
        }
        else
        {
            acceptMail();
        }
    }

    void openMail()
    {
        item.SetChecked();
        mailNewFlagIcon.gameObject.SetActive(false);

        UILogic.m_pIns.RegistPanel(PANEL_NAME.MAILDETAIL_PANEL, "MailDetailPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.MAILDETAIL_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.MAIL_PANEL);

        // Invoke_Delete is bound by its name as a string, so renaming that method must be matched
        // here.
        MailDetailPanel.m_pIns.Bind(item, this, "Invoke_Delete");
    }

    void acceptMail()
    {
        // The mask goes up before the request and comes down in delete on success, or in
        // MailPanel's request-failure handler.
        MailPanel.m_pIns.UpdateReceiveAwardMask(true);
        item.SetChecked();
        mailNewFlagIcon.gameObject.SetActive(false);

        // The correction happens here because MailManager's single-mail payout uses the map
        // unchanged.
        item.AttachmentMap = PKLogic.m_pIns.CorrectAward(item.AttachmentMap);

        Singleton<MailManager>.Instance.AcceptMailAward(item, delete);
    }

    void delete()
    {
        // Runs only as the success callback of AcceptMailAward.
        SoundController.m_pIns.PlaySoundByName("GetProp");
        Singleton<MailManager>.Instance.DeleteClientMail(item.EmailID);
        MailViewManager.m_pIns.RefreshShow();

        MailPanel.m_pIns.UpdateReceiveAwardMask(false);
        MailPanel.m_pIns.ShowAwardPop(item);
    }

}
