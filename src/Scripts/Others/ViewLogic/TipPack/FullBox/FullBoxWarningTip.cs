/*
 * Routes the player from a full-box warning into another mode. Each Invoke_ handler clears
 * InitPanelData.EnterLevel, opens the chosen panel flow and then hides this tip. The rank path
 * checks the activity flag and sends unregistered users to registration. Registered users instead
 * get a loading animation, the rank panel and a rank-list request; its success or fail callback
 * stops that animation and fills RankPanel or reports the error. The PK path sends users to
 * registration only while the PK activity is active and they are unregistered; otherwise it opens
 * the PK entrance panel.
 */
using UnityEngine;
using System;
using LitJson;

public class FullBoxWarningTip : MonoBehaviour
{
    // 按钮回调
    private Action yesCallBack;

    // 显示界面
    public void Show(Action _callback)
    {
        yesCallBack = _callback;
        gameObject.SetActive(true);
    }

    // YES
    public void Invoke_Yes()
    {
        gameObject.SetActive(false);
    }

    // 轻子
    public void Invoke_QinZi()
    {
        // Each mode handler clears this flag as its first step, before any early return.
        Singleton<InitPanelData>.Instance.EnterLevel = false;
        QinZiPanelLogic.m_pIns.Invoke_StartQinZi();
        gameObject.SetActive(false);
    }

    // 大奖赛
    public void Invoke_Rank()
    {
        Singleton<InitPanelData>.Instance.EnterLevel = false;

        // 检验是否处于活动期间
        if (!Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            // Returning here skips the SetActive(false) at the end, so the tip stays open behind
            // the failure message.
            PopPackageLogic.m_pIns.ShowRequestFail("大奖赛活动暂未开启，请稍后再试！");
            return;
        }

        if (false == UserAccount.Instance.IsRegisted)
        {
            // Registration flow: the panel is registered and brought in, CHOICELEVEL is pushed
            // onto the panel stack, and InitTitle receives the rank list panel ID along with the
            // title text.
            UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL, "RegistPanel");
            UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
            RegistPanel.m_pIns.FromLevelChoicePanel = true;
            RegistPanel.m_pIns.InitTitle("加入大奖赛", PANEL_NAME.RANKLST_PANEL);
        }
        else
        {
            // The loading animation started here is stopped by both getRankLstSuccess and
            // getRankLstFail.
            PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, false);

            UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL, "CurRankPanel");
            // PreSet and BringIn run right after the request is issued, so the rank panel is
            // prepared and shown before this request's callbacks fill it.
            Singleton<ServerLogic>.Instance.GetRankLstInfo(UserAccount.Instance.UID, this.getRankLstSuccess, this.getRankLstFail);
            RankPanel.m_pIns.PreSet();
            UILogic.m_pIns.BringIn(PANEL_NAME.RANKLST_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
        }
        gameObject.SetActive(false);
    }

    private void getRankLstSuccess(string _rankJson)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);

        // The activity flag is read again when the response arrives: inside the activity the
        // current list is parsed and shown, otherwise the last list is shown and the response is
        // not parsed.
        if (Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            // The response is split on '|' and only the second field is parsed as JSON; for "a|b"
            // the parsed text is "b", so the response must contain at least one '|'.
            JsonData jd = JsonMapper.ToObject(_rankJson.Split('|')[1]);

            Singleton<ClientRankLogic>.Instance.UpdateCurRankLst(jd, false);
            RankPanel.m_pIns.Invoke_ShowCurRankLst();
        }
        else
        {
            RankPanel.m_pIns.Invoke_ShowLastRankLst();
        }
    }
    private void getRankLstFail(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        PopPackageLogic.m_pIns.ShowRequestFail("网络请求失败，请稍后重试！");
    }

    // PK赛
    public void Invoke_PK()
    {
        Singleton<InitPanelData>.Instance.EnterLevel = false;
        // 如果是活动时间，并且没有注册
        if (Singleton<PKActivityManager>.Instance.IsActive() && false == UserAccount.Instance.IsRegisted)
        {
            UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL, "RegistPanel");
            UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
            RegistPanel.m_pIns.FromLevelChoicePanel = true;
            RegistPanel.m_pIns.InitTitle("加入PK赛", PANEL_NAME.PKENTERANCEPANEL);
        }
        else
        {
            // 第二次点击PK入口包会走这里
            if (HERO_STATE.UNLOCK ==
                                GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState
                && Singleton<RoleGiftManager>.Instance.EnableIronFaceGift)
            {
                // The IronFaceMan package is flagged and shown before the PK entrance opens, only
                // when that hero's state is UNLOCK and the gift is enabled.
                PopPackageLogic.m_pIns.IsShowPKIF = true;
                PopPackageLogic.m_pIns.ShowIconFacePackage();
            }
            // Init runs before BringIn so the entrance panel is set up before it is shown.
            PKEntrancePanelLogic.m_pIns.Init();
            UILogic.m_pIns.BringIn(PANEL_NAME.PKENTERANCEPANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);

            SoundController.m_pIns.PlaySoundByName("Button");
        }
        gameObject.SetActive(false);
    }
}
