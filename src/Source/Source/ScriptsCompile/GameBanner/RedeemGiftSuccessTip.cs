/*
 * Success popup for gift redemption. It replays its scale tween on every show, hands itself to
 * PopPackageLogic's refresh callback when the tween finishes, and forwards the close click to that
 * logic. Init must run before any of this, since it both stores the logic and wires the tween
 * callback.
 */
using UnityEngine;

public class RedeemGiftSuccessTip : MonoBehaviour
{
    PopPackageLogic popPackageLogic;

    [SerializeField] TweenScale redeemSuccessTween;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;

        // Set replaces earlier handlers, so only this refresh callback fires when the tween ends.
        EventDelegate.Set(redeemSuccessTween.onFinished, delegate ()
        {
            popPackageLogic.CallBack_RefreshUI(gameObject);
        });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            redeemSuccessTween.ResetToBeginning();
            redeemSuccessTween.PlayForward();
        }
    }

    /// <summary>
    /// Closing goes through the logic's failed-panel close handler.
    /// </summary>
    public void Invoke_CloseRedeemFailedPanel()
    {
        popPackageLogic.Invoke_CloseRedeemFailedPanel();
    }
}
