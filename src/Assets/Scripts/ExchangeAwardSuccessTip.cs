/*
 * Exchange success popup built on GiftAwardLogic. InitShow does nothing, so the popup appears only
 * when Bind receives an award map. Closing tells the lantern shop panel first and then hides the
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ExchangeAwardSuccessTip : GiftAwardLogic {
	private LanternShopPanelLogic lanternShopPanelLogic;

	public void Init (LanternShopPanelLogic _lanternShopPanelLogic)
	{
		lanternShopPanelLogic = _lanternShopPanelLogic;
	}

	//初始化但不显示，倒数为0关闭时直接显示大奖
	public override void InitShow (bool _flag)
	{
		
	}
	
	/// <summary>
	/// The base class binds the awards first, and only then does the popup become visible.
	/// </summary>
	public override void Bind (IDictionary<ChipType,int> _awardMap)
	{
		base.Bind (_awardMap);
		gameObject.SetActive (true);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	} 
	
	public void Invoke_CloseExPanel(){
		// Init must have supplied the shop panel before this runs.
		lanternShopPanelLogic.Invoke_CloseExPanel ();
		Close ();
	}
}
