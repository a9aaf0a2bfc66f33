/*
 * Popup for the first gem purchase offer; buying forwards to PayManager and closing hides it with
 * a click sound.
 */
using UnityEngine;

public class FirstBuyGemDoubleTip : MonoBehaviour {

	public void Invoke_CloseFisrtBuyGemPanel(){
		gameObject.SetActive(false);
		SoundController.m_pIns.PlaySoundByName("Button");
	}


	public void Show(bool _state){
		gameObject.SetActive(_state);
	}

	public void Invoke_BuyCandy4(){
		PayManager.m_pIns.Invoke_BuyCandy4 ();
	}



}
