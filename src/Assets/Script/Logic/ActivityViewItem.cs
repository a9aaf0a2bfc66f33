/*
 * UI entry for one ActivityItem. It shows the item's sprite, checks server time every frame and
 * asks its bound ActivityViewManager to recycle it once outside the activity window. A click opens
 * the question panel for ID 3 and the item's URL otherwise.
 */
using UnityEngine;

public class ActivityViewItem : ViewItem<ActivityItem>
{
    ActivityViewManager viewManager;

    [SerializeField]
    UISprite bgSprite;
    [SerializeField]
    NGUIButton btnSprite;

    public override void Init(ActivityItem _item)
    {
        base.Init(_item);
        // The same sprite name drives both the background and the button's normal state.
        bgSprite.spriteName = item.SpriteName;
        btnSprite.normalSprite = item.SpriteName;
    }

    public virtual void BindManager(ActivityViewManager _manager)
    {
        viewManager = _manager;
    }

    void Update()
    {
        callUpdate(Singleton<ServerTimeManager>.Instance.CurTime);
    }

    void callUpdate(System.DateTime _curTime)
    {
        // The window is half-open, [StartTime, EndTime). At exactly EndTime, CompareTo returns 0,
        // which is not below 0, so the item counts as expired.
        bool tInTime = _curTime.CompareTo(item.EndTime) < 0 && _curTime.CompareTo(item.StartTime) >= 0;
        // Until BindManager has run, an expired item stays visible.
        if (!tInTime && viewManager != null)
        {
            viewManager.Recycle(this);
        }
    }

    public void Invoke_Click()
    {
        if (item.ID == 3)
        {
            UILogic.m_pIns.RegistPanel(PANEL_NAME.QUESTION_PANEL, "QuestionPanel");
            GameRunningData.m_pIns.RegistQuestion();
            QuestionPanelLogic.m_pIns.ChangeQuestionStateShow(QuestionState.REGULATION);
            QuestionPanelLogic.m_pIns.UpdateRemainChance();
            UILogic.m_pIns.BringIn(PANEL_NAME.QUESTION_PANEL);
            // Pushes the activity center so that leaving the question panel comes back here.
            UILogic.m_pIns.PushPanel(PANEL_NAME.ACTIVITYCENTER_PANEL);
        }
        else
        {
            // Adds a query string made from the channel id and IDG held by ServerControl.
            Singleton<WebView>.Instance.OpenUrl(item.Url + "?ch=" + ServerControl.m_pIns.ChannelID + "&idg=" + ServerControl.m_pIns.IDG);
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
