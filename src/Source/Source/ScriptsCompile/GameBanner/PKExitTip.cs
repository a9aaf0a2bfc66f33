using UnityEngine;

public class PKExitTip : MonoBehaviour
{
    public TweenScale PExitTween;

    PKEntrancePanelLogic pkEntrancePanelLogic;

    public void Init(PKEntrancePanelLogic _pkEntrancePanelLogic)
    {
        pkEntrancePanelLogic = _pkEntrancePanelLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            PExitTween.PlayForward();
        }
    }

    public void Invoke_ExitPKPopOK()
    {
        pkEntrancePanelLogic.Invoke_ExitPKPopOK();
    }

    public void Invoke_ExitPKPopNO()
    {
        pkEntrancePanelLogic.Invoke_ExitPKPopNO();
    }
}
