/*
 * Button handler for this BaseWin panel: it brings the previous panel back in, then refreshes
 * RankViewManager's display.
 */
using UnityEngine;

/// <summary>
/// 
/// 当前榜规则界面脚本
/// 
/// </summary>
public class CurRankRulePanelLogic : BaseWin 
{
    public CurRankRulePanelLogic() { }

    public void Invoke_Return()
    {
        //返回上一个界面，并刷新
        UILogic.m_pIns.BringLastPanelIn();
        RankViewManager.m_pIns.RefreshShow();
    }
}
