/*
 * Drives the game's start screen, where each Invoke_ handler is a button callback. Most handlers
 * register a panel with UILogic, bring it in and push INIT_PANEL so that back navigation returns
 * here. Tutorial mode blocks most entries and hides buttons. Enabling the panel resets level-entry
 * state and refreshes the mail badge, and the logo animation starts once and is then looped from
 * Update. Rank mode has an offline path that offers endless mode and an online path that requests
 * the rank list asynchronously.
 */
using UnityEngine;
using System;
using LitJson;
using GameLogicNew.RoleLogicNew;

/// <summary>
/// 初始界面操作逻辑
/// </summary>
public class InitPanelLogic : BaseWin
{
	/// <summary>
	/// When no instance exists yet, the panel is registered first. The value returned is whatever
	/// _pIns holds afterwards, and Awake is the only place in this class that assigns it.
	/// </summary>
	private static InitPanelLogic _pIns=null;public static InitPanelLogic m_pIns{
		get{
			if (_pIns==null)
				UILogic.m_pIns.RegistPanel(PANEL_NAME.INIT_PANEL,"InitPanel");
			return _pIns;
		}
		private set{_pIns=value;}
	}
	public void Init(){
	}
	GameExitTip _gameExitTipObj;GameExitTip gameExitTipObj{
		// The tip is loaded on first use and bound to this panel, so Init runs a single time per
		// instance.
		get{
			if(null==_gameExitTipObj)
			{
				_gameExitTipObj=PopPackageLogic.m_pIns.LoadTip<GameExitTip>("GameExitTip");
				_gameExitTipObj.Init(this);	
			}
			return _gameExitTipObj;}}
	
	public UISprite LastBG;
	public Animation startAnim;

	/// <summary>
	/// PlayIconAnim sets this flag so the delayed logo animation is scheduled only once.
	/// </summary>
	private bool havePlay=false;
	[SerializeField]
	private float time=0.8f;
	public GameObject[] TutorHidQinZi;

	public GameObject Finger;
	public UIPlayTween[] InitPanelCloseTween;
	
	public GameObject BackBtn;
	public GameObject SetBtn;
	public GameObject MailBtn;
	private bool isFirstNoNetTip;
	private bool isFirstLoad=false;
	
	public GameObject GiveGemTips;
	public void Awake ()
	{
		m_pIns=this;
		// Requires a TweenPosition on the same object. When that tween finishes, the UI under
		// freshRoot is refreshed.
		EventDelegate.Add(GetComponent<TweenPosition>().onFinished,new EventDelegate.Callback(
			()=>{
				PopPackageLogic.m_pIns.CallBack_RefreshUI(freshRoot);
			}));
		UIBackgroundFit.AdaptiveLastBG(LastBG);
	}

	public void ShowTutorHidQinZi(bool _set)
	{
		for(int i=0;i<TutorHidQinZi.Length;i++)
		{
			TutorHidQinZi[i].SetActive(_set);
		}
		for(int i=0;i<InitPanelCloseTween.Length;i++)
		{
			InitPanelCloseTween[i].enabled=_set;
		}
		// The finger guide is shown exactly when the other objects and the close tweens are turned
		// off.
		Finger.SetActive(!_set);
		
	}

	#region panelChange
	public void Invoke_CharacterPanel()
	{
		CollectInfoManager.instance.GuideEvent("Guide_GoStart");
		CollectInfoManager.GameLogin();
		CollectInfoManager.instance.OnSelfItemOnce("1","");
		// This channel's pay info is cast to PayThreeNet to show its loading screen.
		if(GameRunningData.m_pIns.m_bIsKugouChannel)
		{
			PayThreeNet payManager=(PayThreeNet)PGIAPManager.sharedInstance.payInfo;
			payManager.YKLoading();
		}		
		// The tutorial decides when to run enterCharacterPanel, which is passed in as the
		// continuation.
		Singleton<UpgradeTutorial>.Instance.CharacterPanelTutorial(Finger,enterCharacterPanel);
	}
	
