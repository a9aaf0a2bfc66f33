/*
 * Runs the steps in tutorialArr in order, tracking CurrentTutorial and its index. SwitchTutorial
 * saves a stage and picks the first step: LV_1 starts at index 0 and LV_2 at index 2.
 * StartTutorial starts that step. A step's EndTutorial calls back into TutorialEndCallback, which
 * deactivates that step and starts the next. LV_1 stops before index 2, LV_2 before index 4, and
 * any stage stops at the end of the array. Update drives the current step's timer, and
 * ProcessMessage passes game messages to the step. Every entry point except SwitchTutorial and
 * AllTutorialEnd does nothing while tutorials are off.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Index of CurrentTutorial in tutorialArr. SwitchTutorial and TutorialEndCallback change both
    /// together.
    /// </summary>
    private int tutorialIndex;

    [SerializeField]
    private TutorialBase[] tutorialArr;

    [HideInInspector]
    public TutorialBase CurrentTutorial;

	#region -------------singleton---------------
	//instance
	public static TutorialManager m_pIns = null;
	
	private void Awake()
	{
		//单例化操作
		m_pIns = this;
	}
	#endregion

    private void Start()
    {
        ResetAllTutorial();
    }

    public void ResetAllTutorial()
    {
        // Every entry must be non-null, because each is reset and its GameObject deactivated.
        for (int i = 0; i < tutorialArr.Length; i++)
        {
            tutorialArr[i].ResetTutorial();
            tutorialArr[i].gameObject.SetActive(false);
        }

        tutorialIndex = 0;
        CurrentTutorial = null;
    }

	private void Update () {
        // Both this check and the pause check stop the step's timer.
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        // 暂停，都会暂停
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }

        if (CurrentTutorial != null)
        {
            CurrentTutorial.ProcessLogic();
        }

	}

    public void StartTutorial()
    {
        // 没有启用新手教学
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        if (CurrentTutorial != null)
        {
            CurrentTutorial.StartTutorial();
        }
    }

    public void EndTutorial()
    {
        // 没有启用新手教学
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        if (CurrentTutorial != null)
        {
            CurrentTutorial.EndTutorial();
        }
    }


    #region ----------------new----------------------------
    /// <summary>
    /// 根据教学完成的情况切换当前的教学进度，教学进度变，为低一级的教学环节
    /// </summary>
    /// <param name="_tutorialStage"></param>
    public TutorialBase SwitchTutorial(TUTORIAL_STAGE _tutorialStage)
    {

        // The stage is saved even when tutorials are off. In that case, or for a stage other than
        // LV_1 or LV_2, CurrentTutorial is returned unchanged.
        Singleton<TutorialControl>.Instance.SwitchTutorialProgress(_tutorialStage);

        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
            {
                this.CurrentTutorial = this.tutorialArr[0];
                // LV_1 needs at least one entry and LV_2 at least three. Any previous step stays
                // active; it is not switched off here.
                this.CurrentTutorial.gameObject.SetActive(true);

                this.tutorialIndex = 0;
            }
            else if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
            {
                this.CurrentTutorial = this.tutorialArr[2];
                this.CurrentTutorial.gameObject.SetActive(true);

                this.tutorialIndex= 2;

            }
        }

        return this.CurrentTutorial;
    }


    /// <summary>
    /// 单次教学完成以后，对于当前教学的一些回调，次数循环，单次完成统计
    /// </summary>
    /// <param name="tutorial">当前的tutorial引用</param>
    public void TutorialEndCallback(TutorialBase tutorial)
    {
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        // Only a callback from the current step advances the sequence; one from any other step is
        // ignored.
        if (this.CurrentTutorial == tutorial)
        {
            tutorial.gameObject.SetActive(false);

            // Trace for LV_1: 0 → 1 → 2, stop. Trace for LV_2: 2 → 3 → 4, stop. A shorter array
            // stops at its length first.
            this.tutorialIndex++;

            // 进度条cross情况下
            if (this.tutorialIndex >= tutorialArr.Length)
            {
                CurrentTutorial = null;
                return;
            }

            #region ------------------目前最先低级的教学阶段：1阶段，最终到2阶段-------------------------------------
            if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
            {
                // 按顺序，1阶段的教学只存在1、2的位置
                if (this.tutorialIndex == 2)
                {
                    CurrentTutorial = null;
                    return;
                }
            }
            #endregion ------------------目前最先低级的教学阶段：1阶段，最终到2阶段-------------------------------------
            else if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
            {
                // 按顺序，2阶段的教学只存在3、4的位置
                if (this.tutorialIndex == 4)
                {
                    CurrentTutorial = null;
                    return;
                }
            }

            CurrentTutorial = tutorialArr[this.tutorialIndex];
            this.CurrentTutorial.gameObject.SetActive(true);
            // The next step starts inside the previous step's EndTutorial. That step sets itself
            // to FINISH only after this returns.
            CurrentTutorial.StartTutorial();
        }
    }
    #endregion ----------------new----------------------------

	#region -------------public---------------
    /// <summary>
    /// 教学结束，统计完成的情况，恢复状态
    /// </summary>
    public void AllTutorialEnd()
    {
        // Resets the index and clears CurrentTutorial without deactivating its GameObject. It then
        // pauses the game, resurrects through MainPanelLogic, turns tutorials off in the game
        // config, plays the host voice line and reports the user through CollectInfoManager.
        this.tutorialIndex = 0;


        GameUIController.m_pIns.PauseGame(true);

        MainPanelLogic.m_pIns.Invoke_ResurrectNoReturn();

        this.CurrentTutorial = null;



        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);

        Debug.LogError("TODO:\t\t主持人的称赞！！！！！！！！！！！！！！！！！！！！！！！！大头儿子真聪明，已经掌握比赛的要领。。。");
        SoundPlayerController.m_pIns.PlaySoundByName("MeiXian_", "Competition Essentials");

        CollectInfoManager.EffectiveUser();
    }


	#endregion -------------public---------------

    /// <summary>
    /// 全局的教学消息响应
    /// </summary>
    /// <param name="msg"></param>
    public void ProcessMessage(TUTORIAL_MESSAGE msg)
    {
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        // Messages are dropped while no step is current.
        if (this.CurrentTutorial != null)
        {
            this.CurrentTutorial.ProcessMessage(msg);
        }
    }
}
