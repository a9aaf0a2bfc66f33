/*
 * Shows or hides the discounted monthly card popup, replaying its scale tween on every open, and
 * forwards closing to PopPackageLogic and buying to PayManager.
 */
using UnityEngine;

public class DisMonthPackageTip : MonoBehaviour {

	[SerializeField]
	private TweenScale disMonthTween;

	public TweenScale GetMonthTween() {
		return disMonthTween;
	}

	public void Show(bool _state) {
		gameObject.SetActive(_state);
		if (_state) {
			// Rewinding first makes the pop-in animation play again on every open.
			disMonthTween.ResetToBeginning();
			disMonthTween.PlayForward();
		}
	}

	/// <summary>
	/// 关闭特惠月卡面板
	/// </summary>
	public void Invoke_CloseDisMonth() {
		PopPackageLogic.m_pIns.Invoke_CloseDisMonth();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 购买特惠月卡
	/// </summary>
	public void Invoke_BuyDisMonth()
	{
		PayManager.m_pIns.Invoke_BuyDisMonth ();
	}
}
