/*
 * One prize slot on the lottery wheel. Init fills the icon, count label and optional description
 * from a WheelAward, then places the slot on a circle around the wheel centre at the award's
 * angle. When the object is disabled it hands itself back to the owning view through Recycle, so
 * Init must have set the view before that happens.
 */
using UnityEngine;

public class PKLotteryAward : MonoBehaviour
{
    [SerializeField]
    private UISprite awardIcon;
    [SerializeField]
    private UILabel awardCountTxt;
    [SerializeField]
    private UILabel descTxt;
    protected PKLotteryView curView;
    protected WheelAward item;

    /// <summary>
    /// AwardContent holds entries split by ';', and each entry is "id:count". Entity prizes show
    /// AwardCount in the description and an empty count label. Content with more than one entry
    /// shows a box icon with "x1". A single entry such as "12:3" shows the icon for ChipType 12 and
    /// "x3".
    /// </summary>
    public virtual void Init(PKLotteryView _view, Transform _center, float _radius, float _countRadius, WheelAward _item, Color _outLineolor, Vector3 _localRot)
    {
        curView = _view;
        item = _item;
        awardCountTxt.effectColor = _outLineolor;

        if (item.IsEntity)
        {
            descTxt.transform.parent.active = true;
            descTxt.SetText(item.AwardCount);
            string[] awardContent = item.AwardContent.Split(';');
            string[] awardInfoStrArr = awardContent[0].Split(':');
            awardCountTxt.SetText(string.Empty);
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, ((ChipType)int.Parse(awardInfoStrArr[0])), ATTACHICON_TYPE.PK_SLOT);
        }
        else
        {
            descTxt.transform.parent.active = false;
            string[] awardContent = item.AwardContent.Split(';');
            if (awardContent.Length > 1)
            {
                MailAwardIconTools.m_pIns.ShowBoxIcon(ref awardIcon, ATTACHICON_TYPE.PK_SLOT);
                awardCountTxt.SetText("x1");
            }
            else
            {
                string[] awardInfoStrArr = awardContent[0].Split(':');
                awardCountTxt.SetText("x" + awardInfoStrArr[1]);
                MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, ((ChipType)int.Parse(awardInfoStrArr[0])), ATTACHICON_TYPE.PK_SLOT);
            }
        }
        // The object is named from the award ID and angle, which makes each slot identifiable in
        // the hierarchy.
        gameObject.name = item.AwardID.ToString() + "_" + item.Angle4Pos.ToString();

        // Unit vector from the award's angle in radians. With Radian 0, _radius 100 and
        // _countRadius 30, the slot sits at (100,0,0) from the centre and the count label is moved
        // 30 units the opposite way, toward the centre.
        Vector3 dir = new Vector3(Mathf.Cos(item.Radian), Mathf.Sin(item.Radian), 0f);
        transform.parent = _center;
        transform.localScale = Vector3.one;
        transform.localPosition = dir * _radius;
        awardCountTxt.transform.localPosition = -1f * dir * _countRadius;
        awardCountTxt.transform.localRotation = Quaternion.Euler(_localRot);
    }

    /// <summary>
    /// Returns this slot to the view's pool whenever it is deactivated.
    /// </summary>
    private void OnDisable()
    {
        curView.Recycle(this);
    }
}
