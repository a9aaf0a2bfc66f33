/*
 * Shows activity views through the base ViewManager. After each list display, it binds every
 * active cached view back to itself, so that views can call Recycle when their time window closes.
 * Recycle hides the view and refreshes the layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityViewManager : ViewManager<ActivityItem, ActivityViewItem>
{
    public static ActivityViewManager m_pIns = null;

    void Awake()
    {
        m_pIns = this;
    }

    public override void ShowMailInfo(IList<ActivityItem> _lst)
    {
        base.ShowMailInfo(_lst);
        foreach (KeyValuePair<int, ActivityViewItem> kv in cacheMap)
        {
            // Only active views are bound. Inactive ones keep whatever manager they had before, or
            // none.
            if (kv.Value.gameObject.activeSelf)
            {
                kv.Value.BindManager(this);
            }
        }
    }

    public void Recycle(ActivityViewItem _item)
    {
        _item.gameObject.SetActive(false);
        // Runs after the view is deactivated, so the refresh sees it hidden.
        RefreshShow();
    }
}