	void enterCharacterPanel()
	{
		TimeLimitActivityColdDown.instance.m_bIsStart=true;
		UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		// True marks normal level entry; enterEndlessModel sets the same flag to false.
		Singleton<InitPanelData>.Instance.EnterLevel=true;
		if(Singleton<RoleGiftManager>.Instance.EnableGiftPop)
		{
			PopPackageLogic.m_pIns.ShowGodGoddesPackage();
		}
		
		UnLockCharacterWin.m_pInstance.OnExit();
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void Invoke_OptionsPanel()
	{
		UILogic.m_pIns.RegistPanel(PANEL_NAME.OPTIONS_PANEL,"OptionsPanel");
		GameRunningData.m_pIns.RegistOption();
		UILogic.m_pIns.BringIn(PANEL_NAME.OPTIONS_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void Invoke_ShowExitGameTip()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		// The three-net channel hands exit to its SDK, while other channels show the in-game
		// GameExitTip.
		if(PGIAPManager.sharedInstance.payChannel==PAY_CHANNEL.PC_THREENET)
		{
			PayThreeNet payManager=(PayThreeNet)PGIAPManager.sharedInstance.payInfo;
			payManager.Exit();
		}
		else
		{
			DefaultExit();
		}
	}
	
	public void DefaultExit()
	{
		gameExitTipObj.Show(true);
	}
	
	public void Invoke_ExitGameTipYes()
	{
		SoundController.m_pIns.PlaySoundByName("Button");
		Application.Quit();
	}
	
	public void Invoke_ExitGameTipNo()
	{
		SoundController.m_pIns.PlaySoundByName("Button");
		gameExitTipObj.Show(false);
	}
	
	public void Invoke_MoreGame()
	{
		if(PGIAPManager.sharedInstance.payChannel==PAY_CHANNEL.PC_THREENET)
		{
			PayThreeNet payManager=(PayThreeNet)PGIAPManager.sharedInstance.payInfo;
			payManager.More();
		}
		else
		{
		}
		
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void PlayIconAnim()
	{
		// Only the first call hides the logo and schedules delayPlayAnim after time seconds, which
		// is 0.8 by default.
		if(!havePlay)
		{
			startAnim.gameObject.SetActive(false);
			Invoke ("delayPlayAnim", time);
			havePlay=true;
		}
	}
	
	void delayPlayAnim()
	{
		startAnim.gameObject.SetActive(true);
		startAnim.Play("LogoInitAnim");
		SoundController.m_pIns.PlaySoundByName("LOGO");
	}
	
	void Update()
	{
		// Once LogoInitAnim has ended, the ROLL clip restarts whenever it stops, as long as this
		// panel is current and the logo is visible. This makes the clip loop.
		if((UILogic.m_pIns.CurPanelName==PANEL_NAME.INIT_PANEL)&&startAnim.gameObject.activeSelf
			&&!startAnim.isPlaying)
		{
			startAnim.Play("LogoInitAnim_ROLL");
		}
		
		
	}
	
	public void InitRedeemBtn()
	{
		bool enableTutorial=Singleton<TutorialControl>.Instance.IsTutorialEnable;
		// During the tutorial the back and settings buttons are hidden. ShowTutorHidQinZi(false)
		// also disables the close tweens and shows the finger.
		BackBtn.SetActive(!enableTutorial);
		SetBtn.SetActive(!enableTutorial);
		ShowTutorHidQinZi(!enableTutorial);

	}
	
	public void Invoke_ShowPK()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		// Unregistered players during an active PK go to registration, which is given
		// PKENTERANCEPANEL as its destination.
		if(Singleton<PKActivityManager>.Instance.IsActive() && !UserAccount.Instance.IsRegisted)
		{
			UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL,"RegistPanel");
			UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
			RegistPanel.m_pIns.InitTitle("加入PK赛",PANEL_NAME.PKENTERANCEPANEL);
			RegistPanel.m_pIns.Invoke_RndUserName();
		}
		else
		{
			// The IronFaceMan gift pops up only if gift pops are enabled, that hero's state is
			// UNLOCK and its gift is enabled.
			if(Singleton<RoleGiftManager>.Instance.EnableGiftPop
				&&GameRunningData.m_pIns.LoadedHeroInfoMap[HeroType.IronFaceMan].RoleRunningInfoObj.HeroState==HERO_STATE.UNLOCK
				&&Singleton<RoleGiftManager>.Instance.EnableIronFaceGift)
			{
				PopPackageLogic.m_pIns.IsShowPKIF=true;
				PopPackageLogic.m_pIns.ShowIconFacePackage();
			}
			PKEntrancePanelLogic.m_pIns.Init();
			UILogic.m_pIns.BringIn(PANEL_NAME.PKENTERANCEPANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
			SoundController.m_pIns.PlaySoundByName("Button");
		}
		
	}
	#endregion
	#region MailFriendData
	
	public void Invoke_OpenMailPanel()
	{
		UILogic.m_pIns.RegistPanel(PANEL_NAME.MAIL_PANEL,"MailPanel");
		UILogic.m_pIns.BringIn(PANEL_NAME.MAIL_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		Singleton<MailRefreshLogic>.Instance.RefreshMail();
	}
	
	void enterEndlessModel()
	{
		Singleton<PrixLogic>.Instance.IsInEndlessModel=true;
		// Setting this flag makes later offline rank attempts skip the no-network tip.
		isFirstNoNetTip=true;
		TimeLimitActivityColdDown.instance.m_bIsStart=true;
		UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		Singleton<InitPanelData>.Instance.EnterLevel=false;
		UnLockCharacterWin.m_pInstance.OnExit();
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void Invoke_EnterRankModel()
	{
		
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		Singleton<PrixLogic>.Instance.IsInEndlessModel=false;
		// Without server ticking, rank mode counts as offline. The tip's confirm button calls
		// enterEndlessModel, and once that has run the tip is skipped.
		if(!Singleton<ServerTimeManager>.Instance.TickEnable)
		{
			if(!isFirstNoNetTip)
			{
				PopPackageLogic.m_pIns.ShowFailTip("网络无法连接！","大奖赛需联网进行，请确保网络良好","单机模式","退出","进入无尽模式",string.Empty,enterEndlessModel,null);
				CollectInfoManager.instance.OnSelfItem("30","");
			}
			else
			{
				enterEndlessModel();
				CollectInfoManager.instance.OnSelfItem("30","");
			}
		}
		else
		{
			if(!Singleton<ClientRankLogic>.Instance.BInActivity)
			{
				PopPackageLogic.m_pIns.ShowRequestFail("大奖赛活动暂未开启，请稍后再试！");
				return;
				
			}
			if(!UserAccount.Instance.IsRegisted)
			{
				UILogic.m_pIns.RegistPanel(PANEL_NAME.REGIST_PANEL,"RegistPanel");
					UILogic.m_pIns.BringIn(PANEL_NAME.REGIST_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
				RegistPanel.m_pIns.InitTitle("加入大奖赛",PANEL_NAME.RANKLST_PANEL);
				RegistPanel.m_pIns.Invoke_RndUserName();
			}
			else
			{
				// A loading animation shows while GetRankLstInfo runs. The rank panel is preset
				// and brought in immediately, and either callback hides the animation.
				PopPackageLogic.m_pIns.ShowRequestCacheAnim(true,false);
				UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL,"CurRankPanel");
				
				Singleton<ServerLogic>.Instance.GetRankLstInfo(UserAccount.Instance.UID,getRankLstSuccess,getRankLstFail);
				
				RankPanel.m_pIns.PreSet();
				UILogic.m_pIns.BringIn(PANEL_NAME.RANKLST_PANEL);
				UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
				CollectInfoManager.instance.OnSelfItem("38","");
			}
			
		}
	}
	
	void getRankLstSuccess(string _rankJson)
	{
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false,false);
		// The activity flag is read again when the reply arrives. If it is still on, only the
		// segment after the first '|' is parsed as the current list; otherwise the last list is
		// shown.
		if(Singleton<ClientRankLogic>.Instance.BInActivity)
		{
			JsonData rootObj=JsonMapper.ToObject(_rankJson.Split('|')[1]);//rankjson有一个成功|缺失情况。
			Singleton<ClientRankLogic>.Instance.UpdateCurRankLst(rootObj,false);
			RankPanel.m_pIns.Invoke_ShowCurRankLst();
		}
		else
		{
			RankPanel.m_pIns.Invoke_ShowLastRankLst();
		}
	}
	
	void getRankLstFail(string _param)
	{
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false,false);
		PopPackageLogic.m_pIns.ShowRequestFail("网络请求失败，请稍后重试！");
	}
	
	public void Invoke_EnterVipSystemPanel()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL,"VIPInfoPannel");
		UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);

