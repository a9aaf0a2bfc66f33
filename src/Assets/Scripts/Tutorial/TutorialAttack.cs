/*
 * Runs the attack step of the tutorial. Start and retry leave it in DOING. A hero death restarts
 * the step. An attack message shows a finger hint at a fixed screen point and calls
 * UpgradeTutorial.AttackTutorial. Both messages are ignored while in PREPARE. Ending the step
 * hides the hint, and reset clears the static AtkTutorialFlag.
 */
using UnityEngine;

public class TutorialAttack : TutorialBase {

    public override void ResetTutorial()
    {
        base.ResetTutorial();
        DialogManager.m_pIns.ResetForceClick();

        AtkTutorialFlag = false;
    }

    public override void StartTutorial()
    {
        // base.StartTutorial sets PREPARE, and this line moves straight to DOING. So PREPARE lasts
        // only inside the call.
        base.StartTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void EndTutorial()
    {
        base.EndTutorial();
        HideTips();
    }

    public override void RetryTutorial()
    {
        // base.RetryTutorial calls the StartTutorial override, which already sets DOING. This line
        // sets it again.
        base.RetryTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);
        if (msg == TUTORIAL_MESSAGE.HERO_DIE)
        {
            if (m_pState == TUTORIAL_STATE.PREPARE)
            {
                return;
            }
            // A death during the step restarts it in place rather than ending it.
            RetryTutorial();
            return;
        }

        if (msg == TUTORIAL_MESSAGE.ATK)
        {
            if (m_pState == TUTORIAL_STATE.PREPARE)
            {
                return;
            }
            // The hint is shown before the UpgradeTutorial call.
            ShowTips();

            Singleton<UpgradeTutorial>.Instance.AttackTutorial();
            return;
        }
          
    }

    public void ShowTips()
    {
        DialogManager.m_pIns.ForceClick(new Vector3(100.0f, 520.0f, 0.0f), "FingerAnim");
    }

    public void HideTips()
    {
        DialogManager.m_pIns.ResetForceClick();
    }

    #region ----------------统计---------------------
    static public bool AtkTutorialFlag = false;
    #endregion
}
