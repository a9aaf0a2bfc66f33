/*
 * Shows one reward-box slot on the level map and drives its unlock flow. The Data setter keeps the
 * state objects, frame sprite and event subscription in step with the assigned BoxData. Init loads
 * or creates that box and starts a timer when it is already timing. Update then ticks the timer
 * and refreshes the countdown and gem price every frame. A click either opens the purchase pop-up
 * through BoxPanelLogic or, once unlocked, opens the open-box panel and deletes the box.
 */
using System ;
using UnityEngine ;

public class LevelBoxColumnView : MonoBehaviour, ITestBoxTimer
{
	public BOX_INDEX_TYPE			CurIndex ;
	/// <summary>
	/// Indexed by state plus one: slot 0 is the empty look, and slot (int)state + 1 shows that
	/// state.
	/// </summary>
	public GameObject []			BoxColumnStateObj ;

	public UILabel					UnlockTime ;
	public UILabel					UnlockLastTime ;
	public UILabel					UnlockLastTime_first ;
	public UILabel					UnlockLastTime_second ;
	public UILabel					OpenImmediatelyCandy ;
	public UISprite                 FrameSpr;

	public GameObject[]				BoxObj;
	public GameObject				BoxRoot ;

    private NGUIButton _frameBtn;
    /// <summary>
    /// Looked up from FrameSpr on first use and cached, so FrameSpr must carry an NGUIButton.
    /// </summary>
    private NGUIButton frameBtn
    {
        get
        {
            if (null == _frameBtn)
            {
                _frameBtn = FrameSpr.GetComponent<NGUIButton>();
            }
            return _frameBtn;
        }
    }

	public bool                     HaveBox { get ; private set ; }

	private BoxData                 data ;
	public BoxData                  Data
	{
		get
		{
			return data ;
		}
		private set
		{
			// Hides the slot for the outgoing box first, or the empty slot when there was none, so
			// only one slot ends up active.
			if ( data != null )
			{
				BoxColumnStateObj[ ( int )data.CurState + 1 ].SetActive( false ) ;
			}
			else
			{
				BoxColumnStateObj[ 0 ].SetActive( false ) ;
			}

			if ( value != null )
			{
				HaveBox = true ;
				BoxColumnStateObj[ ( int )value.CurState + 1 ].SetActive( true ) ;

				BoxRoot.SetActive( true ) ;
			}
			else
			{
				HaveBox = false ;
                BoxColumnStateObj[0].SetActive(true);

				BoxRoot.SetActive( false ) ;
			}
            if (value != null)
            {
                FrameSpr.spriteName = value.CurState == BOX_STATE_TYPE.UNLOCK ? "UI_Glod frame" : "UI_Blue frame";
                frameBtn.normalSprite = value.CurState == BOX_STATE_TYPE.UNLOCK ? "UI_Glod frame" : "UI_Blue frame";
            }
			// The handler is moved only when the box really changes, so assigning the same box
			// twice never subscribes twice.
			if ( data != value )
			{
				if ( data != null )
				{
					data.OnStateChangeEvent -= onStateChangeEventHandler ;
				}

				data = value ;

				if ( data != null )
				{
					data.OnStateChangeEvent += onStateChangeEventHandler ;
				}
			}
		}
	}

	private BoxTimer					timer ;
	public BoxTimer						Timer
	{
		get
		{
			return timer ;
		}
	}

	private bool initState ;
	private BoxPanelLogic curBoxPanelLogic ;
	public LevelRewards CurLevelBox ;


    public void PutABox(LevelRewards _levelRewards)
    {
        CurLevelBox = _levelRewards;
        Init();
    }


