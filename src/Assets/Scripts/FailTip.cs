/*
 * Reusable two-button failure dialog owned by PopPackageLogic. Init hooks the scale tween's end to
 * a UI refresh. InitContent fills the six labels and stores one optional action per button. Show
 * plays the pop-in. Either button closes the dialog first and then runs its stored action.
 */
using System;
using UnityEngine;

public class FailTip : MonoBehaviour {

	/// <summary>
	/// 父节点
	/// </summary>
	private PopPackageLogic popPackageLogic;
	
	/// <summary>
	/// 按钮1的的回调接口 
	/// </summary>
	private Action btn1CallBack;
	/// <summary>
	/// 按钮2的回调接口
	/// </summary>
	private Action btn2CallBack;	
	
	[SerializeField]
	private UILabel requestFailTipTxt;
	[SerializeField]
	private UILabel requestFailContentTxt;
	
	[SerializeField]
	private UILabel btn1Content;
	[SerializeField]
	private UILabel btn1Tip;
	[SerializeField]
	private NGUIButton btn1;
	
	[SerializeField]
	private UILabel btn2Content;
	[SerializeField]
	private UILabel btn2Tip;
	[SerializeField]
	private NGUIButton btn2;
	
	[SerializeField]
	private TweenScale requestFailTween;

	public void Init (PopPackageLogic _popPackageLogic) {
		popPackageLogic = _popPackageLogic;

		//刷新界面
		EventDelegate.Set(requestFailTween.onFinished,()=>{
			popPackageLogic.CallBack_RefreshUI(gameObject);
		});
	}
	
	public void Show (bool _state) {
		gameObject.SetActive(_state);
		if (_state) {
			requestFailTween.ResetToBeginning();
			requestFailTween.PlayForward();
		}
	}
	
	/// <summary>
	/// 初始化Button文本
	/// </summary>
	/// <param name="_btn1CallBack">_btn1回调</param>
	/// <param name="_btn2CallBack">_btn2回调</param>
	public void InitContent (string _tip, string _content, string _btn1Content, string _btn2Content, string _btn1Tip, string _btn2Tip,Action _btn1CallBack = null, Action _btn2CallBack = null) {
		// Both callbacks are overwritten on each call. A button without an action just closes the
		// dialog.
		btn1CallBack = _btn1CallBack;
		btn2CallBack = _btn2CallBack;

		ExMethod.SetText(requestFailTipTxt, _tip);
		ExMethod.SetText(requestFailContentTxt, _content);
		ExMethod.SetText(btn1Content, _btn1Content);
		ExMethod.SetText(btn1Tip, _btn1Tip);
		ExMethod.SetText(btn2Content, _btn2Content);
		ExMethod.SetText(btn2Tip, _btn2Tip);
	}
	
	public void Invoke_FailTipBtn1 () {
		// Closes before running the callback, so a callback that opens the dialog again with new
		// content is not hidden afterwards.
		closeFailTip();
		if (btn1CallBack != null) {
			btn1CallBack();
		}
	}
	
	public void Invoke_FailTipBtn2 () {
		closeFailTip();
		if (btn2CallBack != null) {
			btn2CallBack();
		}
	}
	
	/// <summary>
	/// 关闭提示窗口
	/// </summary>
	private void closeFailTip () {
		// Show(false) only deactivates the object and does not play the tween.
		Show(false);
		SoundController.m_pIns.PlaySoundByName("Button");
	}
}
