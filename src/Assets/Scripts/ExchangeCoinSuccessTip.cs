/*
 * Confirms a coin exchange by showing one icon and the coin count, then refreshes the main panel's
 * lock button. Closing also notifies the powerups panel.
 */
using UnityEngine;

public class ExchangeCoinSuccessTip : MonoBehaviour {
	//图标
	[SerializeField]
	private UISprite[] 			coinIconArr;
	//数值
	[SerializeField]
	private UILabel coinNumTxt;
		
	//==============public 的方法============================

	public void ExchangeSuccess(int _index, int _value){
		gameObject.SetActive (true);
		// Hides every icon, so only the one at _index stays visible. _index must lie inside
		// coinIconArr.
		for (int i=0; i<coinIconArr.Length; i++) {
			coinIconArr[i].gameObject.SetActive(false);
		}
		coinIconArr [_index].gameObject.SetActive (true);
		ExMethod.SetText (coinNumTxt, "金币X" + _value);
		MainPanelLogic.m_pIns.RefreshLockBtn ();
	}

	//==============响应按钮的方法============================
	
	
	public void Invoke_CloseExchangeSuccessPanel(){
		gameObject.SetActive (false);
		PowerupsPanelLogic.m_pIns.Invoke_CloseExchangeSuccessPanel ();
	}
}
