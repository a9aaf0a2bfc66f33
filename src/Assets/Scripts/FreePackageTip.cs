/*
 * Free gift package popup owned by PopPackageLogic. Its scale tween refreshes the parent UI when
 * finished. Of its two child objects, exactly one is shown by ShowPackageGet. Closing and buying
 * are forwarded to the parent and PayManager.
 */
using UnityEngine;

public class FreePackageTip : MonoBehaviour {

	/// <summary>
	/// 父节点
	/// </summary>
	private PopPackageLogic popPackageLogic;

	[SerializeField]
	private TweenScale freeTween;

	public GameObject[] 	FreePackageGet;

	public void Init (PopPackageLogic _popPackageLogic) {
		popPackageLogic = _popPackageLogic;

		// Each time the tween finishes, the parent refreshes its UI around this popup.
		EventDelegate.Set(freeTween.onFinished,()=>{
			popPackageLogic.CallBack_RefreshUI(gameObject);
		});
	}

	public void Show(bool _state){
		gameObject.SetActive (_state);
		if (_state) {
			freeTween.ResetToBeginning();
			freeTween.PlayForward();
		}
	}

	public void Invoke_CloseFreePackage() {
		popPackageLogic.Invoke_CloseFreePackage ();
	}

	//购买免费12元礼包
	public void Invoke_BuyFreePackage() {
		PayManager.m_pIns.Invoke_BuyFreePackage ();
	}
	//在礼包即将出现的时候进行大奖的领取

	public void GetFreePackage(){
		// Switches to the second child and replays the pop-in tween.
		ShowPackageGet (false);
		freeTween.ResetToBeginning();
		freeTween.PlayForward();
	}

	/// <summary>
	/// True shows FreePackageGet[0] and false shows FreePackageGet[1]. Exactly one of the two is
	/// active, and the array needs at least two entries.
	/// </summary>
	public void ShowPackageGet(bool _state){
		FreePackageGet [0].SetActive (_state);
		FreePackageGet [1].SetActive (!_state);
	}
}