		VipSystemPanelLogic.m_pIns.OnEnter();
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	#endregion
	
	#region OnEnable
	void OnEnable()
	{
		Singleton<PrixLogic>.Instance.GameFinish_Rank();
		InitRedeemBtn ();
		// The gem tip appears only at VIP level 0.
		GiveGemTips.SetActive(Singleton<VipRunningData>.Instance.CurVipLevel==0);
		Singleton<InitPanelData>.Instance.EnterLevel=false;
		// The first enable defers the mail refresh by 0.5 s, and later enables refresh at once.
		if(isFirstLoad)
        {
            refreshBGMail();
		}
		if(!isFirstLoad)
		{
			isFirstLoad=true;
			Invoke("refreshBGMail",0.5f);
		}

	}
	void refreshBGMail()
	{
		// initMailNewCount is passed as the callback that updates the badge.
		Singleton<MailRefreshLogic>.Instance.RefreshBGMail(initMailNewCount);
	}
		
	[SerializeField]
	UILabel mailNewCountTxt;
	
	[SerializeField]
	GameObject freshRoot;
	
	void initMailNewCount()
	{
		
		// The badge is hidden when there is no new mail, for example when the count is 0.
		mailNewCountTxt.gameObject.SetActive(Singleton<MailManager>.Instance.MailNewCount>0);
		mailNewCountTxt.SetText(Singleton<MailManager>.Instance.MailNewCount);
	}
	#endregion
	public void Invoke_EnterActivityCenter()
	{
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		UILogic.m_pIns.RegistPanel(PANEL_NAME.ACTIVITYCENTER_PANEL,"ActivityCenterPanel");
		UILogic.m_pIns.BringIn(PANEL_NAME.ACTIVITYCENTER_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		// The activity view is filled with the current item list and then redrawn.
		ActivityViewManager.m_pIns.ShowMailInfo(Singleton<ActivityItemManager>.Instance.ItemLst);
		ActivityViewManager.m_pIns.RefreshShow();
	}
	
	public UILabel GetMailNewCountTxt()
	{
		return mailNewCountTxt;
	}
	void Start()
	{		
		// Sets the badge from the count already held by MailManager.
		initMailNewCount();
		BackBtn.SetActive(BackBtn.activeSelf);
	}

	public void Invoke_StartQinZi()
	{
		QinZiPanelLogic.m_pIns.Invoke_StartQinZi();
	}
	
	public void Invoke_QuestionButton()
	{
		UILogic.m_pIns.RegistPanel(PANEL_NAME.QUESTION_PANEL,"QuestionPanel");
		GameRunningData.m_pIns.RegistQuestion();
		// The question panel is put in its rules state, with its remaining chances updated, before
		// it is brought in.
		QuestionPanelLogic.m_pIns.ChangeQuestionStateShow(QuestionState.REGULATION);
		QuestionPanelLogic.m_pIns.UpdateRemainChance();
		UILogic.m_pIns.BringIn(PANEL_NAME.QUESTION_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public UILabel OneMinCountDown_lab;
	public UILabel LimitPreActivity_lab;
	
	public UILabel LimitActivityNotStart_Lab;
	public GameObject Limit_Pic;
	public GameObject Active_Pic;
	public void Invoke_OpenLimitActivityIntro()
	{
		PopPackageLogic.m_pIns.Invoke_OpenLimitActivityIntro();
	}
}
