/*
 * Lays out a mail's attachments as MailAwardItem entries spaced evenly between two anchor
 * transforms. It reuses pooled items before instantiating new ones and closes the mail panel on
 * request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MailAwardLogic : MonoBehaviour
{
    [SerializeField]
    private Transform leftTrans = null;
    [SerializeField]
    private Transform rightTrans = null;
    [SerializeField]
    private MailAwardItem mailAwardItemPrefab = null;
    [SerializeField]
    private Transform animRoot = null;
    private IList<MailAwardItem> cacheLst = new List<MailAwardItem>();


    public void Bind(Mail _mailInfo)
    {
        // Dividing by count + 1 keeps items off both anchors: with 3 attachments, items sit at
        // 1/4, 2/4 and 3/4 of the span. An empty map divides by 1 and places nothing.
        Vector3 offset = (this.rightTrans.localPosition - this.leftTrans.localPosition) / (_mailInfo.AttachmentMap.Count + 1);
        int i = 0;
        foreach (var item in _mailInfo.AttachmentMap)
        {
            ++i;
            MailAwardItem mailAward = null;
            if (this.cacheLst.Count > 0)
            {
                mailAward = this.cacheLst[0];
                this.cacheLst.RemoveAt(0);
                mailAward.gameObject.SetActive(true);
            }
            else
            {
                mailAward = GameObject.Instantiate(this.mailAwardItemPrefab) as MailAwardItem;
                mailAward.transform.parent = this.animRoot;
                mailAward.transform.localScale = Vector3.one;
            }
            mailAward.transform.localPosition = this.leftTrans.localPosition + offset * i;
            mailAward.Init(this, item);
        }
        this.animRoot.gameObject.SetActive(true);
    }
    private void OnDisable()
    {
        this.animRoot.gameObject.SetActive(false);
    }
    /// <summary>
    /// The Contains check keeps the pool free of duplicates, so Bind never takes the same item
    /// twice for one layout.
    /// </summary>
    public void Recycle(MailAwardItem _item)
    {
        if (!this.cacheLst.Contains(_item))
        {
            this.cacheLst.Add(_item);
            _item.gameObject.SetActive(false);
        }
    }
    public void Invoke_Close()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        MailPanel.m_pIns.Close();
        
    }
}
