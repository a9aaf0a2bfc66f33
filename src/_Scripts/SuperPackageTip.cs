/*
 * Super package popup. Init must run first; it stores PopPackageLogic and sets the tween-finished
 * handler that asks it to refresh the UI. Show replays the scale tween on each open,
 * ShowPackageGet switches between the two views, and the buttons forward to PopPackageLogic and
 * PayManager.
 */
using UnityEngine;

public class SuperPackageTip : MonoBehaviour
{
    private PopPackageLogic popPackageLogic;

    /// <summary>
    ///     购买弹出动画
    /// </summary>
    [SerializeField]
    private TweenScale superPackageTween;

    public GameObject[] SuperPackageGet;

    /// <summary>
    ///     至尊礼包弹框货币
    /// </summary>
    public UILabel RMBNumber;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
        // NGUI's EventDelegate.Set replaces any earlier handler, so repeated Init calls leave one
        // refresh callback.
        EventDelegate.Set(superPackageTween.onFinished, () => { popPackageLogic.CallBack_RefreshUI(gameObject); });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            superPackageTween.ResetToBeginning();
            superPackageTween.PlayForward();
        }
    }

    public void ShowPackageGet(bool _state)
    {
        // Exactly one of the two views is active: element 0 when _state is true, element 1
        // otherwise.
        SuperPackageGet[0].SetActive(_state);
        SuperPackageGet[1].SetActive(!_state);
    }

    /// <summary>
    ///     关闭至尊礼包
    /// </summary>
    public void Invoke_CloseSuperPackage()
    {
        popPackageLogic.Invoke_CloseSuperPackage();
    }

    /// <summary>
    ///     购买至尊礼包
    /// </summary>
    public void Invoke_BuySuperPackage()
    {
        PayManager.m_pIns.Invoke_BuySuperPackage();
    }

    private void Start()
    {
        judgmentSystemAndUpdateShow();
    }

    private void judgmentSystemAndUpdateShow()
    {
    }
}
