/*
 * Draws one level button on the level map and reacts to taps on it. ShowLevelState and
 * ShowNextLevel set the stars, the colour style chosen from the level number, a boss icon with
 * cloth status for boss levels, and an optional ornament. A tap is checked against panel state,
 * level progress and box storage before enterLevel sets up the level and brings in the info panel.
 * When a level opens, playNextAnim, play2Littlepoint and playBigPoint run in turn through delayed
 * Invoke calls. The chain pauses where the ornament appears and resumes in OnEnable. PlayStarAnim
 * staggers up to three star animations and then asks the panel to fly the stars.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelButton : MonoBehaviour
{
	[ SerializeField ]
	private UILabel levelIndex;
	[ SerializeField ]
	private UISprite[ ] starSpr;
	[ SerializeField ]
	private UISprite buttonSpr;
    [ SerializeField]
    private NGUIButton buttonSpr2;

	private int levelID;
	private LevelChoicePanelLogic curLevelChoiceLogic;

	private GameObject bossIconObj;
	private BossIcon bossIcon;
	private LevelConfig levelConfig;

	#region//input extra effect! ***-------->
	private bool _needContinue = false;
	[ SerializeField ]
	private Animation buttonAnim;

	private GameObject tLevelOrnamentObj = null;
	private LevelOrnamentAnim tAnim;

	[ SerializeField ]
	private GameObject bgStarRootObj = null;
	[ SerializeField ]
	private Animation[ ] starAnim = null;
	private int starIndex = 0;
	private int stopStarNum = 0;

	[ SerializeField ]
	private UISprite[ ] littlePointSpr = new UISprite[ 2 ] ;
	#endregion

	/// <summary>
	/// Which step shows the ornament: 2 after the first small point, 1 after the second, 0 after
	/// the big point, -1 none.
	/// </summary>
	private int playIndex = -1;

	public void InitLevelChoiceInfo( LevelChoicePanelLogic _levelChoicePanelLogic )
	{
		curLevelChoiceLogic = _levelChoicePanelLogic ;
	}

	public void Invoke_ChoiceThisLevel()
	{
        ServerControl.m_pIns.ReCheckVersion();

		if ( !LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel )
		{
			return ;
		}
		// While an ornament must be clicked, only levels up to the current progress respond.
		if ( LevelChoicePanelLogic.m_pIns.OrnamentForceClick )
		{
			if ( levelID > ( int )LevelRunningInfoManager.Instance.LevelProgress )
			{
				return ;
			}
		}

        // Begin Guide
        // 在教学关出场时（也包含一般出场），当玩家点击关卡时，为了避免玩家生气，需要跳出提示唯一正确选择的对话框
        UpgradeTutorial.Instance.ChooseThisLevelTutorial(levelID, chooseThisLevel);
        // End Guide
	}

    private void chooseThisLevel()
    {
        // With OpenAllLevel set, every check below is skipped. Otherwise level 1 is always open
        // and levels past progress + 1 are refused. Level progress + 1 needs STAR_1 on the level
        // before it: with progress 4, level 6 is refused and level 5 needs STAR_1 on level 4.
        if (!GameUIController.m_pIns.OpenAllLevel)
        {
		    if ( levelID == 1 )
		    {
			    //you can choose first level every time!
            }
            else if (levelID > (int)(LevelRunningInfoManager.Instance.LevelProgress + 1))
            {
			    //you can't choose the level here!
			    return ;
            }
            else if (levelID == (int)(LevelRunningInfoManager.Instance.LevelProgress + 1))

            {
                LevelRunningInfo levelRunningInfo = ExMethod.GetValueByKey(LevelRunningInfoManager.Instance.LevelInfoMap, levelID - 1, null);
                if ((levelRunningInfo.LevelStar & STAR_TYPE.STAR_1) != STAR_TYPE.STAR_1)
                {
                    return;
                }
            }
        }
		//you can choose the level just now!
	
		if ( BoxInfoManager.Instance.BoxRunningInfo.IsFull ) {
			if ( RoleGiftManager.Instance.AllowEnterLevelWhenFull ) {
				curLevelChoiceLogic.ShowOldFullBoxTip( enterLevel ) ;
			}else {
				curLevelChoiceLogic.ShowFullBoxTip( enterLevel ) ;
			}
		}else {
			enterLevel() ;
		}
    }

	private void enterLevel()
	{
		// Level data is prepared before the panel is brought in. The first scene type comes from
		// the level's config.
		GameRunningData.m_pIns.InitLevelInfo( levelID ) ;
        UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELINFO_PANEL, "LevelInfoPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.LEVELINFO_PANEL);
        UILogic.m_pIns.PushPanel( PANEL_NAME.CHOICELEVEL_PANEL ) ;
		LevelRoadConfigManager.Instance.InitLevelInfo( levelID ) ;
		LevelFinishLogic.Instance.InitLevelInfo( ) ;
		SceneBuilder.m_pIns.FirstRoadType = BoxContentManager.Instance.GetLevelInfo( levelID ).InitSceneType ;
	}

	public void Init( LevelRunningInfo _runningInfo )
	{
		levelID = _runningInfo.LevelId ;

		ShowLevelState( _runningInfo ) ;
	}

	public void Init( int _levelId )
	{
		levelID = _levelId;

		ShowLevelState( ) ;
	}

	public void ShowLevelState( LevelRunningInfo _runningInfo = null )
	{
		bgStarRootObj.SetActive( false ) ;

		if ( _runningInfo != null )
		{
			//if we pass this level
			int starShowNum = 0 ;
			STAR_TYPE starType = _runningInfo.LevelStar ;
			bool currentStarGot = false ;

			// STAR_1 always counts. Any other bit counts only if STAR_1 was met at an earlier
			// index, so STAR_1 plus one later bit lights two stars. Without STAR_1 the count is 0
			// and all three stars are hidden.
			for ( int index = 0 ; index < 3 ; ++index )
			{
				starSpr[ index ].gameObject.SetActive( true ) ;

				STAR_TYPE currentStar = ( STAR_TYPE )( 1 << index ) ;
				if ( ( starType & currentStar ) == currentStar )
				{
					//we gained current star
					if ( currentStar == STAR_TYPE.STAR_1 )
					{
						currentStarGot = true ;
						++ starShowNum ;
					}
					else
					{
						if ( currentStarGot )
						{
							++ starShowNum ;
						}
					}
				}
			}

			for ( int index = 0 ; index < 3 ; ++index )
			{
				if ( index < starShowNum )
				{
					starSpr[ index ].spriteName = "icon_Checkpoint Star1" ;
				}
				else
				{
					starSpr[ index ].spriteName = "icon_Checkpoint Star2" ;
				}
			}

			if ( starShowNum == 0 )
			{
				for ( int index = 0 ; index < 3 ; ++index )
				{
					starSpr[ index ].gameObject.SetActive( false ) ;
				}
			}

			showButtonSpr( true, _runningInfo.LevelId ) ;
			apearModelIcon( false ) ;
		}
		else
		{
			for ( int index = 0 ; index < 3 ; ++index )
			{
				starSpr[ index ].gameObject.SetActive( false ) ;
			}
			showButtonSpr( false, 0 ) ;
		}

		showBossIcon( levelID ) ;
	}

	private void showButtonSpr( bool _show, int _levelId = 0 )
	{
		if ( _show )
		{
			int tIndex = _levelId ;
			// Levels above 20 reuse the pattern of 1 to 20. Style B covers tIndex 0 to 5, 11 to 14
			// and 15, and style R covers 6 to 10 and 16 to 20. For example, level 27 becomes 7 and
			// gets R, while level 33 becomes 13 and gets B.
			if ( _levelId > 20) {
				tIndex -= 20 ;
			}
            if (tIndex / 5 == 0 || (tIndex / 5 == 1 && (tIndex % 5) == 0)
                || (tIndex / 5 == 2 && (tIndex % 5) != 0) || (tIndex / 5 == 3 && (tIndex % 5) == 0)) {
				buttonSpr.spriteName = "Btn_Checkpoint B" ;
                buttonSpr2.normalSprite = "Btn_Checkpoint B";
				levelIndex.gradientTop = new Color( 0.95f, 0.42f, 0.06f ) ;
				levelIndex.gradientBottom = new Color( 0.65f, 0.07f, 0.00f ) ;
				levelIndex.effectColor = new Color( 1.00f, 0.83f, 0.38f ) ;

				// The connecting dots are left alone for level 1 or when no second dot was set by
				// SetLittlePoint.
				if ( _levelId != 1 && littlePointSpr[ 1 ] != null )
				{
					littlePointSpr[ 0 ].spriteName = "Btn_Checkpoint  S1" ;
					littlePointSpr[ 1 ].spriteName = "Btn_Checkpoint  S1" ;
				}
			}
			else
			{
				buttonSpr.spriteName = "Btn_Checkpoint R" ;
                buttonSpr2.normalSprite = "Btn_Checkpoint R";

				levelIndex.gradientTop = new Color( 1.00f, 1.00f, 0.69f ) ;
				levelIndex.gradientBottom = new Color( 1.00f, 0.80f, 0.29f ) ;
				levelIndex.effectColor = new Color( 0.77f, 0.00f, 0.93f ) ;

				if ( _levelId != 1 && littlePointSpr[ 1 ] != null )
				{
					littlePointSpr[ 0 ].spriteName = "Btn_Checkpoint  S2" ;
					littlePointSpr[ 1 ].spriteName = "Btn_Checkpoint  S2" ;
				}
			}
		}
		else
		{
			// A level not yet reached gets the grey style.
			buttonSpr.spriteName = "Btn_Checkpoint B1" ;
            buttonSpr2.normalSprite = "Btn_Checkpoint B1";

			levelIndex.gradientTop = new Color( 1.00f, 1.00f, 1.00f ) ;
			levelIndex.gradientBottom = new Color( 0.75f, 0.75f, 0.75f ) ;
			levelIndex.effectColor = new Color( 0.01f, 0.16f, 0.17f ) ;

			if ( _levelId != 1 && littlePointSpr[ 1 ] != null )
			{
				littlePointSpr[ 0 ].spriteName = "Btn_Checkpoint  S3" ;
				littlePointSpr[ 1 ].spriteName = "Btn_Checkpoint  S3" ;
			}
		}
	}

	/// <summary>
	/// Shows the level as reachable but not yet played: no stars, the active colour style and no
	/// ornament animation.
	/// </summary>
	public void ShowNextLevel( int _levelId ) {
		bgStarRootObj.SetActive( false ) ;

		levelID = _levelId ;

		for ( int index = 0 ; index < 3 ; ++index ) {
			starSpr[ index ].gameObject.SetActive( false ) ;
		}

		showButtonSpr( true, _levelId ) ;
		showBossIcon( levelID ) ;
		apearModelIcon( false ) ;
	}

	public void SetLittlePoint( UISprite _spr1, UISprite _spr2 )
	{
		littlePointSpr[ 0 ] = _spr1 ;
		littlePointSpr[ 1 ] = _spr2 ;
	}

	private void showBossIcon( int _levelId )
	{
		// Reads the config for the levelID field. The icon is created only once, and later calls
		// return before touching the label or cloth state, which UpdateBossIcon refreshes.
		levelConfig = BoxContentManager.Instance.GetLevelInfo( levelID ) ;

		if ( levelConfig != null && ExLevelGoalType.IsBoss( levelConfig.MajorGoal ) )
		{
			if ( bossIconObj != null )
			{
			    return;
			}
			
			UnityEngine.Object tObj = Resources.Load( "Prefabs/Level/BossIcon" );
			bossIconObj = ( GameObject )Instantiate( tObj, Vector3.zero, Quaternion.identity );

			bossIcon = bossIconObj.GetComponent<BossIcon>();
			if ( levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_WOLF )
			{
				bossIcon.SetBossIcon( "Boss_Huanxiong" ) ;
			}
			else if ( levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_QIANG )
			{
				bossIcon.SetBossIcon( "Boss_Qiangge" ) ;
			}
			else if ( levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_SNAKE )
			{
				bossIcon.SetBossIcon( "Boss_Shejing" ) ;
			}
            else if (levelConfig.MajorGoal == LEVEL_GOAL_TYPE.DEFEAT_BOSS_NEW)
            {
                bossIcon.SetBossIcon("Boss_HuiTailang");
            }

			// The cloth is checked against the boxes only while it is still locked.
			bool clothIsUnlocked = SuitManager.Instance.SuitIsUnlock( levelConfig.ClothID ) ;
			bool clothIsInBoxState = false ;
			if ( !clothIsUnlocked )
			{
				clothIsInBoxState = clothIsInBox( levelConfig.ClothID ) ;
			}
			bossIcon.UpdateClothShow( clothIsUnlocked, clothIsInBoxState ) ;

			bossIconObj.transform.parent = transform;
			bossIconObj.transform.localPosition = new Vector3(0, 58, 0);
			bossIconObj.transform.localScale = Vector3.one;

			// Boss levels show the icon in place of the level number.
			ExMethod.SetText( levelIndex, string.Empty ) ;
		}else {
			ExMethod.SetText( levelIndex, levelID ) ;
		}
	}

	private bool clothIsInBox( ChipType _type )
	{
		// Checks the four box slots, indices 0 to 3. Only jewel boxes are searched for the chip
		// type.
		for ( int index = 0 ; index < 4 ; ++index )
		{
			BoxData box = LevelChoicePanelLogic.m_pIns.GetLevelBoxData( ( BOX_INDEX_TYPE )index ) ;

			if ( box != null )
			{
				if ( box.CurBoxType == BOX_TYPE.JEWEL )
				{
					foreach ( KeyValuePair< ChipType, int > content in box.BoxContentMap )
					{
						if ( content.Key == _type )
						{
							return true ;
						}
					}
				}
			}
		}

		return false ;
	}

	public void UpdateBossIcon()
	{
		// Does nothing until showBossIcon has loaded a config.
		if ( levelConfig == null )
		{
			return ;
		}

		if ( ExLevelGoalType.IsBoss( levelConfig.MajorGoal ) )
		{
			bool clothIsUnlocked = SuitManager.Instance.SuitIsUnlock( levelConfig.ClothID ) ;
			bool clothIsInBoxState = false ;
			if ( !clothIsUnlocked )
			{
				clothIsInBoxState = clothIsInBox( levelConfig.ClothID ) ;
			}
			bossIcon.UpdateClothShow( clothIsUnlocked, clothIsInBoxState ) ;
		}
	}

	#region ---------------------------------------------------animation logic---------------------------------------------->
	private bool needContinue
	{
		set
		{
			_needContinue = value ;
		}

		get
		{
			return _needContinue ;
		}
	}

	void Start()
	{
	}

	void OnEnable()
	{
		// Resumes a chain that paused for an ornament, but not while OrnamentForceClick is still
		// set. The next step is picked from playIndex and runs 0.4 seconds later.
		if ( needContinue )
		{
			if ( !LevelChoicePanelLogic.m_pIns.OrnamentForceClick )
			{
				needContinue = false ;

				switch ( playIndex )
				{
					case 2:
						// Invoke looks methods up by name, so renaming the animation methods
						// breaks these calls.
						Invoke( "play2Littlepoint", 0.4f ) ;
						break ;
					case 1:
						Invoke( "playBigPoint", 0.4f ) ;
						break ;
				}
			}
		}
	}

	/// <summary>
	/// First step of the open animation, skipped for level 1. apearModelIcon sets playIndex before
	/// the check below. With value 2, the ornament appears now and the chain stops until OnEnable;
	/// otherwise the next dot plays 0.8 seconds later.
	/// </summary>
	public void playNextAnim()
	{
		if ( levelID == 1 )
		{
			return ;
		}

		if ( ( levelID / 8 ) == 0 || ( levelID / 8 ) == 2 )
		{
			littlePointSpr[ 0 ].spriteName = "Btn_Checkpoint  S1" ;
		}
		else
		{
			littlePointSpr[ 0 ].spriteName = "Btn_Checkpoint  S1" ;
		}
		apearModelIcon( true ) ;

        //effect
        GameObject effLittleObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELLITTLEBUTTON, false);
        effLittleObj.transform.parent = littlePointSpr[0].transform;
        effLittleObj.transform.localPosition = Vector3.zero;
        Destroy(effLittleObj, 1.0f);
		SoundController.m_pIns.PlaySoundByName( "Sound_LevelPointS" ) ;
		if ( playIndex == 2 )
		{
			checkAppear( ) ;
			needContinue = true ;
		}
		else
		{
			Invoke( "play2Littlepoint", 0.8f ) ;
		}
	}

	/// <summary>
	/// Second step, on the other dot: with playIndex 1 the ornament appears and the chain pauses,
	/// otherwise the big point follows after 0.8 seconds.
	/// </summary>
	private void play2Littlepoint()
	{
		if ( ( levelID / 8 ) == 0 || ( levelID / 8 ) == 2 )
		{
			littlePointSpr[ 1 ].spriteName = "Btn_Checkpoint  S1" ;
		}
		else
		{
			littlePointSpr[ 1 ].spriteName = "Btn_Checkpoint  S1" ;
		}

		//effect
        GameObject effLittleObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELLITTLEBUTTON, false);
        effLittleObj.transform.parent = littlePointSpr[1].transform;
        effLittleObj.transform.localPosition = Vector3.zero;
        Destroy(effLittleObj, 1.0f);
		SoundController.m_pIns.PlaySoundByName( "Sound_LevelPointS" ) ;
		if ( playIndex == 1 )
		{
			checkAppear( ) ;
			needContinue = true ;
		}
		else
		{
			Invoke( "playBigPoint", 0.8f ) ;
		}
	}

	/// <summary>
	/// Final step, which redraws the button as the newly reached level. The ornament appears here
	/// only when playIndex is 0.
	/// </summary>
	private void playBigPoint()
	{
		SoundController.m_pIns.PlaySoundByName( "Sound_LevelPointL" ) ;
		buttonAnim.Play() ;

		ShowNextLevel( levelID ) ;

		//effect
        GameObject effLittleObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELBIGBUTTON, false);
        effLittleObj.transform.parent = buttonSpr.transform;
        effLittleObj.transform.localPosition = Vector3.zero;
        Destroy(effLittleObj, 1.0f);
		LevelChoicePanelLogic.m_pIns.SetCurLevelEffPos( levelID ) ;
		if ( playIndex == 0 )
		{
			checkAppear() ;
		}
	}

	private void apearModelIcon( bool _playAnim )
	{
		LevelOrnament oneOrnamentInfo = LevelOrnamentInfo.Instance.GetOrnamentInfo( levelID ) ;

		if ( oneOrnamentInfo == null )
		{
			return ;
		}

		// Any child on either dot means an ornament is already placed, so a second is not created.
		if ( littlePointSpr[ 0 ].transform.childCount != 0 || littlePointSpr[ 1 ].transform.childCount != 0 )
		{
			return ;
		}

		tAnim = Instantiate( Resources.Load< LevelOrnamentAnim >( "Prefabs/Level/Ornament/" + oneOrnamentInfo.PrefabName.Trim( ) ), Vector3.zero, Quaternion.identity ) as LevelOrnamentAnim ;
		tLevelOrnamentObj = tAnim.gameObject ;
		// Offset chooses the parent: 0 the button itself, 1 the second dot and 2 the first. The
		// same number becomes playIndex when animating.
		switch ( oneOrnamentInfo.Offset )
		{
			case 0 :
				tLevelOrnamentObj.transform.parent = transform ;
				break ;
			case 1 :
				tLevelOrnamentObj.transform.parent = littlePointSpr[ 1 ].transform;
				break ;
			case 2 :
				tLevelOrnamentObj.transform.parent = littlePointSpr[ 0 ].transform;
				break ;
		}
		tLevelOrnamentObj.transform.localPosition = new Vector3(12.0f, 12.0f, 0.0f) ;
		tLevelOrnamentObj.transform.localScale = Vector3.one ;
		tLevelOrnamentObj.SetActive( true ) ;

		tAnim.Init( oneOrnamentInfo ) ;
		if ( _playAnim )
		{
			SoundController.m_pIns.PlaySoundByName( "Sound_LevelPointM" ) ;
			// When animating, the ornament stays hidden until checkAppear shows it at its step.
			// Without animation, playIndex is -1 and it stays visible.
			tLevelOrnamentObj.SetActive( false ) ;
			playIndex = oneOrnamentInfo.Offset ;
		}
		else
		{
			playIndex = -1 ;
		}
	}

	private void checkAppear( )
	{
		if ( tLevelOrnamentObj != null )
		{
			tLevelOrnamentObj.SetActive( true ) ;
			tAnim.PlayAppearAinm( ) ;

            //effect
            GameObject effLittleObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELMODELSHOW, false);
            effLittleObj.transform.parent = tLevelOrnamentObj.transform;
            effLittleObj.transform.localPosition = Vector3.zero;
            Destroy(effLittleObj, 1.0f);
		}
	}
	#endregion

	public void PlayStarAnim( int _starNum )
	{
		bgStarRootObj.SetActive( true ) ;

		// All star animations are hidden first, and each delayed call then reveals the next.
		for ( int index = 0 ; index < starSpr.Length ; ++ index )
		{
			starAnim[ index ].gameObject.SetActive( false ) ;
		}

		// One delayed call per star at 0.3, 0.8 and 1.3 seconds. Counts above three add no more
		// calls.
		for ( int index = 0 ; index < _starNum ; ++index )
		{
			switch ( index )
			{
				case 0 :
					Invoke( "delayPlayStarAnim", 0.3f ) ;
					break ;
				case 1 :
					Invoke( "delayPlayStarAnim", 0.8f ) ;
					break ;
				case 2 :
					Invoke( "delayPlayStarAnim", 1.3f ) ;
					break ;
			}
		}
		stopStarNum = _starNum ;
	}

	private void delayPlayStarAnim()
	{
		starAnim[ starIndex ].gameObject.SetActive( true ) ;
		starAnim[ starIndex ].Play() ;

        //effect
        GameObject effLittleObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELBUTTONSTAR, false);
        effLittleObj.transform.parent = starAnim[starIndex].transform;
        effLittleObj.transform.localPosition = Vector3.zero;
        Destroy(effLittleObj, 1.0f);
		++ starIndex ;

		// After the last scheduled star, for example the second when two were asked for, the
		// counters reset, every star object is re-enabled and the panel starts the star fly.
		if ( stopStarNum == starIndex )
		{
			bgStarRootObj.SetActive( false ) ;

			for ( int index = 0 ; index < starAnim.Length ; ++ index )
			{
				starAnim[ index ].gameObject.SetActive( true ) ;
			}
			stopStarNum = 0 ;
			starIndex = 0 ;

			LevelChoicePanelLogic.m_pIns.ShowStarFly() ;
		}
	}
}
