/*
 * Popup for the all-hero package. Init must receive the PopPackageLogic before closing the success
 * popup, because that call forwards to it.
 */
using UnityEngine;

public class AllHeroPackageTip : MonoBehaviour {

    private PopPackageLogic popPackageLogic;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        this.gameObject.SetActive(_state);
    }

    public void Invoke_BuyAllHeroPackage()
    {
        PayManager.m_pIns.Invoke_BuyAllHeroPackage(null, null);
    }
    public void Invoke_CloseSuccessBuyAllHeroPop()
    {
        popPackageLogic.Invoke_CloseSuccessBuyAllHeroPop();
    }
}
