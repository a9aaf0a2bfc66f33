/*
 * Fills one reward row with the chip type's icon and a label such as "x1-3".
 */
using UnityEngine;

public class BoxAwardView : MonoBehaviour
{
	public UISprite AwardIcon;
	public UILabel AwardCountTxt;

	public void Init(ChipType _type, string _range)
	{
		MailAwardIconTools.m_pIns.SetSprite(ref AwardIcon, _type, ATTACHICON_TYPE.ATTACH);
		ExMethod.SetText(AwardCountTxt, "x" + _range);
	}
}
