/*
 * Publishes itself as the static instance. Each time its TweenPosition finishes, it asks
 * PopPackageLogic to refresh the UI under freshRoot. Closing returns to the previous panel.
 */
using UnityEngine;

public class ActivityCenterPanel : BaseWin
{
    public static ActivityCenterPanel m_pIns = null;

    [SerializeField]
    GameObject freshRoot;

    void Awake()
    {
        m_pIns = this;
        // Needs a TweenPosition on the same GameObject; otherwise GetComponent returns null and
        // this line throws.
        EventDelegate.Add(GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(() =>
        {
            PopPackageLogic.m_pIns.CallBack_RefreshUI(freshRoot);
        }));
    }

    public void Invoke_CloseThisPanel()
    {
        UILogic.m_pIns.BringLastPanelIn();
    }
}
