/*
 * Shows the end-of-run results screen and settles the run's rewards. During a run, the handlers
 * added by BindCurStatisticsInfoShow copy live gold, gem, score, distance and kill counts into
 * labels and counters. At the end, ShowNewRecord picks the record texts and sends analytics, then
 * calls UpdateData. UpdateData shows buff percentages, writes score and statistics, calls
 * LaterSettlement for today's and all-time bests, and either credits currency or starts
 * RoleMaxReward to apply multipliers first. SetTotalScore and the two buff setters must run before
 * UpdateData. The exit buttons wait on CouldExitFinishPanel, and QinZi, PK, rank and tutorial
 * modes change most steps.
 */
using Io;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using GameLogicNew.RoleLogicNew;
public class FinishPanelLogic : BaseWin {
	[SerializeField]
	UIPlayTween[] forceColseTweenArr;
	/// <summary>
	/// These two arrays are registered with QinZiPanelLogic in Awake as objects it shows or hides,
	/// so their contents must be assigned before this component wakes.
	/// </summary>
	[SerializeField]
	GameObject[] qinZiShowArr;
	[SerializeField]
	GameObject[] qinZiHideArr;
	public UILabel CoinNumText;
	public UILabel JewelNumText;
	public UILabel TotalScoreText;
	public UILabel DistanceText;
	public UILabel GhostKillText;
	/// <summary>
	/// Gate for the restart, powerup, upgrade and rank buttons. setCouldExit sets it two seconds
	/// after UpdateData, and ShowNewRecord sets it at once in tutorial or PK mode.
	/// ShowSpecialEffect clears it.
	/// </summary>
	public bool CouldExitFinishPanel;
	
	public UISprite StarSprite;
	float starRotSpeed = 0.8f;

	[SerializeField]
	UISprite bg;

	[SerializeField]
	GameObject refreshRoot;
	float timer;//计数器，计算星星播放时间
	int index;

	/// <summary>
	/// Sums of the per-source buff fractions from scoreBuffPreNumber and coinBuffPreNumber.
	/// UpdateData adds to them without clearing first, so they rely on being zero from the end of
	/// the previous UpdateData or from Reset.
	/// </summary>
	float scoreNumber;
	float coinNumber;
	public int TotalCoin;/// 总金币数
	public int TotalMonster;//总打怪数
	public Int _totalFruit;//总水果数
	public Int _totalNumber;//总数字数

	public Int TotalDistance;/// 总距离

	/// <summary>
	/// Multipliers chosen by RoleMaxReward and applied to the run's Gem and Gold after the buff
	/// animations.
	/// </summary>
	float gemRate;
	float coinRate;

	//新纪录提示
	public GameObject NewRecord;
	public UILabel text_highRecord;
	public UISprite pic_theResults;//新纪录：结果 2个图片
	public UnityEngine.Animation theResultAnim;//结果动画：有新纪录时就播放
	/// <summary>
	/// Set by ShowNewRecord when the stored best score is 0, and read later in the same settlement
	/// by LaterSettlement.
	/// </summary>
	bool firstPlayGame;

	//是否有新纪录
	public bool newHisRecord;
	/// <summary>
	/// Best score saved today under the local key "TodayGameScore", read and updated in
	/// LaterSettlement.
	/// </summary>
	int toDayScore;
	public bool toDayBestScore;
	// share award tip object
	public GameObject ShareAwardTipObj;
	public GameObject SharaBtnObj;
	ShareSuccessAwardTip _shareSuccessAwardTipObj;
	HighScoreShareTip _highScoreShareTipObj;

	/// <summary>
	/// Parsed by ShareCodeInit and passed along when the high-score share tip opens.
	/// </summary>
	int shareCode;

	public GameObject CoinBuffObj;//金币收集buff
	public GameObject ScoreBuffObj;//提升分数buff
	public GameObject RoleMaxBuffObj;//英雄MaX等级buff
	public GameObject ActivityAwardBuffObj;//活动触发buff
	public GameObject VipAwardBuffObj;//Vip等级

	public Animation ScoreEffectAnim;
	public Animation CoinEffectAnim;
	public Animation CandyEffectAnim;

	public GameObject AnimaObj1;
	public GameObject AnimaObj2;
	public Animation anim_1;
	public Animation anim_2;
	//each buff info
	//宝石buff倍率
	public UILabel GemAddition_lab;
	//金币buff倍率
	public UILabel CoinAddition_lab;
	//特效
	public Animation[] BuffAnim;
	//分数buff数值
	public UILabel ScoreBuffNumber;
	//金币buff数值
	public UILabel CoinBuffNumber;

	/// <summary>
	/// Fixed slot order matches the parameters of SetEachScoreBuffValue (5 slots) and
	/// SetEachCoinBuffValue (4 slots).
	/// </summary>
	float[] scoreBuffPreNumber = new float[5];
	float[] coinBuffPreNumber = new float[4];

	/// <summary>
	/// Set only through SetTotalScore. showTotalScore displays it, and UpdateData copies it into
	/// CurStatisticsInfo.Score outside the tutorial.
	/// </summary>
	int totalScore;
	bool startShowEffect;
	float effectTimer;
	public float nextPlayTimer = 1f;
	/// <summary>
	/// Delay before the next celebration effect in playSpecialEffect: 0.4 s before the first, then
	/// 0.7 s, then 0.3 s.
	/// </summary>
	float nextPlayTime = 0.4f;
	/// <summary>
	/// Index of the next effect to spawn (0, 1 or 2); StopSpecialEffect sets it back to 0.
	/// </summary>
	int playNumber;
	/// <summary>
	/// Offsets from the panel position for the two small effects, mirrored on x.
	/// </summary>
	Vector3 firstPos = new Vector3(-.2f,.7f,-.5f);
	Vector3 secondPos = new Vector3(.2f , .7f , -.5f);

	public bool IsForceIntoUpgrade;

	bool couldEnterRank;
	RankAskTip _rankAskTypObj;

	public Animation PackageAnim;

	[SerializeField]UILabel enterRankLstTxt;
	[SerializeField]UILabel restartGameTxt;
	[SerializeField]NGUIButton invokeBtn;
	[SerializeField]NGUIButton returnBtn;
	[SerializeField]NGUIButton rankBtn;
	[SerializeField]UILabel couldUpgradeNumTxt;

    #region 单例接口
    //要限定为私有的，否则有地方可以new而不是单例使用
    private static FinishPanelLogic _pIns = null;

