/*
 * Base for the tutorial steps: holds the step's state and timer. StartTutorial resets the timer
 * and enters PREPARE. ProcessLogic, driven by TutorialManager, advances the timer outside PREPARE.
 * EndTutorial reports to TutorialManager, sets FINISH and plays a sound. Subclasses override these
 * methods to add their own state changes and message handling.
 */
using UnityEngine;

public class TutorialBase : MonoBehaviour {

    protected float m_Timer;         //计时
    public TUTORIAL_STATE m_pState; // 目前的教学状态

    public virtual void ResetTutorial()// 重置
    {
        m_Timer = 0.0f;
    }

    public virtual void StartTutorial()// 开始
    {
        ResetTutorial();
        m_pState = TUTORIAL_STATE.PREPARE;
        
    }

    public virtual void ProcessLogic()// 处理逻辑
    {
        if (m_pState != TUTORIAL_STATE.PREPARE)
        {
            m_Timer += Time.deltaTime;  //计时开始
        }
    }

    public virtual void EndTutorial()// 每个教学结束
    {
        // The callback runs before the state becomes FINISH, and it may already start the next
        // step.
        TutorialManager.m_pIns.TutorialEndCallback(this);
        m_pState = TUTORIAL_STATE.FINISH;
        SoundController.m_pIns.PlaySoundByName("TutorialStepFinish");
    }

    public virtual void RetryTutorial()// 重置
    {
        // StartTutorial resets again. Because it is virtual, a subclass's StartTutorial runs here.
        ResetTutorial();
        StartTutorial();
    }

    public virtual void ProcessMessage(TUTORIAL_MESSAGE msg)
    {

    }

    
}
