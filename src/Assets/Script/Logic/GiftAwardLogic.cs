/*
 * Lays out one GiftAwardItem per reward entry, spaced evenly between two anchors. It reuses items
 * that have been disabled before. Items return themselves through Recycle from their OnDisable, so
 * cacheLst holds items ready to be shown again. InitShow picks the heading text and title sprite
 * for an exchange or a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftAwardLogic : MonoBehaviour
{
    [SerializeField]
    Transform leftTrans;
    [SerializeField]
    Transform rightTrans;
    [SerializeField]
    GiftAwardItem giftAwardItemPrefab;
    [SerializeField]
    Transform root;
    [SerializeField]
    protected UILabel descTxt;
    [SerializeField]
    protected UISprite titleSprite;

    /// <summary>
    /// Filled only through Recycle, and emptied from the front by Bind.
    /// </summary>
    IList<GiftAwardItem> cacheLst = new List<GiftAwardItem>();

    public virtual void Bind(IDictionary<ChipType, int> _awardMap)
    {
        // Splits the span into Count + 1 gaps so that items sit strictly between the anchors. With
        // left x=0, right x=400 and 3 entries, the step is 100 and items land at 100, 200 and 300.
        Vector3 tStep = (rightTrans.localPosition - leftTrans.localPosition) / (_awardMap.Count + 1);
        int tIndex = 0;
        foreach (KeyValuePair<ChipType, int> kv in _awardMap)
        {
            tIndex++;
            GiftAwardItem tItem = null;
            if (cacheLst.Count > 0)
            {
                tItem = cacheLst[0];
                cacheLst.RemoveAt(0);
                tItem.gameObject.SetActive(true);
            }
            else
            {
                tItem = Instantiate(giftAwardItemPrefab) as GiftAwardItem;
                // Setting parent keeps the world transform, so the scale is reset to one under
                // root.
                tItem.transform.parent = root;
                tItem.transform.localScale = Vector3.one;
            }
            tItem.transform.localPosition = leftTrans.localPosition + tStep * tIndex;
            tItem.Init(this, kv);
        }

        for (int i = 0; i < cacheLst.Count; i++)
        {
            cacheLst[i].gameObject.SetActive(false);
        }
    }

    public void Recycle(GiftAwardItem _item)
    {
        // The Contains check stops an item from being queued twice when OnDisable fires more than
        // once.
        if (!cacheLst.Contains(_item))
        {
            cacheLst.Add(_item);
        }
    }

    public virtual void InitShow(bool _flag)
    {
        // true selects the exchange wording and sprite; false selects the purchase wording and
        // sprite.
        if (_flag)
        {
            descTxt.SetText("[B32200]兑换成功！[-][692F09]已领取到：[-]");
            titleSprite.spriteName = "Text_Exchange";
        }
        else
        {
            descTxt.SetText("[B32200]购买成功！[-][692F09]额外获得：[-]");
            titleSprite.spriteName = "Text_Reward content";
        }
    }
}
