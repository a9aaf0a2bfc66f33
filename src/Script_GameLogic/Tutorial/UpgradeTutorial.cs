/*
 * Drives the scripted tutorial steps for the STORY stage and levels 1, 2, 3 and 5. Each public
 * method is a hook that UI or gameplay code calls at a given moment. It checks the current stage
 * in TutorialControl, and often the dialog index of that stage's LevelTutorialManager entry,
 * before pausing the game, opening a dialog, showing a finger or arrow hint, or playing a voice
 * line. Its state lives in the one singleton instance reached through Instance, so it persists
 * between calls: per-level z thresholds with their cursors, the upgrade counter, a boss latch and
 * the force-finish flag. The level 2 upgrade flow is chained by dialog indices 4 to 6, and
 * FinishForceTutorial ends it by switching to LV_3.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ItemLogic = GameLogicNew.ItemLogic;
using GameLogicNew.RoleLogicNew;

public class UpgradeTutorial
{
	public static UpgradeTutorial Instance { get { return Singleton<UpgradeTutorial>.Instance; } }
	/// <summary>
	/// Gold credited in CharacterUpgradeStep1Tutorial and shown as the gift amount in
	/// UpgradeRoleTutorial.
	/// </summary>
	private int goldGiftNums = 2888;
	private int forceUpgradeTimes = 3;
	/// <summary>
	/// True once the counter passes forceUpgradeTimes. Because the counter starts at 1, this takes
	/// three counted upgrades: 1→2→3→4, and 4 &gt; 3.
	/// </summary>
	public bool IsUpgradeFinish
	{
		get
		{
			return upgradeTimesCount > forceUpgradeTimes;
		}
	}
	/// <summary>
	/// BossTimeDownTutorial triggers once the used time it receives exceeds this value.
	/// </summary>
	private float bossTimeDownCondition = 2.0f;
	
	/// <summary>
	/// Returns 1 outside LV_2 dialog index 5 (tutorial enabled), 0 when the upgrade is counted, and
	/// -1 once the limit was already passed. Trace: the count goes 1→2 (0), 2→3 (0), 3→4 (0, plus
	/// the finger hint); every later call returns -1.
	/// </summary>
	public int TutorialUpgrade()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5)
		{
			if(upgradeTimesCount > forceUpgradeTimes)
			{
				return -1;
			}
			
			upgradeTimesCount ++;
			// The finger hint is placed only on the call that crosses the limit, not on later
			// calls.
			if(upgradeTimesCount > forceUpgradeTimes)
			{
				DialogManager.m_pIns.ForceClick(new Vector3(-160, 980, 0), "FingerAnim");
			}
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
	/// <summary>
	/// Starts at 1, not 0, so IsUpgradeFinish turns true after three increments.
	/// </summary>
	private int upgradeTimesCount = 1;
	
	public IDictionary<int, float> TutorialHeroPropertyLevelMap;
	public int TutorialHeroType;
	
	/// <summary>
	/// Each list holds z thresholds that CheckPosTutorial crosses in order. In the level 1 list,
	/// the entries at indices 1 and 3 are never crossed as thresholds. They are only handed back as
	/// tutorial lengths, because the index 0 and index 2 steps advance the cursor twice.
	/// </summary>
	private UpgradeTutorial()
	{
		List<float> lv1PosList = new List<float>()
        {
            0.0f,
            18.0f,
            37.0f,
            18.0f,
            72.0f,
            110.0f,
        };
		
		List<float> lv2PosList = new List<float>()
        {
            13.0f,
            52.0f,
        };
		
		List<float> lv3PosList = new List<float>()
        {
            -10.0f,
            105.0f,
            232.0f,
        };
		posZLv3Lst = lv3PosList;
		posZLv2Lst = lv2PosList;
		posZLv1Lst = lv1PosList;
		
		// Public data for other code to read: hero property type HP maps to 2.0 and Attack maps to
		// 5.0, together with the hero type set below.
		Dictionary<int, float> dictionary = new Dictionary<int, float>();
		dictionary.Add(RolePropertyType.HP, 2.0f);
		dictionary.Add(RolePropertyType.Attack, 5.0f);
		TutorialHeroPropertyLevelMap = dictionary;
		
		TutorialHeroType = HeroType.BHSon;
	}
	
	public bool ICPMagnetTutorialTipState = false;
	public bool IBPlaneTutorialTipState = false;
	public bool IsForceUseItem;
	
	/// <summary>
	/// One-shot latch for BossTimeDownTutorial.
	/// </summary>
	private bool bossTimeDownState = false;
	public void BossTimeDownTutorial(float _usedTime)
	{
		if(bossTimeDownState)
		{
			return;
		}
		
		// The latch is set as soon as the threshold is passed, even if the stage and level checks
		// below fail. So in that case the hint can never fire later on this instance.
		if(_usedTime > bossTimeDownCondition)
		{
			bossTimeDownState = true;
			if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			{
				GameUIController.m_pIns.PauseGame(true);
				LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(4);
				DialogManager.m_pIns.ArrowTip(new Vector3(6.585693f, 853.48f, 0), new Vector3(0, 0, -180), "TuturialArrow");
				SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Time limited");
			}
		}
	}
	
	/// <summary>
	/// Unlike BossTimeDownTutorial, this has no latch and fires on every call while in LV_5 on
	/// level 5 in level mode. The LV_5 hooks check the stage and level instead of IsTutorialEnable,
	/// which FinishForceTutorial clears before these stages are reached.
	/// </summary>
	public void BossNearTutorial()
	{
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			{
				GameUIController.m_pIns.PauseGame(true);
				LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(2);
				Debug.LogError("TODO:快看，Boss接近！！！！！！！！！！！！！！！");
				SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Thief");
			}
	}
	
	/// <summary>
	/// Same conditions as BossNearTutorial and likewise not latched, so the caller controls how
	/// often it fires.
	/// </summary>
	public void BossAttackTutorial()
	{
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			{
				GameUIController.m_pIns.PauseGame(true);
				LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(3);
				SoundPlayerController.m_pIns.PlaySoundByName("Raccoon_", "Why follow me");
			}
	}
	
	/// <summary>
	/// Runs without any stage or enable check; the caller decides when it applies.
	/// </summary>
	public void MagnetTutorial()
	{
		GameUIController.m_pIns.PauseGame(true);
		LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(2);
		SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Get prop");
	}
	
	/// <summary>
	/// Also unconditional: it pauses the game and opens LV_2 dialog 1 on every call.
	/// </summary>
	public void AttackTutorial()
	{
		GameUIController.m_pIns.PauseGame(true);
		LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(1);
		SoundPlayerController.m_pIns.PlaySoundByName("MeiXian_", "Flying animal");
	}
	
	
	public void LevelGoalTutorial()
	{
		GameUIController.m_pIns.PauseGame(true);
		LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_3).TutorialDialogLogicNew(0);
		DialogManager.m_pIns.ArrowTip(new Vector3(-66, 290, 0), new Vector3(0, 0, -90), "TuturialArrow");
		SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Opponent");
	}
	
	public void MultiScoreTutorial()
	{
		GameUIController.m_pIns.PauseGame(true);
		LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_3).TutorialDialogLogicNew(1);
		DialogManager.m_pIns.ArrowTip(new Vector3(-99.1f, 882.3f, 0), new Vector3(0, 0, -127.37f), "TuturialArrow");
		SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Hit animals");
	}
	/// <summary>
	/// Besides opening the dialog and pointing at the button, it credits one IPDash item and
	/// refreshes the main panel's counts so the prop can be used right away.
	/// </summary>
	public void PropTutorial()
	{
		GameUIController.m_pIns.PauseGame(true);
		LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_3).TutorialDialogLogicNew(2);
		DialogManager.m_pIns.ForceClick(new Vector3(150, 545, 0), "FingerAnim_2");
		SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Prop");
		SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Rush");
		ItemClassManager.m_pIns.GetItem(ItemLogic.ItemType.IPDash, 1, false);
		MainPanelLogic.m_pIns.surplusNumberInit();
	}
	
	
	private IList<float> posZLv1Lst;
	private int tutorialLv1Index = 0;
	
	private IList<float> posZLv2Lst;
	private int tutorialLv2Index = 0;
	
	private IList<float> posZLv3Lst;
	private int tutorialLv3Index = 0;
	/// <summary>
	/// Called with the player position and fires at most one step per call, so if several
	/// thresholds are passed at once, the steps fire on successive calls. _tutorialLength is
	/// written only at level 1 steps 0 and 2 and keeps the caller's value otherwise. Levels 1 and 2
	/// need IsTutorialEnable; level 3 instead needs level id 3 in level mode.
	/// </summary>
	public void CheckPosTutorial(Vector3 _pos, ref float _tutorialLength)
	{
		if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
		{
			if(!Singleton<TutorialControl>.Instance.IsTutorialEnable)
			{
				return;
			}
			
			// The Count guard stops the walk after the last threshold. With six entries the cursor
			// ends at 6 and nothing more fires.
			if(tutorialLv1Index < posZLv1Lst.Count && _pos.z > posZLv1Lst[tutorialLv1Index])
	        {
				if(tutorialLv1Index == 0)
				{
					// Advancing before reading makes entry 1 the returned length; the advance
					// below then moves past it to index 2.
					tutorialLv1Index++;
					_tutorialLength = posZLv1Lst[tutorialLv1Index];
					TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_LEFT);
				}
				else if(tutorialLv1Index == 2)
				{
					// Likewise returns entry 3 as the length, and the shared advance below leaves
					// the cursor at 4.
					tutorialLv1Index++;
					_tutorialLength = posZLv1Lst[tutorialLv1Index];
					TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_RIGHT);
				}
				else if(tutorialLv1Index == 4)
				{
					TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.SHOW_TIP_UP);
				}
				else if(tutorialLv1Index == 5)
				{
					GameUIController.m_pIns.PauseGame(true);
					LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).TutorialDialogLogic(0);
					DialogManager.m_pIns.ArrowTip(new Vector3(195, 380, 0), new Vector3(0, 0, 0), "TuturialArrow");
					SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Game goals");
				}
				
				// This shared advance runs after every branch above, including the index 4 and 5
				// steps, which advance only here.
				tutorialLv1Index++;
	        }
		}
		else if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
		{
			if(!Singleton<TutorialControl>.Instance.IsTutorialEnable)
			{
				return;
			}
			
			if(tutorialLv2Index < posZLv2Lst.Count && _pos.z > posZLv2Lst[tutorialLv2Index])
	        {
				if(tutorialLv2Index == 0)
				{
					TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.ATK);
				}
				else if(tutorialLv2Index == 1)
				{
					TutorialManager.m_pIns.ProcessMessage(TUTORIAL_MESSAGE.MAGNENT);
				}
				// Index 0 sends ATK and index 1 sends MAGNENT; after that the Count guard ends
				// level 2 checks.
				tutorialLv2Index++;
	        }
		}
		else if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_3
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3
			&& Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			if(tutorialLv3Index < posZLv3Lst.Count && _pos.z > posZLv3Lst[tutorialLv3Index])
	        {
				if(tutorialLv3Index == 0)
				{
					LevelGoalTutorial();
				}
				else if(tutorialLv3Index == 1)
				{
					MultiScoreTutorial();
				}
				else if(tutorialLv3Index == 2)
				{
					PropTutorial();
				}
				
				// Level 3 steps call the hooks above in order: goal, multi-score, prop.
				tutorialLv3Index++;
	        }
		}
	}
	
	/// <summary>
	/// Chooses by LV_2 dialog index. At 6 it clears the scroll bar and finger and opens dialog 7.
	/// At 4 and 5 it only places the finger at different spots. Any other index does nothing.
	/// </summary>
	public void CharacterPanelTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 6)
		{
			PowerupsPanelLogic.m_pIns.ResetScrollBar();
			DialogManager.m_pIns.ResetForceClick();
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(7);
			SoundController.m_pIns.PlaySoundByName("Mum_Start Game");
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 4)
		{
			DialogManager.m_pIns.ForceClick(new Vector3(30, 340, 0), "FingerAnim");
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5)
		{
			DialogManager.m_pIns.ForceClick(new Vector3(200, 265, 0), "FingerAnim");
		}
	}
	
	/// <summary>
	/// Opens dialog 4 for any LV_2 dialog index above 2, so repeated calls can reopen it.
	/// </summary>
	public void LevelChoiceTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex > 2)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(4);
			SoundPlayerController.m_pIns.PlaySoundByName("Mum_", "good");
		}
	}
	
	
	/// <summary>
	/// At LV_2 dialog 5, leaving the upgrade panel is blocked until IsUpgradeFinish is true; the
	/// exit then goes to the character panel. Outside that state, it simply brings in the previous
	/// panel.
	/// </summary>
	public void UpgradePanelReturnTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5
			&& IsUpgradeFinish)
		{
			UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
			UILogic.m_pIns.BringLastPanelIn();
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5)
		{
			return;
		}
		else
		{
			UILogic.m_pIns.BringLastPanelIn();
		}
	}
	
	/// <summary>
	/// The LV_2 case only shows a finger and opens no dialog. The LV_5 case does not require
	/// IsTutorialEnable.
	/// </summary>
	public void LevelFinishWinTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).TutorialDialogLogic(3);
			SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Treasure");
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
		{
			DialogManager.m_pIns.ForceClick(new Vector3(120, 295, 0), "FingerAnim");
		}
		else if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(6);
			SoundPlayerController.m_pIns.PlaySoundByName("MeiXian_", "Beatboss");
		}
	}
	
	
	/// <summary>
	/// In the LV_5 level 5 case, the callback is not run; the finger and ForceClickStronger flag
	/// are set instead. Otherwise the callback runs only if it is not null.
	/// </summary>
	public void LevelLoseTutorial(Action _callback = null)
	{
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(9);
			SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Low power");
			DialogManager.m_pIns.ForceClick(new Vector3(170, 337, 0), "FingerAnim");
			LevelFinishPanel.m_pIns.ForceClickStronger = true;
		}
		else
		{
			if(_callback != null)
			{
				_callback();
			}
		}
	}
	
	/// <summary>
	/// While the tutorial is enabled, returning is blocked except at LV_2 dialog 4. That path also
	/// clears the arrow hint and redirects to the character panel.
	/// </summary>
	public void LevelChoiceReturnTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 4)
		{
			UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
			DialogManager.m_pIns.ResetArrowTip();
			UILogic.m_pIns.BringLastPanelIn();
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		else
		{
			UILogic.m_pIns.BringLastPanelIn();
		}
	}
	
	private NewPlayerPackageTip _newPlayerPackageTipObj;
	/// <summary>
	/// The tip is registered lazily on first use and reused afterwards.
	/// </summary>
	private NewPlayerPackageTip newPlayerPackageTipObj
	{
		get
		{
			if(null == _newPlayerPackageTipObj)
			{
				_newPlayerPackageTipObj = PopPackageLogic.m_pIns.RegistTip<NewPlayerPackageTip>("NewPlayer_Package");
			}
			return _newPlayerPackageTipObj;
		}
	}
	/// <summary>
	/// Upgrades the role tutorial.
	/// </summary>
	public void UpgradeRoleTutorial()
	{
		if(!Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		// guide step
		CollectInfoManager.instance.GuideEvent("Guide_Role_Upgrade");
		// Finish The Force Click
		DialogManager.m_pIns.ResetForceClick();
		newPlayerPackageTipObj.ShowNewPlayerPackage(goldGiftNums);
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	
	public void CharacterUpgradeStep2Tutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 4)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(5);
			SoundPlayerController.m_pIns.PlaySoundByName("Mum_", "Upgrade attribute");
		}
	}
	
	/// <summary>
	/// Set by CharacterUpgradeStep1Tutorial and consumed once by FinishForceTutorial.
	/// </summary>
	public bool ShouldFinishForceTutorial
	{
		get
		{
			return shouldFinishForceTutorial;
		}
		private set
		{
			shouldFinishForceTutorial = value;
		}
	}
	private bool shouldFinishForceTutorial = false;
	/// <summary>
	/// Runs its body at most once per arming, because the flag is cleared first. It persists the
	/// tutorial-off state, disables the tutorial and switches progress to LV_3. Passing true for
	/// _isDestroy skips showing the daily log.
	/// </summary>
	public void FinishForceTutorial(bool _isDestroy = false)
	{
		if(ShouldFinishForceTutorial)
		{
			ShouldFinishForceTutorial = false;
			
			GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
			Singleton<TutorialControl>.Instance.IsTutorialEnable = false;
			//强制教程结束后切换到普通教程
			Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.LV_3);
			
			if(!_isDestroy)
			{
				if (Singleton<DailyLogLogic>.Instance.WhetherShowDailyLog)
				{
					Singleton<DailyLogLogic>.Instance.ShowDailyLog();
					UILogic.m_pIns.HideItemProgress();
				}
			}
		}
	}
	
	/// <summary>
	/// At LV_2 dialog 4, it credits the gift gold, recounts the upgradable items so the UI reflects
	/// the new gold, and arms FinishForceTutorial.
	/// </summary>
	public void CharacterUpgradeStep1Tutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 4)
		{
			GameRunningData.m_pIns.UpdateGold(goldGiftNums);
			PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
			ShouldFinishForceTutorial = true;
		}
	}
	
	
	/// <summary>
	/// Opens dialog 6 at LV_2 dialog index 5; CharacterPanelTutorial acts on index 6.
	/// </summary>
	public void CharacterPowerUpTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 5)
		{
			SoundPlayerController.m_pIns.PlaySoundByName("Dad_","Prop upgrade");
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(6);
		}
	}
	
	/// <summary>
	/// Credits exactly the gems the clicked box reports for an immediate unlock, then switches to
	/// and starts the LV_2 tutorial before LV_1 dialog 4 finishes playing.
	/// </summary>
	public void StartTimingTutorial(LevelBoxColumnView _curClickBox)
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
		{
			DialogManager.m_pIns.ResetForceClick();
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).TutorialDialogLogic(4);
			GameRunningData.m_pIns.UpdateGem(_curClickBox.GetGeemsNeed4UnlockImmediate());
			TutorialManager.m_pIns.SwitchTutorial(TUTORIAL_STAGE.LV_2).StartTutorial();
			SoundPlayerController.m_pIns.PlaySoundByName("Dad_","Wait");
		}
	}
	
	/// <summary>
	/// Checks LV_1 dialog index 4 but not the current stage, so it also passes after progress has
	/// moved to LV_2.
	/// </summary>
	public void ForceUnlockBoxNowTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).DialogIndex == 4)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).TutorialDialogLogicNew(5);
			SoundPlayerController.m_pIns.PlaySoundByName("Dad_","Open");
		}
	}
	
	public void UnlockBoxTipTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
		{
			DialogManager.m_pIns.ForceClick(new Vector3(120, 445, 0), "FingerAnim");
		}
	}
	
	public void ForceUnlockBoxTutorial()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
		{
			LevelChoicePanelLogic.m_pIns.ResetBoxFly();
			DialogManager.m_pIns.ForceClick(new Vector3(-140, 270, 0), "FingerAnim");
		}
	}
	
	/// <summary>
	/// Gate for entering a level while the tutorial is enabled. Level 1 and levels 3 and above are
	/// blocked. Level 2 is blocked in LV_1 and in LV_2 unless the LV_2 dialog index is 0 and the
	/// LV_1 dialog index is not 4. Example: enabled, LV_2, LV_2 index 0, LV_1 index 3 passes. The
	/// callback must be non-null.
	/// </summary>
	public void ChooseThisLevelTutorial(int _levelId, Action _callback)
	{
		if(_levelId == 1 
			&& Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		else if(_levelId == 2)
		{
			if(Singleton<TutorialControl>.Instance.IsTutorialEnable
				&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
			{
				return;
			}
			if(Singleton<TutorialControl>.Instance.IsTutorialEnable
				&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
				&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex != 0)
			{
				return;
			}
			
			if(Singleton<TutorialControl>.Instance.IsTutorialEnable
				&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
				&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).DialogIndex == 4)
			{
				return;
			}
		}
		else if(_levelId >= 3 && Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			DialogManager.m_pIns.ResetForceClick();
		}
		// The LV_2 dialog opens after the callback has run, so it appears over whatever the
		// callback brings in.
		_callback();
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).TutorialDialogLogic(0);
			SoundPlayerController.m_pIns.PlaySoundByName("Mum_","Double coins");
		}
	}
	

	/// <summary>
	/// In STORY, the callback runs only when dialog 3 reports false; otherwise the game pauses with
	/// a voice line. In the LV_5 level 5 case, the callback is not run at all.
	/// </summary>
	public void CameraAnimTutorial(Action _callback)
	{
		if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.STORY)
		{
			if(LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.STORY).TutorialDialogLogic(3))
			{
				SoundPlayerController.m_pIns.PlaySoundByName("Host_","Holding activities");
				GameUIController.m_pIns.PauseGame(true);
			}
			else
			{
				_callback();
			}
		}
		else if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&&  Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 5
			&&  Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_5).TutorialDialogLogicNew(0);
			SoundPlayerController.m_pIns.PlaySoundByName("Host_","Cry for help");
		}
		else
		{
			_callback();
		}
	}
	
	/// <summary>
	/// Handles STORY, LV_1 and LV_2 while the tutorial is enabled, and never runs the callback in
	/// those cases. LV_1 sets up and starts level 1 directly. LV_2 opens the level choice panel
	/// with a finger hint. Any other stage only logs an error.
	/// </summary>
	public void CharacterPanelTutorial(GameObject _finger, Action _callback)
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable
			&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.STORY)
		{
			_finger.SetActive(false);
			LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.STORY).TutorialDialogLogic(0);
			Singleton<InitPanelData>.Instance.EnterLevel = true;
			SoundPlayerController.m_pIns.PlaySoundByName("BigHead_","Tutorial");
			Singleton<InitPanelData>.Instance.DisableTween();
		}
		else if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			_finger.SetActive(false);
			if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
			{
				Singleton<LevelTargetManager>.Instance.IsInLevelModel = true;
				// Fixed level 1 drives the road config, finish logic and first scene type from the
				// same id.
				int tmpLevel = 1;
		        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo(tmpLevel);
		        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
		        SceneBuilder.m_pIns.FirstRoadType = Singleton<BoxContentManager>.Instance.GetLevelInfo(tmpLevel).InitSceneType;
				UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
				GameUIController.m_pIns.Invoke_StartLevelGame();
				CharacterManager.m_pIns.HideAll();
				MainPanelLogic.m_pIns.InitShow();
	
				TutorialManager.m_pIns.SwitchTutorial(TUTORIAL_STAGE.LV_1).StartTutorial();
			}
			else if(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
			{
				UILogic.m_pIns.RegistPanel(PANEL_NAME.CHOICELEVEL_PANEL, "LevelChoicePanel");
				UILogic.m_pIns.BringIn(PANEL_NAME.CHOICELEVEL_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
				CharacterManager.m_pIns.HideAll();
				MainPanelLogic.m_pIns.InitShow();
	
				TutorialManager.m_pIns.SwitchTutorial(TUTORIAL_STAGE.LV_2).StartTutorial();
				DialogManager.m_pIns.ForceClick(new Vector3(108, 468, 0), "FingerAnim");
			}
			else
			{
				Debug.LogError("Be In ForceTutorial: TutorialProgress = \t\t" + Singleton<TutorialControl>.Instance.TutorialProgress);
			}
			
			Singleton<InitPanelData>.Instance.EnterLevel = true;
			SoundPlayerController.m_pIns.PlaySoundByName("BigHead_","Tutorial");
			Singleton<InitPanelData>.Instance.DisableTween();
		}
		else
		{
			_callback();
		}
	}
}