	/// <summary>
	/// The first call reads the box already owned at CurIndex. Every later call builds a fresh box
	/// from CurLevelBox, so CurLevelBox must be set first, as PutABox does. A null box ends the
	/// call with the empty slot shown.
	/// </summary>
	public void Init( BoxPanelLogic _boxPanelLogic = null )
	{
		if ( _boxPanelLogic != null )
		{
			curBoxPanelLogic = _boxPanelLogic ;
		}
        if (!initState)
        {
            for (int index = 0; index < BoxColumnStateObj.Length; ++index)
            {
                BoxColumnStateObj[index].SetActive(false);
            }

            initState = true;

            Data = BoxInfoManager.Instance.BoxRunningInfo.GetOwnBox(CurIndex);
        }
        else 
        {
            Data = BoxInfoManager.Instance.BoxRunningInfo.GetOneBoxData().Init(BoxInfoManager.Instance.BoxRunningInfo, CurIndex, CurLevelBox.BoxType, CurLevelBox);
        }

		if ( Data == null )
		{
			return ;
		}
        if (Data.CurState == BOX_STATE_TYPE.TIMING)
        {
			unlockTick() ;
        }
        // The unlock duration is shown only when the state's numeric value is zero. For example,
        // 90 configured minutes become a TimeSpan of 90 minutes, formatted with
        // ExMethod.GetTimeStr.
        ExMethod.SetText(UnlockTime, (int)data.CurState != 0 ? string.Empty :
            ExMethod.GetTimeStr(new TimeSpan(BoxInfoManager.Instance.BoxConfigInfo.GetTreatureBox(Data).BoxUnlockTime * TimeSpan.TicksPerMinute), 2, true));


        for (int index = 0; index < BoxObj.Length; ++index)
        {
            // Exactly one box model shows: the one whose index equals the numeric box type.
            BoxObj[index].SetActive((int)Data.CurBoxType == index);
        }
	}

	private void onStateChangeEventHandler( BOX_STATE_TYPE _lastState, BOX_STATE_TYPE _curState )
	{
		BoxColumnStateObj[ ( int )_lastState + 1 ].SetActive( false ) ;
		BoxColumnStateObj[ ( int )_curState + 1 ].SetActive( true ) ; 
	}

	// Update is called once per frame
	void Update() 
	{
		if ( timer == null )
		{
			return ;
		}

		timer.DriveUpdate( ServerTimeManager.Instance.CurTime ) ;

		// Checked again because the callback that unlockTick gives the timer calls UnlockRightNow,
		// which sets timer to null.
		if ( timer == null )
		{
			return ;
		}

		timer.SetTimeLeftStr( ref UnlockLastTime, ref UnlockLastTime_first, ref UnlockLastTime_second ) ;

		if ( Data == null )
		{
			return ;
		}
		// Remaining whole seconds until EndTime feed the gem price. For example, 90 seconds left
		// passes 90 to GetUnlockGemNeed.
		int seconds = ( int )( Data.EndTime.Subtract( ServerTimeManager.Instance.CurTime ) ).TotalSeconds;
		ExMethod.SetText( OpenImmediatelyCandy, BoxInfoManager.Instance.BoxConfigInfo.GetUnlockGemNeed( Data, seconds ) ) ;
	}

	public void Invoke_ClickBoxColumn()
	{
        
		if ( !LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel )
		{
			//if you can't do this you can't leave now
			return ;
		}

		if ( !HaveBox )
		{
			return ;
        }
        // 开始引导1
        //01 出现箱子后，强制玩家去点击箱子
        if (TutorialControl.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial( TUTORIAL_STAGE.LV_1 ).DialogIndex == 4
            && !tutorialClickState)
        {
            DialogManager.m_pIns.ResetForceClick();
        }
        
        else if (TutorialControl.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_1).DialogIndex == 5 
            && !tutorialClickState)
        {
            DialogManager.m_pIns.ResetForceClick();
            tutorialClickState = true;
        }
        // 03开始引导3
        else if (TutorialControl.Instance.IsTutorialEnable && TutorialControl.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2 )
        {
            return;
        }
        

