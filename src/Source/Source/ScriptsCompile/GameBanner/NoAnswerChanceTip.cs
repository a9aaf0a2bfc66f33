/*
 * Notice shown when no answer chance is left. Show reveals it with a scale tween, and the OK click
 * hides it before passing control to the QuestionPanelLogic singleton.
 */
using UnityEngine;

public class NoAnswerChanceTip : MonoBehaviour 
{
    [SerializeField] TweenScale haveNoChanceTween;

    public void Invoke_HaveNoChanceOK()
    {
        gameObject.SetActive(false);
        QuestionPanelLogic.m_pIns.Invoke_HaveNoChanceOK();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        haveNoChanceTween.PlayForward();
    }
}
