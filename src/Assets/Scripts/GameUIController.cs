/*
 * Runs a single game session from one MonoBehaviour singleton: it sets up a run, starts it, pauses
 * and resumes it, handles the player's death and revival, and applies server control results. A
 * run is prepared by _invoke_StartGame, which is called directly, on replay, or from
 * Invoke_StartLevelGame in level mode. It resets many other singletons through RestartGame, picks
 * the chest monster candidates, the music and the boss setup, and leaves the game paused until
 * RealStartGame starts the camera and the countdown and unpauses. EnterDeath schedules
 * ShowResurrectTip, a PK game-over screen or a tutorial revive with Invoke, and Revive restores
 * the role and then pauses again while a countdown starts. Server results arrive through static
 * ServerControl events that are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.ItemLogic;


public class GameUIController : MonoBehaviour {
    /// <summary>
    /// Set to the instance in Awake; other code reaches the controller through this static field.
    /// </summary>
    public static GameUIController m_pIns = null;
    #region Private Members
	
	/// <summary>
	/// Backing field of m_PauseGame; it is written only through that property's setter, which keeps
	/// the monster managers paused in step with it.
	/// </summary>
	private bool _PauseGame = false;
    #endregion

    #region Public Members
    public Transform DoorEffectRoot;
    [HideInInspector]
    public bool haveShowResurrect = false;
    /// <summary>
    /// Set to true by ShowTutorialResurrectTip.
    /// </summary>
    public bool IsTutorialRevive = false;
	
	[HideInInspector]
	public bool enableShare = false;
	[HideInInspector]
    public bool enableVideo = false;
    [HideInInspector]
    public bool enableGameWin = true;
	[HideInInspector]
	public string curPayChannel = string.Empty;
	
	/// <summary>
	/// Filled lazily by the newVersionTipObj property on first use.
	/// </summary>
	private NewVersionTip _newVersionTipObj = null;
	
	
	/// <summary>
	/// Play permission, read in Awake from local storage and written back through allowPlayGame. A
	/// successful server check clears it when an update is required, and OnGetServerControlFailed
	/// shows the update tip while it is false.
	/// </summary>
	private bool _allowPlayGame = false;
	[HideInInspector]
	public bool OpenNewVersionTip = false;
	
	/// <summary>
	/// Download address copied from the server info on each successful server control response.
	/// </summary>
	public string url = string.Empty;
    #endregion

    #region Public Property
    /// <summary>
    /// Gets a value indicating whether this <see cref="GameUIController"/> pause game.
    /// </summary>
    /// <value>
    /// <c>true</c> if pause game; otherwise, <c>false</c>.
    /// </value>
    public bool m_PauseGame {
        get {
            return _PauseGame;
        }
        
        
        // RoadSideMonsterManager is checked for null, but ChestMonsterLogicManager.m_pIns is used
        // without a check, so it has to exist before any pause change.
        private set {
			if (RoadSideMonsterManager.m_pIns != null)
            	RoadSideMonsterManager.m_pIns.Pause(value);
			_PauseGame = value;
            ChestMonsterLogicManager.m_pIns.PauseGame(value);
        }
    }
    #endregion
    #region LifeCycle Functions
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        // Awake registers the singleton, sets screen sleep and single-touch input, and restores
        // the stored play permission.
        m_pIns = this;
        Screen.sleepTimeout = 0;
        Input.multiTouchEnabled = false;
		// A stored 1 means allowed; a missing key defaults to 1, so a first launch is allowed to
		// play.
		_allowPlayGame = (LocalInfoLogic.m_pIns.GetInt("AllowPlayGame", 1) == 1);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
        if (!m_PauseGame) {
            ComputeScore(false);
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Sets the property first, so the monster managers are paused, then passes the same value to
    /// the speed manager. Unused assets are unloaded only when pausing, never on resume.
    /// </summary>
    public void PauseGame(bool bPause) {
        m_PauseGame = bPause;
        SpeedManager.m_pIns.Pause(m_PauseGame);
        if (bPause)
            Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Tears down a finished run: it destroys the current scene-start object if there is one,
    /// clears the roads, NPCs and object pool, unloads assets, and restores the role radius and the
    /// camera focus and FOV.
    /// </summary>
    public void EndGame() {
        if (Singleton<ScenStartController>.Instance.CurSceneStartObj != null)
        {
            Destroy(Singleton<ScenStartController>.Instance.CurSceneStartObj.gameObject);
        }
        SceneBuilder.m_pIns.ClearAllRoads();
        Singleton<LevelNPCLogic>.Instance.Reset();
        PoolManager.Instance.Destroy();
        Resources.UnloadUnusedAssets();
        RoleControl.m_pIns.RestoreRadius();
        CameraFocus.m_pIns.RestoreBossLevelFocus();
        CameraFocus.m_pIns.RestoreFOV();
        Singleton<BounceTrickManager>.Instance.Reset();
    }
	
	/// <summary>
	/// Resets the per-run singletons and leaves the game paused. Unlike RestartGame it neither
	/// rebuilds the road nor starts the role running; MudTrpLogic is optional and is reset only
	/// when present.
	/// </summary>
	public void ResetGame()
    {
        CountDownLogic.m_pIns.Reset();
        GameRunningData.m_pIns.SuperReviveFlag = false;
        RoleRunLogic.m_pIns.SetEnableSorbCoin(false);
        FlyControl.m_pIns.Init();
        RoleControl.m_pIns.Reset();
        SpeedManager.m_pIns.Reset(true);
        InitTips();
        PauseGame(true);
        DeathControl.m_pIns.Reset();
        TouchScreenInput.m_pIns.Reset();
        AudioManager.m_pIns.SetPause(false);
        CameraFocus.m_pIns.ResetToInit();
        SwitchRoleTextureLogic.m_pIns.Reset();
        BossViewLogic.m_pIns.HideHP();
        if (MudTrpLogic.m_pIns != null)
        {
            MudTrpLogic.m_pIns.ResetMud();
        }
    }

    /// <summary>
    /// Fuller reset used by _invoke_StartGame. On top of ResetGame's work it resets the finish and
    /// main panels, rebuilds the track, marks touch input as started and starts the role running.
    /// It leaves the game paused until RealStartGame.
    /// </summary>
    private void RestartGame(bool _useBeginItem = true) {
        CameraFocus.m_pIns.Init();
        FinishPanelLogic.m_pIns.HidBuffObj();
        FlyControl.m_pIns.Init();
        RoleControl.m_pIns.Reset();
        SpeedManager.m_pIns.Reset(true);
        InitTips();
        MainPanelLogic.m_pIns.SumDeltaScore = 0;
        MainPanelLogic.m_pIns.InitItemBtn();
        FinishPanelLogic.m_pIns.Reset();
        PauseGame(true);
        // Roads are cleared before the first road is created, so the new run starts on a fresh
        // track.
        SceneBuilder.m_pIns.ClearAllRoads();
        SceneBuilder.m_pIns.CreateFirstRoad();
        DeathControl.m_pIns.Reset();
        TouchScreenInput.m_pIns.m_bStart = true;
        AudioManager.m_pIns.SetPause(false);
        // _useBeginItem decides whether the role starts with its begin items.
        RoleRunLogic.m_pIns.GameStart(_useBeginItem);
        RoadSideMonsterManager.m_pIns.Reset();
        GameRunningData.m_pIns.CollectionManager.RunningCollectionMap.Clear();
        RoleControl.m_pIns.ChangeRoleMoveBehavior(RoleMoveType.Foward);
        Singleton<RoadFollowPointManager>.Instance.Reset();
    }
	
	/// <summary>
	/// GameRealStart is called only when begin items are used. The opening camera animation is
	/// skipped while the role is in the paper-plane state.
	/// </summary>
	private void CameraSet(bool _useBeginItem)
	{
		if (_useBeginItem)
        {
            RoleRunLogic.m_pIns.GameRealStart(true);
        }

        if (!RoleRunLogic.m_pIns.IBPaperPlane)
        {
            CameraFocus.m_pIns.StartAnim_Begin();
        }
	}
	
    /// <summary>
    /// Builds a new run but does not unpause it. Coins left under the role are recycled, the shared
    /// reset runs, and then the chest monster candidates, skill items, fly camera, music and boss
    /// setup are chosen for the current mode.
    /// </summary>
    public void _invoke_StartGame() {
        CameraFocus.GameStartTruly = false;
        Coin[] coins = RoleControl.m_pIns.transform.GetComponentsInChildren<Coin>();
        for (int i = coins.Length - 1; i >= 0; i--) {
            SceneManager.m_pIns.RecycleGameObject(coins[i].gameObject);
        }
		
		// The hero's appear sound is not played during the tutorial.
		if (!Singleton<TutorialControl>.Instance.IsTutorialEnable) {

            RoleRunLogic.m_pIns.PlayHeroSound(HeroManager.Instance.GetHeroInfo(GameRunningData.m_pIns.CurHeroType).GetAppearSoundName());
        }
        RestartGame();
        List<int> _randMonster = new List<int>();

        // In level mode the candidates come from the level's ChestMonsterStrs, a ';'-separated id
        // list. For example, "3;5;" gives [3, 5], and the trailing empty piece is skipped. A
        // non-numeric piece makes int.Parse throw.
        if (Singleton<LevelTargetManager>.Instance.IsInLevelModel){
            LevelRoadConfig _curLevelInfo = Singleton<LevelRoadConfigManager>.Instance.GetLevelRoadInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId, GameRunningData.CurLevelSeries);

            string[] monsterStrs = _curLevelInfo.ChestMonsterStrs.Split(';');
            for (int i = 0; i < monsterStrs.Length; i++)
            {
                if (monsterStrs[i] == string.Empty || string.IsNullOrEmpty(monsterStrs[i]))
                {
                    continue;
                }
                _randMonster.Add(int.Parse(monsterStrs[i]));
            }
        }
        else{
            // Outside level mode every configured chest monster is a candidate, subject to the
            // FightMode filter below.
            foreach (ChestMonsterInfo _monsterInfo in Singleton<ChestMonsterManager>.Instance.ChestMonsterConfig.ChestMonsterInfoMap.Values){
                if (_monsterInfo.FightMode != 1){   // 1 is boss mode , but not let monster enter level directly , so ignore it.
                    _randMonster.Add(_monsterInfo.Id);
                }
            }
        }
        
        ChestMonsterLogicManager.m_pIns.SomeInit(_randMonster); 
		RoleControl.m_pIns.PlayStartPaperAnim();
        
        // The EndlessDash skill grants one IBPlane item, except in PK and QinZi modes. The Shield
        // skill adds a shield item to the role.
        if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.EndlessDash) && !PKRunningLogic.m_pIns.BeInPKModel && !QinZiLogic.m_pIns.IsInQinZiMode) {
            ItemClassManager.m_pIns.GetItem(ItemType.IBPlane, 1, false);
        }
        if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.Shield)) {
            RoleLogic.m_pIns.AddItem(ItemType.ICPShield);
        }
        bool _useStartPaper = false;
        // The start plane is used only outside level mode and only when the player holds at least
        // one IBPlane. This check runs after the skill grant above.
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel && ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBPlane) > 0) {
            _useStartPaper = true;
        }

        CameraFocus.m_pIns.SetFlyState(_useStartPaper, Singleton<LevelRoadConfigManager>.Instance.CurLevelId);

        // PK runs play track 3 at volume 0.6; all other runs play track 2 at 0.35, the same track
        // and volume Revive uses.
        if (PKRunningLogic.m_pIns.BeInPKModel) {
            MusicController.m_pIns.PlayMusicByIndex(3);
            GameRunningData.m_pIns.UpdateMusicVolume(0.6f);
        } else {
            MusicController.m_pIns.PlayMusicByIndex(2);
            GameRunningData.m_pIns.UpdateMusicVolume(0.35f);
        }
		

		


        // Boss setup: the tutorial and PK mode hide all boss icons, level mode initialises the
        // boss only when the level's major goal is a boss, and endless mode always initialises it.
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            if (PKRunningLogic.m_pIns.BeInPKModel)
            {
                BossViewLogic.m_pIns.HideAllBossIcon();
            }
            else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                LevelConfig _currInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
                if (ExLevelGoalType.IsBoss(_currInfo.MajorGoal))
                {
                    BossLogicManager.m_pIns.Init();
                }
                else
                {
                    BossViewLogic.m_pIns.HideAllBossIcon();
                }
            }
            else
            {
                BossLogicManager.m_pIns.Init();
            }
        }
        else
        {
            BossViewLogic.m_pIns.HideAllBossIcon();
        }

    }

    /// <summary>
    /// Second half of the start sequence, called after _invoke_StartGame. Level mode passes false,
    /// so CameraSet skips GameRealStart there. The countdown is initialised before the game is
    /// unpaused.
    /// </summary>
    public void RealStartGame()
    {
        CameraSet(!Singleton<LevelTargetManager>.Instance.IsInLevelModel);
        CountDownLogic.m_pIns.Init();
        PauseGame(false);

        GameRunningData.m_pIns.ResetBounceTrick();
    }

    public void _invoke_ReplayGame() {
        _invoke_StartGame();
    }

    /// <summary>
    /// Does work only when SubmitToRecord is true. It then updates the run statistics, submits and
    /// saves the collections, and for each StudyItemType name converts it back to the enum; for
    /// every role-chip type it tries to unlock each hero mapped to that chip.
    /// </summary>
    public void ComputeScore(bool SubmitToRecord) {
        if (SubmitToRecord) {
            RoleRunLogic.m_pIns.UpdateCurStatisticsInfo();
            GameRunningData.m_pIns.CollectionManager.SumbitAndSave2Local();
            string[] CollectionNameLst = Enum.GetNames(typeof(StudyItemType));
            for (int i = 0; i < CollectionNameLst.Length; i++)
            {
                StudyItemType _currType = CollectionNameLst[i].Convert2EnumType<StudyItemType>();
                if (_currType.IsRoleChip())
                {
                    IList<int> _unlockHeroTypeLst = RolePropertyManager.m_pIns.GetHeroTypeByChipType(_currType);
                    for (int j = 0; j < _unlockHeroTypeLst.Count; j++)
                    {
                        // first unlock
                        GameRunningData.m_pIns.UnlockHeroByChips(_currType, _unlockHeroTypeLst[j]);
                    }
                }
            }
        }
    }
	
	
	/// <summary>
	/// Revives at full rate without the revive skill, then tells the tutorial that the hero died.
	/// </summary>
	public void TutorialRevive(){
		Revive (1,false);
		TutorialManager.m_pIns.ProcessMessage (TUTORIAL_MESSAGE.HERO_DIE);
	}

    /// <summary>
    /// Returns true only the first time ever. For example, stored 0 becomes 1: the dialog and sound
    /// play, 1 is saved, and it returns true. Stored 1 becomes 2: it returns false and nothing is
    /// saved, so the count stays 1.
    /// </summary>
    private bool showTutorialRevive()
    {
        int _count = LocalInfoLogic.m_pIns.GetInt("ReviveCount4Tutorial", 0);
        if ((++_count) == 1)
        {
            PKTutorialDialogManager.m_pIns.TutorialDialogLogic(3, null);
            SoundPlayerController.m_pIns.PlaySoundByName("Mum_", "Full blood");
            LocalInfoLogic.m_pIns.SetInt("ReviveCount4Tutorial", _count);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True once showTutorialRevive has stored its count.
    /// </summary>
    public bool IsTutorialReviveFinished
    {
        get
        {
            return LocalInfoLogic.m_pIns.GetInt("ReviveCount4Tutorial", 0) != 0;
        }
    }

    /// <summary>
    /// In tutorial stages LV_1 and LV_2 the hero is revived after 0.7 s with no tip. In PK mode the
    /// NPC HP bar is hidden and the end type recorded: a player death gets the resurrect tip after
    /// 0.7 s, and any other end type goes straight to game over. Every other death gets the tip
    /// after 0.8 s. Invoke looks the methods up by name, so renaming them breaks these calls.
    /// </summary>
    public void EnterDeath(DEATH_TYPE inDeathType, PKEND_TYPE _pkEndType = PKEND_TYPE.PlayerDeath) {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1
                || Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2)
            {
                Invoke("TutorialRevive", 0.7f);
                return;
            }
        }
		
        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            NPCViewLogic.m_pIns.HideHP();
            CurPKGameEndType = _pkEndType;
            if (_pkEndType == PKEND_TYPE.PlayerDeath)
            {
                Invoke("ShowResurrectTip", 0.7f);
            }
            else
            {
                pkGameOverTip();
            }
        }
        else
        {
            Invoke("ShowResurrectTip", 0.8f);
        }
    }

	/// <summary>
	/// Set by EnterDeath in PK mode and read by pkGameOverTip.
	/// </summary>
	public PKEND_TYPE CurPKGameEndType = PKEND_TYPE.PlayerDeath;

    /// <summary>
    /// Pauses the game, then shows the one-time tutorial revive dialog instead of the normal tip
    /// when that has not been seen yet.
    /// </summary>
    public void ShowResurrectTip()
    {
        PauseGame(true);
        if (!showTutorialRevive())
        {
            MainPanelLogic.m_pIns.ShowResurrectTipReal();
            // Change Player Death and Sound
            if (!PKRunningLogic.m_pIns.BeInPKModel)
            {
                // Random.Range with int arguments excludes the upper bound, so this yields 1 or 2,
                // that is "Failure1" or "Failure2".
                int _randInt = UnityEngine.Random.Range(1, 3);
                RoleRunLogic.m_pIns.PlayHeroSound("Failure" + _randInt);
            }
            else
            {
                SoundController.m_pIns.PlaySoundByName("PK_Lose");
            }
        }

       
    }

    /// <summary>
    /// Same tip as ShowResurrectTip but without the one-time tutorial check. It also marks
    /// IsTutorialRevive and plays the extra "Failure" sound.
    /// </summary>
    public void ShowTutorialResurrectTip()
    {
        IsTutorialRevive = true;
        PauseGame(true);
        MainPanelLogic.m_pIns.ShowResurrectTipReal();
        // Change Player Death and Sound
        int _randInt = UnityEngine.Random.Range(1, 3);
        RoleRunLogic.m_pIns.PlayHeroSound("Failure" + _randInt);
        SoundController.m_pIns.PlaySoundByName("Failure");
    }

    private void pkGameOverTip()
    {
        UILogic.m_pIns.GameEndOpenUI();
        PauseGame(true);
        MainPanelLogic.m_pIns.ShowPKGameOver(CurPKGameEndType);
    }

    public void RealDeath()
    {
        UILogic.m_pIns.GameEndOpenUI();
        UILogic.m_pIns.EndGameOpenPanel();
    }

    /// <summary>
    /// _reviveSkill is passed on as the role's death flag. Level finish info, coin absorbing,
    /// speed, camera, audio and the track 2 music are restored, and then the game is paused again
    /// while the countdown starts.
    /// </summary>
    public void Revive(float _rate = 1f, bool _reviveSkill = false) {
        bool deathFlag = _reviveSkill;
        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            PKProgressbar.m_pIns.UpdateRoleState(PKStatus.Revive);
        }
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();

        GameRunningData.m_pIns.SuperReviveFlag = false;
        RoleRunLogic.m_pIns.SetEnableSorbCoin(false);
        SoundController.m_pIns.PlaySoundByName("Revive");

        // Change Player Death.
        RoleControl.m_pIns.Revive(_rate, deathFlag);
        SpeedManager.m_pIns.SetEnable(true);
        CameraFocus.m_pIns.Reset();
        AudioManager.m_pIns.SetPause(false);
        MusicController.m_pIns.PlayMusicByIndex(2);
        GameRunningData.m_pIns.UpdateMusicVolume(0.35f);
		
        
		GameObject _reviveEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_REVIVE, RoleControl.m_pIns.transform.position, RoleControl.m_pIns.transform.rotation);
        // The revive effect is destroyed 3 seconds after it is created.
        Destroy(_reviveEffect, 3f);
		
        PauseGame(true);
        CountDownLogic.m_pIns.CountDownStart();
        // Speed is reduced by REVIVE_REDUCE_SPEED only when it exceeds REVIVE_TEST_SPEED; slower
        // runs keep their speed.
        if (SpeedManager.m_pIns.speed > SpeedManager.REVIVE_TEST_SPEED) {
            SpeedManager.m_pIns.ChangeSpeed(-SpeedManager.REVIVE_REDUCE_SPEED);
        }
        ScoreMultipleLogic.m_pIns.ResetMultiply();
        RoleRunLogic.m_pIns.CurStatisticsInfo.ReviveCount++;
    }
    #endregion


    private void InitTips() {
        MainPanelLogic.m_pIns.GameStart();
    }

    /// <summary>
    /// Updates the game number display.
    /// </summary>
    public void UpdateGameNumberDisplay() {
        float _currRunningLength = RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
        int _tipType = RoleRunLogic.m_pIns.ProcDistanceTip((int)_currRunningLength);
        if (_tipType != -1) {
            MainPanelLogic.m_pIns.ShowDistanceTips(_tipType);
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
    }

    #region Panel Buttom Actions

    #region Share
    /// <summary>
    /// Ignored during the tutorial and while the finish panel cannot be left.
    /// </summary>
    public void _invoke_Share() {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            return;

        if (!FinishPanelLogic.m_pIns.CouldExitFinishPanel)
            return;

        FinishPanelLogic.m_pIns.ShareHighScorePanelShow();
    }

    public void _invoke_ShareWEIXIN() {
        // These share handlers cast the pay info to PayThreeNet; the cast throws if the pay info
        // is any other type.
        PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        tmpPayInfo.ShareWeixin();
		CollectInfoManager.instance.ClickShareBtn();
    }

    public void _invoke_ShareWEIXIN_CIRCLE() {
        PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        tmpPayInfo.ShareWeixinCIRCLE();
        CollectInfoManager.instance.ClickShareBtn();
    }

    public void _invoke_ShareQZONE() {
        PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        tmpPayInfo.ShareQQZone();
		CollectInfoManager.instance.ClickShareBtn();
    }

    public void _invoke_ShareTENCENT_WEIBO() {
        PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        tmpPayInfo.ShareTencentWB();
		CollectInfoManager.instance.ClickShareBtn();
    }

    public void _invoke_ShareSINA() {
        PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        tmpPayInfo.ShareSina();
		CollectInfoManager.instance.ClickShareBtn();
    }
	
    #endregion	

    #endregion
	
	#region Server controll
	private void OnConnectionSuccess(string[] strs)
    {
    }

    private void OnConnectionFailed(string[] strs)
    {
    }
	
    // 检查是否需要提示玩家更新版本
    private bool checkVersion(ServerInfo info)
	{
		// Compares only on the PC_THREENET channel with non-null info. For example, local 10
		// against server 12 returns true, while an equal or higher local code returns false.
		if (info != null && PGIAPManager.sharedInstance.payChannel == PAY_CHANNEL.PC_THREENET) {
			PayThreeNet tmpPayInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;

			int localVersionCode = tmpPayInfo.GetVersionCode();
			int serverVersionCode = info.versionCode;

			Debug.LogError("CheckVerionSuccess: local=" + localVersionCode + ", server=" + serverVersionCode);
			if (localVersionCode < serverVersionCode) {
				return true;
			}
		}
		return false;
	}
	
    /// <summary>
    /// Loads the update tip panel on first access and reuses it afterwards.
    /// </summary>
    private NewVersionTip newVersionTipObj
	{
		get
		{
			if (null == _newVersionTipObj)
			{
				_newVersionTipObj = PopPackageLogic.m_pIns.LoadTip<NewVersionTip>("HaveNewVersionPanel");	
			}
			return _newVersionTipObj;
		}
	}
	
	private bool allowPlayGame
	{
		get
		{
			return _allowPlayGame;
		}
		// Persists the value as 1 or 0, so a blocked state survives a restart and
		// OnGetServerControlFailed can act on it.
		set
		{
			_allowPlayGame = value;
			LocalInfoLogic.m_pIns.SetInt("AllowPlayGame", (_allowPlayGame?1:0));
		}
	}
	
    /// <summary>
    /// Ons the get server control success.
    /// </summary>
    /// <param name="info">Info.</param>
    private void OnGetServerControlSuccess(ServerInfo info) {
        allowPlayGame = true;
        OpenNewVersionTip = false;
        url = info.downloadURL;
		if (info.enableUpdate == "1" && checkVersion(info))
		{
				newVersionTipObj.Show();
				OpenNewVersionTip = true;
				Debug.LogError("Show newVersionTipObj");
			allowPlayGame = false;
		}
		
		enableShare = (info.enableShare != "0");
		if (enableShare)
		{
			FinishPanelLogic.m_pIns.ShareCodeInit(info.enableShare);
		}

        Singleton<RoleGiftManager>.Instance.AllowEnterLevelWhenFull = info.allowEnterLevelWhenFull;
        Singleton<RoleGiftManager>.Instance.EnableGiftPop = info.allowPopGift;
		Singleton<RoleGiftManager>.Instance.AllowShowPayInPausePanel = info.allowShowPayInPausePanel;
	}
	
    /// <summary>
    /// Ons the get server control failed.
    /// </summary>
    private void OnGetServerControlFailed() {
		Singleton<RoleGiftManager>.Instance.AllowEnterLevelWhenFull = false;
		
		OpenNewVersionTip = false;
		if (!allowPlayGame) 
		{
			newVersionTipObj.Show();
			OpenNewVersionTip = true;
		}

    }
	#endregion
	
    #region Register EVENT
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable() {
        ServerControl.OnConnectionSuccess += OnConnectionSuccess;
        ServerControl.OnConnectionFailed += OnConnectionFailed;
        ServerControl.OnGetServerControlInfoSuccess += OnGetServerControlSuccess;
        ServerControl.OnGetServerControlInfoFailed += OnGetServerControlFailed;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable() {
        ServerControl.OnConnectionSuccess -= OnConnectionSuccess;
        ServerControl.OnConnectionFailed -= OnConnectionFailed;
        ServerControl.OnGetServerControlInfoSuccess -= OnGetServerControlSuccess;
        ServerControl.OnGetServerControlInfoFailed -= OnGetServerControlFailed;
    }
	

    #endregion

    #region New Level Part
    /// <summary>
    /// Guards the level start: it is set at the start of Invoke_StartLevelGame and cleared at the
    /// end of delayStartGame, so clicks in between are ignored.
    /// </summary>
    private bool clickStartState = false;
    /// <summary>
    /// Clears only the extra HP, coin and score flags of the level statistics.
    /// </summary>
    public void RestartLevelGame()
    {
        LevelStatistic.m_pIns.UseExHP = false;
        LevelStatistic.m_pIns.UseExCoin = false;
        LevelStatistic.m_pIns.UseExScore = false;
        
    }

    public bool OpenAllLevel = false;

    /// <summary>
    /// Switches to level mode and sets up the level's goal. An NPC goal initialises the NPC, a boss
    /// goal marks the level as having a boss, and otherwise the road-change count is restored and
    /// no boss is used. It then preloads effects, bosses and obstacles, builds the run with
    /// _invoke_StartGame, and hands the asset unload to delayStartGame.
    /// </summary>
    public void Invoke_StartLevelGame() {
        if (!clickStartState)
        {
            clickStartState = true;
        }
        else return;
        Singleton<LevelTargetManager>.Instance.IsInLevelModel = true;
        // The persistent lantern count is truncated to an int for the running count.
        Singleton<LanternLogic>.Instance.curRuningLanternNums = (int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount;
        LevelConfig _currInfo = GameRunningData.m_pIns.LevelConfig;
        if (_currInfo != null && ExLevelGoalType.IsNpc(_currInfo.MajorGoal)) {
            LevelNPCConfig _currNpcInfo = Singleton<LevelNPCConfigManager>.Instance.GetNPCInfoByLevel(_currInfo.LevelID);
            Singleton<LevelNPCLogic>.Instance.InitNPC(_currNpcInfo);
        } else if (_currInfo != null && ExLevelGoalType.IsBoss(_currInfo.MajorGoal)) {
            BossLogicManager.m_pIns.LevelHaveBoss = true;
        } else {
            PKRunningLogic.m_pIns.RestoreRoadNum2Change();
            BossLogicManager.m_pIns.LevelHaveBoss = false;
        }

        if (PKProgressbar.m_pIns != null) {
            PKProgressbar.m_pIns.NonePKInit();
        }

        SoundPlayerController.m_pIns.FadeSoundByType(string.Empty);

        LevelStatistic.m_pIns.InitLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId, RoleRunLogic.m_pIns.CurStatisticsInfo);
        Singleton<ScenStartController>.Instance.Init();
        RoleRunLogic.m_pIns.Reset();
        GameRunningData.m_pIns.ResetBounceTrick();
        PoolManager.Instance.Destroy();
        EffectFactory.m_pInstance.Preload();
        LevelBossManager.Instance.Reset();
        LevelBossManager.Instance.PreLoad();


        LevelRoadConfig _currentLevelRoadConfig = Singleton<LevelRoadConfigManager>.Instance.GetLevelRoadInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId, GameRunningData.CurLevelSeries);


        // Preloads obstacles for each road id in the level's road list before the run is built.
        for (int i = 0; i < _currentLevelRoadConfig.RoadIdLst.Count; i++)
        {
            SceneManager.m_pIns.PreloadObstacle(RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)_currentLevelRoadConfig.RoadIdLst[i]));

        }

        _invoke_StartGame();

        

        // The unload operation is passed to the coroutine, which waits for it before bringing in
        // the panels.
        AsyncOperation _op = Resources.UnloadUnusedAssets();
        GC.Collect();

        StartCoroutine(delayStartGame(_op));

    }

    /// <summary>
    /// Polls once per frame until the asset unload finishes. It then resets the camera, brings in
    /// the main panel with the level pause panel pushed on top, hides characters, unregisters the
    /// level info panel and finally releases the start guard.
    /// </summary>
    IEnumerator delayStartGame(AsyncOperation _op)
    {
        while (!_op.isDone)
        {
            yield return null;
        }

        CameraController.m_pIns.CharacterPanelRoleResetCamera();
        UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.LEVELPAUSE_PANEL);
        CharacterManager.m_pIns.HideAll();
        MainPanelLogic.m_pIns.InitShow();
        SoundController.m_pIns.PlaySoundByName("Button");
        UILogic.m_pIns.UnRegistPanel(PANEL_NAME.LEVELINFO_PANEL);
        clickStartState = false;
    }
    #endregion
}
