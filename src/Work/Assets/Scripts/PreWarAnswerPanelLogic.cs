/*
 * Runs a one-question quiz panel that is entered either to spend a free treasure-box chance or to
 * earn a revive. Both entry methods reset the option slots and right/wrong markers, then load a
 * random question and shuffle its options into the slot components. A slot click reaches
 * MakeChoice, which accepts only the first choice, marks it, reveals the correct slot after one
 * second and closes after two. OnExit then uses the stored result to continue the revive flow or
 * open a box.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreWarAnswerPanelLogic : BaseWin
{
    public GameObject PreWarAnsPanel;
    private int m_nFreePreWarAnswerchance;

    public Animation QuestionAnim_2;
    public Animation QuestionAnim_3;
    public GameObject[] FourRight;
    public GameObject[] FourWrong;
    public UISprite PreWarAnsPanelTitle_Sprite;

    private bool m_BIsCanChoice;
    private IList<IList<Question>> tQuestionLst = new List<IList<Question>>();


    public UILabel QuestionLabel;

    public PreWarQuesOptionsLogic[] PreWarQuesOptions;
    private GameObject[] optionsObj;
    private IList<UISprite> SpriteLst;
    private IList<NGUIButton> BtnLst;

    private bool m_bAnswerRight;

    /// <summary>
    /// Backing field for the singleton; it is assigned only in Awake.
    /// </summary>
    private static PreWarAnswerPanelLogic _pInstance = null;
    /// <summary>
    /// When the instance is still null, the getter asks UILogic to load the panel and returns
    /// whatever _pInstance holds afterwards.
    /// </summary>
    public static PreWarAnswerPanelLogic m_pInstance
    {
        get
        {
            if (_pInstance == null)
            {
                UILogic.m_pIns.LoadPanel("PreAnswerPanel");
            }
            return _pInstance;
        }
        private set
        {
            _pInstance = value;
        }
    }

    void Awake()
    {
        m_pInstance = this;
        Init();
    }

    public void OnEnter(CurrencyTypeValuePair[] _cnArr)
    {
        // The remaining free chance is read, lowered by one, saved and pushed to the box view
        // before the panel opens, so the chance is spent even if the player quits without
        // answering.
        m_nFreePreWarAnswerchance = GamePlayerPrefsData.Instance.PreWarAnswerChance;
        --m_nFreePreWarAnswerchance;
        GamePlayerPrefsData.Instance.SetPreWarAnswerChanceValue(m_nFreePreWarAnswerchance);
        MagicBoxView.m_pIns.RefeshRemainChance(m_nFreePreWarAnswerchance);
        PreWarAnsPanel.SetActive(true);

        PreWarAnsPanelTitle_Sprite.spriteName = "Text_Treasure";

        resetOptions();
        resetRightWrong();
        StartAnswerQus();
        // refreshShow toggles the question label off and on a tenth of a second later.
        Invoke("refreshShow", 0.1f);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void ReviveOnEnter()
    {
        GamePlayerPrefsData.Instance.SetReviveAnswerChanceValue(0);
        PreWarAnsPanel.SetActive(true);
        PreWarAnsPanelTitle_Sprite.spriteName = "Text_Resurrection";
        GameRunningData.m_pIns.m_BIsAnswerRound = true;
        resetOptions();
        resetRightWrong();
        StartAnswerQus();
        Invoke("refreshShow", 0.1f);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    private void Init()
    {
        // Builds optionsObj once from the slot components. SpriteLst and BtnLst are parallel lists
        // indexed by slot, so setSprite can address both with the same index.
        if (optionsObj == null || optionsObj.Length == 0)
        {
            optionsObj = new GameObject[PreWarQuesOptions.Length];
            for (int i = 0; i < PreWarQuesOptions.Length; i++)
            {
                optionsObj[i] = PreWarQuesOptions[i].gameObject;
            }
        }

        if (SpriteLst == null || SpriteLst.Count == 0)
        {
            SpriteLst = new List<UISprite>();
            BtnLst = new List<NGUIButton>();
            for (int i = 0; i < optionsObj.Length; i++)
            {
                SpriteLst.Add(optionsObj[i].GetComponent<UISprite>());
                BtnLst.Add(optionsObj[i].GetComponent<NGUIButton>());
            }
        }
    }

    private void StartAnswerQus()
    {
        m_BIsCanChoice = true;
        // Only the first question of the first returned list is used.
        tQuestionLst = QuestionManager.m_pIns.Config.RandomQuestions(1, 5);
        Question q = tQuestionLst[0][0];
        string question = q.QContent;
        ExMethod.SetText(QuestionLabel, question);

        rightOptionIndex = q.QAnswerIndex;
        IList<int> tIndex = new List<int>();
        int tRight = rightOptionIndex;
        int optionsLength = q.QOptionInfo.GetCount();
        // tIndex starts as the original option indices 0..n-1. PreWarQuesOptions needs at least n
        // entries.
        for (int i = 0; i < optionsLength; ++i)
        {
            tIndex.Add(i);
        }

        // Fills slots from last to first, each with a random not-yet-used original index, and
        // turns rightOptionIndex from an original index into a slot index. Example with four
        // options and answer 2: if slot 3 draws 2, that slot shows option 2 and rightOptionIndex
        // becomes 3.
        for (int i = tIndex.Count - 1; i >= 0; --i)
        {
            int next = tIndex[Random.Range(0, tIndex.Count)];
            PreWarQuesOptions[i].SetOption(this, q.QOptionInfo[next], tRight == next);
            if (tRight == next)
            {
                rightOptionIndex = i;
            }

            tIndex.Remove(next);
        }
    }

    private void refreshShow()
    {
        QuestionLabel.gameObject.SetActive(false);
        QuestionLabel.gameObject.SetActive(true);
    }

    private void resetOptions()
    {
        for (int i = 0; i < optionsObj.Length; i++)
        {
            setSprite(i, "Panel_Options");
            optionsObj[i].SetActive(true);
            optionsObj[i].transform.localScale = new Vector3(1, 1, 1);
        }

        QuestionAnim_2.Play();
    }

    /// <summary>
    /// Sets the button's normal sprite as well, so the button's normal state shows the same sprite
    /// as the slot.
    /// </summary>
    private void setSprite(int _index, string _spriteName)
    {
        SpriteLst[_index].spriteName = _spriteName;
        BtnLst[_index].normalSprite = _spriteName;
    }

    /// <summary>
    /// Holds the slot of the correct option after StartAnswerQus, and -1 before the first question.
    /// </summary>
    private int rightOptionIndex = -1;
    public void MakeChoice(FourOptions _option, bool _isRight)
    {
        // Blocks further clicks once a choice is made, until the next StartAnswerQus sets the flag
        // again.
        if (!m_BIsCanChoice)
        {
            return;
        }

        playRightOrWrong(_isRight, _option);

        m_bAnswerRight = _isRight;
        Invoke("OnExit", 2.0f);

        m_BIsCanChoice = false;
    }

    private void playRightOrWrong(bool _isRight, FourOptions _option)
    {
        if (_isRight)
        {
            // FourOptions values are shifted down by one to get the slot index, so option value 1
            // maps to slot 0.
            setSprite((int)_option - 1, "Panel_Correct Options");
            FourRight[(int)_option - 1].SetActive(true);
            SoundController.m_pIns.PlaySoundByName("Crecct");
        }
        else
        {
            setSprite((int)_option - 1, "Panel_Error Options");
            FourWrong[(int)_option - 1].SetActive(true);
            QuestionAnim_3.Play();
            SoundController.m_pIns.PlaySoundByName("Wrong");
        }

        Invoke("showRightAnswer", 1.0f);
    }

    private void showRightAnswer()
    {
        // Clears the right/wrong markers, then hides every slot except the correct one and gives
        // it the correct sprite.
        resetRightWrong();
        for (int i = 0; i < optionsObj.Length; i++)
        {
            if (rightOptionIndex != i)
            {
                optionsObj[i].SetActive(false);
            }
            else
            {
                setSprite(i, "Panel_Correct Options");
            }
        }
    }

    private void resetRightWrong()
    {
        // FourWrong is indexed with FourRight's length, so it must be at least as long.
        for (int i = 0; i < FourRight.Length; i++)
        {
            FourRight[i].SetActive(false);
            FourWrong[i].SetActive(false);
        }
    }

    public void OnExit()   //复活or开箱成功or答错退出
    {
        PreWarAnsPanel.SetActive(false);
        // A result from the revive flow goes back to the main panel. Otherwise only a right answer
        // opens a random box, and a wrong one just closes the panel.
        if (GameUIController.m_pIns.haveShowResurrect)
        {
            if (m_bAnswerRight)
            {
                MainPanelLogic.m_pIns.Invoke_ResurrectYesGoOn();
            }
            else
            {
                MainPanelLogic.m_pIns.ShowResurrectTipReal();
            }
        }
        else
        {
            if (m_bAnswerRight)
            {
                MagicBoxManager.m_pIns.RandomMB();
            }
        }
    }

    public void AnswerQuit()  //回答退出
    {
        PreWarAnsPanel.SetActive(false);
        if (GameUIController.m_pIns.haveShowResurrect)
        {
            MainPanelLogic.m_pIns.ShowResurrectTipReal();
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invok_ClosePanel()
    {
        PreWarAnsPanel.SetActive(false);
    }
}

public class PreWarQuesOptionsLogic : MonoBehaviour
{
    public UILabel OptionTxt;
    public FourOptions ThisOption;
    public bool thisOptionIsRight = false;

    private PreWarAnswerPanelLogic manager;

    public void SetOption(PreWarAnswerPanelLogic _manager, string _txt, bool _isRight)
    {
        manager = _manager;

        ExMethod.SetText(OptionTxt, _txt);

        thisOptionIsRight = _isRight;
    }


    public void Invoke_ChoiceOption()
    {
        manager.MakeChoice(ThisOption, thisOptionIsRight);
    }
}
