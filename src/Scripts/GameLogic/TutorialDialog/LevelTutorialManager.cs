/*
 * Scene singleton, assigned in Awake, that maps a tutorial stage to the tutorial component
 * assigned in the inspector. It caches the current stage and component, and resets the old
 * component when the stage changes.
 */
using UnityEngine;

public class LevelTutorialManager : MonoBehaviour
{
    [SerializeField]
    private LevelTutorialBase levelStoryTutorial;

    [SerializeField]
    private LevelTutorialBase level1Tutorial;

    [SerializeField]
    private LevelTutorialBase level2Tutorial;

    [SerializeField]
    private LevelTutorialBase level3Tutorial;

    [SerializeField]
    private LevelTutorialBase level5Tutorial;

    private LevelTutorialBase curLevelTutorial;
    private TUTORIAL_STAGE curTutorialStage;

    public static LevelTutorialManager m_pIns = null;

    private void Awake()
    {
        m_pIns = this;
    }

    public LevelTutorialBase GetCurLevelTutorial(TUTORIAL_STAGE _curTutorialStage)
    {
        // A change of stage resets the previous tutorial before switching. When the stage is
        // unchanged, a component is looked up only if none is cached yet.
        if (curTutorialStage != _curTutorialStage)
        {
            if (curLevelTutorial != null)
                curLevelTutorial.Reset();
            curTutorialStage = _curTutorialStage;
            curLevelTutorial = swicthLevelTutorial(curTutorialStage);
        }
        else if (null == curLevelTutorial)
        {
            curLevelTutorial = swicthLevelTutorial(_curTutorialStage);
        }
        return curLevelTutorial;
    }

    /// <summary>
    /// NONE gives null. Any stage not listed, such as LV_5 or FINISH, falls through to
    /// level5Tutorial.
    /// </summary>
    private LevelTutorialBase swicthLevelTutorial(TUTORIAL_STAGE _curTutorialStage)
    {
        LevelTutorialBase result = default(LevelTutorialBase);
        if (_curTutorialStage == TUTORIAL_STAGE.NONE)
        {
            result = null;
        }
        else if (_curTutorialStage == TUTORIAL_STAGE.STORY)
        {
            result = levelStoryTutorial;
        }
        else if (_curTutorialStage == TUTORIAL_STAGE.LV_1)
        {
            result = level1Tutorial;
        }
        else if (_curTutorialStage == TUTORIAL_STAGE.LV_2)
        {
            result = level2Tutorial;
        }
        else if (_curTutorialStage == TUTORIAL_STAGE.LV_3)
        {
            result = level3Tutorial;
        }
        else
        {
            result = level5Tutorial;
        }
        return result;
    }
}
