/*
 * Request failure popup with fixed content. It replays its scale tween on every show, hands itself
 * to PopPackageLogic's refresh callback once the tween finishes, and forwards the close click to
 * that logic after Init has set it.
 */
using UnityEngine;

public class RequestFailTip : MonoBehaviour 
{
    PopPackageLogic popPackageLogic;

    [SerializeField] TweenScale requestFailTween;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;

        // Set clears any existing onFinished handlers before adding this callback.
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

    public void Invoke_CloseRequestFailTip()
    {
        popPackageLogic.Invoke_CloseRequestFailTip();
    }
}
