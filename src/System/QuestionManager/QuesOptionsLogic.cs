/*
 * One answer button: SetOption stores its text and correctness, and Invoke_ChoiceOption reports
 * the correctness, together with ThisOption, to QuestionPanelLogic.
 */
using UnityEngine;

public class QuesOptionsLogic : MonoBehaviour
{

    public UILabel OptionTxt;
    public FourOptions ThisOption;
    public bool thisOptionIsRight;


    public void SetOption(string _txt, bool _isRight)
    {
        OptionTxt.SetText(_txt);
        thisOptionIsRight = _isRight;
    }

    /// <summary>
    /// 选中其中一个选项
    /// </summary>
    public void Invoke_ChoiceOption()
    {
        QuestionPanelLogic.m_pIns.MakeChoice(ThisOption, thisOptionIsRight);


    }
}
