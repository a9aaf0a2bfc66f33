/*
 * Runs the jump step of the tutorial. Start and retry leave it in DOING. An up-tip message outside
 * PREPARE shows an animated up arrow. If RoleControl.JumpTutorialFinishFlag is false, the game
 * pauses; otherwise the arrow hides after the animation clip's length. Reset hides the arrow and
 * clears the static JumpTutorialFlag, and showing the tip sets it.
 */
using UnityEngine;

public class TutorialJump : TutorialBase {

    public GameObject m_UpArrow;     // 往上箭头

    public override void ResetTutorial()
    {
        base.ResetTutorial();
        m_UpArrow.SetActive(false);

        JumpTutorialFlag = false;
    }

    public override void StartTutorial()
    {
        base.StartTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void RetryTutorial()
    {
        // The base retry already runs this class's StartTutorial, which sets DOING. This line sets
        // it again.
        base.RetryTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            case TUTORIAL_MESSAGE.SHOW_TIP_UP:
                if (m_pState == TUTORIAL_STATE.PREPARE)
                {
                    return;
                }
                ShowTips();
                break;
            // Both paths end without action.
            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    if (m_pState == TUTORIAL_STATE.PREPARE)
                    {
                        return;
                    }
                    break;
                }
            default:
                break;
        }
    }

    private void ShowTips()
    {
        m_UpArrow.SetActive(true);

        m_UpArrow.animation.Play("ArrowUpAnim");
        if (!RoleControl.JumpTutorialFinishFlag)
        {
            GameUIController.m_pIns.PauseGame(true);
        }else
        {
            // HideTips is called by name once the clip's length in seconds has passed.
            Invoke("HideTips", m_UpArrow.animation.clip.length);
        }
        

        JumpTutorialFlag = true;

    }

    private void HideTips()
    {
        m_UpArrow.SetActive(false);
    }

    #region ----------------统计---------------------
    static public bool JumpTutorialFlag = false;
    #endregion
}
