/*
 * Shows the end-of-level result panel for a win or a loss and plays its reward sequence. Init
 * hides any active chest monster and fills the level name and failure goal through show. On a win
 * it then places the earned box in a free box column through getLevelBox, and
 * onStateChangeEventHandler starts the star sequence. The stars run as a chain of delayed Invoke
 * calls: the first star at once, the second after 0.5 s, the third after 1 s, and the box
 * animation 0.4 s after that. starAnimWait counts the steps, and boxIndex carries the chosen box
 * from getLevelBox to PlayBoxAnim.
 */
using Io;
using GameLogicNew.RoleLogicNew;
using UnityEngine;
/// <summary>
/// 关卡结束的界面
/// </summary>
public class LevelFinishPanel : BaseWin
{
    /// <summary>
    /// 胜利物体
    /// </summary>
    [SerializeField]
    private GameObject winShowObj ;

    /// <summary>
    /// 失败物体
    /// </summary>
    [SerializeField]
    private GameObject loseShowObj ;

    /// <summary>
    /// 当前的分数
    /// </summary>
    [SerializeField]
    private UILabel scoreTxt;

    /// <summary>
    /// 当前的金币数
    /// </summary>
    [SerializeField]
    private UILabel coinTxt;

    /// <summary>
    /// 增加得分
    /// </summary>
    [SerializeField]
    private UILabel addScoreTxt;

    /// <summary>
    /// 追加金币数
    /// </summary>
    [SerializeField]
    private UILabel addcoinTxt;

    /// <summary>
    /// 追加金币数
    /// </summary>
    [SerializeField]
    private UILabel failCoinTxt;

    /// <summary>
    /// 宝箱物体
    /// </summary>
    [SerializeField]
    private GameObject[] boxObj;

    /// <summary>
    /// 宝箱的动画
    /// </summary>
    [SerializeField]
    private Animation[] boxAnim;

    /// <summary>
    /// 宝箱名字
    /// </summary>
    [SerializeField]
    private UILabel boxName;

    /// <summary>
    /// 胜利时第一行关卡名
    /// </summary>
    [SerializeField]
    private UILabel winLevelName;

    /// <summary>
    /// 星物体
    /// </summary>
    [SerializeField]
    private UISprite[] starSpr;

    /// <summary>
    /// 星物体
    /// </summary>
    [SerializeField]
    private Animation[] starAnim;

    /// <summary>
    /// 缩放动画
    /// </summary>
    [SerializeField]
    private Transform[] buffAnimTrans;

    /// <summary>
    /// 当前获得星的数量
    /// </summary>
    private int totalGetNum = 0;

    /// <summary>
    /// 如果获得三星，那么需要星星1、2，再播放星星3
    /// </summary>
    private int starAnimWait = 0;

    /// <summary>
    /// 状态2位置
    /// </summary>
    private bool starState2 = false;

    /// <summary>
    /// 状态3位置
    /// </summary>
    private bool starState3 = false;

    /// <summary>
    /// 当前的箱子索引
    /// </summary>
    private int boxIndex = 0;

    /// <summary>
    /// 失败时第一行关卡名
    /// </summary>
    [SerializeField]
    private UILabel failLevelName;

    /// <summary>
    /// 失败时的关卡目标文字
    /// </summary>
    [SerializeField]
    private UILabel failGoalTxt;

    /// <summary>
    /// 失败时的关卡目标文字
    /// </summary>
    [SerializeField]
    private UILabel failGoalTxt_Boss;

    /// <summary>
    /// 失败时的关卡目标BOSS文字
    /// </summary>
    [SerializeField]
    private UISprite failGoalBoss;

    /// <summary>
    /// 强制点击强化按钮
    /// </summary>
    public bool ForceClickStronger = false;

    /// <summary>
    /// 分享按钮控制
    /// </summary>
    [SerializeField]
    private GameObject shareBtn;

