/*
 * Decides how a level ends and runs the end screen once. On levels whose main goal is an NPC or a
 * boss, trigger and death handlers write RoleWinFlag only while it is INIT, so the first event
 * wins. EndAndShow then acts on the flag. WIN and LOSE pause the game, show the finish panel and
 * save or reload the level record, while any other value starts the normal death flow. haveShow
 * blocks repeats until InitLevelInfo or ResurrectReset clears it.
 */
using UnityEngine;

public enum LEVEL_FINISH_STATE
{
	INIT = 0,
	WIN = 1,
	LOSE = -1,
	DEAD = -2
}

/// <summary>
/// 关卡结束逻辑
/// </summary>
public class LevelFinishLogic
{
	public static LevelFinishLogic Instance { get { return Singleton<LevelFinishLogic>.Instance; } }
	private LevelFinishLogic()
	{

	}

	private bool haveShow = false;

	public LEVEL_FINISH_STATE RoleWinFlag { get; private set; }

	/// <summary>
	/// Must run at level start, because the handlers below set a result only while the flag is
	/// INIT.
	/// </summary>
	public void InitLevelInfo()
	{
		RoleWinFlag = LEVEL_FINISH_STATE.INIT;
		/// 重置显示
		haveShow = false;
	}

	/// <summary>
	/// 关卡完成触发器逻辑
	/// </summary>
	/// <param name="_isRole"></param>
	public void FinishTriggerLogic(bool _isRole = true)
	{
		// Outside level mode nothing changes; this happens, for example, after LevelOrnamentAnim
		// clears IsInLevelModel.
		if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			return;

		var levelInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);

		/// NPC类型，所属自己的不是
		if (levelInfo.MajorGoal.IsNpc())
		{
			// On NPC-goal levels only the first finisher counts: the role gives WIN and anyone
			// else LOSE. Other levels always set WIN, even over DEAD. A WIN is only recorded here
			// and does not call EndAndShow.
			if (RoleWinFlag != LEVEL_FINISH_STATE.INIT)
				return;

			RoleWinFlag = _isRole ? LEVEL_FINISH_STATE.WIN : LEVEL_FINISH_STATE.LOSE;
		}
		else
		{
			RoleWinFlag = LEVEL_FINISH_STATE.WIN;
		}

