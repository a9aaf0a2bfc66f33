/*
 * Fills one skill row. It hides the row for an invalid skill; otherwise it shows the configured
 * description with a locked or unlocked label, the got object and matching colours.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour {

    [SerializeField]
    private UILabel skillDesc;

    [SerializeField]
    private UILabel lockDesc;

    [SerializeField]
    private GameObject getObj;

    [SerializeField]
    private UISprite maskSpr;

    public void Init(SkillType _skill, int _num, int _level, bool _get)
    {
        if (_skill == SkillType.Invaild)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);
        // Every "X" in the configured description becomes _num, so "Deal X damage" with _num 5
        // reads "Deal 5 damage".
        skillDesc.SetText(SkillManager.m_pIns.GetSkillConfig(_skill).SkillDesc.Replace("X", _num.ToString()));
        getObj.SetActive(_get);
        if (_get)
        {
            lockDesc.SetText("[ffffff]已 解 锁[-]");
            skillDesc.color = new Color(0f, 0.49f, 0.41f);
            maskSpr.color = new Color(0.28f, 0.63f, 0.48f);
        }
        else
        {
            // Locked rows show the level needed; _level 3 gives "Lv3" before the unlock text.
            lockDesc.SetText("[ffff00]Lv" + _level + "解锁[-]");
            skillDesc.color = new Color(0.36f, 0.65f, 0.69f);
            maskSpr.color = new Color(0.23f, 0.4f, 0.58f);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
