/*
 * New-version tip: one button opens GameUIController's url, and the close button hides the tip and
 * quits the application.
 */
using UnityEngine;

public class NewVersionTip : MonoBehaviour 
{

	public void Invoke_GotoDownLoadUrl()
	{
		Application.OpenURL(GameUIController.m_pIns.url);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	// 首页关闭按钮
	public void Invoke_CloseNewVersionPanel()
	{
		gameObject.SetActive(false);
		Application.Quit();
	}
}
