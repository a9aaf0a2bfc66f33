/*
 * Runs the magnet-road step of the tutorial. Start and retry leave it in DOING. A magnet message
 * outside PREPARE calls UpgradeTutorial.MagnetTutorial. A hero death leads to no action here.
 */
using UnityEngine;

public class TutorialMagnetRoad : TutorialBase
{
    public override void RetryTutorial()
    {
        base.RetryTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void StartTutorial()
    {
        // base.StartTutorial resets and sets PREPARE; this line moves to DOING immediately.
        base.StartTutorial();
        m_pState = TUTORIAL_STATE.DOING;
    }

    public override void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        base.ProcessMessage(msg);

        switch (msg)
        {
            // Both paths end without action.
            case TUTORIAL_MESSAGE.HERO_DIE:
                {
                    if (m_pState == TUTORIAL_STATE.PREPARE)
                    {
                        return;
                    }
                    break;
                }
            case TUTORIAL_MESSAGE.MAGNENT:
                {
                    if (m_pState == TUTORIAL_STATE.PREPARE)
                    {
                        return;
                    }
                    Singleton<UpgradeTutorial>.Instance.MagnetTutorial();
                    break;
                }
            default:
                break;
        }
    }
}
