/*
 * Tutorial step that teaches lane switching with left and right arrows. ProcessLogic uses the base
 * timer to show both arrows at 2 s and hide them at 3 s while in PREPARE, and in the same pass
 * moves the step to DOING. SHOW_TIP_LEFT and SHOW_TIP_RIGHT messages show an arrow only in DOING
 * and set a static flag; while a flag is false, ProcessLogic keeps that arrow hidden. If the move
 * has not been learned yet the role slows down; otherwise the arrows hide after the clip length.
 */
using UnityEngine;

/// <summary>
/// Tutorial switch road.
/// </summary>
public class TutorialSwitchRoad : TutorialBase
{
    public GameObject m_LeftArrow;
    public GameObject m_RightArrow;

    private float m_lastTime;
    /// <summary>
    /// Static, so the flags are shared by all instances; ResetTutorial clears both.
    /// </summary>
    public static bool LeftTutorialFlag = false;
    public static bool RightTutorialFlag;

    #region TutorialBase implementation

    /// <summary>
    /// Resets the tutorial.
    /// </summary>
    public override void ResetTutorial ()
    {
        base.ResetTutorial ();
        m_LeftArrow.SetActive (false);
        m_RightArrow.SetActive (false);
        LeftTutorialFlag = false;
        RightTutorialFlag = false;
    }
    
    /// <summary>
    /// Starts the tutorial.
    /// </summary>
    public override void StartTutorial ()
    {
        base.StartTutorial ();
        m_pState = TUTORIAL_STATE.DOING;
        
    }
    /// <summary>
    /// Processs the logic.
    /// </summary>
    public override void ProcessLogic ()
    {
        base.ProcessLogic ();
		
		if (m_pState == TUTORIAL_STATE.PREPARE) {
			// m_lastTime holds the timer from the previous call, so each action fires once, on the
			// call where the timer crosses its threshold; the hide at 3 s also zeros the timer.
			if( m_lastTime<2.0f && m_Timer>=2.0f){
				ShowTips();
			}
			if( m_lastTime<3.0f && m_Timer>=3.0f){
				HideTips();
				m_Timer=0;
			}
		m_pState = TUTORIAL_STATE.DOING;
		}
		
		m_lastTime=m_Timer;

        if (!LeftTutorialFlag)
        {
            m_LeftArrow.SetActive(false);
        }
        if (!RightTutorialFlag)
        {
            m_RightArrow.SetActive(false);
        }
		
    }
    /// <summary>
    /// Retries the tutorial.
    /// </summary>
    public override void RetryTutorial ()
    {
        base.RetryTutorial ();
        m_pState = TUTORIAL_STATE.DOING;
    }
    /// <summary>
    /// Processs the message.
    /// </summary>
    /// <param name="msg">Message.</param>
    public override void ProcessMessage (TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage (msg);
        switch (msg) {
		case TUTORIAL_MESSAGE.SHOW_TIP_LEFT:
			if(m_pState==TUTORIAL_STATE.DOING){
				ShowLeftArrow();
			}
			break;
		case TUTORIAL_MESSAGE.SHOW_TIP_RIGHT:
			if(m_pState==TUTORIAL_STATE.DOING){
				ShowRightArrow();
			}
			break;
		case TUTORIAL_MESSAGE.HERO_DIE:
			break;
		}
    }
    #endregion


    private void ShowTips()
    {
        m_LeftArrow.SetActive(true);
        m_RightArrow.SetActive(true);
    }
    private void HideTips()
    {
        m_LeftArrow.SetActive(false);
        m_RightArrow.SetActive(false);
    }

    private void ShowLeftArrow()
    {
        m_LeftArrow.SetActive(true);
        m_LeftArrow.animation.Play("ArrowLeftAnim");
        if (!RoleControl.MoveLeftTutorialFinishFlag)
        {
            RoleControl.m_pIns.TutorialSlowDown();
        }
        else
        {
            // HideTips is invoked by name and hides both arrows.
            Invoke("HideTips" ,m_LeftArrow.animation.clip.length);
        }


        LeftTutorialFlag = true;
    }

    private void ShowRightArrow()
    {
        m_RightArrow.SetActive(true);
        m_RightArrow.animation.Play("ArrowRightAnim");
        if (!RoleControl.MoveRightTutorialFinishFlag)
        {
            RoleControl.m_pIns.TutorialSlowDown();
        }
        else
        {
            Invoke("HideTips", m_RightArrow.animation.clip.length);
        }


        RightTutorialFlag = true;
    }
		

}
