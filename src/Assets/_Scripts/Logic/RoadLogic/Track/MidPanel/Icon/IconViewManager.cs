/*
 * Lists icon entries through the generic view manager and, when the grid uses CellSnap, lays the
 * active items out itself in rows that wrap at the scroll panel's width, then refreshes the
 * display. A static instance set in Awake lets other panels call it directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 遍历预制体
/// </summary>
public class IconViewManager : ViewManager<IconInfo,IconViewItem>
{

    NGUIPanel scrollviewPanel;
    public static IconViewManager m_pIns = null;

    void Awake()
    {
        // Each Awake overwrites m_pIns, so the most recently woken instance is the one other code
        // reaches.
        m_pIns = this;
        scrollviewPanel = scrollView.GetComponent<NGUIPanel>();
    }

    public override void ShowMailInfo(IList<IconInfo> _lst)
    {
        base.ShowMailInfo(_lst);
        if (uiGridObj.arrangement == UIGrid.Arrangement.CellSnap)
        {
            int curX = 0;
            int curY = 0;
            // Inactive items are skipped and take no slot in the layout.
            foreach (var item in cacheMap)
            {
                if (item.Value.gameObject.activeSelf)
                {
                    float tmpX = uiGridObj.cellWidth * curX;
                    // A cell wraps when its centre passes the panel width. With cellWidth 100 and
                    // width 250, items land at x 0, 100, 200; the fourth tests 300 + 50 > 250,
                    // goes to x 0 one row lower, and curX becomes 1 because it fills column 0.
                    if (tmpX + uiGridObj.cellWidth / 2.0f > scrollviewPanel.width)
                    {
                        tmpX = 0;
                        curX = 1;
                        curY--;
                    }
                    else
                    {
                        curX++;
                    }

                    // Rows run downwards: curY goes 0, -1, -2, so y is 0, -cellHeight, -2 *
                    // cellHeight.
                    item.Value.transform.localPosition = new Vector3(tmpX, curY * uiGridObj.cellHeight, 0);
                }
            }

            RefreshShow();
        }
    }
}
