/*
 * Exposes the ViewManager for rank rows as the static m_pIns, set in Awake, which the rank panels
 * use to show and refresh lists.
 */
using UnityEngine;

public class RankViewManager : ViewManager<RankItem, RankViewItem>
{
    public static RankViewManager m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }
}
