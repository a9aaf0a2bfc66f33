/*
 * Shows a paid box's name and gem price and opens its purchase confirmation. The box data is
 * fetched from BoxContentManager by the serialized box type on first use and then cached.
 */
using UnityEngine;

public class PayBoxView : MonoBehaviour
{
	[SerializeField]
	protected BOX_TYPE CurBoxType;

	[SerializeField]
	protected UILabel BoxNameTxt;

	[SerializeField]
	protected UILabel BoxCostTxt;

	protected PayBox _boxInfo;

	protected PayBox boxInfo
	{
		get
		{
			if (_boxInfo == null)
			{
				_boxInfo = Singleton<BoxContentManager>.Instance.GetPayBoxInfo(CurBoxType);
			}
			return _boxInfo;
		}
	}

	public virtual void Init ()
	{
		BoxNameTxt.SetText (boxInfo.BoxNameShow);
		BoxCostTxt.SetText (boxInfo.BoxGemPrice);
	}

	public virtual void Invoke_CheckPayBox ()
	{
		// The level progress is cast to int before being passed on.
		PowerupsPanelLogic.m_pIns.ShowCheckPayBoxPop (CurBoxType, (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress, boxInfo);
	}
}
