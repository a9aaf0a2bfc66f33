/*
 * VIP upgrade success popup that shows the new level sprite at native size. Closing notifies the
 * PopPackageLogic from Init and reopens the VIP system panel when one exists to refresh it.
 */
using UnityEngine;

public class VipUpgradeSuccessTip : MonoBehaviour
{
    private PopPackageLogic popPackageLogic;

    public UISprite UpVipLevelTag_Pic;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    public void Invoke_CloseVipUpVipLevelSuccessPanel()
    {
        popPackageLogic.Invoke_CloseVipUpVipLevelSuccessPanel();
        // The VIP panel may not exist, so it is refreshed only when its instance is set.
        if (VipSystemPanelLogic.m_pIns != null)
        {
            VipSystemPanelLogic.m_pIns.OnEnter();
        }
    }

    public void ShowVipUpgradeSuccess(string _spriteName)
    {
        UpVipLevelTag_Pic.spriteName = _spriteName;
        // Resizes the widget to the new sprite's native size, since level tags can differ in size.
        UpVipLevelTag_Pic.MakePixelPerfect();
        gameObject.SetActive(true);
    }
}
