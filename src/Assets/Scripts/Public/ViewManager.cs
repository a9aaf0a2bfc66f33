/*
 * Shows a list of items in an NGUI grid, keeping one view per item ID across calls. Each show
 * hides every cached view, reactivates or creates one view per listed ID, and repositions the
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewManager<TI, TV> : MonoBehaviour where TI : Item where TV : ViewItem<TI>
{
    [SerializeField]
    protected UIScrollView scrollView;
    [SerializeField]
    protected UIGrid uiGridObj;
    [SerializeField]
    protected GameObject itemPrefab;

    protected IDictionary<int, TV> cacheMap = new Dictionary<int, TV>();

    public virtual void ShowMailInfo(IList<TI> _lst)
    {
        // Views for IDs missing from the new list stay hidden but remain cached.
        foreach (KeyValuePair<int, TV> kv in cacheMap)
        {
            kv.Value.gameObject.SetActive(false);
        }
        for (int i = 0; i < _lst.Count; i++)
        {
            TV view;
            if (!cacheMap.TryGetValue(_lst[i].ID, out view))
            {
                view = NGUITools.AddChild(uiGridObj.gameObject, itemPrefab).GetComponent<TV>();
                cacheMap.Add(_lst[i].ID, view);
            }
            view.gameObject.SetActive(true);
            view.Init(_lst[i]);
        }
        RefreshShow();
    }

    public void RefreshShow()
    {
        uiGridObj.Reposition();
    }

    protected void deleteItem(int _id)
    {
        TV view;
        if (cacheMap.TryGetValue(_id, out view))
        {
            // Destroy is deferred to the end of the frame, so the view is deactivated first and
            // the Reposition below sees it as inactive.
            view.gameObject.SetActive(false);
            Destroy(view.gameObject);
            cacheMap.Remove(_id);
        }
        RefreshShow();
    }
}
