/*
 * Relays a call on this component to ShowAward on the shared OpenBoxPanelLogic instance.
 */
using UnityEngine;

public class CardAnimControl : MonoBehaviour {

	public void Invoke_ShowAward(){
		OpenBoxPanelLogic.m_pIns.ShowAward();
	}

}
