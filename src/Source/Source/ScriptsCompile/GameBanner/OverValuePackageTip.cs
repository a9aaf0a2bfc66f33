/*
 * Over-value package popup. It reports to the PopPackageLogic given in Init when its open tween
 * finishes, forwards close clicks to that logic and buy clicks to PayManager, and toggles between
 * the not-bought and bought objects.
 */
using UnityEngine;

public class OverValuePackageTip : MonoBehaviour 
{
    PopPackageLogic popPackageLogic;

    [SerializeField] TweenScale overValuePackageTween;

    public GameObject[] OverValuePackageGet;//0未购买 1已购买

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;

        // EventDelegate.Set replaces any existing onFinished handlers, so repeated Init calls
        // still leave a single callback that hands this object to the logic.
        EventDelegate.Set(overValuePackageTween.onFinished, delegate ()
        {    
            popPackageLogic.CallBack_RefreshUI(gameObject);
        });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            overValuePackageTween.ResetToBeginning();
            overValuePackageTween.PlayForward();
        }
    }

    /// <summary>
    /// True shows entry 0 and false shows entry 1, so the array needs at least two elements.
    /// </summary>
    public void ShowPackageGet(bool _state)
    {
        OverValuePackageGet[0].SetActive(_state);
        OverValuePackageGet[1].SetActive(!_state);
    }

    public void Invoke_CloseOverValuePackage()
    {
        popPackageLogic.Invoke_CloseOverValuePackage();
    }

    public void Invoke_BuyOverValuePackage()
    {
        PayManager.m_pIns.Invoke_BuyOverValuePackage();
    }
}
