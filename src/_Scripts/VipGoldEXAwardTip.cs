/*
 * Gold bonus popup for VIP; Show and Invoke_ClosePanel toggle its GameObject, and Init stores
 * PopPackageLogic.
 */
using UnityEngine;

public class VipGoldEXAwardTip : MonoBehaviour
{
    private PopPackageLogic popPackageLogic;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    public void Invoke_ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
