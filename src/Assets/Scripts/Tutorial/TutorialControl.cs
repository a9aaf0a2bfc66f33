/*
 * Holds the tutorial on/off flag and the current stage. The stage is saved under
 * "TutorialProgress" through LocalInfoLogic. The constructor reads the saved stage, and every
 * stage change writes it back. Turning tutorials on while the stage is NONE moves it to STORY. The
 * on/off flag is not saved.
 */
using UnityEngine;

public class TutorialControl{
    public static TutorialControl Instance { get { return Singleton<TutorialControl>.Instance; } }

    private bool isTutorialEnable;

    /// <summary>
    /// 教学的进度
    /// </summary>
    private TUTORIAL_STAGE tutorialProgress;

    /// <summary>
    /// 初始化教学进度
    /// </summary>
    private TutorialControl()
    {
        // The stored int, or -1 when none is stored, is cast as it is. A number the enum does not
        // name still casts.
        this.tutorialProgress = (TUTORIAL_STAGE)LocalInfoLogic.m_pIns.GetInt("TutorialProgress", -1);
    }

    /// <summary>
    /// 是否启用新手教学
    /// </summary>
    public bool IsTutorialEnable
    {
        get
        {
            return this.isTutorialEnable;
        }

        set
        {
            this.isTutorialEnable = value;

            // Only the stage is saved here; the enable flag itself stays in memory.
            if (this.isTutorialEnable && this.TutorialProgress == TUTORIAL_STAGE.NONE)
            {
                this.TutorialProgress = TUTORIAL_STAGE.STORY;
            }
        }

    }

    /// <summary>
    /// 新手教学进度
    /// </summary>
    public TUTORIAL_STAGE TutorialProgress
    {
        get
        {
            return this.tutorialProgress;
        }

        private set
        {
            this.tutorialProgress = value;
            LocalInfoLogic.m_pIns.SetInt("TutorialProgress", (int)this.tutorialProgress);
        }

    }

    /// <summary>
    /// 教学完成度，记录在local，在服务器相应无法登陆的情况下进行限制
    /// </summary>
    /// <param name="_tutorialProgress"></param>
    public void SwitchTutorialProgress(TUTORIAL_STAGE _tutorialProgress)
    {
        // The only public way to change the stage, since the setter is private. Each call writes
        // to local storage.
        this.TutorialProgress = _tutorialProgress;
    }
}
