/*
 * Reward row that shows an icon and a "description X count" label. When disabled, it hands itself
 * back to its GiftAwardLogic for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftAwardItem : MonoBehaviour
{
    GiftAwardLogic manager;

    [SerializeField]
    UISprite icon;
    [SerializeField]
    UILabel descAndCountTxt;

    public void Init(GiftAwardLogic _manager, KeyValuePair<ChipType, int> _kv)
    {
        manager = _manager;
        // For a count of 5 the label ends in "X5".
        descAndCountTxt.SetText(EnumTool.GetDesc(_kv.Key) + "X" + _kv.Value.ToString());
        MailAwardIconTools.m_pIns.SetSprite(ref icon, _kv.Key, ATTACHICON_TYPE.MAIN);
    }

    void OnDisable()
    {
        if (manager != null)
        {
            // Fires whenever this object is disabled, including when a parent is hidden, which
            // puts the item in the manager's reuse list.
            manager.Recycle(this);
        }
    }
}
