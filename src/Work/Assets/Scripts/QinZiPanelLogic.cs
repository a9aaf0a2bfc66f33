/*
 * Drives the parent-child mode panel through its rule, goal and result states. It also shows
 * per-game scores and result screens using widgets borrowed in Awake from the main panel and the
 * result panel. Start, continue and exit methods swap registered show and hide object lists and
 * push the panel to return to through UILogic. The return button checks the current game number
 * and the panel state to decide between going back, stepping back a state or asking to confirm an
 * exit. A lazily created exit tip handles the confirmation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QinZiPanelLogic : BaseWin {
	public GameObject[] QinZiTreeStateObj;
	public UILabel RegulationTxt;
	public Animation ShowGoalAnim;
	public UILabel GameNumberTxt;
	public UILabel GoalTxt;
	public UILabel ParentOrChildTxt;
	public UILabel ParentOrChildTxt2;

	/// <summary>
	/// True only when the mode was opened from the level choice panel; it is cleared when a game
	/// starts.
	/// </summary>
	public bool LevelSeeQinZi = false;

	private UILabel[] GameGoalContext;
	private UILabel[] ResultName;
	private UILabel FormerResultNumber;
	private UILabel LatterResultNumber;
	private GameObject[] FormerPicObj;
	private GameObject[] LatterPicObj;
	private GameObject[] FormerNamePic;
	private GameObject[] LatterNamePic;
	private UILabel FormerRoleName;
	private UILabel LatterRoleName;
	private Animation GameResultAnim;
	private Animation[] WinAnim;
	private GameObject[] TimeShort;
	public UILabel AwardAbide;
	private Animation[] ScoreAnim;
	private GameObject[] FailLine;
	private UISprite[] GoalIcon;

	public UILabel LottoryResultTxt;
	private QinZiExitTip _qinZiExitTipObj;

	public bool QinZiExitFromGame = false;
	/// <summary>
	/// Objects registered here are toggled as a group when entering or leaving the mode.
	/// </summary>
	private IList<GameObject> QinZiHideObjLst = new List<GameObject>();
	private IList<GameObject> QinZiShowObjLst = new List<GameObject>();


	private static QinZiPanelLogic _pIns = null;
	/// <summary>
	/// When the instance is null, the getter registers the panel with UILogic and returns _pIns as
	/// it stands afterwards; _pIns is set only in Awake.
	/// </summary>
	public static QinZiPanelLogic m_pIns
	{
		get
		{
			if ( null == _pIns)
			{
				UILogic.m_pIns.RegistPanel(PANEL_NAME.QINZI_PANEL, "QinZiPanel");
			}
			return _pIns;
		}
		private set {
			_pIns = value;
		}
		
	}
	private QinZiState curQinZiState = QinZiState.REGULATION;


	void Awake()
	{
		m_pIns = this;

		// Copies widget references from the main panel and the result panel. Both singletons must
		// be reachable at this point, because the later display methods use these fields without
		// null checks.
		FormerScore = MainPanelLogic.m_pIns.FormerScore;
		LatterScore = MainPanelLogic.m_pIns.LatterScore;
		FormerName = MainPanelLogic.m_pIns.FormerName;
		LatterName = MainPanelLogic.m_pIns.LatterName;
		ExceedPic = MainPanelLogic.m_pIns.ExceedPic;
		FormerDesc = MainPanelLogic.m_pIns.FormerDesc;
		GameIcon = MainPanelLogic.m_pIns.GameIcon;
		ExceedAnim = MainPanelLogic.m_pIns.ExceedAnim;


		GameGoalContext = QinZiResultPanelLogic.m_pIns.GameGoalContext;
		ResultName = QinZiResultPanelLogic.m_pIns.ResultName;
		FormerResultNumber = QinZiResultPanelLogic.m_pIns.FormerResultNumber;
		LatterResultNumber = QinZiResultPanelLogic.m_pIns.LatterResultNumber;
		FormerPicObj = QinZiResultPanelLogic.m_pIns.FormerPicObj;
		LatterPicObj = QinZiResultPanelLogic.m_pIns.LatterPicObj;
		FormerNamePic = QinZiResultPanelLogic.m_pIns.FormerNamePic;
		LatterNamePic = QinZiResultPanelLogic.m_pIns.LatterNamePic;
		FormerRoleName = QinZiResultPanelLogic.m_pIns.FormerRoleName;
		LatterRoleName = QinZiResultPanelLogic.m_pIns.LatterRoleName;
		GameResultAnim = QinZiResultPanelLogic.m_pIns.GameResultAnim;
		WinAnim = QinZiResultPanelLogic.m_pIns.WinAnim;
		TimeShort = QinZiResultPanelLogic.m_pIns.TimeShort;
		ScoreAnim = QinZiResultPanelLogic.m_pIns.ScoreAnim;
		FailLine = QinZiResultPanelLogic.m_pIns.FailLine;
		GoalIcon = QinZiResultPanelLogic.m_pIns.GoalIcon;

	}

	public void RegistQinZiHide(GameObject _obj)
	{
		QinZiHideObjLst.Add(_obj);
	}

	public void RegistQinZiShow(GameObject _obj)
	{
		QinZiShowObjLst.Add(_obj);
	}

	public void ChangeQinZiStateShow(QinZiState _state)
	{
		for(int i = 0; i < QinZiTreeStateObj.Length; ++i)
		{
			QinZiTreeStateObj[i].SetActive(false);
		}

		curQinZiState = _state;
		// Each state's object sits at its enum value minus one in QinZiTreeStateObj, so a state
		// value of 1 selects element 0. Every other state object is hidden first.
		QinZiTreeStateObj[(int)_state - 1].SetActive(true);

		if ( _state == QinZiState.GOAL)
		{
			ShowGoalAnim.Play();
		}

	}

	public void Invoke_StartQinZi()
	{
		// Starting the mode is ignored while a tutorial is enabled.
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		
		QinZiLogic.m_pIns.CurrentGameNum = 0; //游戏局号
		ShowTimeShort(false); //限时的钟显示影藏
		QinZiLogic.m_pIns.IsInQinZiMode = true;
		ChangeQinZiStateShow(QinZiState.REGULATION);  //进入亲子模式显示说明
		ExMethod.SetText(RegulationTxt, QinZiConfig.RuleDesc);
		CollectInfoManager.GameLogin();//亲子游戏开始
		
		// The panel pushed here is the one that back navigation returns to. It is the level choice
		// panel when starting from there, and otherwise the init panel.
		if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL)
		{
			LevelSeeQinZi = true;
			UILogic.m_pIns.BringIn(PANEL_NAME.QINZI_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
		}
		else 
		{
			UILogic.m_pIns.BringIn(PANEL_NAME.QINZI_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
		}

		SoundController.m_pIns.PlaySoundByName("Button");
	}

	public void Invoke_StartQinZiGame()
	{
		LevelSeeQinZi = false;
		TimeLimitActivityColdDown.instance.m_bIsStart = true;
		QinZiLogic.m_pIns.StartQinZiGame();
		ChangeQinZiStateShow(QinZiState.GOAL);
		ExMethod.SetText(GameNumberTxt, "第一局");
		
		SoundController.m_pIns.PlaySoundByName("Button");
	}

	public void StartSecondQinZiGame()
	{
		ExMethod.SetText(GameNumberTxt, "第二局");
	}

	public void UpdateGoalShow(string _goal, string _whitchOne, string _WhitchDesc)
	{
		ExMethod.SetText(GoalTxt, _goal);
		ExMethod.SetText(ParentOrChildTxt, _whitchOne);
		ExMethod.SetText(ParentOrChildTxt2, _WhitchDesc);
	}

	public void UpdateGoalShow(QinZiLogic.QinZiInfo _qinziInfo, bool _state)
	{
		// Picks the description entry by the player's IsChild flag. When _state is false it takes
		// the opposite side's entry, so IsChild true with _state false reads the entry for false.
		QinZiConfig.GoalDescUp tGoalDescUp = QinZiConfig.WitchPlayDesMap[_qinziInfo.IsChild];
		if (!_state)
		{
			tGoalDescUp = QinZiConfig.WitchPlayDesMap[!_qinziInfo.IsChild];
		}
		UpdateGoalShow(QinZiConfig.GoalDescMap[_qinziInfo.CurGoal].GoalStr, tGoalDescUp.Desc1, tGoalDescUp.Desc2);
	}

	public void Invoke_ContinueIntoQinZiGame()
	{
		// Hides the registered hide list and shows the registered show list. ExitQinZiReset undoes
		// exactly this.
		for(int i = 0; i < QinZiHideObjLst.Count; ++i)
		{
			QinZiHideObjLst[i].SetActive(false);
		}

		for(int i = 0; i < QinZiShowObjLst.Count; ++i)
		{
			QinZiShowObjLst[i].SetActive(true);
		}

		UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.QINZI_PANEL);

		UnLockCharacterWin.m_pInstance.OnExit();

		SoundController.m_pIns.PlaySoundByName("Button");
	}

	//退出亲子重置面板为初始显示状态
	public void ExitQinZiReset()
	{
		for(int i = 0; i < QinZiHideObjLst.Count; ++i)
		{
			QinZiHideObjLst[i].SetActive(true);
		}
		
		for(int i = 0; i < QinZiShowObjLst.Count; ++i)
		{
			QinZiShowObjLst[i].SetActive(false);
		}
	}

	private string getRoleName(int _roleType)
	{
		string tRoleName = RolePropertyManager.m_pIns.GetRoleName(_roleType);
		return tRoleName;
	}

	public void ShowResult(bool _childWin, QinZiLogic.QinZiInfo _childInfo, QinZiLogic.QinZiInfo _parentInfo)
	{
		showGoalIcon( _childInfo.CurGoal);
		// ResultName is indexed with GameGoalContext's length and must be at least as long.
		for(int i = 0; i < GameGoalContext.Length; ++i)
		{
			ExMethod.SetText(GameGoalContext[i], ExMethod.GetValueByKey(QinZiConfig.GoalDescMap, _childInfo.CurGoal).GoalStr);
			ExMethod.SetText(ResultName[i], ExMethod.GetValueByKey(QinZiConfig.GoalDescMap, _childInfo.CurGoal).FinishStr);
		}

		// The former slot holds whichever info has IsChild set on _childInfo. Its win flag is
		// therefore _childWin or its negation. showLoseOrWinPic runs before the name pictures are
		// set, because it clears them.
		if( _childInfo.IsChild)
		{
			ExMethod.SetText(FormerResultNumber,_childInfo.Result);
			ExMethod.SetText(LatterResultNumber,_parentInfo.Result);
			showLoseOrWinPic(_childWin);
			FormerNamePic[0].SetActive(true);
			LatterNamePic[1].SetActive(true);
			ExMethod.SetText(FormerRoleName, getRoleName(_childInfo.RoleType));
			ExMethod.SetText(LatterRoleName, getRoleName(_parentInfo.RoleType));
		}
		else
		{
			ExMethod.SetText(FormerResultNumber,_parentInfo.Result);
			ExMethod.SetText(LatterResultNumber,_childInfo.Result);
			showLoseOrWinPic(!_childWin);
			FormerNamePic[1].SetActive(true);
			LatterNamePic[0].SetActive(true);
			ExMethod.SetText(FormerRoleName, getRoleName(_parentInfo.RoleType));
			ExMethod.SetText(LatterRoleName, getRoleName(_childInfo.RoleType));
		}

		QinZiResultPanelLogic.m_pIns.ShowResult(_childWin,_childInfo,_parentInfo);
		GameResultAnim.Play();
		ExMethod.SetText(AwardAbide, ExMethod.GetValueByKey(QinZiConfig.IsChildWinAbideMap, _childWin));

	}

	void showLoseOrWinPic(bool _formerWin)
	{
		// Stops both score animations so the winning one restarts from the beginning. Every
		// picture array is indexed with FormerPicObj's length.
		ScoreAnim[0].Stop();
		ScoreAnim[1].Stop();
		for(int i = 0; i < FormerPicObj.Length; ++i)
		{
			FormerPicObj[i].SetActive(false);
			LatterPicObj[i].SetActive(false);
			FormerNamePic[i].SetActive(false);
			LatterNamePic[i].SetActive(false);
		}

		// Index 1 of a picture array is the win image and index 0 the lose image. A former win
		// shows FormerPicObj[1] and LatterPicObj[0] and animates the latter's fail line.
		if(_formerWin)
		{
			FormerPicObj[1].SetActive(true);
			LatterPicObj[0].SetActive(true);
			WinAnim[0].Play();
			ScoreAnim[0].Play();
			FailLine[0].SetActive(false);
			FailLine[1].SetActive(true);
			FailLine[1].GetComponent<Animation>().Play();
		}
		else
		{
			FormerPicObj[0].SetActive(true);
			LatterPicObj[1].SetActive(true);
			WinAnim[1].Play();
			ScoreAnim[1].Play();
			FailLine[0].SetActive(true);
			FailLine[1].SetActive(false);
			FailLine[0].GetComponent<Animation>().Play();
		}
	}

	void showGoalIcon(QinZiGameTarget  _target)
	{
		for(int i = 0; i < GoalIcon.Length; ++i)
		{
			GoalIcon[i].spriteName = ExMethod.GetValueByKey(QinZiConfig.GoalIconMap, _target);
		}
	}

	public GameObject QZSlot
	{
		get
		{
			return UILogic.m_pIns.GetQZLotteryPanel();
		}
	}

	public void ShowLottoryResult(string _resultString)
	{
		ExMethod.SetText(LottoryResultTxt, _resultString);
		ChangeQinZiStateShow(QinZiState.RESULT);

		QZSlot.SetActive(false);
		UILogic.m_pIns.BringIn(PANEL_NAME.QINZI_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
	}

	public void ShowTimeShort(bool _show)
	{
		for ( int i = 0; i < TimeShort.Length; ++i)
		{
			TimeShort[i].SetActive(_show);
		}
		// The clock sound is scheduled 0.8 seconds after the clocks are shown. Hiding them
		// schedules nothing.
		if(_show)
		{
			Invoke("timeShortSound",0.8f);
		}
	}
	void timeShortSound()
	{
		SoundController.m_pIns.PlaySoundByName("Time Short");
	}
	/// <summary>
	/// Registers the exit tip on first use and binds it to this panel. Later calls reuse that
	/// instance.
	/// </summary>
	private QinZiExitTip qinZiExitTipObj
	{
		get{
			if ( null == _qinZiExitTipObj)
			{
				_qinZiExitTipObj = PopPackageLogic.m_pIns.RegistTip<QinZiExitTip>("QinZiExitTip");
				_qinZiExitTipObj.Init(this);
			}
			return _qinZiExitTipObj;
		}
	}
	
	public void Invoke_QinZiReturnBtn()
	{
		// The checks run in order. When game 2's result is showing, the button goes back. During
		// any game with a nonzero number it asks to confirm the exit. With no game running it goes
		// back from the rules or steps from the goal back to the rules. Any other case is logged
		// and goes back.
		if(QinZiLogic.m_pIns.CurrentGameNum == 2 && curQinZiState == QinZiState.RESULT)
		{
			UILogic.m_pIns.BringLastPanelIn();
		}
		else if (QinZiLogic.m_pIns.CurrentGameNum > 0)  //游戏过程亲子模式退出按钮
		{
			ExitInPlayQinZiGame();
			SoundController.m_pIns.PlaySoundByName("Button");
		}
		else if (curQinZiState == QinZiState.REGULATION)
		{
			UILogic.m_pIns.BringLastPanelIn();
		}
		else if (curQinZiState == QinZiState.GOAL)
		{
			ChangeQinZiStateShow(QinZiState.REGULATION);
			SoundController.m_pIns.PlaySoundByName("Button");
		}
		else 
		{
			Debug.LogError("Errorrrrrrrrrrrrrrrrrrrrrrrrrr!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			UILogic.m_pIns.BringLastPanelIn();
		}
		
	}

	public void Invoke_QinZiExitYes()
	{
		QinZiLogic.m_pIns.IsInQinZiMode = false;
		qinZiExitTipObj.Show(false);
		// Records that the exit came from the pause or finish panel before navigating away.
		if(UILogic.m_pIns.CurPanelName == PANEL_NAME.PAUSE_PANEL ||
		   UILogic.m_pIns.CurPanelName == PANEL_NAME.FINISH_PANEL)
		{
			QinZiExitFromGame = true;
		}
		else
		{
		}
		UILogic.m_pIns.BringLastPanelIn();
		ExitQinZiReset();
	}
	
	public void InvokeQinZiExitNo()
	{
		qinZiExitTipObj.Show(false);
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void ExitInPlayQinZiGame()
	{
		qinZiExitTipObj.Show(true);
	}

	/// <summary>
	/// These widgets belong to the main panel and are assigned in Awake.
	/// </summary>
	UILabel FormerScore;
	UILabel LatterScore;
	UISprite FormerName;
	UISprite LatterName;
	UISprite ExceedPic;
	GameObject FormerDesc;
	UISprite GameIcon;
	Animation ExceedAnim;

	public void ShowFirstGame(QinZiLogic.QinZiInfo _childInfo)
	{
		GameIcon.spriteName = ExMethod.GetValueByKey(QinZiConfig.GoalIconMap,_childInfo.CurGoal);
		// The latter label names the side playing the first game, chosen by IsChild.
		if(_childInfo.IsChild)
		{
			LatterName.spriteName = "Text_Baby Results";
		}
		else
		{
			LatterName.spriteName = "Text_FatherResults";
		}
		FormerDesc.SetActive(false);
	}

	public void ShowSecondGame(QinZiLogic.QinZiInfo _parentInfo, QinZiLogic.QinZiInfo _childInfo)
	{
		// In the second game the former score shows the first game's result, and the latter score
		// restarts at 0 for ChangeGoalNumber to raise.
		ExMethod.SetText(LatterScore, "0");
		if(_childInfo.IsChild)
		{
			ExMethod.SetText(FormerScore, _childInfo.Result);
			FormerName.spriteName = "Text_Baby Results1";
			LatterName.spriteName = "Text_FatherResults";
			ExceedPic.spriteName = "Text_More than Baby";
		}
		else
		{
			ExMethod.SetText(FormerScore, _parentInfo.Result);
			FormerName.spriteName = "Text_FatherResults1";
			LatterName.spriteName = "Text_Baby Results";
			ExceedPic.spriteName = "Text_More than parents";
		}
		FormerDesc.SetActive(true);
	}

	public void ChangeGoalNumber(int _num)
	{
		ExMethod.SetText(LatterScore, _num);
	}

	public void ResetMainPanelShow()
	{
		ExMethod.SetText(FormerScore, "0");
		ExMethod.SetText(LatterScore, "0");
		ExceedPic.gameObject.SetActive(false);
	}

	public bool hide = false;
	public void LatterExceedFormer()
	{
		// The banner plays at most once while hide stays true. Nothing in this class sets hide
		// back to false.
		if(hide)
		{
			return ;
		}
		ExceedPic.gameObject.SetActive(true);
		ExceedAnim.gameObject.SetActive(true);
		ExceedAnim.Play();
		SoundController.m_pIns.PlaySoundByName("Highscore");
		hide = true;
		// Only the banner picture is hidden after three seconds. The animation object stays active
		// until OnDisable.
		Invoke("hideExceed",3f);
	}

	private void hideExceed()
	{
		ExceedPic.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		if(ExceedAnim != null)
		{
			ExceedAnim.gameObject.SetActive(false);
		}
	}

}
