/*
 * Exposes the most recently awakened instance as m_pIns and, while enabled, removes a row through
 * the inherited deleteItem whenever MailManager reports a deleted mail.
 */
using UnityEngine;

public class MailViewManager : ViewManager<Mail, MailViewItem>
{
    public MailViewManager()
    { }
    public static MailViewManager m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }

    void OnEnable()
    {
        Singleton<MailManager>.Instance.OnMailDeleteEvent += deleteItem;
    }

    void OnDisable()
    {
        Singleton<MailManager>.Instance.OnMailDeleteEvent -= deleteItem;
    }
}