    // 单例对象
    private static LevelFinishPanel _pIns = null;
    /// <summary>
    /// Lazy accessor: when no instance has set itself yet, asks UILogic to register the panel.
    /// _pIns is only assigned in Awake, so the value stays null unless that registration brings an
    /// instance to life.
    /// </summary>
    public static LevelFinishPanel m_pIns { 
        get {
            if ( null == _pIns) {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELFINISH_PANEL, "LevelFinishPanel");
            }
            return _pIns ;
        }
        private set {
            _pIns = value ;
        }
    }
    
    /// <summary>
    /// Publishes this object as the singleton and subscribes the score and gold labels to the
    /// running statistics, so they follow changes live while the level is played.
    /// </summary>
    private void Awake()
    {
        m_pIns = this;
        BindCurStatisticsInfoShow((CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo);
    }
    
    /// <summary>
    /// Entry point once a level ends; _win picks which of the two result layouts is shown and which
    /// reporting and reward path runs.
    /// </summary>
    public void Init ( bool _win)
    {
        shareBtn.SetActive(GameUIController.m_pIns.enableShare);
        // Returns the chest monster's item and moves it away, so it does not stay visible behind
        // the result panel.
        if ( null != ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic)
        {
            ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.RecoveryChestMonsterItem();
            ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.MoveToFarAway();
        }
        winShowObj.SetActive( _win);
        loseShowObj.SetActive( ! _win);
        // Fills the level name and failure goal for both layouts, so either one is ready whichever
        // is active.
        show();
        if ( _win)
        {
            // Must run before the star sequence is started, because PlayBoxAnim, invoked at the
            // end of that chain, reads the boxIndex set here.
            getLevelBox();
            failCoinTxt.SetText( string.Empty);
            // 记录通关
            CollectInfoManager.instance.OnSelfItem("16", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + "+" + totalGetNum + "星");
            // 记录首次通关
            if ( PlayerPrefs.GetInt( "FirstPass" + Singleton<LevelRoadConfigManager>.Instance.CurLevelId, -1) == -1)
            {
                PlayerPrefs.SetInt("FirstPass" + Singleton<LevelRoadConfigManager>.Instance.CurLevelId, 999);
                CollectInfoManager.instance.OnSelfItem("18", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + string.Empty);
            }
            // Starts the star sequence from the star flags the level run recorded.
            onStateChangeEventHandler( LevelStatistic.m_pIns.CurLevelRunningInfo.LevelStar);
        }
        else
        {
            // 记录闯关失败
            failCoinTxt.SetText( 0);
            // Reads the current hero's HP property level so it can be sent with the failure
            // report.
            RoleRunningInfoBase curRoleRunningInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[GameRunningData.m_pIns.CurHeroType].RoleRunningInfoObj;
            int Hp = curRoleRunningInfo.GetPropertyCurLevel(RolePropertyType.HP);
            
            CollectInfoManager.instance.OnSelfItem("17", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + "+" + SuitCharacterPanel.m_pInstance.RoleNameMap[GameRunningData.m_pIns.CurHeroType]+"+"+Hp);
            SoundController.m_pIns.PlaySoundByName( "Failure");
        }
    }
 
    // 当对象禁用时
    private void OnDisable()
    {
        // Resets the star step counter so the next time the panel is shown, the first star plays
        // at once again.
        starAnimWait = 0;
    }

    /// <summary>
    /// 显示关卡信息
    /// </summary>
    private void show ()
    {
        // Fills the failure-goal area: boss levels show an icon plus a time-limit line, while
        // other levels show the goal description text.
        LevelConfig levelConfig = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
        // 失败界面
        failLevelName.SetText(levelConfig.LevelName);
        // 成功界面
        winLevelName.SetText(levelConfig.LevelName);
        // 是否是BOSS关卡
        if (ExLevelGoalType.IsBoss(levelConfig.MajorGoal)) 
        {
            failGoalBoss.gameObject.SetActive(true);
            // A boss goal that matches none of these four cases keeps whatever sprite was set
            // before.
            if (levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_WOLF) 
            {
                failGoalBoss.spriteName = "ICON_ Huanxiong";
            }
            else if (levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_QIANG) 
            {
                failGoalBoss.spriteName = "ICON_ bareheaded";
            }
            else if (levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_SNAKE) 
            {
                failGoalBoss.spriteName = "ICON_Snake essence";
            }
            else if (levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_NEW)
            {
                failGoalBoss.spriteName = "Icon_Boss";
            }
            failGoalBoss.MakePixelPerfect();
            failGoalTxt.SetText(string.Empty);
            // For example, a MajorParam of 60 gives "60S内" on the first line and the boss line
            // below it.
            failGoalTxt_Boss.SetText(levelConfig.MajorParam.ToString() + "S内\n打败BOSS");
        }
        else 
        {
            failGoalBoss.gameObject.SetActive(false);
            // Every "X" in the goal description is replaced by MajorParam, so a MajorParam of 30
            // turns X into 30.
            failGoalTxt.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(levelConfig.MajorGoal).GoalDesc.Replace("X", levelConfig.MajorParam.ToString()));
        }
    }
    
    /// <summary>
    /// 更新显示
    /// </summary>
    public void UpdateShow (int _score, float _scoreBuff, float _coinBuff)
    {
        // Folds the run's statistics into the totals and currency before the labels are written,
        // then stores the score as the level's BestScore.
        GameRunningData.m_pIns.UpdateTotalStatisticsInfo(RoleRunLogic.m_pIns.CurStatisticsInfo);
        GameRunningData.m_pIns.UpdateCurrencyInfo(RoleRunLogic.m_pIns.CurStatisticsInfo);
        scoreTxt.SetText( _score);
        coinTxt.SetText( RoleRunLogic.m_pIns.CurStatisticsInfo.Gold);
        // Index 0 is the coin bonus indicator and index 1 the score bonus; a bonus of exactly 0
        // hides its indicator.
        buffAnimTrans[0].gameObject.SetActive( _coinBuff == 0 ? false : true);
        buffAnimTrans[1].gameObject.SetActive( _scoreBuff == 0 ? false : true);
        // The bonus is a fraction, so 0.5 is shown as "+50%".
        addScoreTxt.SetText( "+" + _scoreBuff * 100 + "%");
        addcoinTxt.SetText( "+" + _coinBuff * 100 + "%");
        LevelStatistic.m_pIns.CurLevelRunningInfo.BestScore = (Int)_score;
    }

    /// <summary>
    /// 获得星状态变更事件处理
    /// </summary>
    private void onStateChangeEventHandler( STAR_TYPE _type)
    {
        // Counts the earned stars, which is always at least 1. For example, STAR_2 set without
        // STAR_3 gives 2, so stars 1 and 2 are lit and star 3 is drawn dim.
        int num = 1;
        totalGetNum = 1;
        if ((_type & STAR_TYPE.STAR_2) == STAR_TYPE.STAR_2)
        {
            num++;
        }
        if ((_type & STAR_TYPE.STAR_3) == STAR_TYPE.STAR_3)
        {
            num++;
        }
        totalGetNum = num;
        for ( int i = 0; i < 3; i++)
        {
            // Called in order 1, 2, 3, and the calls must stay in that order because
            // updateStarState uses the call count to decide the delay.
            updateStarState( i + 1, i < num);
        }
    }

    /// <summary>
    /// 更新星状态
    /// </summary>
    private void updateStarState ( int _index, bool _state)
    {
        // Maps the star's position in the sequence to its sprite slot: 1 and 2 go to the small
        // stars in slots 1 and 2, and 3 goes to the big star in slot 0.
        int index = 0;
        switch ( _index)
        {
            case 1: { index = 1; break; }
            case 2: { index = 2 ; break; }
            case 3: { index = 0; break; }
            default: break;
        }
        if ( _state)
        {
            // The sprite is set while the star is still hidden, so it already shows lit or dim
            // when its delayed step reveals it.
            starSpr[index].spriteName = index == 0 ? "Icon_Star Big" : "Icon_Star Small";
        }
        else
        {
            starSpr[index].spriteName = index == 0 ? "Icon_Star Big B" : "Icon_Star Small B";
        }
        // The first call shows star 1 at once with its effect; that is unconditional because star
        // 1 is always earned. Later calls hide their star and schedule it instead.
        if ( starAnimWait == 0)
        {
            starSpr[1].gameObject.SetActive( true);
            starAnim[1].Play();
            playStarEff(1);
            starAnimWait++;
            SoundController.m_pIns.PlaySoundByName( "Sound_Settlement1");
        }
        else if ( starAnimWait == 1)
        {
            // The earned flag is kept in a field because Invoke cannot pass arguments to
            // playSecondStar.
            starSpr[2].gameObject.SetActive( false);
            starState2 = _state;
            Invoke( "playSecondStar", 0.5f);
            starAnimWait++;
        }
        else
        {
            starSpr[0].gameObject.SetActive( false);
            starState3 = _state;
            // starAnimWait is not raised here, so any further call would also land in this branch.
            Invoke( "playThirdStar", 1f);
        }
    }

    /// <summary>
    /// 播放第二个星
    /// </summary>
    private void playSecondStar ()
    {
        // Reveals the second star; the burst effect plays only if it was earned, while the sound
        // plays either way.
        starSpr[2].gameObject.SetActive( true);
        starAnim[2].Play();
        if ( starState2)
        {
            playStarEff(2);
        }
        SoundController.m_pIns.PlaySoundByName( "Sound_Settlement2");
    }

    /// <summary>
    /// 播放第三个星
    /// </summary>
    private void playThirdStar ()
    {
        // Last step of the chain: reveals the big star, resets the bonus indicators to full scale
        // and schedules the box animation 0.4 s later.
        starSpr[0].gameObject.SetActive( true);
        starAnim[0].Play();
        if ( starState3)
        {
            playStarEff(0);
        }
        SoundController.m_pIns.PlaySoundByName( "Sound_Settlement3");
        for ( int i = 0; i < buffAnimTrans.Length; i++)
        {
            buffAnimTrans[i].localScale = Vector3.one;
        }
        // With 3 stars, adds a short-lived effect under the panel, destroyed after 3 s.
        if ( totalGetNum == 3)
        {
            GameObject effGo = EffectFactory.m_pInstance.CreateEffect( EFFECT_TYPE.LEVELTHREESTAR, false);
            effGo.transform.parent = transform;
            effGo.transform.localPosition = new Vector3( 5, 295, 0);
            effGo.transform.localEulerAngles = new Vector3( -90, 0, 0);
            Destroy(effGo, 3f);
        }
        // PlayBoxAnim does nothing when boxIndex is -1.
        Invoke( "PlayBoxAnim", 0.4f);
    }

    /// <summary>
    ///播放星星动画
    /// </summary>
    private void playStarEff ( int _index)
    {
        // Attaches a one-second burst effect to the given star slot, centred on the star.
        GameObject eff = EffectFactory.m_pInstance.CreateEffect( EFFECT_TYPE.EFFECT_LEVELFINISHSTAR, false);
        eff.transform.parent = starSpr[_index].transform;
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localEulerAngles = Vector3.one;
        Destroy( eff, 1);
    }

    /// <summary>
    /// 获得本关的星数
    /// </summary>
    public void GetLevelStar ( int _starCount = 1)
    {
        // Gives the star only while the daily box can still take stars and the current player
        // level has not already got its star.
        if ( Singleton<DailyBoxData>.Instance.CurDailyBoxStar.CouldGetStar() && ( ! Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.StarState))
        {
            Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.GetStar( _starCount);
        }
    }

    /// <summary>
    /// 获得关卡宝箱
    /// </summary>
    private void getLevelBox ()
    {
        // During the first tutorial level, column 0 is cleared first, so a free column exists for
        // the box placed below.
        if ( Singleton<TutorialControl>.Instance.IsTutorialEnable && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
        {
            Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.ClearStar( 0);
            LevelChoicePanelLogic.m_pIns.CurBoxPanelLogic.ClearBoxColumn( 0);
        }
        // When every box column is full, no box is awarded; boxIndex -1 makes PlayBoxAnim skip the
        // animation.
        if ( Singleton<BoxInfoManager>.Instance.BoxRunningInfo.IsFull)
        {
            for ( int i = 0; i < boxObj.Length; i++)
            {
                boxObj[i].SetActive( false);
            }
            boxIndex = -1;
            boxName.SetText( "宝箱已满");
            return;
        }
        // The box depends on level, star count and the first-star flag. The flag is read before
        // UpdateFirstStarState on the next line changes it, so this order must be kept.
        LevelRewards levelBox = Singleton<BoxContentManager>.Instance.GetLevelBox( Singleton<LevelRoadConfigManager>.Instance.CurLevelId, LevelStatistic.m_pIns.CurLevelRunningInfo.LevelStar.GetStarCount(), LevelStatistic.m_pIns.CurLevelRunningInfo.IsFirstStarState ? 1 : 0);
        LevelStatistic.m_pIns.CurLevelRunningInfo.UpdateFirstStarState();
        // The same free column index is used both to store the box and to aim its fly animation.
        int index = Singleton<BoxInfoManager>.Instance.BoxRunningInfo.GetAFreeColumn();
        LevelChoicePanelLogic.m_pIns.CurBoxPanelLogic.BoxColumn[index].PutABox( levelBox);
        LevelChoicePanelLogic.m_pIns.SetFlyBox( levelBox.BoxType, index);
        for ( int i = 0; i < boxObj.Length; i++)
        {
            boxObj[i].SetActive( false);
        }
        // The box type doubles as an index into boxObj and boxAnim, so both arrays must be ordered
        // by BOX_TYPE value.
        boxIndex = (int) levelBox.BoxType;
        boxName.SetText( Singleton<BoxInfoManager>.Instance.BoxConfigInfo.GetTreatureBox( levelBox.BoxType).BoxName);
        CollectInfoManager.instance.OnSelfItem("22", EnumTool.GetDesc(levelBox.BoxType));
        if (Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 1)
        {
			CollectInfoManager.instance.OnSelfItemOnce("2");
			CollectInfoManager.instance.OnSelfItemOnce("3");
        }
        if (Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 2)
        {
			CollectInfoManager.instance.OnSelfItemOnce("2");
            CollectInfoManager.instance.OnSelfItemOnce("4");
        }
    }

    /// <summary>
    /// 播放宝箱动画
    /// </summary>
    public void PlayBoxAnim ()
    {
        // Shows and animates the box chosen in getLevelBox, unless getLevelBox found the box
        // columns full.
        if ( boxIndex >= 0)
        {
            boxObj[boxIndex].SetActive( true);
            boxAnim[boxIndex].Play();
        }
    }
    
    /// <summary>
    /// 成功关卡结束分享按钮回调
    /// </summary>
    public void Invoke_SuccessShowOffBtn ()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            Debug.LogError("仍然在教学之中！！！！！！！！！！！！！！！暂不允许分享");
            return;
        }
        
    }

    /// <summary>
    /// 成功关卡结束的返回主界面按钮回调
    /// </summary>
    public void Invoke_SuccessOKBtn ()
    {
        // Clears any forced click, ends the game and returns to the previous panel. On tutorial
        // level 1 with OpenAllLevel set, it also forces the box-unlock tutorial.
        DialogManager.m_pIns.ResetForceClick();
        GameUIController.m_pIns.EndGame();
        UILogic.m_pIns.BringLastPanelIn();

        if (Singleton<TutorialControl>.Instance.IsTutorialEnable
            && Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1
            &&GameUIController.m_pIns.OpenAllLevel)
        {
            Singleton<UpgradeTutorial>.Instance.ForceUnlockBoxTutorial();
        }
    }

    /// <summary>
    /// 成功关卡结束进入下一关回调
    /// </summary>
    public void Invoke_SuccessNextLevelBtn ()
    {
        // Loads the next level's data into each manager before bringing in the info panel. That
        // panel builds its display from GameRunningData.LevelConfig in OnEnable, so the level data
        // has to be updated first.
        int nextLevelID = Singleton<LevelRoadConfigManager>.Instance.CurLevelId + 1;
        
        // 更新数据
        GameRunningData.m_pIns.InitLevelInfo(nextLevelID);
        // 根据curDataMap内容加载一个path
        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo(nextLevelID);
        // 初始化通过场景信息
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
        // The next level's config also decides which road type the scene builder starts with.
        SceneBuilder.m_pIns.FirstRoadType = Singleton<BoxContentManager>.Instance.GetLevelInfo( nextLevelID).InitSceneType;
        UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELINFO_PANEL, "LevelInfoPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.LEVELINFO_PANEL);
    }

    /// <summary>
    /// 失败后的再来一次按钮回调
    /// </summary>
    public void Invoke_FailRestartBtn ()
    {
        // While ForceClickStronger is set, both failure buttons do nothing, so
        // Invoke_FailBeStronger is the only way on.
        if (ForceClickStronger)
        {
            return;
        }
        // 根据curDataMap内容加载一个path
        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo( Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
        // 初始化通过场景信息
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
        RoleControl.m_pIns.Reset();
        MainPanelLogic.m_pIns.surplusNumberInit();
        GameUIController.m_pIns.RestartLevelGame();
        GameUIController.m_pIns.Invoke_StartLevelGame();
        SoundController.m_pIns.PlaySoundByName( "Button");
    }

    /// <summary>
    /// 失败后返回主界面回调
    /// </summary>
    public void Invoke_FailOKBtn ()
    {
        if (ForceClickStronger)
        {
            return;
        }
        GameUIController.m_pIns.EndGame();
        UILogic.m_pIns.BringLastPanelIn();
    }
    
    /// <summary>
    /// 挑战失败后强化的按钮回调
    /// </summary>
    public void Invoke_FailBeStronger ()
    {
        // Clears the forced-click state first. It then opens the upgrade screen, with the
        // character panel pushed, while the current hero can still level up; otherwise it returns
        // to the previous panel.
        if (ForceClickStronger)
        {
            ForceClickStronger = false;
            DialogManager.m_pIns.ResetForceClick();
        }
        if ( ! GameRunningData.m_pIns.RoleLevelMax( GameRunningData.m_pIns.CurHeroType))
        {
            UILogic.m_pIns.ExPanel();
            UILogic.m_pIns.RegistPanel( PANEL_NAME.UPGRADE_PANEL, "UpgradePanel");
            CharacterPanelLogic.m_pIns.NeedAutoFixedRole = false;
            CharacterPanelLogic.m_pIns.Init();
            UpgradePanelLogic.m_pIns.InitShow();
            UILogic.m_pIns.BringIn( PANEL_NAME.UPGRADE_PANEL);
            UILogic.m_pIns.PushPanel( PANEL_NAME.CHARACTER_PANEL);
        }
        else
        {
            UILogic.m_pIns.ExPanel();
            UILogic.m_pIns.BringLastPanelIn();
        }
    }
    /// <summary>
    /// 绑定当前统计信息显示
    /// </summary>
    public void BindCurStatisticsInfoShow( CurStatistics _curStatisticsInfo)
    {
        // Any gold change also writes 0 to the failure coin label.
        _curStatisticsInfo.OnGoldChangeEvent += (obj) => {
            coinTxt.SetText( obj);
            failCoinTxt.SetText( 0);
        };
        _curStatisticsInfo.OnScoreChangeEvent += (obj) => {
            scoreTxt.SetText( obj);
        };
    }
}
