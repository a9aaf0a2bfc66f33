/*
 * Plays the rank-up sequence. Init fills the two item views and the rank delta, hides confirm, and
 * after 0.9 s switches the current view to the new info. When the slide-in tween finishes the
 * animation plays, and the confirm button appears once the clip's length has elapsed. Confirm
 * returns to the rank panel and reopens the current or the last list depending on whether a season
 * is active.
 */
using UnityEngine;

public class RankUpPanel : BaseWin 
{
    [SerializeField]
    private RankViewItem lastRankViewItem;
    [SerializeField]
    private RankViewItem curRankViewItem;
    [SerializeField]
    private UILabel deltaRankTxt;
    [SerializeField]
    private NGUIButton confirmBtn;
    [SerializeField]
    private Animation rankUpAnim;

    /// <summary>
    /// Kept from Init so changeInfo can show the new rank after the delay.
    /// </summary>
    private RankItem curRankInfo;

    public static RankUpPanel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(this, "OnBringInFinished"));
    }

    public void Init(RankItem _curLastRankinfo, RankItem _curRankInfo, RankItem _otherRankInfo)
    {
        curRankInfo = _curRankInfo;
        lastRankViewItem.Init(_otherRankInfo);
        curRankViewItem.Init(_curLastRankinfo);
        // Example: a last rank of 10 and a new rank of 4 gives -6.
        deltaRankTxt.SetText((_curRankInfo.CurRank - _curLastRankinfo.CurRank).ToString());
        confirmBtn.gameObject.SetActive(false);
        // Rewinding resets the animation before the tween finishes and OnBringInFinished plays it.
        rankUpAnim.Rewind();

        // Invoke calls by method name, so renaming changeInfo stops the swap without any compile
        // error.
        Invoke("changeInfo", 0.9f);
    }

    private void changeInfo()
    {
        curRankViewItem.Init(curRankInfo);
    }

    public void OnBringInFinished()
    {
        rankUpAnim.Play();

        // The confirm button stays hidden until the whole clip has played.
        Invoke("rankUpAnimEnd", rankUpAnim.clip.length);
    }

    private void rankUpAnimEnd()
    {
        confirmBtn.gameObject.SetActive(true);
    }

    public void Invoke_Confirm()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL, "CurRankPanel"); // 为返回操作提前注册界面
        UILogic.m_pIns.BringLastPanelIn();
        // BringLastPanelIn之后不能继续注册界面，否则会关闭当前tween
        if (Singleton<ClientRankLogic>.Instance.BInActivity)
        {
            RankPanel.m_pIns.Invoke_ShowCurRankLst();
        }
        else
        {
            RankPanel.m_pIns.Invoke_ShowLastRankLst();
        }
    }
}
