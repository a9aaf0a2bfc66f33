/*
 * Shows one mail attachment as the text EnumTool.GetDesc gives for its chip type, an X-prefixed
 * count and an ALONE-sized icon, and hands itself back to its MailAwardLogic pool when disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailAwardItem : MonoBehaviour
{
    private MailAwardLogic manager = null;
    [SerializeField]
    private UISprite icon = null;
    [SerializeField]
    private UILabel descTxt = null;
    [SerializeField]
    private UILabel countTxt = null;
    public void Init(MailAwardLogic _manager, KeyValuePair<ChipType, int> _kv)
    {
        this.manager = _manager;

        this.descTxt.SetText(EnumTool.GetDesc(_kv.Key));
        this.countTxt.SetText("X" + _kv.Value.ToString());
        MailAwardIconTools.m_pIns.SetSprite(ref this.icon, _kv.Key, ATTACHICON_TYPE.ALONE);

    }
    /// <summary>
    /// The manager stays null until Init runs, so an item that was never bound is never pooled.
    /// </summary>
    private void OnDisable()
    {
        if (null != this.manager)
        {
            this.manager.Recycle(this);
        }

    }
}