		/// NPC胜败，判断死亡打开GameOver界面
		if (RoleWinFlag == LEVEL_FINISH_STATE.LOSE)
			EndAndShow();
	}

	/// <summary>
	/// 关卡模式下BOSS的死亡
	/// </summary>
	/// <param name="_isRole"></param>
	public void SetRoleBossDead(bool _isRole = true)
	{
		if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			return;

		var levelInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);

		/// BOSS类型，所属自己的不是
		if (levelInfo.MajorGoal.IsBoss())
		{
			if (RoleWinFlag != LEVEL_FINISH_STATE.INIT)
				return;

			// On boss levels, _isRole true gives DEAD and false gives WIN, and only the first
			// result counts. On other levels any call records DEAD if nothing was set.
			RoleWinFlag = _isRole ? LEVEL_FINISH_STATE.DEAD : LEVEL_FINISH_STATE.WIN;
		}
		else
		{
			if (RoleWinFlag == LEVEL_FINISH_STATE.INIT)
				RoleWinFlag = LEVEL_FINISH_STATE.DEAD;
		}
	}

	/// <summary>
	/// 关卡模式下BOSS死亡
	/// </summary>
	/// <param name="_isRole"></param>
	public void RoleBossDeadLogic(bool _isRole = true)
	{
		// EndAndShow runs even when SetRoleBossDead changed nothing; with the flag still INIT it
		// takes the death branch.
		SetRoleBossDead(_isRole);
		EndAndShow();
	}
	
	/// <summary>
	/// 关卡模式下NPC死亡
	/// </summary>
	/// <param name="_isRole"></param>
	public void RoleNPCDeadLogic(bool _isRole = true)
	{
		// Unlike RoleBossDeadLogic, this returns before EndAndShow when outside level mode.
		if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			return;
		
		var levelInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);

		/// NPC类型，所属自己的不是
		if (levelInfo.MajorGoal.IsNpc())
		{
			if (RoleWinFlag != LEVEL_FINISH_STATE.INIT)
				return;

			// Follows the same rules as SetRoleBossDead, but keyed on an NPC goal.
			RoleWinFlag = _isRole ? LEVEL_FINISH_STATE.DEAD : LEVEL_FINISH_STATE.WIN;
		}
		else
		{
			if (RoleWinFlag == LEVEL_FINISH_STATE.INIT)
				RoleWinFlag = LEVEL_FINISH_STATE.DEAD;
		}

		EndAndShow();
	}
	
	/// <summary>
	/// 显示胜负结果，进行结算
	/// </summary>
	public void EndAndShow()
	{
		/// 如果已经显示了，返回
		if (haveShow)
			return;

		haveShow = true;

		if (RoleWinFlag == LEVEL_FINISH_STATE.WIN)
		{
			// During the tutorial the choice panel is registered first if it doesn't exist yet,
			// because UpdateLevelButtonState below calls it.
			if (Singleton<TutorialControl>.Instance.IsTutorialEnable && LevelChoicePanelLogic.m_pIns == null)
				UILogic.m_pIns.RegistPanel(PANEL_NAME.CHOICELEVEL_PANEL, "LevelChoicePanel");

			GameUIController.m_pIns.PauseGame(true);
			GameUIController.m_pIns.RealDeath();

			UILogic.m_pIns.ExPanel();
			UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELFINISH_PANEL, "LevelFinishPanel");
			UILogic.m_pIns.BringIn(PANEL_NAME.LEVELFINISH_PANEL);
			GameUIController.m_pIns.ComputeScore(true);

			if (Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);

			LevelFinishPanel.m_pIns.Init(true);
			// Merges this run into the saved record and saves it; a first clear also moves level
			// progress to this level.
			Singleton<LevelRunningInfoManager>.Instance.PassLevel(LevelStatistic.m_pIns.CurLevelRunningInfo);
			LevelChoicePanelLogic.m_pIns.UpdateLevelButtonState(LevelStatistic.m_pIns.CurLevelRunningInfo);

			PoolManager.Instance.Destroy();

			Singleton<UpgradeTutorial>.Instance.LevelFinishWinTutorial();
		}
		else if (RoleWinFlag == LEVEL_FINISH_STATE.LOSE)
		{
			GameUIController.m_pIns.PauseGame(true);
			GameUIController.m_pIns.RealDeath();

			UILogic.m_pIns.ExPanel();
			UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELFINISH_PANEL, "LevelFinishPanel");
			UILogic.m_pIns.BringIn(PANEL_NAME.LEVELFINISH_PANEL);
			GameUIController.m_pIns.ComputeScore(false);
			// Reloads the saved record, so the stars gathered in this run are dropped.
			Singleton<LevelRunningInfoManager>.Instance.FailLevel(LevelStatistic.m_pIns.CurLevelRunningInfo);

			LevelFinishPanel.m_pIns.Init(false);
			PoolManager.Instance.Destroy();

			Singleton<UpgradeTutorial>.Instance.LevelLoseTutorial(null);
		}
		else
		{
			// For INIT or DEAD there is no finish panel, and haveShow stays true until it is
			// reset.
			GameUIController.m_pIns.EnterDeath(DEATH_TYPE.BLOCK, PKEND_TYPE.PlayerDeath);
			RoleLogic.m_pIns.EnterDeath();
		}
	}

	/// <summary>
	/// 复活后的重置
	/// </summary>
	public void ResurrectReset()
	{
		// Only haveShow is cleared. RoleWinFlag keeps its value, so the NPC and boss first-result
		// checks still see a result as set.
		haveShow = false;
	}
}
