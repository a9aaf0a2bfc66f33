/*
 * Fills the mail detail window with a mail's title and body, sizes a trigger collider over the
 * body text, and wires the close button to a method the caller supplies.
 */
using UnityEngine;

public class MailDetailPanel : BaseWin {

    public static MailDetailPanel m_pIns = null;
    [SerializeField]
    private UILabel titleTxt = null;
    [SerializeField]
    private UILabel contentTxt = null;
    private BoxCollider contentCollider = null;
    [SerializeField]
    private NGUIButton closeBtn = null;
    [SerializeField]
    private NGUIPanel uiPanel = null;

    void Awake()
    {
        m_pIns = this;
    }
    public void Bind(Mail _mailInfo, MonoBehaviour _target, string _method)
    {
        this.uiPanel.clipOffset = new Vector2(0, 2);
        this.uiPanel.transform.localPosition = new Vector3(-2, 9, 0);
        this.titleTxt.SetText(_mailInfo.Title);
        this.contentTxt.SetText(_mailInfo.Content);
        if (null == this.contentCollider)
        {
            this.contentCollider = this.contentTxt.gameObject.AddComponent<BoxCollider>();
            this.contentCollider.isTrigger = true;
        }
        this.contentCollider.size = new Vector3(this.contentTxt.width, this.contentTxt.height, 0);
        // Unary minus binds before the shift, so the y term is (-height) >> 1, which rounds down:
        // a height of 101 gives -51.
        this.contentCollider.center = new Vector3(this.contentTxt.width >> 1, -this.contentTxt.height >> 1, 0);
        this.closeBtn.onClick.Clear();
        // Clearing first leaves the button with only this handler, however many times Bind runs.
        this.closeBtn.onClick.Add(new EventDelegate(_target, _method));
        this.uiPanel.gameObject.SetActive(false);
        // Turning the panel off and back on makes Unity run its OnDisable and OnEnable after the
        // new content and position are set.
        this.uiPanel.gameObject.SetActive(true);
       
    }
    public void Invoke_Return()
    {
        UILogic.m_pIns.BringLastPanelIn();
        MailViewManager.m_pIns.RefreshShow();
    }

}
