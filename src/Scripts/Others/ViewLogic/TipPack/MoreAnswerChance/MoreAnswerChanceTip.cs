/*
 * Extra answer chance prompt: Show lays out the buttons depending on the gem count, and yes/no
 * hide it and forward to QuestionPanelLogic.
 */
using UnityEngine;

public class MoreAnswerChanceTip : MonoBehaviour 
{
    [SerializeField]
    private GameObject iapInfoObj;
    [SerializeField]
    private GameObject quesBtnParObj;
    [SerializeField]
    private TweenScale moreAnswerChanceTween;

    // 不要更多机会
    public void Invoke_MoreAnswerChancNo()
    {
        gameObject.SetActive(false);
        QuestionPanelLogic.m_pIns.Invoke_MoreAnswerChancNo();
    }

    // 要钻石
    public void Invoke_MoreAnswerChanceYes()
    {
        gameObject.SetActive(false);
        QuestionPanelLogic.m_pIns.Invoke_MoreAnswerChanceYes();
    }

    public void Show(int _gem)
    {
        // The button group is reset first so a low-gem layout from an earlier Show does not carry
        // over.
        originalPos();
        iapInfoObj.SetActive(false);
        gameObject.SetActive(true);
        // With zero or fewer gems the purchase info appears and the buttons move down to y=-78
        // below it.
        if (_gem <= 0)
        {
            iapInfoObj.SetActive(true);
            iapPos();
        }

		// PlayForward runs without a reset, unlike the other tips that reset before playing.
		moreAnswerChanceTween.PlayForward();
    }

    private void iapPos()
    {
        quesBtnParObj.transform.localPosition = new Vector3(0f, -78f, 0f);
    }

    private void originalPos()
    {
        quesBtnParObj.transform.localPosition = Vector3.zero;
    }
}