    /// <summary>
    /// Lazy access: when no instance exists yet, the panel is registered as "FinishPanel" with
    /// UILogic. The getter returns _pIns afterwards, and only Awake fills it in.
    /// </summary>
    public static FinishPanelLogic m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.FINISH_PANEL, "FinishPanel");
            }

            return FinishPanelLogic._pIns;
        }

        private set { FinishPanelLogic._pIns = value; }
    }
	#endregion


	void Awake()
	{
		// Publishes this object as the singleton before the registration and init steps below,
		// which may touch m_pIns.
		m_pIns = this;

		for(int i=0; i<qinZiShowArr.Length; i++){
			QinZiPanelLogic.m_pIns.RegistQinZiShow(qinZiShowArr[i]);
		}
		for(int i=0; i<qinZiHideArr.Length; i++){
			QinZiPanelLogic.m_pIns.RegistQinZiHide(qinZiHideArr[i]);
		}
		
		// Null slots in the serialized array are tolerated here; the QinZi arrays above are not
		// null-checked.
		for(int i=0; i<forceColseTweenArr.Length; i++){
			if(forceColseTweenArr[i] != null)
				Singleton<InitPanelData>.Instance.RegistTween(forceColseTweenArr[i]);
		}
		InitFinishPanel();

		// EventDelegate.Set replaces any existing onFinished handlers, so the refresh runs once
		// per finished slide. The object must carry a TweenPosition, or GetComponent returns null
		// here.
		EventDelegate.Set(gameObject.GetComponent<TweenPosition>().onFinished, () =>
		                                                        {
			PopPackageLogic.m_pIns.CallBack_RefreshUI(refreshRoot);
		});

		UIBackgroundFit.AdaptiveBG(bg);

		// Keeps the upgrade-count badge current while the panel lives; OnEnable also pushes the
		// current count, because changes can happen while it is hidden.
		Singleton<PowerupLogic>.Instance.OnCouldUpgradeNumChangeEvent += onCouldUpgradeNumChangeHandler;
	}

	/// <summary>
	/// Setting this also updates the QinZi goal counter, and in QinZi game 2 checks whether the
	/// value beats the first game. Assigning the same value again repeats both calls.
	/// </summary>
	public Int totalFruit{
		get{
			return _totalFruit;
		}
		set{
			_totalFruit = value;
			if(QinZiPanelLogic.m_pIns != null){
				QinZiPanelLogic.m_pIns.ChangeGoalNumber(value);
			}
			if(QinZiLogic.m_pIns != null && QinZiLogic.m_pIns.CurrentGameNum == 2){
				QinZiLogic.m_pIns.WhetherExceed(value);
			}
		}
	}

	public Int totalNumber{
		get{
			return _totalNumber;
		}
		set{
			_totalNumber = value;
			if(QinZiPanelLogic.m_pIns != null){
				QinZiPanelLogic.m_pIns.ChangeGoalNumber(value);
			}
			if(QinZiLogic.m_pIns != null && QinZiLogic.m_pIns.CurrentGameNum == 2){
				QinZiLogic.m_pIns.WhetherExceed(value);
			}
		}
	}
	/// <summary>
	/// Main settlement step, reached from ShowNewRecord. It must come after SetTotalScore and the
	/// buff setters, because it reads totalScore and both buff arrays.
	/// </summary>
	public void UpdateData()
	{
		// Example: score buffs of 0.1 and 0.2 with the rest 0 give scoreNumber 0.3, shown as about
		// 30 percent. A total of 0 leaves the badge hidden.
		for(int i=0; i<scoreBuffPreNumber.Length; i++){
			scoreNumber += scoreBuffPreNumber[i];
		}
		for(int i=0; i<coinBuffPreNumber.Length; i++){
			coinNumber += coinBuffPreNumber[i];
		}
		if(scoreNumber != 0){
			ScoreBuffObj.SetActive(true);
			ScoreBuffNumber.SetText(scoreNumber * 100 + "%");
		}
		if(coinNumber != 0){
			CoinBuffObj.SetActive(true);
			CoinBuffNumber.SetText(coinNumber * 100 + "%");
		}
		// In QinZi mode the big number is the value of the current goal, not the score, and it is
		// also stored as CurrentGameResult for comparing the two games.
		if(QinZiLogic.m_pIns.IsInQinZiMode){
			ScoreBuffObj.SetActive(false);
			int temp_1 = 0;
			switch (QinZiLogic.m_pIns.ChildInfo.CurGoal) {
			case QinZiGameTarget.HIGHERSCORE:
				temp_1 = totalScore;
				// Only the score goal gets the delayed score animation. It writes totalScore over
				// temp_1 in the label 1.5 s later, and the two match only if the score goal's
				// value equals totalScore.
				Invoke("showTotalScore" , 1.5f);
				break;
			case QinZiGameTarget.MORECOINS:
				temp_1 = TotalCoin;
				break;

			case QinZiGameTarget.MOREFRUIT:
				temp_1 = (int)totalFruit;
				break;

			case QinZiGameTarget.MOREMONSTER:
				temp_1 = TotalMonster;
				break;
			case QinZiGameTarget.MORENUMBER:
				temp_1 = (int)totalNumber;
				break;
			default:
				break;
			}
			QinZiLogic.m_pIns.CurrentGameResult = temp_1;
			TotalScoreText.SetText(temp_1);
		}else{
			// In PK mode the score animation is skipped, and TotalScoreText keeps whatever the
			// score-change handler last wrote.
			if (!PKRunningLogic.m_pIns.BeInPKModel) {
				base.Invoke("showTotalScore" , 1.5f);
			}
		}
		// Invoke is called by method name, so renaming setCouldExit or showTotalScore silently
		// stops these timers.
		Invoke("setCouldExit", 2f);
		// In the tutorial the run is not written to statistics or rankings.
		if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			///追加逻辑
			RoleRunLogic.m_pIns.CurStatisticsInfo.Score = totalScore;

			// Rank updates run only in the plain mode: not QinZi, rank or PK.
			if(!QinZiLogic.m_pIns.IsInQinZiMode 
			   && !Singleton<PrixLogic>.Instance.IsInRankModel 
			   && !PKRunningLogic.m_pIns.BeInPKModel)
			{
				RankPanelLogic.m_pIns.UpdatePlayerScore() ;
				RankLogic.m_pIns.WhetherRankingRise();
				if(RankLogic.m_pIns.ForceSeeRank)
				{
					RankPanelLogic.m_pIns.RankRiseChange();
				}
			}
			
			GameRunningData.m_pIns.UpdateTotalStatisticsInfo(RoleRunLogic.m_pIns.CurStatisticsInfo);
		}
        // Runs before scoreNumber and coinNumber are cleared and before currency is credited. It
        // compares the current score with the best stored before UpdateSingleStatisticsInfo.
        LaterSettlement();
		scoreNumber = 0;
		coinNumber = 0;
		// A max-level hero, an active activity award or any VIP level sends crediting through
		// RoleMaxReward, which multiplies Gem and Gold first. Otherwise currency is credited
		// unchanged right here.
		if (GameRunningData.m_pIns.RoleLevelMax(GameRunningData.m_pIns.CurHeroType)
		    || GameRunningData.m_pIns.m_bIsActivityAwared
		    || Singleton<VipRunningData>.Instance.CurVipLevel > 0) {
			StartCoroutine("RoleMaxReward");
		} else {
			GameRunningData.m_pIns.UpdateCurrencyInfo (RoleRunLogic.m_pIns.CurStatisticsInfo);
		}

		// Hidden here so buff effects shown in an earlier visit don't stay on screen.
		for(int i=0; i<BuffAnim.Length; i++){
			BuffAnim[i].gameObject.SetActive(false);
		}
	}

	void showTotalScore(){
		ScoreEffectAnim.gameObject.SetActive(true);
		ScoreEffectAnim.Play();
		TotalScoreText.SetText(totalScore);
	}
	void setCouldExit(){
		CoinBuffObj.transform.localScale = Vector3.one;
		ScoreBuffObj.transform.localScale = Vector3.one;
		CouldExitFinishPanel = true;
	}

	//英雄MAX ＋ 活动双倍 ＋ VIP特权＝》整个结果界面播放滚动收取效果
	IEnumerator RoleMaxReward(){
		// Coroutine started by name from UpdateData. The waits below stagger the buff badges 0.3 s
		// apart before the currency is multiplied and credited.
		yield return new WaitForSeconds(1f);
		
		float tGemRate = ActivityLogic.m_pIns.GemRate;//活动英雄兰钻石奖励
		float tCoinRate = ActivityLogic.m_pIns.CoinRate;//活动英雄兰金币奖励

		//英雄满级 且 有活动的情况 奖励 X4
		if(GameRunningData.m_pIns.RoleLevelMax(GameRunningData.m_pIns.CurHeroType)
		   && GameRunningData.m_pIns.m_bIsActivityAwared){
			//如果不是活动模式
			if (!Singleton<PrixLogic>.Instance.IsInRankModel 
				&& !Singleton<PrixLogic>.Instance.IsInEndlessModel)
			{
				// Outside rank and endless modes the activity's own rates are dropped, so max
				// level plus activity gives a flat X2. In those modes, an activity GemRate of 1.5
				// gives 2 + 1.5 = 3.5.
				tGemRate = 0;
				tCoinRate = 0;
			}
			gemRate = 2 + tGemRate;
			GemAddition_lab.SetText("X" + gemRate);
			coinRate = 2 + tCoinRate;
			CoinAddition_lab.SetText("X" + coinRate);

			RoleMaxBuffObj.SetActive(true);
			yield return new WaitForSeconds(.3f);
			RoleMaxBuffObj.SetActive(false);

			ActivityAwardBuffObj.SetActive(true);
			yield return new WaitForSeconds(.3f);
		} else if (GameRunningData.m_pIns.RoleLevelMax(GameRunningData.m_pIns.CurHeroType)
		    && !GameRunningData.m_pIns.m_bIsActivityAwared) {
			//英雄满级 无活动 奖励 X2
			gemRate = 2;
			// Max-level hero without an activity: a fixed X2 for both gems and gold.
			coinRate = 2;
			GemAddition_lab.SetText("X" + gemRate);
			CoinAddition_lab.SetText("X" + coinRate);
			
			RoleMaxBuffObj.SetActive(true);
			yield return new WaitForSeconds(.3f);
		} else if (!GameRunningData.m_pIns.RoleLevelMax(GameRunningData.m_pIns.CurHeroType)
		    && GameRunningData.m_pIns.m_bIsActivityAwared) {
			//英雄没满级 且 有活动 活动奖励 X2
			//如果不是活动模式
			if (!Singleton<PrixLogic>.Instance.IsInRankModel 
			    && !Singleton<PrixLogic>.Instance.IsInEndlessModel)
			{
				// Activity without a max-level hero: X1 outside rank and endless modes; inside
				// them the activity rates are used as they are, with no base added.
				tGemRate = 1;
				tCoinRate = 1;
			}
			gemRate = tGemRate;
			GemAddition_lab.SetText("X" + gemRate);
			coinRate = tCoinRate;
			RoleMaxBuffObj.SetActive(false);
			CoinAddition_lab.SetText("X" + coinRate);
			
			ActivityAwardBuffObj.SetActive(true);
			yield return new WaitForSeconds(.3f);
		} else {
			//默认图片
			gemRate = 1;
			// Neither case applies, so the run's amounts start unchanged. This is reached when
			// only VIP started the coroutine.
			coinRate = 1;
		}

		//VIP特权
			coinRate += Singleton<VipRunningData>.Instance.GetVipInfo().UPCoinRate4Show;
		// Vip 特权 等级大于0
		if (Singleton<VipRunningData>.Instance.CurVipLevel != 0) {
			//预先隐藏灰色面板和超级MAXBUFF面板
			RoleMaxBuffObj.SetActive(false);
			// With a VIP level the other badges are hidden and only the VIP badge is shown; the
			// coin label then includes the VIP bonus added just above.
			ActivityAwardBuffObj.SetActive(false);
			CoinAddition_lab.SetText("X" + coinRate);
			VipAwardBuffObj.SetActive(true);
			yield return new WaitForSeconds(.3f);
		}
		
		//show special effect
		CandyEffectAnim.gameObject.SetActive(true);
		// Each animation's object is turned on before Play, because Play has no visible effect on
		// an inactive object.
		CandyEffectAnim.Play();
		CoinEffectAnim.gameObject.SetActive(true);
		CoinEffectAnim.Play();

		AnimaObj1.SetActive (true);
		AnimaObj2.SetActive (true);
		anim_1.gameObject.SetActive (true);
		anim_1.Play ();
		anim_2.gameObject.SetActive (true);
		anim_2.Play ();

		// The coin buff fractions are added on top of the multiplier. Example: X2 from max level,
		// 0.5 from VIP and buffs of 0.2 give 2.7, so 100 gold becomes 270.
		for(int i=0; i<coinBuffPreNumber.Length; i++){
			coinRate += coinBuffPreNumber[i];
		}
		// The cast truncates: 15 gems at X3.5 is 52.5 and becomes 52.
		RoleRunLogic.m_pIns.CurStatisticsInfo.Gem = (int)(RoleRunLogic.m_pIns.CurStatisticsInfo.Gem * gemRate);
		RoleRunLogic.m_pIns.CurStatisticsInfo.Gold = (int)(RoleRunLogic.m_pIns.CurStatisticsInfo.Gold * coinRate);
		GameRunningData.m_pIns.UpdateTotalStatisticsInfo(RoleRunLogic.m_pIns.CurStatisticsInfo);
		GameRunningData.m_pIns.UpdateCurrencyInfo (RoleRunLogic.m_pIns.CurStatisticsInfo);
		// Nothing follows this wait, so it only keeps the coroutine alive until both effect clips
		// have had time to finish.
		yield return new WaitForSeconds( anim_2.clip.length + CandyEffectAnim.clip.length);
	}

	public void Invoke_RestartGame()
	{
		// Together with the next check, this returns whenever the tutorial is on or the exit gate
		// is still closed.
		if(!CouldExitFinishPanel && !Singleton<TutorialControl>.Instance.IsTutorialEnable){
			return;
		}

		if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}

		//强制查看排行版
		if (!Singleton<TutorialControl>.Instance.IsTutorialEnable && RankLogic.m_pIns.ForceSeeRank)
		{
			// When the ranking must be viewed, the button opens the rank panel instead of
			// restarting.
			UILogic.m_pIns.BringIn (PANEL_NAME.RANK_PANEL);
			RankPanelLogic.m_pIns.EnterRankPanel(true);
		}
		else
		{
			// Cameras and effects are reset before the new run starts, so the main panel opens
			// with its own camera framing.
			CameraController.m_pIns.MainPanelRoleSetCamera();
			CameraController.m_pIns.CharacterPanelRoleResetCamera();
			
			StopSpecialEffect();
			
			//如果是千篇一律的角色皮肤面板之前在操作中那么操作状态应当消失
			RoleControl.m_pIns.Reset();
			//正常点击重新开始按键；
			GameUIController.m_pIns._invoke_StartGame();
			MainPanelLogic.m_pIns.surplusNumberInit();
			UILogic.m_pIns.BringIn (PANEL_NAME.MAIN_PANEL);
			UILogic.m_pIns.PushPanel (PANEL_NAME.CHARACTER_PANEL);
			UILogic.m_pIns.PushPanel (PANEL_NAME.PAUSE_PANEL);
			
			SoundController.m_pIns.PlaySoundByName ("Button");
			
			// The buff badges and the two reward animation objects are hidden so the next
			// settlement starts clean.
			DisableSomeObj();
		}
	}

	/// <summary>
	/// Unlike HidBuffObj, this leaves the activity, VIP and score-effect objects as they are.
	/// </summary>
	void DisableSomeObj(){
		ScoreBuffObj.SetActive(false);
		CoinBuffObj.SetActive(false);
		RoleMaxBuffObj.SetActive(false);
		AnimaObj1.SetActive (false);
		AnimaObj2.SetActive (false);
	}
	/// <summary>
	/// Clears the buff sums and record flags between runs. firstPlayGame and the QinZi counters are
	/// left unchanged.
	/// </summary>
	public void Reset()
	{
		scoreNumber = 0;
		coinNumber = 0;
		
		newHisRecord = false;
		toDayBestScore = false;
	}

	public void Invoke_PowerupItem()
	{
		// Unlike restart, this lets the tutorial through even when the exit gate is closed.
		if(!CouldExitFinishPanel && !Singleton<TutorialControl>.Instance.IsTutorialEnable){
			return;
		}

		StopSpecialEffect();
		
		//跳入道具商店；
		UILogic.m_pIns.BringIn (PANEL_NAME.POWERUPS_PANEL);
		// The finish panel is pushed right after the shop is brought in.
		UILogic.m_pIns.PushPanel (PANEL_NAME.FINISH_PANEL);
		PowerupsPanelLogic.m_pIns.InitShow();
		PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Prop);
		
		SoundController.m_pIns.PlaySoundByName ("Button");
	}
	public void Invoke_UpgradeRole()
	{
		if(!CouldExitFinishPanel && !Singleton<TutorialControl>.Instance.IsTutorialEnable){
			return;
		}

		// The upgrade panel is registered on demand before its singleton is used. CharacterPanel
		// is initialised with auto role fixing turned off.
		UILogic.m_pIns.RegistPanel (PANEL_NAME.UPGRADE_PANEL, "UpgradePanel");
		CharacterPanelLogic.m_pIns.NeedAutoFixedRole = false;
		CharacterPanelLogic.m_pIns.Init();
		UpgradePanelLogic.m_pIns.InitShow();
		
		//跳入道具升级界面；
		UILogic.m_pIns.BringIn (PANEL_NAME.UPGRADE_PANEL);
		
		UILogic.m_pIns.PushPanel (PANEL_NAME.FINISH_PANEL);
	}


    /// <summary>
    /// Adds handlers to the run's statistics object. Each call adds another set and none are
    /// removed here, so a given statistics object should be bound only once.
    /// </summary>
    public void BindCurStatisticsInfoShow(CurStatistics _curStatisticsInfo) {
        // 追加事件
        _curStatisticsInfo.OnGoldChangeEvent += (obj) => {
			// Gold drives the coin label and TotalCoin in every mode. It also feeds the QinZi coin
			// goal, or the PK score when the PK theme id is 2.
			CoinNumText.SetText(obj);
			TotalCoin = obj;
			if(QinZiLogic.m_pIns.IsInQinZiMode && QinZiLogic.m_pIns.ChildInfo.CurGoal == QinZiGameTarget.MORECOINS){
				QinZiPanelLogic.m_pIns.ChangeGoalNumber(obj);
				if(QinZiLogic.m_pIns.CurrentGameNum == 2){
					QinZiLogic.m_pIns.WhetherExceed(obj);
				}
			}
			else if (PKRunningLogic.m_pIns.BeInPKModel && PKLogic.m_pIns.PKProgressInfoObj.CurThemeID == 2) {
				MainPanelLogic.m_pIns.UpdatePlayerScore(obj);
			}
		};

		_curStatisticsInfo.OnGemChangeEvent += (obj) => {
			JewelNumText.SetText(obj);
		};

		// Outside QinZi the score goes straight to the label. In QinZi it is shown only through
		// the goal counter, and only when the goal is the score.
		_curStatisticsInfo.OnScoreChangeEvent += (obj) => {
			if(!QinZiLogic.m_pIns.IsInQinZiMode){
				TotalScoreText.SetText(obj);
			}else if (QinZiLogic.m_pIns.ChildInfo.CurGoal == QinZiGameTarget.HIGHERSCORE) {
				QinZiPanelLogic.m_pIns.ChangeGoalNumber(obj);
				if(QinZiLogic.m_pIns.CurrentGameNum == 2){
					QinZiLogic.m_pIns.WhetherExceed(obj);
				}
			}
		};

		_curStatisticsInfo.OnLengthChangeEvent += (obj) => {
			// Distance is cast to Int for TotalDistance, while the label receives the raw value.
			TotalDistance = (Int)obj;
			DistanceText.SetText(obj);
			if (PKRunningLogic.m_pIns.BeInPKModel && PKLogic.m_pIns.PKProgressInfoObj.CurThemeID == 1) {
				MainPanelLogic.m_pIns.UpdatePlayerScore(obj);
			}
		};

		// Kills mirror the gold handler, with the monster goal and PK theme id 5.
		_curStatisticsInfo.OnMonsterKillChangeEvent += (obj) => {
			GhostKillText.SetText(obj);
			TotalMonster = obj;
			if(QinZiLogic.m_pIns.IsInQinZiMode && QinZiLogic.m_pIns.ChildInfo.CurGoal == QinZiGameTarget.MOREMONSTER){
				QinZiPanelLogic.m_pIns.ChangeGoalNumber(obj);
				if(QinZiLogic.m_pIns.CurrentGameNum == 2){
					QinZiLogic.m_pIns.WhetherExceed(obj);
				}
			}
			else if (PKRunningLogic.m_pIns.BeInPKModel && PKLogic.m_pIns.PKProgressInfoObj.CurThemeID == 5) {
				MainPanelLogic.m_pIns.UpdatePlayerScore(obj);
			}
		};
    }

	/// <summary>
	/// Runs once from Awake. It zeroes the labels and sets the share and buff visuals to their
	/// initial state.
	/// </summary>
	void InitFinishPanel()
	{
		CoinNumText.SetText("0");
		JewelNumText.SetText("0");
		TotalScoreText.SetText("0");
		DistanceText.SetText("0");
		GhostKillText.SetText("0");
		ShareAwardTipsInit();
		//init share state
		InitShareState (GameUIController.m_pIns.enableShare);
		// Hides all buff badges and effects so that only UpdateData and RoleMaxReward reveal them.
		HidBuffObj();
		UILogic.m_pIns.HideItemProgress ();
	}
	
	//新纪录
	public void ShowNewRecord(){
		// 第一次玩，拿到的分数大于0，第二次启动就有记录了
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable) {
			// The tutorial and PK mode end here. They never reach UpdateData, so nothing is
			// written to statistics or currency through this path.
			CouldExitFinishPanel = true;
			return;	
		}
		if (PKRunningLogic.m_pIns.BeInPKModel) {
			CouldExitFinishPanel = true;
			return;	
		}
		// By default the result shows the "Text_Results" sprite at 196x56; a stored best of 0
		// switches to the taller 196x88 record sprite.
		firstPlayGame = false;
		newHisRecord = false;
		NewRecord.SetActive (false);
		theResultAnim.gameObject.SetActive (true);
		theResultAnim.Play ();
		//本来的旧的纪录
		var historyScore = GameRunningData.m_pIns.SingleStatisticsInfo.Score;
		// historyScore is read before UpdateData runs, so this shows the best score stored before
		// this run's settlement.
		text_highRecord.SetText ("历史最高分" + historyScore);
		pic_theResults.SetAtlas(ATLAS_TYPE.OTHER_ATLAS);
		pic_theResults.width = 196;
		pic_theResults.height = 56;
		pic_theResults.spriteName = "Text_Results";
		
		// A stored best of 0 marks a first play; LaterSettlement then shows the current score as
		// the best.
		if (historyScore == 0) {
			text_highRecord.SetText ("历史最高分" + 0);
			pic_theResults.SetAtlas(ATLAS_TYPE.TUTORIAL_ATLAS);
			pic_theResults.width = 196;
			pic_theResults.height = 88;
			pic_theResults.spriteName = "Text_The highest";
			//第一次游戏
			firstPlayGame = true;
			RankPanelLogic.m_pIns.UpdatePlayerScore () ;
		}
		// The analytics below run after UpdateData, so they see the statistics after settlement.
		UpdateData ();
		
		//追加记录 在反激活之前追加记录
		
		if (Singleton<PrixLogic>.Instance.IsInRankModel) 
		{
			//在排行榜最后调用 是否有新纪录这时候才知道最终结果
			//DIS 初始距离
			CollectInfoManager.instance.DISDistance ((int)RoleRunLogic.m_pIns.CurStatisticsInfo.Length);
			
			//DJS 总的天降神石
			CollectInfoManager.instance.DJSEvent("Total_DJS");
			
			// Distance buckets are [0,1000), [1000,2000), [2000,3000), [3000,4000), [4000,6000),
			// [6000,10000) and the rest. For example, 2500 m falls in the third bucket. Negative
			// distances land in the last branch.
			int distance=(int)RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
			// Each bucket sends its own event id with "role name + HP level" of the current hero.
			if (distance>=0&&distance<1000) 
			{
				//初始状态该道具等级
				CollectInfoManager.instance.OnSelfItem("39",SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
		}else if (distance>=1000&&distance<2000) 
			{
				CollectInfoManager.instance.OnSelfItem("40",SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=2000&&distance<3000) 
			{
				CollectInfoManager.instance.OnSelfItem("41",SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=3000&&distance<4000) 
			{
				CollectInfoManager.instance.OnSelfItem("42", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=4000&&distance<6000)
			{
				CollectInfoManager.instance.OnSelfItem("43", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=6000&&distance<10000) 
			{
				CollectInfoManager.instance.OnSelfItem("44", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else{
				CollectInfoManager.instance.OnSelfItem("45",SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}
		}else if (Singleton<PrixLogic>.Instance.IsInEndlessModel) 
		{
			// Endless mode sends the distance under a separate event, then uses the same buckets
			// with its own ids.
			CollectInfoManager.instance.RunningDistance ((int)RoleRunLogic.m_pIns.CurStatisticsInfo.Length);
			
			//总运行距离
			int distance=(int)RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
			//无尽模式 获取的【道具提升】的等级数
			if (distance>=0&&distance<1000) 
			{
				//初始状态该道具等级
				CollectInfoManager.instance.OnSelfItem("31", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=1000&&distance<2000) 
			{
				CollectInfoManager.instance.OnSelfItem("32", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=2000&&distance<3000) 
			{
				CollectInfoManager.instance.OnSelfItem("33",SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=3000&&distance<4000) 
			{
				CollectInfoManager.instance.OnSelfItem("34", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=4000&&distance<6000)
			{
				CollectInfoManager.instance.OnSelfItem("35", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else if (distance>=6000&&distance<10000) 
			{
				CollectInfoManager.instance.OnSelfItem("36", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}else{
				//long distance
				CollectInfoManager.instance.OnSelfItem("37", SuitCharacterPanel.m_pInstance.RoleNameMap [GameRunningData.m_pIns.CurHeroType] + "+" + RolePropertyManager.m_pIns.GetHeroPropertyLevelMap (GameRunningData.m_pIns.CurHeroType) [RolePropertyType.HP]);
			}
		}

		// QinZi mode writes over the record text and big number set earlier, this time with the
		// goal's finish description.
		if (QinZiLogic.m_pIns.IsInQinZiMode) {
			nextPlayTimer = 0;
			int temp_1 = 0;
				// A goal missing from GoalDescMap falls back to a default GoalDesc, whose
				// FinishStr is used as is.
				text_highRecord.SetText (ExMethod.GetValueByKey(QinZiConfig.GoalDescMap , QinZiLogic.m_pIns.ChildInfo.CurGoal , default(QinZiConfig.GoalDesc)).FinishStr);
				switch (QinZiLogic.m_pIns.ChildInfo.CurGoal) {
				case QinZiGameTarget.HIGHERSCORE:
					// The score goal reads the run statistics here, while UpdateData used
					// totalScore.
					temp_1 = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
					break;
				case QinZiGameTarget.MORECOINS:
					temp_1 = TotalCoin;
					break;
				
				case QinZiGameTarget.MOREFRUIT:
						temp_1 = (int)totalFruit;
						break;
				
				case QinZiGameTarget.MOREMONSTER:
						temp_1 = TotalMonster;
						break;
				case QinZiGameTarget.MORENUMBER:
						temp_1 = (int)totalNumber;
						break;
				
					default:
						break;
		}
			QinZiLogic.m_pIns.CurrentGameResult = temp_1;
			TotalScoreText.SetText(temp_1);
		}
	}
	///次次结算值
	public void LaterSettlement()
	{
		// Today's and all-time records are not tracked in the tutorial or in QinZi mode.
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable || QinZiLogic.m_pIns.IsInQinZiMode)
			return;
		//由于单机救援 当前分数与当天和历史分数相同 所以归属到历史记录理论 今天的记录有历史记录产生。
		//有今日记录
		toDayScore = LocalInfoLogic.m_pIns.GetInt("TodayGameScore", 0);

		// Both values are read before UpdateSingleStatisticsInfo below, so the comparison uses the
		// best as it stood before that call.
		var curScore = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
		var historyScore = GameRunningData.m_pIns.SingleStatisticsInfo.Score;

		// A tie counts as today's best. With 500 saved today and 500 scored now, the flag is set
		// and 500 is written again.
		if (curScore >= toDayScore) {
			toDayBestScore = true;
			LocalInfoLogic.m_pIns.SetInt("TodayGameScore", curScore);
		} else {
			toDayBestScore = false;
		}
		//每次结算更新本次游戏的记录
		GameRunningData.m_pIns.UpdateSingleStatisticsInfo(RoleRunLogic.m_pIns.CurStatisticsInfo);
		//当前胜利获得的分数值比本地最高记录分数值大，保存当前高分记录
		if (curScore > historyScore && !QinZiLogic.m_pIns.IsInQinZiMode) {
			newHisRecord = true;
			text_highRecord.SetText ("历史最高分" + curScore);
			pic_theResults.SetAtlas(ATLAS_TYPE.TUTORIAL_ATLAS);
			pic_theResults.width = 196;
			pic_theResults.height = 88;
			pic_theResults.spriteName = "Text_The highest";
			//本地最高分记录更新
			RankPanelLogic.m_pIns.UpdatePlayerScore();
			RankLogic.m_pIns.BestRole = GameRunningData.m_pIns.CurHeroType;
		}
		//第一次玩的时候
		if (firstPlayGame && !QinZiLogic.m_pIns.IsInQinZiMode) {
			// On a first play the current score is shown as the best even if it did not beat the
			// stored 0.
			text_highRecord.SetText ("历史最高分" + curScore);
		}
	}

	/// <summary>
	/// Created and initialised with this panel on first access; ShareAwardTipsInit triggers that
	/// from Awake.
	/// </summary>
	ShareSuccessAwardTip shareSuccessAwardTipObj{
		get{
			if(null == _shareSuccessAwardTipObj){
				_shareSuccessAwardTipObj = PopPackageLogic.m_pIns.RegistTip<ShareSuccessAwardTip>("ShareSuccessAwardTip");
				_shareSuccessAwardTipObj.Init(this);
			}
			return _shareSuccessAwardTipObj;
		}
	}

	/// <summary>
	/// Returns true only if the tip already exists and was visible and is now hidden. It never
	/// creates the tip.
	/// </summary>
	public bool HideHighScoreShareTip(){
		if(_highScoreShareTipObj != null && _highScoreShareTipObj.gameObject.activeSelf){
			_highScoreShareTipObj.Hide();
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Created on first access; unlike the other two tips, it gets no Init call.
	/// </summary>
	HighScoreShareTip highScoreShareTipObj{
		get{
			if(null == _highScoreShareTipObj){
				_highScoreShareTipObj = PopPackageLogic.m_pIns.RegistTip<HighScoreShareTip>("HighScoreShareTip");
			}
			return _highScoreShareTipObj;
		}
	}

	public void ShareCodeInit(string _shareCode){
		// int.Parse throws on null or non-numeric input.
		shareCode = int.Parse(_shareCode);
	}

	/// <summary>
	/// QinZi mode always hides the share button and award hint, whatever state is passed.
	/// </summary>
	public void InitShareState(bool state){
		if(state){
			SharaBtnObj.SetActive(true);
		}else{
			SharaBtnObj.SetActive(false);
			//hide background
			ShareAwardTipObj.SetActive(false);
		}
		//prize the share    no share button while in qinzimode
		if(QinZiLogic.m_pIns.IsInQinZiMode){
			SharaBtnObj.SetActive(false);
			//hide background
			ShareAwardTipObj.SetActive(false);
		}
	}

	public void ShareHighScorePanelShow(){
		// Passes the record flags set by LaterSettlement, so the tip reflects this run only after
		// settlement.
		highScoreShareTipObj.ShareHighScorePanelShow(GameRunningData.m_pIns.CurHeroType , 
		                                                 RoleRunLogic.m_pIns.CurStatisticsInfo.Score , 
		                                                 shareCode , 
		                                                 QinZiLogic.m_pIns.IsInQinZiMode , 
		                                                 newHisRecord,toDayBestScore);
    }

	/// <summary>
	/// The share-award hint shows only while today's share reward, key "TodayShareAwardGet", is
	/// still 0.
	/// </summary>
	public void ShareAwardTipsInit(){
		shareSuccessAwardTipObj.Show(false);
		var todayShare = LocalInfoLogic.m_pIns.GetInt("TodayShareAwardGet" , 0);
		if(todayShare == 0){
			ShareAwardTipObj.SetActive(true);
		}else{
			ShareAwardTipObj.SetActive(false);
		}
	}
	
	public void Invoke_CloseShareAwardPanel(){
		shareSuccessAwardTipObj.Show(false);

		SoundController.m_pIns.PlaySoundByName ("Button");
	}


	/// <summary>
	/// Full hide of every badge and the score effect. InitFinishPanel calls it once at startup.
	/// </summary>
	public void HidBuffObj(){
		CoinBuffObj.SetActive(false);
		ScoreBuffObj.SetActive(false);
		RoleMaxBuffObj.SetActive(false);
		ActivityAwardBuffObj.SetActive(false);
		VipAwardBuffObj.SetActive(false);
		AnimaObj1.SetActive (false);
		AnimaObj2.SetActive (false);
		ScoreEffectAnim.gameObject.SetActive(false);
	}
	/// <summary>
	/// Must be called before UpdateData; otherwise the previous value is shown and saved.
	/// </summary>
	public void SetTotalScore(int _total){
		totalScore = _total;
	}
	/// <summary>
	/// Values are fractions: 0.25 shows as 25% and adds 0.25 to the multiplier.
	/// </summary>
	public void SetEachScoreBuffValue(float _tSScore , float _tProScoreBuff , float _tLScore , float _tMBScore , float _tSuitBuff){
		scoreBuffPreNumber[0] = _tSScore;
		scoreBuffPreNumber[1] = _tProScoreBuff;
		scoreBuffPreNumber[2] = _tLScore;
		scoreBuffPreNumber[3] = _tMBScore;
		scoreBuffPreNumber[4] = _tSuitBuff;
	}
	public void SetEachCoinBuffValue(float _tSCoin , float _tProCoinBuff , float _tLCoin , float _tMBCoin){
		coinBuffPreNumber[0] = _tSCoin;
		coinBuffPreNumber[1] = _tProCoinBuff;
		coinBuffPreNumber[2] = _tLCoin;
		coinBuffPreNumber[3] = _tMBCoin;
	}
	/// <summary>
	/// Closes the exit gate while effects start. setCouldExit from a later UpdateData, or the early
	/// returns in ShowNewRecord, reopen it.
	/// </summary>
	public void ShowSpecialEffect(){
		startShowEffect = true;
		CouldExitFinishPanel = false;
		HidePackage();
	}

	/// <summary>
	/// Spawns the three celebration effects one per interval, with a timer that builds up over
	/// frames.
	/// </summary>
	void playSpecialEffect(){
		effectTimer += Time.deltaTime;
		GameObject effectCreate = null;
		if(effectTimer > nextPlayTime){
			// Effect 0 is the large one above centre. Effects 1 and 2 are small ones at the
			// mirrored offsets, each followed by a shorter wait.
			if(playNumber == 0){
				effectCreate = EffectFactory.m_pInstance.CreateEffect (EFFECT_TYPE.EFFECT_SETTLE,false);
				effectCreate.transform.position = transform.position + new Vector3(0 , .53f , -3);
				nextPlayTime = .7f;
				SoundController.m_pIns.PlaySoundByName ("FireWork");
			}else if(playNumber == 1){
				effectCreate = EffectFactory.m_pInstance.CreateEffect (EFFECT_TYPE.EFFECT_SETTLE_SMALL,false);
				effectCreate.transform.position = transform.position + firstPos;
				nextPlayTime = .3f;
				SoundController.m_pIns.PlaySoundByName ("FireWork");
			}else if(playNumber == 2){
				effectCreate = EffectFactory.m_pInstance.CreateEffect (EFFECT_TYPE.EFFECT_SETTLE_SMALL , false);
				effectCreate.transform.position = transform.position + secondPos;
				SoundController.m_pIns.PlaySoundByName ("FireWork");
			}
			// Effects are turned to face the camera and destroyed after one second.
			effectCreate.transform.eulerAngles = new Vector3(-90 , 0 , 0);
			playNumber ++;
			Destroy (effectCreate , 1f);
			effectTimer = 0;
		}
	}
	/// <summary>
	/// Only startShowEffect and playNumber are reset here; nextPlayTime keeps its last value.
	/// </summary>
	public void StopSpecialEffect(){
		startShowEffect = false;
		playNumber = 0;
	}
	public void Invoke_QinZiContinue(){
		StopSpecialEffect();
		MainPanelLogic.m_pIns.surplusNumberInit();
		SoundController.m_pIns.PlaySoundByName ("Button");
		DisableSomeObj();

		// The grade is recorded before checking whether both games are done, so the check includes
		// the game just finished.
		QinZiLogic.m_pIns.RecordGrades();
		if(!QinZiLogic.m_pIns.QinZiHaveFinishTwoGame()){
			QinZiLogic.m_pIns.StartSecondGame();
			UILogic.m_pIns.BringIn(PANEL_NAME.QINZI_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.FINISH_PANEL);
		}else{
			UILogic.m_pIns.BringIn(PANEL_NAME.QINZIRESULT_PANEL);
			QinZiLogic.m_pIns.GetFinallyResult();
		}
	}

	public void OnSharedCallback(string _result){
		// Any result string starting with "SUCCESS" counts as a share.
		if (_result.StartsWith ("SUCCESS")) {
			// 收集玩家发起一次分享数据
			CollectInfoManager.instance.ShareSuccess();
			// The 2-gem reward is given once while the daily flag is 0, then the flag is set to 1.
			// Later shares only close the share tip.
			if (LocalInfoLogic.m_pIns.GetInt ("TodayShareAwardGet", 0) == 0) {
				shareSuccessAwardTipObj.Show (true);
				highScoreShareTipObj.Hide ();
				GameRunningData.m_pIns.UpdateGem (2);
				ShareAwardTipObj.SetActive (false);
				LocalInfoLogic.m_pIns.SetInt ("TodayShareAwardGet", 1);
			} else {
				highScoreShareTipObj.Hide ();
			}
		} else {
			Debug.LogError("OnSharedCallback:直接分享失败");
		}
	}

	void Start()
	{
		// Mirrors the stored flag that Inovke_EnterRankYes writes.
		if(PGPlayerPrefs.GetInt("FirstEnterRankAsk1" , 0) == 1){
			couldEnterRank = true;
		}
	}

	/// <summary>
	/// Lazily created rank prompt, initialised with this panel.
	/// </summary>
	RankAskTip rankAskTypObj{
		get{
			if(null == _rankAskTypObj){
				_rankAskTypObj = PopPackageLogic.m_pIns.RegistTip<RankAskTip>("RankAskTip");
				_rankAskTypObj.Init(this);
			}
			return _rankAskTypObj;
		}
	}
	public void Inovke_EnterRankYes(){
		rankAskTypObj.Show(false);
		// Stores the answer so the flag read in Start is 1 on later launches.
		PGPlayerPrefs.SetInt("FirstEnterRankAsk1" , 1);
		
		StopSpecialEffect();

		UILogic.m_pIns.BringIn (PANEL_NAME.RANK_PANEL);
		RankPanelLogic.m_pIns.EnterRankPanel(true);

		SoundController.m_pIns.PlaySoundByName ("Button");
	}
	public void Invoke_EnterRankNo(){
		rankAskTypObj.Show(false);

		// Declining while the ranking must be viewed returns to the previous panel.
		if(RankLogic.m_pIns.ForceSeeRank){
			UILogic.m_pIns.BringLastPanelIn ();
		}
	}
	/// <summary>
	/// Checks the tutorial first, then the exit gate, before entering the rank panel through the
	/// same path as answering yes.
	/// </summary>
	public void Invoke_EnterRank(){
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable){
			return;
		}
		if(!CouldExitFinishPanel){
			return;
		}
		
		Inovke_EnterRankYes();
	}


	public void ShowPackageAnim(){
		PackageAnim.gameObject.SetActive (true);
		PackageAnim.Play ("JiesuanBox_Anim");
		// The second box clip plays one second after the first, through a timer called by name.
		base.Invoke ("playBoxAnim" , 1f);
	}
	void playBoxAnim(){
		PackageAnim.gameObject.SetActive (true);
		PackageAnim.Play ("JiesuanBox_Anim1");
	}

	public void HidePackage(){
		PackageAnim.gameObject.SetActive (false);
	}

	/// <summary>
	/// Exposes the restart label and return button to other panels.
	/// </summary>
	public UILabel GetRestartGameTxt(){
		return restartGameTxt;
	}
	public NGUIButton GetReturnBtn(){
		return returnBtn;
	}

	/// <summary>
	/// Called on every enable. It swaps the rank-list and restart texts and hides return under rank
	/// mode or forced rank viewing. The rank button is toggled only outside QinZi.
	/// </summary>
	private void init(bool _isInRankModel,bool _forceSeeLocalRank){
		enterRankLstTxt.gameObject.SetActive(_isInRankModel);
		restartGameTxt.gameObject.SetActive(!_isInRankModel);
		
		if(_forceSeeLocalRank || _isInRankModel){
			returnBtn.gameObject.SetActive(false);
		}else{
			returnBtn.gameObject.SetActive(true);
		}
		if(!QinZiLogic.m_pIns.IsInQinZiMode){
			rankBtn.gameObject.SetActive(!_isInRankModel);
		}
		
		// The click list is cleared before one handler is added, so repeated enables never stack
		// handlers. Handlers are bound by method name, so renaming those methods breaks the
		// button.
		invokeBtn.onClick.Clear();
		if (_isInRankModel) {
			invokeBtn.onClick.Add(new EventDelegate(this,"Invoke_EnterRankLstPanel"));
		} else {
			invokeBtn.onClick.Add(new EventDelegate(this,"Invoke_RestartGame"));
		}
	}

	public void Invoke_EnterRankLstPanel(){
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(true,true);
		UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL, "CurRankPanel");
		// The request uses the account UID, and the loading animation stays up until one of the
		// two callbacks hides it.
		Singleton<ServerLogic>.Instance.GetRankLstInfo(
			UserAccount.Instance.UID,
			getRankLstSuccess,
			getRankLstFail);
		
		// The list panel opens right away, before the server answers.
		UILogic.m_pIns.BringIn(PANEL_NAME.RANKLST_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
	}

	void getRankLstSuccess(string _rankJson){
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false,false);
		if(Singleton<ClientRankLogic>.Instance.BInActivity){
			// The payload is expected as "header|json", and only the part after the first '|' is
			// parsed. Without a '|', the index access throws.
			JsonData jsonData = JsonMapper.ToObject(_rankJson.Split('|')[1]);
			Singleton<ClientRankLogic>.Instance.UpdateCurRankLst(jsonData,true);
			
			RankPanel.m_pIns.Invoke_ShowCurRankLst();
		}else{
			RankPanel.m_pIns.Invoke_ShowLastRankLst();
		}
	}

	/// <summary>
	/// On failure the loading animation is removed and a fixed retry message is shown.
	/// </summary>
	void getRankLstFail(string _param){
		PopPackageLogic.m_pIns.ShowRequestCacheAnim(false,false);
		PopPackageLogic.m_pIns.ShowRequestFail ("网络请求失败，请稍后重试！");
	}

	/// <summary>
	/// Rebuilds the buttons for the current mode and refreshes the upgrade badge each time the
	/// panel appears.
	/// </summary>
	void OnEnable()
	{
		init(Singleton<PrixLogic>.Instance.IsInRankModel, RankLogic.m_pIns.ForceSeeRank);
		onCouldUpgradeNumChangeHandler(Singleton<PowerupLogic>.Instance.CouldUpgradeItemNumbers);
	}

	/// <summary>
	/// Turns all result animations off so the next showing starts with them hidden.
	/// </summary>
	void OnDisable()
	{
		theResultAnim.gameObject.SetActive (false);
		ScoreEffectAnim.gameObject.SetActive(false);
		CoinEffectAnim.gameObject.SetActive (false);
		CandyEffectAnim.gameObject.SetActive (false);
		for(int i=0; i<BuffAnim.Length; i++){
			BuffAnim[i].gameObject.SetActive (false);
		}
		PackageAnim.gameObject.SetActive (false);

		anim_1.gameObject.SetActive (false);
		anim_2.gameObject.SetActive (false);
	}

	/// <summary>
	/// A count of 0 hides the badge; any other value is shown as is.
	/// </summary>
	void onCouldUpgradeNumChangeHandler(int _num){
		if(_num == 0){
			couldUpgradeNumTxt.gameObject.SetActive(false);
		}else{
			couldUpgradeNumTxt.gameObject.SetActive(true);
		couldUpgradeNumTxt.SetText(_num);
		}
	}

	/// <summary>
	/// Sharing itself is handled by GameUIController.
	/// </summary>
	public void Invoke_Share()
	{
		GameUIController.m_pIns._invoke_Share();
	}

	/// <summary>
	/// Returns to the previous panel without any exit-gate check.
	/// </summary>
	public void Invoke_Return(){
		UILogic.m_pIns.BringLastPanelIn();
	}
}
