/*
 * Request failure popup with a settable message. It replays its scale tween on each show, reports
 * to PopPackageLogic's refresh callback when the tween ends, and forwards the close click to that
 * logic, which Init must supply.
 */
using UnityEngine;

public class RequestFailNewTip : MonoBehaviour
{
    PopPackageLogic popPackageLogic;

    [SerializeField] UILabel requestFailTipTxt;

    [SerializeField] TweenScale requestFailTween;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;

        // Set replaces earlier onFinished handlers, so only one refresh callback is registered.
        EventDelegate.Set(requestFailTween.onFinished, delegate ()
        {
            popPackageLogic.CallBack_RefreshUI(gameObject);
        });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            requestFailTween.ResetToBeginning();
            requestFailTween.PlayForward();
        }
    }

    /// <summary>
    /// The message can be set before or after Show, since neither method touches the other's state.
    /// </summary>
    public void SetContent(string _str)
    {
        requestFailTipTxt.SetText (_str);
    }

    public void Invoke_CloseRequestFail()
    {
        popPackageLogic.Invoke_CloseRequestFail();
    }
}
