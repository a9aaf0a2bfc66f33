/*
 * Failure popup for an exchange, opened and closed only by toggling its own GameObject.
 */
using UnityEngine;

public class ExchangeAwardFailTip : MonoBehaviour {
	public void ShowExPanel()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	} 

	public void Invoke_CloseExPanel(){
		Close ();
	}
}
