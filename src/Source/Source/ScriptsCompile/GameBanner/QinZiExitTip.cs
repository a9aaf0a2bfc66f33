using UnityEngine;

public class QinZiExitTip : MonoBehaviour
{
    public TweenScale QinZiExitTween;

    QinZiPanelLogic qinZiPanelLogic;

    public void Init(QinZiPanelLogic _qinZiPanelLogic)
    {
        qinZiPanelLogic = _qinZiPanelLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            QinZiExitTween.PlayForward();
        }
    }

    public void Invoke_QinZiExitYes()
    {
        qinZiPanelLogic.Invoke_QinZiExitYes();
    }

    public void InvokeQinZiExitNo()
    {
        qinZiPanelLogic.InvokeQinZiExitNo();
    }
}