		// Locked and timing boxes both open the same pop-up, and only when a BoxPanelLogic was
		// passed to Init.
		switch ( Data.CurState )
		{
			case BOX_STATE_TYPE.LOCK:
				if ( curBoxPanelLogic != null )
				{
					curBoxPanelLogic.ShowOpenBoxPop( this ) ;
				}

				break ;

			case BOX_STATE_TYPE.TIMING:
				if ( curBoxPanelLogic != null )
				{
					curBoxPanelLogic.ShowOpenBoxPop( this ) ;
				}

				break ;

			case BOX_STATE_TYPE.UNLOCK:
                UILogic.m_pIns.RegistPanel( PANEL_NAME.OPENBOX_PANEL, "OpenBoxPanel" ) ;
                if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL)
                {
				    UILogic.m_pIns.BringIn( PANEL_NAME.OPENBOX_PANEL ) ;
                    UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
                } 
                else
                {
				    UILogic.m_pIns.BringIn( PANEL_NAME.OPENBOX_PANEL ) ;
				    UILogic.m_pIns.PushPanel( PANEL_NAME.CHARACTER_PANEL ) ;
                }
				// InitShow must run before DeleteBox, which clears Data and recycles the box whose
				// contents are read here.
				OpenBoxPanelLogic.m_pIns.InitShow( Data.BoxContentMap, Data.CurBoxType ) ;

				DeleteBox() ;

				break ;
		}
	}

	public void BeginTick()
	{
		// ClickTick receives the current server time and the configured unlock minutes, and the
		// timer then starts from the box's resulting StartTime and EndTime.
		Data.ClickTick( ServerTimeManager.Instance.CurTime, BoxInfoManager.Instance.BoxConfigInfo.GetTreatureBox( Data ).BoxUnlockTime ) ;
		unlockTick() ;
	}

	private void unlockTick()
	{
		timer = BoxTimerFactory.Instance.GetOneBoxTimer( Data.StartTime, Data.EndTime, delegate() { UnlockRightNow() ; } ) ;
		timer.StartCount() ;
	}

	public int GetGeemsNeed4UnlockImmediate()
	{
		if ( Data.CurState == BOX_STATE_TYPE.LOCK )
		{
			// A locked box costs a fixed configured amount. Any other state is priced from the
			// seconds left.
			return BoxInfoManager.Instance.BoxConfigInfo.GetTreatureBox( Data ).BoxUnlockCost ;
		}

		TimeSpan needTime = Data.EndTime.Subtract( ServerTimeManager.Instance.CurTime ) ;
		return BoxInfoManager.Instance.BoxConfigInfo.GetUnlockGemNeed( Data, ( int )needTime.TotalSeconds ) ;
	}

	public void UnlockRightNow()
	{
		BoxTimerFactory.Instance.RecycleBoxTimer( timer ) ;
		timer = null ;
		// The timer is recycled and cleared before TimeOver, so Update stops driving it.
		Data.TimeOver();

	}

	public void DeleteBox()
	{
		if ( Data != null )
		{
			Data.OnStateChangeEvent -= onStateChangeEventHandler ;
			// Unsubscribing and recycling happen while Data still holds the box. Setting Data to
			// null afterwards shows the empty slot and hides BoxRoot.
			Data.RecycleBox() ;
		}

		BoxTimerFactory.Instance.RecycleBoxTimer( timer ) ;
		timer = null ;

		Data = null ;
	}

	public void ReduceTime( int _minutes ) {
		if ( this.Timer != null ) {
			this.Timer.ReduceTime( _minutes ) ;
		}
	}

	void Start( ) {
		// Registration lets TestBoxTimerManager.ReduceTime reach this slot's timer.
		Singleton< TestBoxTimerManager >.Instance.Regist( this ) ;
	}

	public void BoxFlyStart()
	{
		BoxColumnStateObj [ 1 ].SetActive( false ) ;
		BoxColumnStateObj [ 0 ].SetActive( true ) ;

		for ( int i = 0 ; i < BoxObj.Length ; i ++ )
		{
			BoxObj [ i ].SetActive( false ) ;
		}
	}

    // 开始引导1
    private bool tutorialClickState = false;	// 教程状态
    // 开始引导1


	public void BoxFlyEnd()
	{
		BoxColumnStateObj [ 1 ].SetActive( true ) ;
		BoxColumnStateObj [ 0 ].SetActive( false ) ;

		// Needs Data to be set, because its box type picks which model to show again.
		BoxObj [ ( int )Data.CurBoxType ].SetActive( true ) ;
	}
}
