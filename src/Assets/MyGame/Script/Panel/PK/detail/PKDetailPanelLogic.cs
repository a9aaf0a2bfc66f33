/*
 * Rules panel whose return button goes back to the previous panel; every time its TweenPosition
 * finishes, PopPackageLogic refreshes the UI under refreshRootObj.
 */
using UnityEngine;
//*********************************************
//功能：说明界面
//*********************************************
public class PKDetailPanelLogic : BaseWin 
{
    [SerializeField]
    private GameObject refreshRootObj;

	void Awake()
	{
		init();
	}

	public void Invoke_Return()
	{
        UILogic.m_pIns.BringLastPanelIn();
	}

    private void init()
    {
        EventDelegate.Add(GetComponent<TweenPosition>().onFinished, () =>
            {
                PopPackageLogic.m_pIns.CallBack_RefreshUI(refreshRootObj);
            });
    }
}
