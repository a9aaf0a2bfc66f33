/*
 * Drives the in-run main HUD as a scene singleton. It shows HP pips, coin, gem, score and revive
 * counts, and the level-mode goal stars and progress bars. It also sends the end of a run to the
 * revive tip, the lottery panel, or the PK, level or normal finish panel. Values arrive through
 * delegates and events attached by BindCurrencyValueShow, the two BindCurStatisticsInfoShow
 * overloads, Start and OnEnable, so labels change only when those sources fire. The dash, shield
 * and heal items share one pattern: use from stock, or pause and open the matching shop, and after
 * a purchase unpause and use it at once. Buff pop-ups are pooled in two lists and returned by a
 * coroutine after their animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Main panel logic.
/// 游戏主面板管理类 (1)负责血量显示管理 (2)负责游戏结算面板的跳转与管理 (3)部分视效显示管理（累计分数、距离、弹道显示等）
/// </summary>
public class MainPanelLogic : BaseWin
{

    #region 在Unity中已赋值的变量
	
	//注册的倾嘴状态显示物体
	[SerializeField]
    private UIPlayTween[] forceColseTweenArr;
    public UIWidget GameContainer;									// 游戏主UI的容器
	public UISprite HPSprite;									// 显示血量贴图
	public GameObject HPReduceObj;								// 减血提示UI
	public GameObject HPAddObj;									// 回血提示UI
	public Animation HardAnim;									// 困难程度提升的提示动画

	public UILabel FormerScore;									// 游戏内 之前的玩家分数
	public UILabel LatterScore;									// 游戏内 之后的的玩家分数

	public UISprite FormerName;									// 游戏内 之前的玩家名字
	public UISprite LatterName;									// 游戏内 之客的的玩家名字
	public UISprite ExceedPic;
	public GameObject FormerDesc;
	public UISprite GameIcon;
	public Animation ExceedAnim;								// 追击成功（反击胜利）动画
	public UISprite ThemeIcon;									// 秦始小分队 模式下的主题图标

	//秦始小分队 注册出现时UI
	[SerializeField]
    private GameObject[] qinZiShowArr;
	// 秦始小分队 注册出现时UI
	[SerializeField]
    private GameObject[] qinZiHideArr;
    /// <summary>
    /// PKHideObj and PKShowObj are toggled in opposite directions by PKSet and PKReset.
    /// </summary>
    public GameObject[] PKHideObj;
    public GameObject[] PKShowObj;
	
	// 显示无尽抢金币模式下游戏主面板的累积获得游戏币数值
	public UILabel GoldTxt;
	// 显示无尽抢金币模式下游戏主面板的累积获得金币数值
	public UILabel GemTxt;
    //金币预期得到数量
    public UILabel Coin_Txt;
    //钻石预期得到数量
    public UILabel Gem_Txt;
    //实时分数获得分数
	public UILabel Score_Txt;
	public UILabel Length_Txt;							// 显示无尽抢金币模式下游戏主面板的本次奔跑行走总范围
	//场景里怪物的击杀数
	public UILabel MonsterKill_Txt;
	/// <summary>
	/// Updated only by the OnReviveCountChangeEvent handler added in BindCurStatisticsInfoShow.
	/// </summary>
	public UILabel ReviveCount_Txt;
	
	/// <summary>
	/// Created on the first read of PKEndTipObj through PopPackageLogic.RegistTip and reused after
	/// that. Read it through that property, which builds it when missing, not through this field.
	/// </summary>
	private PKEndTip _pkEndTipObj;
	#endregion

	
	
	#region 游戏内容纯代码

    /// <summary>
    /// Set by ForceRevive and cleared in this class only by Invoke_ResurrectYesGoOn. While it is
    /// true, Invoke_ResurrectYesSuper, Invoke_ResurrectNoReturn and Return exit before reviving or
    /// leaving the run, so a forced revive can only be answered with a normal revive.
    /// </summary>
    public bool IsForceRevive ;
	
	public Animation ShowTips;						// 提示动画循环
    public UILabel TipDistance;					// 动画里面的分数显示
    public GameObject[] GoodTxt;						// 动画中的三个随机物件
	public UILabel HPTxt;

    public UILabel HPMaxTxt;                           // 统计 有多少血量
    [SerializeField]
    private UISprite[] hpSpr;
    [SerializeField]
    private UISprite hpMaskSpr;
    /// <summary>
    /// Mask width for each maximum HP from 2 to 10, read by UpdateMaxHPDisplay. A maximum outside
    /// these keys has no entry and the lookup throws KeyNotFoundException, so max HP must stay
    /// within 2..10. Example: max HP 4 sets the mask width to 148.
    /// </summary>
    private static readonly IDictionary<int, int> hpMaskLengthMap = new Dictionary<int, int> 
    { { 2, 76 }, { 3, 112 }, { 4, 148 }, { 5, 182 }, { 6, 216 }, { 7, 254 }, { 8, 289 }, { 9, 322 }, { 10, 355 } };
	
	public bool b_mIsVipRelive = false; 
	
	
	/// <summary>
	/// The rescurrect root trans.资格提示UI的父节点
	/// </summary>
	[SerializeField]
	private Transform  rescurrectRootTrans;
	
	/// <summary>
	/// The rescurrect tip.
	/// </summary>
	private ResurrectTip rescurrectTipObj;
	// 游戏新纪录UI
	public GameObject GameNewRecord;		
	// 游戏新纪录时 被踩死时的分数
	private int lastScore = 0;				
	// 获取金币时的获取数量提示
	public GameObject RewardCoinTipObj;		
	// 显示道具的“库存”
	public UILabel TotalCoinsTxt;
	// 显示游戏币的“库存”
	public UILabel TotalGemsTxt;

	// 游戏开始前“飞行”道具是否被使用
	//加速
	public ItemInMainPanelShop IPDashInShop = null;
	// 请求治疗道具是否被使用
	//回血道具
	public ItemInMainPanelShop IPHealHPInShop = null;
	// “护盾”道具被使用
	//小强护体
	public ItemInMainPanelShop IPShieldInShop = null;
	// 游戏主面板上道具的数值
	public UILabel[] MainSurplusNumber;
	// 游戏主面板上显示道具库存不足的按钮
	public GameObject[] buyIAPTips;

    public bool buyItem = false;								// 游戏主面板前向道具事是否被使用
	//道具索引记录
	private int curBuyIndex = 9;

	// 切换游戏主面板、技能面板和道具面板的tween动画
	public TweenPosition ShopTween;
	// 道具面板的mask效果
	public GameObject Mask;
	public GameObject[] IPItemBtnObj;					// 三个游戏内按钮触发物体
	private bool haveShowItemBtn = true;						// 游戏内按钮触发物体是否影藏
	
	public GameObject[] ItemBtnParObj;     //购买飘起的父物体
	
	// “护盾”道具使用时的metting
	public Animation HPFull;
	
	// 主面板上显示的购买物体类型
	public int buyItemIndex = -1;
	
	// 无尽抢金币第一次使用“飞行”的情况 
	private bool bInLimitDash = false;
	// 无尽抢金币第一次使用“飞行”的情况 
	public GameObject LimitDash;
	
	
	/// <summary>
	/// The coin buff animation prefab.Buff金币UI
	/// </summary>
	public GameObject CoinBuffAnimPrefab;

	
	/// <summary>
	/// The score buff animation prefab.buff分数UI
	/// </summary>
	public GameObject ScoreBuffAnimPrefab;
	
	/// <summary>
	/// The coin buff animation root.buff金币的父节点
	/// </summary>
	public Transform CoinBuffAnimRoot;

	
	/// <summary>
	/// The score buff animation root.buff金币的父节点
	/// </summary>
	public Transform ScoreBuffAnimRoot;

    /// <summary>
    /// The coin buff list.
    /// </summary>
    protected IList<BuffTipAnim> CoinBuffLst = new List<BuffTipAnim>();

    /// <summary>
    /// The score buff list.
    /// </summary>
    protected IList<BuffTipAnim> ScoreBuffLst = new List<BuffTipAnim>();

    /// <summary>
    /// The boss coin animation.BOSS掉落金币动画
    /// </summary>
	public Animation BossCoinAnim;

    /// <summary>
    /// The boss coin number.BOSS出现金币数量
    /// </summary>
	public UILabel BossCoinNum;

    /// <summary>
    /// The ti tan animation.泰坦动画
    /// </summary>
	public Animation TiTanAnim;
	
	/// <summary>
	/// The ca shen animation.卡神
	/// </summary>
	public Animation CaShenAnim;
	
	/// <summary>
	/// The sum delta score.总得分
	/// </summary>
	public int SumDeltaScore;
	
	/// <summary>
	/// The map info.这个表用途不明
	/// </summary>
	public IDictionary<int,IList<int>> MapInfo = new Dictionary<int,IList<int>>(){
			{1,new List<int>(){GameLogicNew.RoleLogicNew.HeroType.XiaoMing,GameLogicNew.RoleLogicNew.HeroType.BHMother}},
			{2,new List<int>(){GameLogicNew.RoleLogicNew.HeroType.MeiXian,GameLogicNew.RoleLogicNew.HeroType.IronFaceMan}},
			{3,new List<int>(){GameLogicNew.RoleLogicNew.HeroType.IronFaceMan}}
	};

    /// <summary>
    /// The player score.玩家得的分数
    /// </summary>
    public UILabel PlayerScoreTxt;

    /// <summary>
    /// The NPC score.AI得分
    /// </summary>
    public UILabel NPCScoreTxt;
	
	/// <summary>
	/// The revive skil animation. 复活动画
	/// </summary>
	public Animation ReviveSkillAnim;
	
	/// <summary>
	/// The add lantern animation.增加孔明灯动画
	/// </summary>
	public Animation AddLanternAnim;
	
	/// <summary>
	/// The start fly animation.开始飞
	/// </summary>
	public Animation StartFlyAnim;
	
	#endregion

	
	#region 关卡模式纯代码

	[SerializeField]
	private GameObject pauseBtn;
	[SerializeField]
    private UISprite [] starSpr;
    [SerializeField]
    private UILabel [] starDescTxt;
    [SerializeField]
    private GameObject levelStateObj;
    [SerializeField]
    private UISprite levelGoalIcon;
    [SerializeField]
    private GameObject bossTxtObj;
    [SerializeField]
    private UILabel goalDescTxt;
    [SerializeField]
    private GameObject bossTimeObj;
    [SerializeField]
    private UILabel bossTimeTxt;
    [SerializeField]
    private Animation bossTimeAnim;
    [SerializeField]
    private NGUIProgressBar levelProgressBar;
    [SerializeField]
    private NGUIProgressBar levelNpcProgressBar;
    [SerializeField]
    private UISprite roleIcon;
    [SerializeField]
    private UISprite npcIcon;
    [SerializeField]
    private GameObject [] starAnimEff;
    [SerializeField]
    private GameObject bossFailStar1;
    [SerializeField]
    private GameObject bossFailStar2;

    /// <summary>
    /// Record whether the pop effect for non-boss star slots 1 and 2 has already played while lit.
    /// Repeated star events with the same state therefore do not replay it. updateStarState clears
    /// each flag when its slot goes dark.
    /// </summary>
    private bool firstHasPlay = false;
    private bool secondHasPlay = false;
    /// <summary>
    /// Becomes true the first time any boss-mode star is lit. Before that, a dark boss star only
    /// swaps its sprite. After it, losing a star also shows an X marker on slots 2 and 3 and plays
    /// the miss sound. Reset sets it back to false.
    /// </summary>
    private bool bossCouldPlayFailX = false;

    private int starAnimIndex = 0;
    /// <summary>
    /// Set by onLevelEneble from the level's major goal. It selects both the star-to-slot mapping
    /// in onStateChangeEventHandler and the boss or normal branch in updateStarState.
    /// </summary>
    private bool curGoalIsBoss = false;

    /// <summary>
    /// Finish distance of the current non-boss level, written only in onLevelEneble. Both
    /// progress-bar updates divide by it plus 76.5. Boss levels leave the previous value in place,
    /// and it starts at 0.
    /// </summary>
    private float totalLength = 0f;

    /// <summary>
    /// Icon width and height for hero types 1 to 8, used for roleIcon and npcIcon. The entries are
    /// two-argument Vector3 values with z of 0, which the implicit conversion to Vector2 drops. A
    /// hero type with no entry makes the lookup throw.
    /// </summary>
    private static readonly IDictionary<int, Vector2> heroIconMap = new Dictionary<int, Vector2> { 
        {1, new Vector3(41,46)}, {2, new Vector3(30,47)}, {3, new Vector3(45,45)}, 
        {4, new Vector3(68,44)}, {5, new Vector3(45,44)}, {6, new Vector3(45,47)}, 
        {7, new Vector3(30,44)}, {8, new Vector3(45,47)}
    };

    [SerializeField]
    private Animation npcHurtAnim;
    [SerializeField]
    private Animation roleHurtAnim;
    [SerializeField]
    private GameObject npcLightEff;
    [SerializeField]
    private GameObject roleLightEff;
    [SerializeField]
    private Animation levelBossWarning;
    
    /// <summary>
    /// Last boss time drawn by UpdateBossTime. The starting value -1 matches no valid time, so the
    /// first non-negative value, including 0, is always drawn.
    /// </summary>
    private int curTime = -1;

    /// <summary>
    /// Lets Boss20Anim turn on only once per run. Reset clears it and hides the object.
    /// </summary>
    private bool playingBoss20Anim = false;
    [SerializeField]
    private GameObject Boss20Anim;

    [SerializeField]
    private NGUIProgressBar starProgBar2;
    [SerializeField]
    private NGUIProgressBar starProgBar3;
    [SerializeField]
    private GameObject starProgBar1;
    [SerializeField]
    private GameObject bossBar;

	#endregion

	private static MainPanelLogic _pIns = null;
	
	/// <summary>
	/// Scene singleton accessor, filled by Awake. When Awake has not run yet, the getter first asks
	/// UILogic to register MAIN_PANEL under the prefab name MainPanel and then returns _pIns. That
	/// value is non-null only if the registration led to an Awake here.
	/// </summary>
	public static MainPanelLogic m_pIns
	{
		get
		{
			if(null == _pIns )
			{						
				UILogic.m_pIns.RegistPanel(PANEL_NAME.MAIN_PANEL, "MainPanel");
			}
			
			return _pIns;
		}
		
		private set
		{
			_pIns = value;
		}
	}
	
	private void Awake()
	{
        // Assigned before every other step in Awake. Any later step that reads m_pIns then gets
        // this object instead of triggering another registration.
        m_pIns = this;

		// Objects from qinZiShowArr and qinZiHideArr are registered with QinZiPanelLogic as show
		// and hide objects. Coin_Txt and Score_Txt are always added to the hide set as well.
		for( int i = 0 ; i < qinZiShowArr.Length ; ++ i )
		{
			QinZiPanelLogic.m_pIns.RegistQinZiShow(  qinZiShowArr[i] ); 
		}

		for(int i = 0; i< qinZiHideArr.Length; i++)
		{
			QinZiPanelLogic.m_pIns.RegistQinZiHide(  qinZiHideArr[i]);
		}

		QinZiPanelLogic.m_pIns.RegistQinZiHide(this.Coin_Txt.gameObject);
		QinZiPanelLogic.m_pIns.RegistQinZiHide(this.Score_Txt.gameObject);

        // Null entries in forceColseTweenArr are skipped, so the inspector array may contain gaps.
        for (int i = 0; i < forceColseTweenArr.Length; ++i)
        {
            if (this.forceColseTweenArr[i] != null)
            {
                Singleton<InitPanelData>.Instance.RegistTween(this.forceColseTweenArr[i]);
            }
        }
	    	
		// 初始化主面板的必要内容
	    InitPanelLogic.m_pIns.Init();

		// On screens whose width/height ratio is below 0.6, the container width becomes round(800
		// / height * width). Example: 720 x 1280 gives a ratio of 0.5625, so the width becomes
		// round(800 / 1280 * 720) = 450. At 0.6 or wider, the inspector width is kept.
		if( ((float)Screen.width) / Screen.height < 0.6f )
		{
			this.GameContainer.width = Mathf.RoundToInt(System.Convert.ToSingle(800)/Screen.height*Screen.width);
		}
	}

    /// <summary>
    /// Switches to the PK layout by deactivating every PKHideObj and activating every PKShowObj.
    /// PKReset does the exact inverse, and GameStart calls PKReset outside PK and QinZi modes.
    /// </summary>
    public void PKSet()
    {
        for (int i = 0; i < PKHideObj.Length; ++i)
        {
            PKHideObj[i].SetActive(false);
        }

        for (int i = 0; i < PKShowObj.Length; ++i)
        {
            PKShowObj[i].SetActive(true);
        }
    }

    public void PKReset()
    {
        for (int i = 0; i < PKHideObj.Length; ++i)
        {
            PKHideObj[i].SetActive(true);
        }

        for (int i = 0; i < PKShowObj.Length; ++i)
        {
            PKShowObj[i].SetActive(false);
        }
    }

    void Start()
    {
        // Start runs once per component, so this star-change handler is attached a single time.
        // The revive-count handler, by contrast, is attached in OnEnable and detached in
        // OnDisable.
        LevelStatistic.m_pIns.OnLevelStarChangeEvent += onStateChangeEventHandler;
    }
	
	/// <summary>
	/// Binds the currency value show.
	/// </summary>
	/// <param name="_currencyInfoMap">_currency info map.</param>
	public void BindCurrencyValueShow( IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap )
    {
		// 数值变化时通知 UI 进行相应变化
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange = ( int _currencyValue ) => 
        {
			// Both handlers here are set by plain assignment, so each replaces whatever the GOLD
			// or GEM pair already held. The dictionary overload of BindCurStatisticsInfoShow adds
			// its handlers with +=. It must therefore run after this method, or its TotalCoinsTxt
			// and TotalGemsTxt updates are lost.
			this.GoldTxt.SetText( _currencyValue );
        };

		// 数值变化时通知 UI 进行相应变化
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange = ( int _currencyValue ) => 
        {
			this.GemTxt.SetText( _currencyValue );
        };
	}
	
	/// <summary>
	/// Subscribes to every change event of the run statistics with +=. Binding the same object
	/// twice makes each label update and score recount run twice. Several handlers ignore the new
	/// value and call RoleRunLogic.UpdateScore(0), so gold, distance and monster kills reach the
	/// score through that method.
	/// </summary>
	public void BindCurStatisticsInfoShow( CurStatistics _curStatisticsInfo )
	{
		// 数值变化时通知 UI 进行相应变化
		_curStatisticsInfo.OnGoldChangeEvent += (int obj) =>
		{
			this.Coin_Txt.SetText( obj );
			
			// A gold change recomputes the score only while the main panel is the current panel.
			// The label updates in every case.
			if( UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL )
            {
			    RoleRunLogic.m_pIns.UpdateScore(0);      
            }
		};
		
		// 数值变化时通知 UI 进行相应变化
		_curStatisticsInfo.OnGemChangeEvent += (int obj) =>
		{
			this.Gem_Txt.SetText( obj );
		};

		// 数值变化时通知 UI 进行相应变化
		_curStatisticsInfo.OnScoreChangeEvent += (int obj) =>
		{
            setScoreTxt(obj);
		};
		
		// 数值变化时通知 UI 进行相应变化
		_curStatisticsInfo.OnLengthChangeEvent += (int obj) =>
			{
			// A distance change recounts the score. When the hero has the EndlessAddLantern skill,
			// the distance is also passed to that skill. The cast requires GetRoleSkill to return
			// a SkillAddLantern for that type.
			RoleRunLogic.m_pIns.UpdateScore(0);
			if( RoleRunLogic.m_pIns.IsContainSkillType(SkillType.EndlessAddLantern))
			{
				
				SkillAddLantern skill = ((SkillAddLantern)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.EndlessAddLantern));
				skill.UseLanternSkill(obj);
			}
			};
		
		// 数值变化时通知 UI 进行相应变化
		//监听数量变化，进行分数统计
		_curStatisticsInfo.OnMonsterKillChangeEvent += (int obj) =>
		{
            RoleRunLogic.m_pIns.UpdateScore(0);
		};	
		
		// 数值变化时通知 UI 进行相应变化
		_curStatisticsInfo.OnReviveCountChangeEvent += (int obj) =>
		{
			this.ReviveCount_Txt.SetText( obj );
		};	

		// 数值变化时通知 UI 进行相应变化
        _curStatisticsInfo.OnHPChangeEvent += (int obj) =>
        {
            UpdateHPDisplay(obj);
        };

		// 数值变化时通知 UI 进行相应变化
        _curStatisticsInfo.OnFeverChangeEvent += (int obj) =>
        {
            // Fever is passed as a fraction of CurStatistics.MAX_FEVER. The float cast keeps the
            // division from truncating to a whole number.
            UpdateFeverRatio((float)obj / CurStatistics.MAX_FEVER);
        };		
		
		//进度条变化事件
		_curStatisticsInfo.OnProgressChangeEvent += ( float obj ) =>
		{
			ScoreMultipleLogic.m_pIns.UpdateMultipleProBar( obj / CurStatistics.MAX_PROGRESS );
		};
		//倍数变化事件
		_curStatisticsInfo.OnMultipleChangeEvent += ( float obj ) =>
		{
				// The multiple arrives as a float and is truncated toward zero before display, so
				// 2.7 shows as 2.
				ScoreMultipleLogic.m_pIns.UpdateMultileNumber( (int)obj );
		};
		
        _curStatisticsInfo.OnMaxHPChangeEvent += (int obj) =>
        {
            // A max-HP change rebuilds the pip row through UpdateMaxHPDisplay, which also redraws
            // current HP as full.
            UpdateMaxHPDisplay(obj);
			
        };
		
        
	}

    /// <summary>
    /// Looked up from UILogic on every read rather than cached. HidLotteryPanel checks the result
    /// for null before using it.
    /// </summary>
    public BaseWin LotteryPanel
	{
        get
        {
            return UILogic.m_pIns.GetPanel(PANEL_NAME.LOTTERY_PANEL);
        }
    }

	/// <summary>
	/// Invoke_s the resurrect yes super.高级复活ButtonClicked
	/// </summary>
	public void Invoke_ResurrectYesSuper()
	{
        // The VIP panel is hidden and the resurrect-shown flag cleared before the forced-revive
        // check, so these two steps happen even when the press is blocked.
        PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
		GameUIController.m_pIns.haveShowResurrect = false;
        if (IsForceRevive)
        {
            return;
        }

		// 复活
        Singleton<PrixLogic>.Instance.Revive();
		CameraController.m_pIns.CharacterPanelRoleResetCamera();
		GameUIController.m_pIns.Revive(1, false);
		GameRunningData.m_pIns.SuperReviveFlag = true;
		// 复活期间重置自动吸金币buff
		RoleRunLogic.m_pIns.SetEnableSorbCoin( true );
		this.hideResurrectTip();
		this.Mask.SetActive(false);

        // Always closes the start UI, because a forced revive returns before reaching this point.
        UILogic.m_pIns.GameStartCloseUI();
	}
	
	
	/// <summary>
	/// Invoke_s the resurrect yes go on.普通复活
	/// </summary>
	public void Invoke_ResurrectYesGoOn()
	{
        PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
		// Calls VipRunningData.FreeRevive, then runs the same revive, camera and UI steps as the
		// super revive. It does not set SuperReviveFlag or touch coin absorption.
		Singleton<VipRunningData>.Instance.FreeRevive();


        Singleton<PrixLogic>.Instance.Revive();
		GameUIController.m_pIns.haveShowResurrect = false;
		CameraController.m_pIns.CharacterPanelRoleResetCamera();
		GameUIController.m_pIns.Revive(1, false);

		// 复活
		hideResurrectTip();
		this.Mask.SetActive(false);

        // This branch ends a forced revive: it releases the forced click and clears IsForceRevive
        // instead of closing the start UI. Without a forced revive, GameStartCloseUI runs as in
        // the super revive.
        if (IsForceRevive)
        {
            DialogManager.m_pIns.ResetForceClick();
            IsForceRevive = false;
        }
        else
        {
            UILogic.m_pIns.GameStartCloseUI();
        }
		
		// LevelFinishLogic.ResurrectReset is called only in level mode.
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			Singleton<LevelFinishLogic>.Instance.ResurrectReset();
		}
	}
	
	/// <summary>
	/// Invoke_s the resurrect no.不复活
	/// </summary>
	public void Invoke_ResurrectNoReturn()
	{
        if (IsForceRevive)
        {
            return;
        }

        // Lottery coins are updated from the current statistics before either branch below runs.
        GameRunningData.m_pIns.UpdateLotteryCoinCount((CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo);

        BossViewLogic.m_pIns.HideHP();
        // Reading PKEndTipObj creates the tip if it does not exist yet, here only so it can be
        // hidden.
        this.PKEndTipObj.gameObject.SetActive(false);
        GameUIController.m_pIns.haveShowResurrect = false;

        // The lottery opens only when the tutorial is off, at least one lottery draw is available,
        // and the run is not in QinZi, PK, rank or level mode. Every other case goes through
        // Return to a finish panel.
        if ( !Singleton<TutorialControl>.Instance.IsTutorialEnable 
			&& LotteryManager.m_pIns.LRunningData.LotteryCount > 0
			&& !QinZiLogic.m_pIns.IsInQinZiMode 
			&& !PKRunningLogic.m_pIns.BeInPKModel 			
			&& !Singleton<PrixLogic>.Instance.IsInRankModel
			&& !Singleton<LevelTargetManager>.Instance.IsInLevelModel
			 )
        {
            GameUIController.m_pIns.EndGame();

            UILogic.m_pIns.RegistPanel(PANEL_NAME.LOTTERY_PANEL, "LotteryPanel");

            showLotteryPanel();

            UILogic.m_pIns.PushPanel(PANEL_NAME.LOTTERY_PANEL);
        }
        else
        {
            Return();
        }
        // Runs after both branches, so the revive tip and shop mask are hidden whichever screen
        // comes next.
        this.hideResurrectTip();
        this.Mask.SetActive(false);
    }

    public PKEndTip PKEndTipObj
    {
        get
        {
            if (null == _pkEndTipObj)
            {
                _pkEndTipObj = PopPackageLogic.m_pIns.RegistTip<PKEndTip>("PKEndTip");
            }
            return _pkEndTipObj;
        }
    }

    public void ShowPKGameOver(PKEND_TYPE _type)
    {
        this.PKEndTipObj.ShowPKGameOver(_type);
    }
	
	/// <summary>
	/// Returns this instance.返回主面板
	/// </summary>
    public void Return()
    {
        if (IsForceRevive)
        {
            return;
        }

		// Every branch below first passes through the level-lose tutorial hook, hides the lottery
		// panel and ends the game. Then one of three finish panels is chosen by mode.
		Singleton<UpgradeTutorial>.Instance.LevelLoseTutorial(null);

        HidLotteryPanel();

        GameUIController.m_pIns.EndGame();

        // PK mode: real death, ExPanel, then the PK contrast panel is initialised with the stored
        // PK end type, and scores are computed with true.
        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            GameUIController.m_pIns.RealDeath();

            UILogic.m_pIns.ExPanel();

            UILogic.m_pIns.RegistPanel(PANEL_NAME.PKCONTRASTPANEL, "PKContrastPanel");
			UILogic.m_pIns.BringIn(PANEL_NAME.PKCONTRASTPANEL);

            PKContrastPanelLogic.m_pIns.InitShow(GameUIController.m_pIns.CurPKGameEndType);

            GameUIController.m_pIns.ComputeScore(true);
        }else
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			// Level mode: the finish panel is set up as a loss and the level is recorded as failed
			// before the real death. ComputeScore gets false here, while the PK and normal
			// branches pass true.
			LevelFinishPanel.m_pIns.Init( false );
			
			Singleton<LevelRunningInfoManager>.Instance.FailLevel( LevelStatistic.m_pIns.CurLevelRunningInfo);
			
			GameUIController.m_pIns.RealDeath();
			
            UILogic.m_pIns.ExPanel();
			UILogic.m_pIns.RegistPanel( PANEL_NAME.LEVELFINISH_PANEL, "LevelFinishPanel" );
            UILogic.m_pIns.BringIn(PANEL_NAME.LEVELFINISH_PANEL);

            GameUIController.m_pIns.ComputeScore(false);
		} else
        {
            // Any other mode goes to FINISH_PANEL.
            GameUIController.m_pIns.RealDeath();

            UILogic.m_pIns.BringIn(PANEL_NAME.FINISH_PANEL);

            GameUIController.m_pIns.ComputeScore(true);
        }

        // Runs after every branch: the answer-round flag is cleared and music track 4 starts.
        GameRunningData.m_pIns.m_BIsAnswerRound = false;
        MusicController.m_pIns.PlayMusicByIndex(4);
    }
	
	/// <summary>
	/// Invoke_s the role upgrade. 进入 Character 面板进行角色升级
	/// </summary>
	public void Invoke_RoleUpgrade()
	{
		// The character panel is initialised before the upgrade panel is registered and brought
		// in. MAIN_PANEL is then pushed onto UILogic's panel stack.
		CharacterPanelLogic.m_pIns.Init();
		UILogic.m_pIns.RegistPanel(PANEL_NAME.UPGRADE_PANEL, "UpgradePanel");
		UILogic.m_pIns.BringIn(PANEL_NAME.UPGRADE_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.MAIN_PANEL);
	}

    public void ForceRevive()
    {
        // Setting the flag is what limits the player to a normal revive. The forced-click finger
        // prompt is placed at (130, 470, 0).
        IsForceRevive = true;

        DialogManager.m_pIns.ForceClick(new Vector3(130, 470, 0), "FingerAnim");
    }
	
	/// <summary>
	/// Shows the lottery panel.
	/// </summary>
	private void showLotteryPanel()
	{
		// Activates the lottery panel object directly and hides the VIP info panel that could
		// overlap it.
		this.LotteryPanel.gameObject.SetActive(  true );
		
		PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
    }

    // Hid the lottery panel.隐藏抽奖页面
    public void HidLotteryPanel()
    {
        // The reward list is told to show before the panel hides. The null check lets this run
        // when GetPanel returns null.
        LotteryManager.m_pIns.ShowOrHideRewardList(true);

		if( this.LotteryPanel != null )
		{
        	this.LotteryPanel.gameObject.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// Shows the distance tips.按距离得分动画
	/// </summary>
	/// <param name="_inMeter">_in meter.</param>
	public void ShowDistanceTips( int _inMeter )
	{
        // Writes the distance, then shows exactly one GoodTxt entry at random. Random.Range(0, 3)
        // on ints excludes 3, so indexes 0 to 2 are picked, and GoodTxt needs at least three
        // entries.
        this.TipDistance.SetText(_inMeter);
		
		for( int i = 0; i < GoodTxt.Length; ++ i )
		{
            this.GoodTxt[i].SetActive(false);
		}
		
		int rand = UnityEngine.Random.Range( 0 , 3 );
		this.GoodTxt[rand].SetActive(true);
		
		this.ShowTips.gameObject.SetActive(true);
		this.ShowTips.Play();
        // Along with the tip animation, the role collects its weapon at once, looks back, and the
        // current hero's cheer sound plays.
        RoleControl.m_pIns.ImmeCollectWeapon();
        RoleLookBack.m_pIns.LookBack();
		
		RoleRunLogic.m_pIns.PlayHeroSound( HeroManager.Instance.GetHeroInfo( GameRunningData.m_pIns.CurHeroType ).GetCheerSoundName() );
    }
	
	/// <summary>
	/// Init this instance. 
	/// 主面板初始化函数 与数值无关
	/// </summary>
	public void Init()
	{
		// Only clears the limit-dash flag; values on the panel are set by the bind and update
		// methods.
		bInLimitDash = false;
	}

    public void UpdateHPDisplay(int _curHP)
    {
        // A negative HP leaves the pips unchanged. Otherwise the first _curHP pips get the full
        // sprite and the rest the empty one, including pips hidden by UpdateMaxHPDisplay. Example:
        // HP 3 with 10 pips fills 0..2 and empties 3..9. An HP above the pip count fills them all.
        if (_curHP >= 0)
        {
			for(int i = 0 ; i < hpSpr.Length ; ++i )
			{
				if( i < _curHP )
				{
					hpSpr[i].spriteName = "Icon_Blood1";
				}
				else
				{
					hpSpr[i].spriteName = "pic_NoBlood";
				}
			}
        }
    }

    public void UpdateMaxHPDisplay(int _maxHP)
    {
        // Shows the first _maxHP pips and hides the rest, then sets the mask width and the max
        // label. UpdateHPDisplay is called with the maximum, so the bar starts full. Example: max
        // 5 shows pips 0..4 with a mask width of 182.
        for (int i = 0; i < hpSpr.Length; ++i)
        {
            if (i < _maxHP)
            {
                hpSpr[i].gameObject.SetActive(true);
                hpSpr[i].spriteName = "Icon_Blood2";
            }
            else
            {
                hpSpr[i].gameObject.SetActive(false);
            }
        }

        hpMaskSpr.width = hpMaskLengthMap[_maxHP];
        this.HPMaxTxt.SetText(_maxHP);
        UpdateHPDisplay(_maxHP);
    }

    public void UpdateFeverRatio(float _value)
    {
    }

    public void GameStart()
    {
        // Clears the revive tip and mask. Setting haveShowItemBtn to true makes Update hide the
        // item buttons again until the run truly starts. Both PK score labels are reset to 0, and
        // the non-PK layout is restored outside PK and QinZi modes.
        this.hideResurrectTip();
        this.Mask.SetActive(false);
        haveShowItemBtn = true;

        UpdatePlayerScore(0);
        UpdateNPCScore(0);
		if(!PKRunningLogic.m_pIns.BeInPKModel && !QinZiLogic.m_pIns.IsInQinZiMode)
		{
            PKReset();
		}
    }

    private void hideResurrectTip()
    {
        // Does nothing when the tip has never been created.
        if (null != rescurrectTipObj)
        {
            rescurrectTipObj.Hide();
        }
    }

    public void ShowResurrectTipReal()
    {
        // The tip is loaded from Resources at Tip/ResurrectTip and set up once: parented, placed
        // at (25, 195, 0), scaled to 1.67 and given RegistTween. Later calls reuse that instance
        // and only show it.
        if (null == rescurrectTipObj)
        {
            rescurrectTipObj = GameObject.Instantiate(Resources.Load<ResurrectTip>("Tip/ResurrectTip")) as ResurrectTip;
            rescurrectTipObj.transform.parent = this.rescurrectRootTrans;
            rescurrectTipObj.transform.localPosition = new Vector3(25, 195, 0);
            rescurrectTipObj.transform.localScale = new Vector3(1.67f, 1.67f, 1.67f);

            rescurrectTipObj.RegistTween();
        }

        rescurrectTipObj.ShowResurrectTipReal();
    }
	
	public void RefreshLockBtn()
	{
		// Skipped while the revive tip has not been created.
		if( this.rescurrectTipObj != null )
		{
			this.rescurrectTipObj.RefreshLockBtn();
		}
	}

    public bool IsXiaoMing()
    {
        // Reads rescurrectTipObj without a null check, so ShowResurrectTipReal must have run
        // before this is called.
        return rescurrectTipObj.showRoleIndex == GameLogicNew.RoleLogicNew.HeroType.XiaoMing;
    }

    public int GetCurUnlockRole()
    {
        // Returns -1 while the revive tip has never been created.
        if (null != rescurrectTipObj)
        {
            return rescurrectTipObj.showRoleIndex;
        }

        return -1;
    }

    void playNewRecordAnim(GameObject _newRecordAnimObj)
    {
        // Shows the record object and plays its animation and sound. A mysterious-box effect is
        // placed under GameNewRecord and destroyed after 1 second. Invoke schedules resetNewRecord
        // by its name string after the clip length, so that method has to keep its name.
        _newRecordAnimObj.SetActive(true);
        _newRecordAnimObj.animation.Play();
        RoleRunLogic.m_pIns.PlayHeroSound( "RecordBreak" );

        GameObject effObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_MYSTERIOUSBOX, false);
        effObj.transform.parent = GameNewRecord.transform;
        effObj.transform.localPosition = Vector3.zero;
        Destroy(effObj, 1f);
        this.Invoke("resetNewRecord", _newRecordAnimObj.animation.clip.length);
    }

    void resetNewRecord()
    {
        GameNewRecord.SetActive(false);
    }

	/// <summary>
	/// News the record.
	/// </summary>
    public void NewRecord()
    {
        int thisScore = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
        int singleRecord = GameRunningData.m_pIns.SingleStatisticsInfo.Score;
        // Fires only when the score crosses the stored record between two calls, and only if a
        // record above 0 exists. Example with record 1000: a previous score of 990 and a current
        // 1010 trigger it. On the next call lastScore is 1010, above 1000, so it does not repeat.
        if (singleRecord > 0 && lastScore <= singleRecord && thisScore > singleRecord)
        {
            SoundController.m_pIns.PlaySoundByName("Highscore");
            playNewRecordAnim(GameNewRecord);
        }

        lastScore = thisScore;
    }

    void Update()
    {
		
        // The record check runs every frame, but only on the main panel outside QinZi and PK
        // modes.
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL && !QinZiLogic.m_pIns.IsInQinZiMode && !PKRunningLogic.m_pIns.BeInPKModel)
        {
            NewRecord();
        }

        // Item buttons stay hidden until CameraFocus.GameStartTruly. They appear once the camera
        // has finished its chase and the tutorial is off. haveShowItemBtn ensures each toggle
        // happens only on a state change.
        if (!CameraFocus.GameStartTruly && haveShowItemBtn)
        {
            HideAllBtn();
        }
        else if (CameraFocus.GameStartTruly && !haveShowItemBtn && CameraFocus.m_pIns.m_HaveChased && !Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            ShowAllBtn();
        }

        // The three shop items are ticked every frame from here, whether or not their dialogs are
        // visible.
        IPDashInShop.CallUpdate();
        IPHealHPInShop.CallUpdate();
        IPShieldInShop.CallUpdate();
	}

	/// <summary>
	/// Shows the reward coin tip.
	/// </summary>
	/// <param name="_coins">_coins.</param>
	public void ShowRewardCoinTip(int _coins)
	{
        // Shows the amount on the tip's UILabel and plays its animation. ResetRewardCoinTip is
        // scheduled by name for the clip length, after which the tip hides.
        UILabel lb = (UILabel)RewardCoinTipObj.GetComponent("UILabel");
        lb.SetText(_coins);
        RewardCoinTipObj.SetActive(true);
        RewardCoinTipObj.animation.Play();
        this.Invoke("ResetRewardCoinTip", RewardCoinTipObj.animation.clip.length);
		
        SoundController.m_pIns.PlaySoundByName("RewardCoins");
	}
	
	/// <summary>
	/// Resets the reward coin tip.
	/// </summary>
    private void ResetRewardCoinTip()
    {
        RewardCoinTipObj.SetActive(false);
    }
	
	/// <summary>
	/// Binds the cur statistics info show.
	/// </summary>
	/// <param name="_currencyInfoMap">_currency info map.</param>
	public void BindCurStatisticsInfoShow( IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap )
    {
		// Shows the current gold and gem stock at once, then adds handlers with += so later
		// changes update these labels. See BindCurrencyValueShow for why the order of the two bind
		// calls matters.
		this.TotalCoinsTxt.SetText(_currencyInfoMap[ CURRENCY_TYPE.GOLD ].CurrencyValue);
        this.TotalGemsTxt.SetText(_currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
		
		// 数值变化时通知 UI 进行相应变化
        _currencyInfoMap[ CURRENCY_TYPE.GOLD ].OnCurrencyNumChange += (int _currencyValue) => 
        {
            this.TotalCoinsTxt.SetText(_currencyValue);
        };
		
		// 数值变化时通知 UI 进行相应变化
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) => 
        {
            this.TotalGemsTxt.SetText(_currencyValue);
        };
	}
	
	/// <summary>
	/// Inits the show.
	/// </summary>
    public void InitShow()
    {
        // Prepares the item area for a run. Each item is initialised, the three stock labels are
        // refreshed from ItemClassManager, all buy dialogs are hidden, and HPTxt shows the current
        // HP.
        IPDashInShop.Init();
        IPHealHPInShop.Init();
        IPShieldInShop.Init();
        surplusNumberInit();
        HideAllBuyDialog();
        this.HPTxt.SetText(((CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo).GetHP());
    }
    #region 购买飞行
	
	/// <summary>
	/// Invoke_s the buy IP dash.外部购买飞行按钮
	/// </summary>
	public void Invoke_BuyIPDash()
	{
		// Invoke_BuyBeginItem returns the new stock on success. A positive result updates label 0,
		// leaves the shop, which also unpauses, and uses a dash at once. Zero or less starts the
		// PayType.Item9 purchase with no callbacks.
		int num = this.IPDashInShop.Invoke_BuyBeginItem();
		if( num > 0 )
		{
            CollectInfoManager.instance.FinishBuyItem("IPDash");
            this.MainSurplusNumber[0].SetText(num);
            Invoke_ReturnFromShop();
            Invoke_UseIPDash();
			SoundController.m_pIns.PlaySoundByName("GetProp");
		}
        else
        {
            PayManager.m_pIns.callPluginPurchase(PayType.Item9, null, null);
        }
	}
	#endregion

    #region 购买 护盾
	
	/// <summary>
	/// Invoke_s the buy IP shield.护盾购买
	/// </summary>
	public void Invoke_BuyIPShield()
    {
		// Same flow as the dash purchase, writing the stock to label 1 and using the shield.
		int num = IPShieldInShop.Invoke_BuyBeginItem();
		if( num > 0 )
		{
            CollectInfoManager.instance.FinishBuyItem("IPShield");
			this.MainSurplusNumber[1].SetText( num );
			Invoke_ReturnFromShop();
			Invoke_UseIPShield();
            SoundController.m_pIns.PlaySoundByName("GetProp");
		}
        else
        {
            PayManager.m_pIns.callPluginPurchase(PayType.Item9, null, null);
        }
    }

	#endregion

	#region 购买 治疗
	
	/// <summary>
	/// Invoke_s the buy IP heal HP.治疗购买
	/// </summary>
    public void Invoke_BuyIPHealHP()
    {
		// Same flow as the dash purchase, writing the stock to label 2 and using the heal.
		int num = IPHealHPInShop.Invoke_BuyBeginItem();
		if( num > 0 )
		{
            CollectInfoManager.instance.FinishBuyItem("IPHealHP");
			this.MainSurplusNumber[2].SetText( num );
			Invoke_ReturnFromShop();
			Invoke_UseIPHealHP();
            SoundController.m_pIns.PlaySoundByName("GetProp");
		}
        else
        {
            PayManager.m_pIns.callPluginPurchase(PayType.Item9, null, null);
        }
    }
#endregion
	
	/// <summary>
	/// Invoke_s the more candy yes.充值
	/// </summary>
	public void Invoke_MoreCandyYes()
	{
		// curBuyIndex starts at 9 and is cast straight to PayType, so it must stay a valid PayType
		// value.
		PayManager.m_pIns.callPluginPurchase( (PayType) this.curBuyIndex, null, null );
	}

	/// <summary>
	/// Shows all button.
	/// </summary>
    private void ShowAllBtn()
    {
        // Keeps haveShowItemBtn in step with the buttons, which Update relies on to toggle them
        // only on change.
        for (int i = 0; i < IPItemBtnObj.Length; i++)
        {
            IPItemBtnObj[i].SetActive(true);
        }
        haveShowItemBtn = true;
    }

	/// <summary>
	/// Hides all button.
	/// </summary>
    private void HideAllBtn()
    {
        for (int i = 0; i < IPItemBtnObj.Length; i++)
        {
            IPItemBtnObj[i].SetActive(false);
        }
        haveShowItemBtn = false;
    }
	
	/// <summary>
	/// Inits the item button.
	/// </summary>
    public void InitItemBtn()
    {
        // Hides the item buttons and the pause button without changing haveShowItemBtn.
        // ShowPauseBtn turns the pause button back on.
        for (int i = 0; i < IPItemBtnObj.Length; ++i)
        {
            IPItemBtnObj[i].SetActive(false);
        }

        pauseBtn.gameObject.SetActive(false);
    }

    public void ShowPauseBtn()
    {
        pauseBtn.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Hides all buy dialog.隐藏购买框
	/// </summary>
    public void HideAllBuyDialog()
    {
        IPDashInShop.gameObject.SetActive(false);
        IPHealHPInShop.gameObject.SetActive(false);
        IPShieldInShop.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Surplus number init.
	/// </summary>
    public void surplusNumberInit()
    {
		// Stock label slots are 0 dash, 1 shield and 2 heal. The buyIAPTips and ItemBtnParObj
		// arrays use 0 dash, 1 heal and 2 shield instead, so keep the two orders apart when
		// editing.
		this.MainSurplusNumber[0].SetText( ItemClassManager.m_pIns.GetItemSurplusNumber( GameLogicNew.ItemLogic.ItemType.IPDash ) );
		this.MainSurplusNumber[1].SetText( ItemClassManager.m_pIns.GetItemSurplusNumber( GameLogicNew.ItemLogic.ItemType.IPShield ) );
		this.MainSurplusNumber[2].SetText( ItemClassManager.m_pIns.GetItemSurplusNumber( GameLogicNew.ItemLogic.ItemType.IPHealHP ) );
    }
	
	/// <summary>
	/// Invoke_s the use IP dash.内部购买飞行按钮
	/// </summary>
    public void Invoke_UseIPDash()
    {
		// In level mode nothing happens once LevelFinishLogic holds any state other than INIT.
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			if( Singleton<LevelFinishLogic>.Instance.RoleWinFlag != LEVEL_FINISH_STATE.INIT )
			{
				return;				
			}			
		}
		
        // buyItemIndex records the last item pressed: 1 dash, 2 shield, 3 heal. The purchase tip
        // is hidden and the button parent raised to y 95 before any later check can return.
        buyItemIndex = 1;
        buyIAPTips[0].SetActive(false);
		ItemBtnParObj[0].transform.localPosition = new Vector3(0, 95f, 0);

        // The tutorial, and tutorial stage LV_3 on level 3, return without using anything. At
        // stage LV_5 on level 3, a dash is used only while UpgradeTutorial is forcing it. That
        // case also releases the forced click, clears the force flag and unpauses the game.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

		//只能使用免费的飞行 同时也不支持使用上费用
		//新手引导第三关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_3
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
			return;
		}
		
		//新手引导 进阶指引 第四关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
            if (Singleton<UpgradeTutorial>.Instance.IsForceUseItem)
            {
                DialogManager.m_pIns.ResetForceClick();
                Singleton<UpgradeTutorial>.Instance.IsForceUseItem = false;
                int num = IPDashInShop.UseBeginItem();
                if (num >= 0)
                {
                    this.MainSurplusNumber[0].SetText(num);
                }
                GameUIController.m_pIns.PauseGame(false);
            }
			return;
		}
		
        // No dash during a boss animation or while a dash is already active.
        if(CameraFocus.BossAnimStart) return;

        if (RoleControl.m_pIns.m_bDash)
        {
            return;
        }

        // UseBeginItem returns the remaining stock, or -1 when none is left. On -1 the dash shop
        // opens with the game paused and buyItem is set. With fewer than 2 gems, the purchase tip
        // shows and the button parent drops back to zero. num2 becomes 0, so the label shows an
        // empty stock.
        int num2 = this.IPDashInShop.UseBeginItem();
        if (num2 == -1)
        {
            this.IPDashInShop.gameObject.SetActive(true);

            PauseAndShowShop();

            num2 = 0;
            buyItem = true;

            int gemNum = (int)GameRunningData.m_pIns.CurrencyInfoMap[ CURRENCY_TYPE.GEM ].CurrencyValue;
            if (gemNum < 2)
            {
                buyIAPTips[0].SetActive(true); //刷新宝石数量，提示是否可以购买
                ItemBtnParObj[0].transform.localPosition = Vector3.zero;
            } 
        }

		if( num2 >= 0 )
		{
            this.MainSurplusNumber[0].SetText(num2);
		}

    }
	
	/// <summary>
	/// Invoke_s the use IP shield.护盾购买（santa）
	/// </summary>
    public void Invoke_UseIPShield()
	{
		// Same level-mode, tutorial and boss-animation guards as the dash, except that stage LV_5
		// on level 3 always returns here.
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			if( Singleton<LevelFinishLogic>.Instance.RoleWinFlag != LEVEL_FINISH_STATE.INIT )
			{
				return;				
			}			
		}

        buyItemIndex = 2;
        buyIAPTips[2].SetActive(false);
		ItemBtnParObj[2].transform.localPosition = new Vector3(0, 95f, 0);
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
		
		//新手引导第三关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_3
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
			return;
		}

		//新手引导 进阶指引 第四关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
			return;
		}
		

        if (CameraFocus.BossAnimStart) return;

        // The shield cannot be used while one is active; the call logs an error and returns
        // without touching stock.
        if (RoleRunLogic.m_pIns.BeInShield)
        {
			MyDebug.LogError( "Can Not Purchase Now!!" );
            return;
        }
        
		// Out-of-stock handling matches the dash, using tip and button slot 2 and stock label 1.
		int num = IPShieldInShop.UseBeginItem();
		if( num == -1 )
		{
            this.IPShieldInShop.gameObject.SetActive(true);
            PauseAndShowShop();
			num = 0;
            buyItem = true;

            int gemNum = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
            if (gemNum < 2)
            {
                buyIAPTips[2].SetActive(true); //刷新宝石数量，提示是否可以购买
                ItemBtnParObj[2].transform.localPosition = Vector3.zero;
            } 
		}

        if (num >= 0)
        {
            this.MainSurplusNumber[1].SetText(num);
        }
	}
	
	/// <summary>
	/// Resets the shield progress.
	/// </summary>
	public void ResetShieldProgress()
	{
		this.IPShieldInShop.ResetEffectProgress();
	}
	
	/// <summary>
	/// Reset this instance.休闲娱乐模式的重置函数
	/// </summary>
    public void Reset()
    {
        // Resets the effect progress of all three items and the boss-time extras: the
        // under-ten-seconds animation, its once flag, the permission to show fail marks, and both
        // X markers.
        this.IPShieldInShop.ResetEffectProgress();
		this.IPDashInShop.ResetEffectProgress();
		this.IPHealHPInShop.ResetEffectProgress();

        setBoss20Anim(false);
        playingBoss20Anim = false;
        bossCouldPlayFailX = false;
        this.bossFailStar1.SetActive(false);
        this.bossFailStar2.SetActive(false);
    }
	
	/// <summary>
	/// Invoke_s the use IP heal HP.治疗购买
	/// </summary>
    public void Invoke_UseIPHealHP()
    {
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			if( Singleton<LevelFinishLogic>.Instance.RoleWinFlag != LEVEL_FINISH_STATE.INIT )
			{
				return;				
			}			
		}

        buyIAPTips[1].SetActive(false);
        buyItemIndex = 3;
		ItemBtnParObj[1].transform.localPosition = new Vector3(0, 95f, 0);
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

		//新手引导第三关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_3
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
			return;
		}
		
		//新手引导 进阶指引 第四关 第二个箱子
		if( Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_5
			&& Singleton<LevelRoadConfigManager>.Instance.CurLevelId == 3)
		{
			return;
		}
		

        if (CameraFocus.BossAnimStart) return;

        // At full HP the HPFull animation plays and no stock is used.
        if (RoleRunLogic.m_pIns.IsMaxHP())
        {
            this.HPFull.gameObject.SetActive(true);
            this.HPFull.Play();
            return;
        }

        // Out-of-stock handling matches the dash, using tip and button slot 1 and stock label 2.
        // Using stock plays the AddBlood sound instead.
        int num = IPHealHPInShop.UseBeginItem();
        if (num == -1)
        {
            this.IPHealHPInShop.gameObject.SetActive(true);
            PauseAndShowShop();
            num = 0;
            buyItem = true;

            int gemNum = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
            if (gemNum < 2)
            {
                buyIAPTips[1].SetActive(true); //刷新宝石数量，提示是否可以购买
                ItemBtnParObj[1].transform.localPosition = Vector3.zero;
            } 
        }
        else
        {
            SoundController.m_pIns.PlaySoundByName("AddBlood");
        }

        if (num >= 0)
        {
            this.MainSurplusNumber[2].SetText(num);
        }
	}
	
	/// <summary>
	/// Pauses the and show shop.
	/// </summary>
    private void PauseAndShowShop()
    {
		// Pauses the game and shows the mask behind the shop dialog. The caller activates the
		// dialog itself.
		GameUIController.m_pIns.PauseGame( true );                
		SoundController.m_pIns.PlaySoundByName( "Button" );
        this.Mask.SetActive(true);
    }
	
	/// <summary>
	/// Invoke_s the return from shop.返回
	/// </summary>
    public void Invoke_ReturnFromShop()
    {		
		// Undoes PauseAndShowShop and also clears buyItem and hides every buy dialog. The buy
		// methods call it before using the bought item, so the item is used with the game running.
		GameUIController.m_pIns.PauseGame( false );                  
        this.Mask.SetActive(false);
        buyItem = false;
        HideAllBuyDialog();
    }
	
	/// <summary>
	/// Shows the limit dash.显示在红色建筑物上飞行的限制白色文字
	/// </summary>
    public void ShowLimitDash()
	{
		// bInLimitDash is set here and cleared by HideLimitDash and Init.
		this.bInLimitDash = true;
		this.LimitDash.SetActive( true );
	}
	
	/// <summary>
	/// Hides the limit dash.
	/// </summary>
	public void HideLimitDash()
	{
		this.bInLimitDash = false;
		this.LimitDash.SetActive( false );
	}
	
	/// <summary>
	/// Coins the buff animation.
	/// </summary>
	/// <param name='_buffValue'>
	/// _buff value.
	/// </param>
	public void CoinBuffAnim(int _buffValue)
	{
        // Nothing is shown while BossLogic.bossDeadth is set.
        if (BossLogic.bossDeadth)
        {
            return;
        }

	    BuffTipAnim buffTipLogic;

        // Pooling: a free tip is taken from the front of CoinBuffLst and reactivated. When the
        // list is empty, a new one is instantiated under CoinBuffAnimRoot. collectBuff puts it
        // back after its animation, so the pool grows only as far as overlapping tips require.
        if (CoinBuffLst.Count > 0)
        {
            buffTipLogic = CoinBuffLst[0];
            buffTipLogic.gameObject.SetActive(true);
            CoinBuffLst.RemoveAt(0);
            buffTipLogic.transform.localScale = BossLogic.bossDeadth ? new Vector3(1.3f, 1.3f, 1.3f) : Vector3.one;
            buffTipLogic.transform.localPosition = BossLogic.bossDeadth ? new Vector3(160, 353, 0) : Vector3.zero;

        }
        else
        {
            GameObject buffTipItem = (GameObject)GameObject.Instantiate(CoinBuffAnimPrefab);
            buffTipItem.transform.parent = this.CoinBuffAnimRoot;
			buffTipItem.transform.localScale = BossLogic.bossDeadth ? new Vector3(1.3f, 1.3f, 1.3f) : Vector3.one;
			buffTipItem.transform.localPosition = BossLogic.bossDeadth ? new Vector3(160, 353, 0) : Vector3.zero;

            buffTipLogic = buffTipItem.GetComponent<BuffTipAnim>();
        }
	    buffTipLogic.SetBuff(_buffValue);
	    buffTipLogic.animation.Play();
		
        GameObject tempEffObj;

        if (BossLogic.bossDeadth)
        {
            tempEffObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CASHENERGUO, true);
        }
        else
        {
            tempEffObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_MULTIPLE1, true);
        }

		// The effect is positioned relative to ScoreBuffAnimRoot and then unparented. Unity keeps
		// the world position when the parent changes, so the effect stays where it appeared and no
		// longer follows the root.
		tempEffObj.transform.parent = this.ScoreBuffAnimRoot.transform;

		tempEffObj.transform.localPosition = new Vector3(18f, -50f, 0f);

        if (BossLogic.bossDeadth)
        {
			tempEffObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            tempEffObj.transform.localPosition = new Vector3(160, 353, 0);
        }

		tempEffObj.transform.parent = null;
		
		// The coroutine runs on GameUIController, so it still returns the tip to the pool if this
		// panel is disabled in the meantime.
		GameUIController.m_pIns.StartCoroutine(collectBuff(CoinBuffLst, buffTipLogic));

        BossLogic.bossDeadth = false;
	}

    public void BossCoinBuffAnim(int _buffValue)
    {
        // Shows the boss coin animation with a plus-prefixed amount, for example 50 shown as +50.
        // An effect is placed at (160, 353, 0) relative to BossCoinAnim and then detached.
        this.BossCoinAnim.gameObject.SetActive(true);

        BossCoinNum.SetText("+" + _buffValue);

        BossCoinAnim.Play();

        GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CASHENERGUO, true);
        effectObj.transform.parent = BossCoinAnim.transform;
        effectObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        effectObj.transform.localPosition = new Vector3(160, 353, 0);
        effectObj.transform.parent = null;
    }
	//free the buff tip item prefab object
	IEnumerator collectBuff( IList<BuffTipAnim> _lst, BuffTipAnim _buffTipItem )
	{
		// WaitForSeconds counts scaled game time. After it, the tip is deactivated and appended to
		// the pool list it came from.
		yield return new WaitForSeconds( _buffTipItem.AnimLength );
		_buffTipItem.gameObject.SetActive(false);
		_lst.Add( _buffTipItem );
	}
	
	/// <summary>
	/// Scores the buff animation.
	/// </summary>
	/// <param name='_buffValue'>
	/// _buff value.
	/// </param>
	public void ScoreBuffAnim(int _buffValue)
	{
        BuffTipAnim buffTipLogic;

        // Uses the same pooling as CoinBuffAnim, with ScoreBuffLst and ScoreBuffAnimRoot.
        if (ScoreBuffLst.Count > 0)
        {
            buffTipLogic = ScoreBuffLst[0];
            buffTipLogic.gameObject.SetActive(true);
            ScoreBuffLst.RemoveAt(0);
        }
        else
        {
            GameObject buffTipItem = (GameObject)GameObject.Instantiate(ScoreBuffAnimPrefab);
            buffTipItem.transform.parent = this.ScoreBuffAnimRoot;
			buffTipItem.transform.localPosition = Vector3.zero;
			buffTipItem.transform.localScale = Vector3.one;
            buffTipLogic = buffTipItem.GetComponent<BuffTipAnim>();
        }
	    buffTipLogic.SetBuff(_buffValue);
	    buffTipLogic.animation.Play();
		
        GameObject tempEffObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_MULTIPLE1, true);
		tempEffObj.transform.parent = this.ScoreBuffAnimRoot.transform;
		tempEffObj.transform.localPosition = new Vector3( 20f, -10f, 0f );
		tempEffObj.transform.parent = null;
		
		GameUIController.m_pIns.StartCoroutine(collectBuff(ScoreBuffLst, buffTipLogic));
	}
	
	public void PlayTiTanAnim()
	{
        // The giant effect is parented to the titan animation and destroyed after 1 second.
        TiTanAnim.gameObject.SetActive(true);
		
		this.TiTanAnim.Play();
		
		GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_JUREN, false);
        effectObj.transform.parent = TiTanAnim.transform;
        effectObj.transform.localPosition = new Vector3(0, 0, 0);
        Destroy(effectObj, 1f);
	}
	
	public void PlayCaShenAnim()
	{
        CaShenAnim.gameObject.SetActive(true);
		this.CaShenAnim.Play();
		
		GameObject tempEffObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CASHENERGUO, false);
		tempEffObj.transform.parent = this.CaShenAnim.transform;
		tempEffObj.transform.localPosition = new Vector3(0,0,0);
	}

    private void setScoreTxt(int _baseScore)
    {
		// The label shows the multiplied score, and SumDeltaScore stores how far it is above the
		// stored statistics score. Example: if ScoreMultiplyMultiple returns 300 while Score is
		// 250, the label shows 300 and SumDeltaScore is 50.
		int addScore = ScoreMultipleLogic.m_pIns.ScoreMultiplyMultiple( _baseScore );
		Score_Txt.SetText( addScore );
		
		this.SumDeltaScore = addScore - RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
    }

	/// <summary>
	/// Randoms the one hero.根据Berzerk等级随机
	/// </summary>
	public int RandomOneHero(int _bossLevel)
	{
		// Copies the hero list for _bossLevel, whose MapInfo keys are 1 to 3, and removes each
		// hero not in UNLOCK state. Every listed hero must be in LoadedHeroInfoMap, or the indexer
		// throws. Example: level 2 with only IronFaceMan unlocked returns IronFaceMan. If none
		// remain, it picks among unlocked heroes outside that level's list, and returns -1 when
		// there are none.
		IList<int> list =new List<int>( MapInfo[_bossLevel] );		
		for( int i = MapInfo[_bossLevel].Count - 1 ; i >=0; --i )
		{
            if (GameRunningData.m_pIns.LoadedHeroInfoMap[MapInfo[_bossLevel][i]].RoleRunningInfoObj.HeroState != HERO_STATE.UNLOCK)
            {
                list.Remove(MapInfo[_bossLevel][i]);
			}
		}
		
		if( list.Count > 0 )
		{
			return  list[UnityEngine.Random.Range(0 , list.Count)];
		}else
		{
			foreach( KeyValuePair<int , GameLogicNew.RoleLogicNew.HeroInfoBase > keypair in GameRunningData.m_pIns.LoadedHeroInfoMap )
			{
                if (!MapInfo[_bossLevel].Contains(keypair.Key) && keypair.Value.RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
                {
					list.Add(keypair.Key);
				}
			}
			
			if( list.Count > 0 )
				return  list[UnityEngine.Random.Range(0 , list.Count)];
		}
		return -1;
	}
	/// <summary>
	/// Others the random one hero.不符合level的也随机
	/// </summary>
	/// <returns>
	/// The random one hero.
	/// </returns>
	public int otherRandomOneHero()
	{	
		// Picks uniformly among all unlocked loaded heroes, ignoring boss level; -1 when no hero
		// is unlocked.
		IList<int> list =new List<int>();		
		foreach( KeyValuePair<int , GameLogicNew.RoleLogicNew.HeroInfoBase > keypair in GameRunningData.m_pIns.LoadedHeroInfoMap )
		{
            if (keypair.Value.RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
            {
				list.Add(keypair.Key);
			}
		}
		
		if( list.Count > 0 )
		{
			return  list[UnityEngine.Random.Range(0 , list.Count)];
		}
		
		return -1;
	}

    public void UpdatePlayerScore(int _score)
    {
        this.PlayerScoreTxt.SetText( _score );
    }

    public void UpdateNPCScore(int _score)
    {
		this.NPCScoreTxt.SetText( _score );
    }

    public void PlayReviveAnim()
	{
		// Plays the revive animation and asks RoleRunLogic for the revive effect on the role.
		ReviveSkillAnim.gameObject.SetActive(true);
		ReviveSkillAnim.Play();
		
		RoleRunLogic.m_pIns.SkillReviveEff();
    }
	
	public void PlayLanternAnim()
	{
        // Skipped while the tutorial is enabled.
        if (!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            AddLanternAnim.gameObject.SetActive(true);
            AddLanternAnim.Play();
        }
	}
	
	public void PlayStartFlyAnim()
	{
		StartFlyAnim.gameObject.SetActive(true);
		StartFlyAnim.Play();
	}
	
	void OnEnable()
	{
		// Pairs with the removal in OnDisable, so the revive-count handler is attached once per
		// enable.
		PrixLogic.OnReviveCountChangeEvent += refreshLeftReviveCount;

		// Each enable shows or hides the level UI for the current mode, resets the item progress,
		// and clears the hurt and light effects in level mode.
		initLevelObj( Singleton<LevelTargetManager>.Instance.IsInLevelModel );
		
		IPDashInShop.ResetProgress();
		IPHealHPInShop.ResetProgress();
		IPShieldInShop.ResetProgress();
		
        if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            progressAnimReset();
        }

        // onLevelEneble acts only in level mode and only before the run truly starts.
        onLevelEneble();
	}
	
	void OnDisable()
	{
		PrixLogic.OnReviveCountChangeEvent -= refreshLeftReviveCount;
		// Hides every one-shot animation and tip object so none is still visible on the next
		// enable, then resets the HP tip manager.
		this.AddLanternAnim.gameObject.SetActive( false );
		this.StartFlyAnim.gameObject.SetActive( false );
		this.ReviveSkillAnim.gameObject.SetActive( false );
		this.TiTanAnim.gameObject.SetActive( false );
		this.CaShenAnim.gameObject.SetActive( false );
        this.BossCoinAnim.gameObject.SetActive(false);
        this.HPFull.gameObject.SetActive(false);
        this.RewardCoinTipObj.SetActive(false);
        this.GameNewRecord.SetActive(false);
		this.ShowTips.gameObject.SetActive(false);
		this.HardAnim.gameObject.SetActive(false);
		
		HPTipManager.m_pIns.Reset();
	}

    void refreshLeftReviveCount(int _reviveCount)
    {
        if ( this.rescurrectTipObj != null )
        {
            // Shows the revives left as the limit minus those used. Example: a limit of 3 with 1
            // used shows 2. Skipped while the tip has not been created.
            this.rescurrectTipObj.SetReviveCount((Singleton<RankConfigManager>.Instance.LimitReviveCount - _reviveCount).ToString());
		}
    }
	
	public void Invoke_Return()
	{
		// Blocked in level mode once the level has a finish state other than INIT; otherwise the
		// previous panel is brought back.
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			if( Singleton<LevelFinishLogic>.Instance.RoleWinFlag != LEVEL_FINISH_STATE.INIT )
			{
				return;				
			}			
		}
		
		UILogic.m_pIns.BringLastPanelIn();
	}

    void initLevelObj(bool _isLevel)
    {    
        // The boss timer is hidden when leaving level mode but not shown when entering it;
        // UpdateBossTime shows it on demand.
        this.levelStateObj.SetActive(_isLevel);
        if (!_isLevel)
        {
            this.bossTimeObj.SetActive(false);
        }
    }
    
    /// <summary>
    /// _index is a star slot from 1 to 3, stored at array index _index − 1.
    /// </summary>
    void updateStarState(int _index, bool _state)
    {   
        // Boss branch: a lit star shows Icon_Star, and a dark one shows the empty sprite. Once
        // bossCouldPlayFailX is true, a star going dark also plays the miss sound, and slot 2 or 3
        // shows its X marker. Slot 1 shows no marker.
        if (curGoalIsBoss)
        {
            if (_state)
            {
                starSpr[_index - 1].spriteName = "Icon_Star";
            } 
            else
            {
                starSpr[_index - 1].spriteName = "icon_Checkpoint Star2";
                if (bossCouldPlayFailX)
                {
                    if (_index == 2)
                    {
                        bossFailStar1.SetActive(true);
                    }
                    else if (_index == 3)
                    {
                        bossFailStar2.SetActive(true);
                    }
                    SoundController.m_pIns.PlaySoundByName("Sound_MissTarget");
                }
            }

            // Any lit boss star enables the fail marks from then on and hides the X marker of its
            // own slot.
            if (_state)
            {
                bossCouldPlayFailX = true;
                if (_index == 2)
                {
                    bossFailStar1.SetActive(false);
                }
                else if (_index == 3)
                {
                    bossFailStar2.SetActive(false);
                }
            }
        }
        else
        {
            // Normal branch: a lit star plays the target sound, and slots 1 and 2 pop their effect
            // once, hidden by restStarAnim 0.6 seconds later. A dark star clears the once flag, so
            // the pop can play again.
            if (_state)
            {
                starSpr[_index - 1].spriteName = "icon_Checkpoint Star1";
                SoundController.m_pIns.PlaySoundByName("Sound_GetTarget");

                if (_index == 1 && !firstHasPlay)
                {
                    starAnimEff[0].SetActive(true);
                    this.Invoke("restStarAnim", 0.6f);
                    firstHasPlay = true;
                }
                else if (_index == 2 && !secondHasPlay)
                {
                    starAnimEff[1].SetActive(true);
                    this.Invoke("restStarAnim", 0.6f);
                    secondHasPlay = true;
                }
            } 
            else
            {
                starSpr[_index - 1].spriteName = "icon_Checkpoint Star2";
                if (_index == 1)
                {
                    firstHasPlay = false;
                }
                else if (_index == 2)
                {
                    secondHasPlay = false;
                }
            }  
        }

        // In a normal level, lighting slot 3 turns on starProgBar1; setGoalIcon hides it again for
        // the next level.
        if (!curGoalIsBoss && _index == 3 && _state)
        {
            starProgBar1.SetActive(true);
        }      
    }

    /// <summary>
    /// Called by name through Invoke after a star pop.
    /// </summary>
    void restStarAnim()
    {
        starAnimEff[starAnimIndex].SetActive(false);
    }
	   
	void showGoalDesc(int _index, string _desc)
	{
        // Slot numbers 1 to 3 map to starDescTxt indexes 0 to 2.
        starDescTxt[_index - 1].SetText(_desc);
	}
    
    void setGoalIcon(LEVEL_GOAL_TYPE _type)
    {
        // Resets the goal area to the normal layout first: boss text and timer hidden, main bar
        // shown at 0, star bars cleared, boss bar hidden and the icon re-centred. Branches then
        // only change what differs.
        bossTxtObj.SetActive(false);
        bossTimeObj.SetActive(false);
        this.levelProgressBar.gameObject.SetActive(true);
        levelProgressBar.value = 0;

        starProgBar1.SetActive(false);
        bossBar.SetActive(false);
        starProgBar2.value = 0;
        starProgBar3.value = 0;

        levelGoalIcon.transform.localPosition = Vector3.zero;

        // The checks run in order, so a type matching several predicates gets the first matching
        // branch's icon.
        if (ExLevelGoalType.IsFruit(_type))
        {
            levelGoalIcon.spriteName = "Icon_Friut";
            levelGoalIcon.MakePixelPerfect();
        }        
        else if (_type == LEVEL_GOAL_TYPE.COLLECT_YELLOWSTAR)
        {
			levelGoalIcon.transform.localPosition = new Vector3(0, -2, 0);
            levelGoalIcon.spriteName = "Icon_YellowStar";
            levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.COLLECT_RAINBOWSTAR)
        {
            levelGoalIcon.transform.localPosition = new Vector3(0, -2, 0);
            levelGoalIcon.spriteName = "Icon_ColorStar";
            levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.TRIGGER_ACCE)
        {
            levelGoalIcon.transform.localPosition = new Vector3(0, 6, 0);
            levelGoalIcon.spriteName = "Icon_Jiasu";
            levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.TRIGGER_BOUNCE || _type == LEVEL_GOAL_TYPE.TRIGGER_DEBOUNCE)
        {
			levelGoalIcon.spriteName = "Icon_JUmp";
	        levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.SORB_COIN_ALL || _type == LEVEL_GOAL_TYPE.SORB_COIN_MAGNET)
        {
			levelGoalIcon.spriteName = "Icon_Gold";
            levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.ATTACK_ALL_MONSTER || ExLevelGoalType.IsMonster(_type))
        {
			// The Hen and Fraction icons get fixed sizes instead of MakePixelPerfect.
			levelGoalIcon.spriteName = "Icon_Hen";
            levelGoalIcon.width = 48;
            levelGoalIcon.height = 47;            
        }
        else if (_type == LEVEL_GOAL_TYPE.REACH_DEST_SCORE)
		{
			levelGoalIcon.transform.localPosition = new Vector3(1, 2, 0);
            levelGoalIcon.spriteName = "ICON_Fraction";
            levelGoalIcon.width = 44;
            levelGoalIcon.height = 44;
        }
        else if (ExLevelGoalType.IsNum(_type) || _type == LEVEL_GOAL_TYPE.COLLECT_ALL_NUM)
        {
			levelGoalIcon.transform.localPosition = new Vector3(1, 2, 0);
            levelGoalIcon.spriteName = "Icon_NUM";
            levelGoalIcon.MakePixelPerfect();
        }
        else if (_type == LEVEL_GOAL_TYPE.DESTROY_OBSTACLE_NUM)
		{
                levelGoalIcon.transform.localPosition = new Vector3(-5, 0, 0);
                levelGoalIcon.spriteName = "Icon_Zhangai";
                levelGoalIcon.MakePixelPerfect();
        }
        else if (ExLevelGoalType.IsBoss(_type))
        {
            // A boss goal swaps the main progress bar for the boss bar and clears goalDescTxt.
            // onLevelEneble writes that text just before calling here, so the boss case ends up
            // empty.
            levelGoalIcon.transform.localPosition = new Vector3(-1, 0, 0);
            levelGoalIcon.spriteName = "Icon_KuLou";
            levelGoalIcon.MakePixelPerfect();

            bossTxtObj.SetActive(true);
            goalDescTxt.SetText(string.Empty);
            this.levelProgressBar.gameObject.SetActive(false);
            bossBar.SetActive(true);
        }
        else
        {
            // An unknown goal type is logged and falls back to the fruit sprite without resizing.
            Debug.Log("error !! set goal icon but not set this type :" + _type);
            levelGoalIcon.spriteName = "Icon_Friut";
        }
    }
	
	void onStateChangeEventHandler(STAR_TYPE _type)
	{
        // Maps star flags to slots to match the text layout in onLevelEneble. In boss levels
        // STAR_1, STAR_2 and STAR_3 go to slots 1, 3 and 2; in normal levels to slots 3, 1 and 2.
        // Example in a normal level: STAR_1 | STAR_3 lights slots 3 and 2 and darkens slot 1.
        if (curGoalIsBoss)
        {
            updateStarState(1, (_type & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1);
            updateStarState(3, (_type & STAR_TYPE.STAR_2) == STAR_TYPE.STAR_2);
            updateStarState(2, (_type & STAR_TYPE.STAR_3) == STAR_TYPE.STAR_3);
        }
        else
        {
            updateStarState(3, (_type & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1);
            updateStarState(1, (_type & STAR_TYPE.STAR_2) == STAR_TYPE.STAR_2);
            updateStarState(2, (_type & STAR_TYPE.STAR_3) == STAR_TYPE.STAR_3);            
        }
	}

    void onLevelEneble()
    {
        // Runs only in level mode before the run truly starts, so later re-enables during the run
        // keep the current stars and text.
        if (Singleton<LevelTargetManager>.Instance.IsInLevelModel && !CameraFocus.GameStartTruly)
        {
            LevelConfig info = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);

            // Boss goals show their parameters as seconds, for example 60 becomes 60S. The major
            // goal goes to slot 1 and the two minor goals to slots 3 and 2.
            if (ExLevelGoalType.IsBoss(info.MajorGoal))
            {
                curGoalIsBoss = true;
                showGoalDesc(1, info.MajorParam.ToString() + "S");
                showGoalDesc(3, info.MinorParam1.ToString() + "S");
                showGoalDesc(2, info.MinorParam2.ToString() + "S");
            }
            else
            {
                curGoalIsBoss = false;
                this.totalLength = info.FinishDis;
                // Normal goals put the major goal description in slot 3, with every X replaced by
                // MajorParam, and each minor parameter with its unit in slots 1 and 2.
                showGoalDesc(3, Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(info.MajorGoal).GoalDesc.Replace("X", info.MajorParam.ToString()));
                showGoalDesc(1, info.MinorParam1.ToString() + Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(info.MinorGoal1).Unit);
                showGoalDesc(2, info.MinorParam2.ToString() + Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(info.MinorGoal2).Unit);
            }

            if (ExLevelGoalType.IsNpc(info.MajorGoal))
            {
                levelNpcProgressBar.gameObject.SetActive(true);
                levelNpcProgressBar.value = 0;
            }
            else
            {
                levelNpcProgressBar.gameObject.SetActive(false);
            }

            goalDescTxt.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(info.MinorGoal1).ShowDesc);  
            
            // For NPC goals and REACH_DEST_NORMAL, the icon comes from the first minor goal
            // instead of the major goal.
            if (ExLevelGoalType.IsNpc(info.MajorGoal) || info.MajorGoal == LEVEL_GOAL_TYPE.REACH_DEST_NORMAL)
            {    
                setGoalIcon(info.MinorGoal1);
            }
            else
            {                
                setGoalIcon(info.MajorGoal);
            }

            // Replays the current star status once so the slots match it before any change event
            // arrives.
            onStateChangeEventHandler(LevelStatistic.m_pIns.CurLevelStarStatus);

            // The role icon comes from the current hero; its type must be a key of heroIconMap.
            int heroIndex = GameRunningData.m_pIns.CurHeroType;
            roleIcon.spriteName = HeroManager.Instance.GetHeroInfo(heroIndex).NameIcon;
            roleIcon.width = (int)heroIconMap[heroIndex].x;
            roleIcon.height = (int)heroIconMap[heroIndex].y;
        }
    }    
	
	public void SetLevelNpcIcon(int _hero)
	{        
		// Uses the same size table as the role icon, so _hero must be a hero type from 1 to 8.
		npcIcon.spriteName = IconTool.GetroleHeadName(_hero, string.Empty);
        npcIcon.width = (int)heroIconMap[_hero].x;
        npcIcon.height = (int)heroIconMap[_hero].y;
	}	
	
	public void LevelProgressHurtAnim(bool _isRole , bool _isLight)
	{
        // A light hit flashes the role or NPC light for 0.5 seconds, and lightReset then turns
        // both off. Otherwise the matching hurt animation plays.
        if (_isLight)
		{
			if (_isRole)
			{
				this.roleLightEff.SetActive(true);
			}
			else
			{
				this.npcLightEff.SetActive(true);
			}
		
			this.Invoke("lightReset", 0.5f);			
		}
		else
		{
            if (_isRole)
            {
                this.roleHurtAnim.gameObject.SetActive(true);
                this.roleHurtAnim.Play();
            }
            else
            {
                this.npcHurtAnim.gameObject.SetActive(true);
                this.npcHurtAnim.Play();
            }
		}
	}
	
	void lightReset()
	{
		this.roleLightEff.SetActive(false);
		this.npcLightEff.SetActive(false);
	}
	
	void progressAnimReset()
	{
		// Clears both lights and hides both hurt animations.
		lightReset();
		this.roleHurtAnim.gameObject.SetActive(false);
		this.npcHurtAnim.gameObject.SetActive(false);
	}
	
	public void PlayLevelBossWarnAnim()
	{
		// Music is muted for the warning and set back to 0.35 by closeWarning, which is invoked by
		// name after the clip length. The boss-near tutorial hook runs right after.
		AudioManager.m_pIns.UpdateMusicVolume( 0 );
		SoundController.m_pIns.PlaySoundByName("Sound_Warning");
		
		this.levelBossWarning.gameObject.SetActive(true);
		this.levelBossWarning.Play();

		this.Invoke("closeWarning", this.levelBossWarning.clip.length);
        Singleton<UpgradeTutorial>.Instance.BossNearTutorial();
	}
	
	void closeWarning()
	{
		this.levelBossWarning.gameObject.SetActive( false );
		
		AudioManager.m_pIns.UpdateMusicVolume( 0.35f );
	}

    public void UpdateBossTime(int _useTime)
    {
        // Negative times and repeats of the last drawn value are ignored, so callers may pass the
        // time every frame and only changes of value redraw.
        if (_useTime < 0)
        {
            return;
        }

        if (curTime == _useTime)
        {
            return;
        }
        else
        {
            curTime = _useTime;
        }

        if (!bossTimeObj.activeSelf)
        {
            bossTimeObj.SetActive(true);
        }

        bossTimeTxt.SetText(_useTime + "s");

        // At 10 seconds or less the text turns red and orange, the time animation and the Close to
        // boss sound play on each new value, and Boss20Anim turns on once. Above 10 the text is
        // blue and Time plays.
        if (_useTime <= 10)
        {
            bossTimeTxt.gradientTop = new Color(0.99f, 0.95f, 0.42f);
            bossTimeTxt.gradientBottom = new Color(0.99f, 0.2f, 0f);
            bossTimeTxt.effectColor = new Color(0.75f, 0.06f, 0.07f);

            this.bossTimeAnim.Play();

            if (!playingBoss20Anim)
            {                
                setBoss20Anim(true);
                playingBoss20Anim = true;
            }

            SoundController.m_pIns.PlaySoundByName("Close to boss");
        }
        else
        {
            bossTimeTxt.gradientTop = new Color(0.44f, 1f, 0.98f);
            bossTimeTxt.gradientBottom = new Color(0f, 0.58f, 0.98f);
            bossTimeTxt.effectColor = new Color(0.15f, 0.06f, 0.75f);

            SoundController.m_pIns.PlaySoundByName("Time");
        }
    }

    void setBoss20Anim(bool _play)
    {
        Boss20Anim.SetActive(_play);
    }

    public void UpdateProgressBar(float _cur)
    {
        // Example: with totalLength 500, a distance of 288.25 gives 288.25 / 576.5 = 0.5.
        this.levelProgressBar.value = _cur / (this.totalLength + 76.5f);
    }

    public void UpdateNPCProgressBar(float _cur)
    {
        // The NPC bar adds 76.5 to the distance too, so with totalLength 500 a distance of 0
        // already shows 76.5 / 576.5, about 0.13, and 500 gives 1.
        this.levelNpcProgressBar.value = (_cur + 76.5f) / (this.totalLength + 76.5f);
    }

    public void UpdateStar2(float _value)
    {
        // Sets the second star's progress bar directly; setGoalIcon resets both star bars to 0.
        this.starProgBar2.value = _value;
    }

    public void UpdateStar3(float _value)
    {
        this.starProgBar3.value = _value;
    }
}
