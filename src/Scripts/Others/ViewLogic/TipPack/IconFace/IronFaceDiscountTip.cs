/*
 * Buttons of the discounted iron-face package tip: buying goes to PayManager and closing goes to
 * PopPackageLogic.
 */
using UnityEngine;

public class IronFaceDiscountTip : MonoBehaviour 
{
    // 购买
    public void Invoke_BuyDisIronMan()
    {
        PayManager.m_pIns.Invoke_BuyDisIronMan();
    }
	
    // 关闭
    public void Invoke_CloseDiscountIconFacePackage()
    {
        PopPackageLogic.m_pIns.Invoke_CloseDiscountIconFacePackage();
    }
}
