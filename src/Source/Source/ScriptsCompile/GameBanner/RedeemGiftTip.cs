/*
 * Gift code entry popup. It replays its scale tween on each show and, once the tween finishes,
 * passes itself to PopPackageLogic's refresh callback. The close and submit clicks are forwarded
 * to that same logic, which Init must set first.
 */
using UnityEngine;

public class RedeemGiftTip : MonoBehaviour 
{
    PopPackageLogic popPackageLogic;

    [SerializeField] TweenScale redeemGiftTween;

    /// <summary>
    /// Input field for the code, left public.
    /// </summary>
    public UIInput CDK;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;

        // Set clears any earlier onFinished handlers before adding this one, so reinitialising
        // does not stack refresh calls.
        EventDelegate.Set(redeemGiftTween.onFinished, delegate ()
        {
            popPackageLogic.CallBack_RefreshUI(gameObject);
        });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            redeemGiftTween.ResetToBeginning();
            redeemGiftTween.PlayForward();
        }
    }

    public void Invoke_CloseRedeemPanel()
    {
        popPackageLogic.Invoke_CloseRedeemPanel();
    }

    /// <summary>
    /// This component only forwards the click, and PopPackageLogic handles the submission entirely.
    /// </summary>
    public void Invoke_Submit()
    {
        popPackageLogic.Invoke_Submit();
    }
}
