using UnityEngine;

public class PKExitInGameTip : MonoBehaviour
{
    public TweenScale PExitInGameTween;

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
            PExitInGameTween.PlayForward();
        }
    }

    public void Invoke_ExitInGamePopOK()
    {
        pkEntrancePanelLogic.Invoke_ExitInGamePopOK();
    }

    public void Invoke_ExitInGamePopNO()
    {
        pkEntrancePanelLogic.Invoke_ExitInGamePopNO();
    }
}
