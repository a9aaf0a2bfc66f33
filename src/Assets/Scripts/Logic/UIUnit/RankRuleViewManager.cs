/*
 * Keeps a static handle to the rank rule list view, set in Awake.
 */
using UnityEngine;

public class RankRuleViewManager : ViewManager<RankItem, RankViewItem>
{
    public static RankRuleViewManager m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }
}
