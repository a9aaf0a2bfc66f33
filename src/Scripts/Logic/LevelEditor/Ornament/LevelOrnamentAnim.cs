/*
 * Drives one ornament on the level choice map: either an entry icon for PK, big match or
 * parent-child play, or a reward box or bear box. Init picks the look from the LevelOrnament row
 * and from opened flags saved as "RewardBox" or "BearBox" + BoxIndex. Update loops the idle clip
 * of an unopened reward box. PlayAppearAinm arms a forced click that this ornament shares with
 * LevelChoicePanelLogic.OrnamentForceClick. Invoke_Click and Invoke_BoxClick clear that forced
 * click, then either open the matching panel or open the box and grant its content; bear boxes
 * also get a follow-up popup after a delay.
 */
using UnityEngine;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class LevelOrnamentAnim : MonoBehaviour
{
	[SerializeField]
	Animation appearAnim;
	[SerializeField]
	UISprite iconSpr;
	[SerializeField]
	NGUIButton iconButton;
	[SerializeField]
	GameObject bearPopObj;
	[SerializeField]
	UISprite bearCurrencyIcon;

	[SerializeField]
	GameObject boxOpenObj;
	[SerializeField]
	GameObject boxCloseObj;
	/// <summary>
	/// Set by Init. Update does nothing while it is null, and every click handler reads its Type
	/// and BoxIndex, so Init must run first.
	/// </summary>
	public LevelOrnament LevelInfo;

	/// <summary>
	/// True from PlayAppearAinm until this ornament is clicked. While the panel-wide
	/// OrnamentForceClick is set, any ornament without this flag ignores clicks.
	/// </summary>
	bool needForceClick = false;
	/// <summary>
	/// Set once a reward box shows as open, so that Update stops restarting the idle clip.
	/// </summary>
	bool stopBoxIdle = false;

	/// <summary>
	/// Keeps the opened bear box index for showThisPop, which runs later through Invoke.
	/// </summary>
	int bearBoxIndex;
	/// <summary>
	/// Set when the appear animation played during the tutorial without the finger hint. OnEnable
	/// shows that hint later, and Invoke_Click clears the flag.
	/// </summary>
	bool tutorSpecial = false;
	#region Init
	public void PlayAppearAinm()
	{
		// Reward boxes use the named appear clip; other types play the Animation's default clip.
		if (LevelInfo.Type != LEVEL_AWARD_TYPE.RewardBox)
			appearAnim.Play();
		else
			appearAnim.Play("GiftCaseAppearAnim");

		// Both flags are set together here and cleared together by the click handlers, which also
		// reset the DialogManager force click.
		needForceClick = true;
		LevelChoicePanelLogic.m_pIns.OrnamentForceClick = true;

		/// 箱子是新手引导时第一个关卡指引
		if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
			DialogManager.m_pIns.ForceClick(transform, "FingerAnim");
		else
			tutorSpecial = true;
	}

	/// <summary>
	/// 初始化各种样式
	/// </summary>
	/// <param name="_info"></param>
	public void Init(LevelOrnament _info)
	{
		LevelInfo = _info;

		// The icon types give the sprite and the button's normal sprite the same name, then
		// MakePixelPerfect resizes the sprite to its source size.
		if (_info.Type == LEVEL_AWARD_TYPE.PK)
		{
			iconSpr.spriteName = "Icon_Duizhan";
			iconButton.normalSprite = "Icon_Duizhan";
			iconSpr.MakePixelPerfect();
		}
		else if (_info.Type == LEVEL_AWARD_TYPE.BigMatch)
		{
			iconSpr.spriteName = "Icon_Dajiangsai";
			iconButton.normalSprite = "Icon_Dajiangsai";
			iconSpr.MakePixelPerfect();
		}
		else if (_info.Type == LEVEL_AWARD_TYPE.ParentChild)
		{
			iconSpr.spriteName = "Icon_Qinzi";
			iconButton.normalSprite = "Icon_Qinzi";
			iconSpr.MakePixelPerfect();
		}
		else if (_info.Type == LEVEL_AWARD_TYPE.RewardBox)
		{
			// A stored 1 means this reward box was already opened. The open model replaces the
			// closed one, and stopBoxIdle keeps the animation stopped.
			if (LocalInfoLogic.m_pIns.GetInt("RewardBox" + _info.BoxIndex, 0) == 1)
			{
				boxCloseObj.SetActive(false);
				boxOpenObj.SetActive(true);
				stopBoxIdle = true;
				appearAnim.Stop();
			}
		}
		else if (_info.Type == LEVEL_AWARD_TYPE.BearBox)
		{
			if (LocalInfoLogic.m_pIns.GetInt("BearBox" + _info.BoxIndex, 0) == 1)
			{
				bearPopObj.SetActive(false);
			}
			else
			{
				// An unopened bear box shows the currency of its content: gold uses a 44 by 48
				// icon, any other currency the candy icon at 33 by 43.
				var _content = Singleton<BearBoxConfigInfo>.Instance.GetBearBoxContent(LevelInfo.BoxIndex);
				bearCurrencyIcon.spriteName = _content.CurrencyType == CURRENCY_TYPE.GOLD ? "Icon_Gold" : "Icon_Candy";
				bearCurrencyIcon.width = _content.CurrencyType == CURRENCY_TYPE.GOLD ? 44 : 33;
				bearCurrencyIcon.height = _content.CurrencyType == CURRENCY_TYPE.GOLD ? 48 : 43;
			}
		}
	}

	/// <summary>
	/// Only unopened reward boxes animate here. Once the appear clip ends, GiftCaseIdleAnim is
	/// restarted every time it stops.
	/// </summary>
	void Update()
	{
		if (LevelInfo == null || LevelInfo.Type != LEVEL_AWARD_TYPE.RewardBox)
			return;

		/// 宝箱礼物循环动画
		if (LevelInfo.Type == LEVEL_AWARD_TYPE.RewardBox && !appearAnim.isPlaying && !stopBoxIdle)
			appearAnim.Play("GiftCaseIdleAnim");
	}
	#endregion

	/// <summary>
	/// 点击饰物，进入相应关卡
	/// </summary>
	public void Invoke_Click()
	{
		// No click is handled while the tutorial is enabled or while the choice panel says it
		// can't be left.
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;

		if (!LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel)
			return;

		/// 强制按钮点击特效限制
		if (LevelChoicePanelLogic.m_pIns.OrnamentForceClick && !needForceClick)
			return;

		/// 如果强制按钮点击，将重置
		if (needForceClick)
		{
			// Only the ornament that armed the forced click gets here with the flag set; it
			// releases the panel lock so the other ornaments respond again.
			needForceClick = false;
			LevelChoicePanelLogic.m_pIns.OrnamentForceClick = false;
			DialogManager.m_pIns.ResetForceClick();

			if (tutorSpecial)
				tutorSpecial = false;
		}

		int _gameProgress = Singleton<LevelRunningInfoManager>.Instance.LevelProgress;
		/// 如果是新手引导进行中则不确认
		if (_gameProgress == 1 && Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;

		/// 如果是新手引导进行中，并且进行到第二关的第一部分对话，不确认
		if (_gameProgress == 2 && Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
			return;

		/// 如果是新手引导进行中，并且进行到第二关的第一部分对话，不确认
		if (_gameProgress == 2 && Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex != 0)
			return;

		/// 如果是新手引导进行中，并且进行到第二关的第一部分对话，并且当前饰物不是底部正常，不确认
		if (_gameProgress == 2 && Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2
			&& LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).DialogIndex == 4)
			return;

		if (_gameProgress >= 3 && Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;

		/// 如果新手引导进行中，并且能进入黑屏这里，则将暗屏进行重置（已经开过宝箱了）
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
			DialogManager.m_pIns.ResetForceClick();

		/// 关上InitPanel界面的门,关上LevelColorBack的门
		Singleton<InitPanelData>.Instance.EnterLevel = false;
		// With IsInLevelModel false, LevelFinishLogic's FinishTriggerLogic, SetRoleBossDead and
		// RoleNPCDeadLogic return at once.
		Singleton<LevelTargetManager>.Instance.IsInLevelModel = false;

		/// PK赛类型
		if (LevelInfo.Type == LEVEL_AWARD_TYPE.PK)
		{
			///没有活动或者不是注册用户，则提示信息
			if (Singleton<PKActivityManager>.Instance.IsActive() && !UserAccount.Instance.IsRegisted)
			{
				// The register prompt opens only when the PK activity is active and the account is
				// unregistered. If the activity is inactive, the PK entrance opens even for
				// unregistered users.
				UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL, "RegistPanel");
				UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
				RegistPanel.m_pIns.FromLevelChoicePanel = true;
				RegistPanel.m_pIns.InitTitle("加入PK赛", PANEL_NAME.PKENTERANCEPANEL);
			}
			else
			{
				/// 如果铁面人礼包可以显示，就显示
				if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK
					 && Singleton<RoleGiftManager>.Instance.EnableIronFaceGift)
				{
					// The iron face gift popup is also shown, but only while that hero is locked
					// and the gift is enabled.
					PopPackageLogic.m_pIns.IsShowPKIF = true;
					PopPackageLogic.m_pIns.ShowIconFacePackage();
				}
				PKEntrancePanelLogic.m_pIns.Init();
				UILogic.m_pIns.BringIn(PANEL_NAME.PKENTERANCEPANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
				SoundController.m_pIns.PlaySoundByName("Button");
			}
		}
		/// 大奖赛类型
		else if (LevelInfo.Type == LEVEL_AWARD_TYPE.BigMatch)
		{
			// Big match checks run in order: a closed activity shows a failure and stops, an
			// unregistered account gets the register prompt, and otherwise the rank list is
			// requested.
			if (!Singleton<ClientRankLogic>.Instance.BInActivity)
			{
				PopPackageLogic.m_pIns.ShowRequestFail("大奖赛活动暂未开启，请稍后再试！");
				return;
			}

			if (!UserAccount.Instance.IsRegisted)
			{
				UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL, "RegistPanel");
				UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
				RegistPanel.m_pIns.FromLevelChoicePanel = true;
				RegistPanel.m_pIns.InitTitle("加入大奖赛", PANEL_NAME.RANKLST_PANEL);
			}
			else
			{
				// The loading animation shown here is hidden by whichever callback runs.
				// RankPanel.PreSet and BringIn run right after the request is sent, not in the
				// callbacks.
				PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, false);
				UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL, "CurRankPanel");
				Singleton<ServerLogic>.Instance.GetRankLstInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
				RankPanel.m_pIns.PreSet();
				UILogic.m_pIns.BringIn(PANEL_NAME.RANKLST_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
			}
		}
		/// 亲子关卡类型（进入亲自赛）
		else if (LevelInfo.Type == LEVEL_AWARD_TYPE.ParentChild)
		{
			QinZiPanelLogic.m_pIns.Invoke_StartQinZi();
		}
	}

	void getRankLstSuccess(string _rankJson)
	{
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
		// The activity flag is read again when the reply comes. If it is off, the previous rank
		// list is shown and the reply is not parsed.
		if (Singleton<ClientRankLogic>.Instance.BInActivity)
		{
			// The reply is split on '|' and its second part parsed as JSON; for example "a|{...}"
			// gives "{...}". A reply with no '|' throws IndexOutOfRangeException.
			var _rankData = LitJson.JsonMapper.ToObject(_rankJson.Split('|')[1]);

			/// 如果是第一次请求了当前榜单，则需要拼接， 如果是自动刷新则覆盖相同数据
			Singleton<ClientRankLogic>.Instance.UpdateCurRankLst(_rankData, false);

			RankPanel.m_pIns.Invoke_ShowCurRankLst();
		}
		else
		{
			RankPanel.m_pIns.Invoke_ShowLastRankLst();
		}
	}

	void getRankLstFail(string _param)
	{
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
		PopPackageLogic.m_pIns.ShowRequestFail("网络请求失败，请稍后重试！");
	}

	/// <summary>
	/// 开箱子动画
	/// </summary>
	public void Invoke_BoxClick()
	{
		/// 强制按钮点击特效限制
		if (LevelChoicePanelLogic.m_pIns.OrnamentForceClick && !needForceClick)
			return;

		// Uses the same forced-click gate as Invoke_Click, but box clicks skip the tutorial and
		// leave-panel checks and don't clear tutorSpecial.
		if (needForceClick)
		{
			needForceClick = false;
			LevelChoicePanelLogic.m_pIns.OrnamentForceClick = false;
			DialogManager.m_pIns.ResetForceClick();
		}

		var _curBoxIndex = LevelInfo.BoxIndex;

		if (LevelInfo.Type == LEVEL_AWARD_TYPE.RewardBox)
		{
			// The opened flag is saved before anything is shown, so a second click returns here
			// and each box opens only once with this saved data.
			if (LocalInfoLogic.m_pIns.GetInt("RewardBox" + LevelInfo.BoxIndex, 0) == 1)
				return;

			/// 本机记录开过了
			LocalInfoLogic.m_pIns.SetInt("RewardBox" + LevelInfo.BoxIndex, 1);
			boxCloseObj.SetActive(false);
			boxOpenObj.SetActive(true);
			stopBoxIdle = true;
			appearAnim.Stop();

			/// 显示内容
			var _contentDict = Singleton<AchievementBoxInfo>.Instance.GetAchievementBoxContent(_curBoxIndex);

			UILogic.m_pIns.RegistPanel(PANEL_NAME.OPENBOX_PANEL, "OpenBoxPanel");

			// The box panel pushes the choice panel when that panel is current, and the character
			// panel otherwise.
			if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL)
			{
				UILogic.m_pIns.BringIn(PANEL_NAME.OPENBOX_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
			}
			else
			{
				UILogic.m_pIns.BringIn(PANEL_NAME.OPENBOX_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
			}

			OpenBoxPanelLogic.m_pIns.InitShow(_contentDict, BOX_TYPE.REWARD);
		}
		/// 大龙猫礼物
		else if (LevelInfo.Type == LEVEL_AWARD_TYPE.BearBox)
		{
			if (LocalInfoLogic.m_pIns.GetInt("BearBox" + LevelInfo.BoxIndex, 0) == 1)
				return;

			/// 本机记录开过了
			LocalInfoLogic.m_pIns.SetInt("BearBox" + LevelInfo.BoxIndex, 1);
			bearPopObj.SetActive(false);

			bearBoxIndex = _curBoxIndex;
			var _content = Singleton<BearBoxConfigInfo>.Instance.GetBearBoxContent(_curBoxIndex);
			// Gold goes through UpdateGold and any other currency through UpdateGem, with
			// CurrencyValue cast to int.
			if (_content.CurrencyType == CURRENCY_TYPE.GOLD)
				GameRunningData.m_pIns.UpdateGold((int)_content.CurrencyValue);
			else
				GameRunningData.m_pIns.UpdateGem((int)_content.CurrencyValue);

			LevelChoicePanelLogic.m_pIns.PlayAcceptAward(_content.CurrencyType, (int)_content.CurrencyValue);
			// Unity's Invoke looks up showThisPop by name after 1.3 seconds, so renaming that
			// method breaks the popup without a compile error. bearBoxIndex must be set before
			// this call.
			Invoke("showThisPop", 1.3f);
		}
	}

	void showThisPop()
	{
		// Box indexes 1 to 3 each open one popup; any other index only gets the panel reset below.
		switch (bearBoxIndex)
		{
		case 1:
			bearBox1Pop();
			break;
		case 2:
			bearBox2Pop();
			break;
		case 3:
			bearBox3Pop();
			break;
		}

		/// 防止图层顺序弄乱，重置一下
		LevelChoicePanelLogic.m_pIns.gameObject.SetActive(false);
		LevelChoicePanelLogic.m_pIns.gameObject.SetActive(true);
	}

	/// <summary>
	/// VIP介绍
	/// </summary>
	void bearBox1Pop()
	{
		// Opens the VIP panel over the choice panel; OnEnter runs after BringIn.
		UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL, "VIPInfoPannel");
		UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);

		VipSystemPanelLogic.m_pIns.OnEnter();
	}

	/// <summary>
	/// 父母权限解锁
	/// </summary>
	void bearBox2Pop()
	{
		// Only the first locked hero in the order BHFather, BHMother, Sugar gets a popup; if all
		// three are unlocked, nothing is shown.
		if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.BHFather].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			PopPackageLogic.m_pIns.ShowMrRightPackage();
		else if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.BHMother].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			PopPackageLogic.m_pIns.ShowGoddesPackage();

		else if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.Sugar].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(RoleLogicNew.HeroType.Sugar);
	}

	/// <summary>
	/// 小因 糖果 铁面人 权限解锁
	/// </summary>
	void bearBox3Pop()
	{
		// The same rule applies here, with IronFaceMan, MeiXian and Panada in that order.
		if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			PopPackageLogic.m_pIns.ShowIconFacePackage();
		else if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.MeiXian].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(RoleLogicNew.HeroType.MeiXian);
		else if (GameRunningData.m_pIns.LoadedHeroInfoMap[RoleLogicNew.HeroType.Panada].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
			SuitCharacterPanel.m_pInstance.ShowUnlockNewRolePop(RoleLogicNew.HeroType.Panada);
	}

	/// <summary>
	/// Shows the deferred finger hint once the tutorial is off, if the panel still waits for a
	/// forced click and PlayAppearAinm skipped the hint.
	/// </summary>
	void OnEnable()
	{
		/// 只是第一个引导掉用
		if (LevelChoicePanelLogic.m_pIns.OrnamentForceClick && !Singleton<TutorialControl>.Instance.IsTutorialEnable && tutorSpecial)
			DialogManager.m_pIns.ForceClick(transform, "FingerAnim");
	}
}
