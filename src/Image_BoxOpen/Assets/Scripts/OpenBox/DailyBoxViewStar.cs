/*
 * Star-box view in which showing a reward also depends on the player's StarState. In either
 * collect state it shows collectAcceptObj2 when StarState is true and collectAcceptObj1 when it is
 * false, whether one or two rewards are banked. Awake subscribes to the star-state and star-count
 * events on CurPlayerLevelInfo and to connect events, and OnDestroy removes all three. A click
 * while timing shows the interval reminder. With a reward banked and StarState true, a click takes
 * the reward in both the box model and the player level info. With StarState false, it shows the
 * star cost from the box config.
 */
using UnityEngine;

public class DailyBoxViewStar : DailyBoxView {

	[SerializeField]
	private UILabel starCollectNumber;
	
	private DailyBoxStar curStarDailyBox;

	protected override void init(){
		base.init();
		curStarDailyBox = (DailyBoxStar)curDailyBox;
	}
	
	/// <summary>
	/// The override does not call the base, so needNetObj is not hidden here.
	/// </summary>
	protected override void onStateChangeEventHandler(DAILY_BOX_STATE _boxState){
		bool starState = Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.StarState;
		switch(_boxState){
		case DAILY_BOX_STATE.COLLECT_ACCEPT1:
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(!starState);
			collectAcceptObj2.SetActive(starState);
			break;
		case DAILY_BOX_STATE.COLLECT_ACCEPT2:
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(!starState);
			collectAcceptObj2.SetActive(starState);
			break;
		case DAILY_BOX_STATE.TIMING:
			collectAcceptObj1.SetActive(false);
			collectAcceptObj2.SetActive(false);
			timingObj.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Unlike the free box, there is no tutorial check.
	/// </summary>
	public override void Invoke_ClickBox(){
		if(LevelChoicePanelLogic.m_pIns != null && !LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel) return;

		if(!Singleton<ServerTimeManager>.Instance.TickEnable) return;

		if(curStarDailyBox.CurBoxState == DAILY_BOX_STATE.TIMING){
			SoundController.m_pIns.PlaySoundByName("Sound_BoxDark");
			remindTxt.SetText("您每隔"+curStarDailyBox.MinutesInterval/60+"小时"+curStarDailyBox.MinutesInterval%60+"分钟可以收集一次星星宝箱");
			remindAnim.Play();
		}else if(Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.StarState){
			SoundController.m_pIns.PlaySoundByName("Sound_TouchBox");
			curStarDailyBox.AcceptOnce(Singleton<ServerTimeManager>.Instance.CurTime);
			// Both models advance: the box restarts its timing and the player level info uses up
			// its star progress.
			Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.AcceptOnce();
		}else{
			SoundController.m_pIns.PlaySoundByName("Sound_BoxDark");
			remindTxt.SetText("在关卡中累计获得"+Singleton<BoxInfoManager>.Instance.
			                  BoxConfigInfo.GetTreatureBox(BOX_TYPE.STAR).BoxUnlockCost+"个星星可兑换星星宝箱");
			remindAnim.Play();
		}
	}

	public override void Awake(){
		base.Awake();
		Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.OnStarStateChangeEvent += onStarStateChangeEventHandler;
		Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.OnStarCountChangeEvent += onStarCountChangeEventHandler;
		Singleton<ServerTimeManager>.Instance.OnConnectNetEvent += onConnectNetHandler;
	}

	/// <summary>
	/// Each time the view is enabled, the star-count label and the collect objects are brought in
	/// line with the current player info.
	/// </summary>
	private void OnEnable(){
		remindTxt.SetText(string.Empty);
		onStarCountChangeEventHandler(Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.GetStr());
		onStarStateChangeEventHandler(Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.StarState);
	}

	public override void OnDestroy(){
		Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.OnStarStateChangeEvent -= onStarStateChangeEventHandler;
		Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.OnStarCountChangeEvent -= onStarCountChangeEventHandler;
		Singleton<ServerTimeManager>.Instance.OnConnectNetEvent -= onConnectNetHandler;
		base.OnDestroy();
	}

	/// <summary>
	/// Does the same as onStateChangeEventHandler, but uses the flag it is given instead of reading
	/// StarState, and returns when no model is bound.
	/// </summary>
	private void onStarStateChangeEventHandler(bool _state){
		if(curStarDailyBox == null) return;
		switch(curStarDailyBox.CurBoxState){
		case DAILY_BOX_STATE.COLLECT_ACCEPT1:
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(!_state);
			collectAcceptObj2.SetActive(_state);
			break;
		case DAILY_BOX_STATE.COLLECT_ACCEPT2:
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(!_state);
			collectAcceptObj2.SetActive(_state);
			break;
		case DAILY_BOX_STATE.TIMING:
			collectAcceptObj1.SetActive(false);
			collectAcceptObj2.SetActive(false);
			timingObj.SetActive(true);
			break;
		}
	}
	/// <summary>
	/// Shows the star-count text exactly as the player level info supplies it.
	/// </summary>
	private void onStarCountChangeEventHandler(string _str){
		starCollectNumber.SetText(_str);
	}

}
