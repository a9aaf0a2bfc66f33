/*
 * Unity view for one daily box, chosen by the serialized curBoxType from DailyBoxData. Awake binds
 * the model and registers the view with TestBoxTimerManager. Init on the model is delayed until
 * the first Update in which ServerTimeManager reports that ticking is enabled, so that it uses
 * server time. After that the model is driven every frame. State changes switch between the timing
 * object and the collect objects. While there is no network, all of them are hidden and the
 * need-net object is shown.
 */
using System;
using UnityEngine;

public class DailyBoxView : MonoBehaviour, ITestBoxTimer{

	[SerializeField]
	protected BOX_TYPE curBoxType;

	protected DailyBoxBase curDailyBox;

	[SerializeField]
	protected GameObject timingObj;
	[SerializeField]
	protected GameObject collectAcceptObj1;
	[SerializeField]
	protected GameObject collectAcceptObj2;
	[SerializeField]
	private UILabel	lastTime;
	[SerializeField]
	protected GameObject needNetObj;

	protected bool isBoxInit = false;
	
	[SerializeField]
	protected UILabel remindTxt;
	[SerializeField]
	protected Animation remindAnim;

	protected virtual void init(){
		needNetObj.SetActive(false);
		if(curBoxType == BOX_TYPE.FREE){
			curDailyBox = Singleton<DailyBoxData>.Instance.CurDailyBoxFree;
		}else if(curBoxType == BOX_TYPE.STAR){
			curDailyBox = Singleton<DailyBoxData>.Instance.CurDailyBoxStar;
		}else{
			Debug.LogError("Daily Box Type Error!!!!!!!!");
		}
	}
	protected void initBox(){
		TreatureBox treasureBox = Singleton<BoxInfoManager>.Instance.BoxConfigInfo.GetTreatureBox(curBoxType);
		curDailyBox.Init(Singleton<ServerTimeManager>.Instance.CurTime, treasureBox, Singleton<BoxTimerFactory>.Instance);
		// The handler is called directly once before it subscribes, so the objects match the state
		// that Init just set.
		onStateChangeEventHandler(curDailyBox.CurBoxState);
		curDailyBox.OnStateChangeEvent += onStateChangeEventHandler;
	}
	
	protected virtual void onStateChangeEventHandler(DAILY_BOX_STATE _boxState){
		switch(_boxState){
		case DAILY_BOX_STATE.COLLECT_ACCEPT1:
			needNetObj.SetActive(false);
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(true);
			collectAcceptObj2.SetActive(false);
			break;
		case DAILY_BOX_STATE.COLLECT_ACCEPT2:
			needNetObj.SetActive(false);
			timingObj.SetActive(false);
			collectAcceptObj1.SetActive(false);
			collectAcceptObj2.SetActive(true);
			break;
		// The timing case leaves needNetObj as it is.
		case DAILY_BOX_STATE.TIMING:
			collectAcceptObj1.SetActive(false);
			collectAcceptObj2.SetActive(false);
			timingObj.SetActive(true);
			break;
		}
	}
	
	public virtual void Awake(){
		init();
		Singleton<TestBoxTimerManager>.Instance.Regist(this);
	}

	/// <summary>
	/// The model is shared and outlives this view, so the handler has to be removed here.
	/// </summary>
	public virtual void OnDestroy(){
		curDailyBox.OnStateChangeEvent -= onStateChangeEventHandler;
		curDailyBox = null;
	}

	void noNetHideAll(){
		collectAcceptObj1.SetActive(false);
		collectAcceptObj2.SetActive(false);
		timingObj.SetActive(false);
	}

	public virtual void Update(){

		if(!Singleton<ServerTimeManager>.Instance.TickEnable){
			needNetObj.SetActive(true);
			lastTime.SetText(string.Empty);
			noNetHideAll();
		}else{
			needNetObj.SetActive(false);
			if(!isBoxInit){
				initBox();
				isBoxInit = true;
			}
			
			curDailyBox.DriveTick(Singleton<ServerTimeManager>.Instance.CurTime, 2);
			
			// The label only updates while timing, so in the collect states it keeps its last
			// text.
			if(curDailyBox.CurBoxState == DAILY_BOX_STATE.TIMING){
				lastTime.SetText(curDailyBox.TimeLeftStr);
			}
		}

		
	}
	
	public virtual void Invoke_ClickBox(){}
	
	public void ReduceTime(int _minutes){
		curDailyBox.ReduceTime(_minutes);
	}

	/// <summary>
	/// On reconnect the visible objects are rebuilt from the model's current state.
	/// </summary>
	public void onConnectNetHandler(bool _state){
		if(_state){
			needNetObj.SetActive(false);
			onStateChangeEventHandler(curDailyBox.CurBoxState);
		}else{
			needNetObj.SetActive(true);
			noNetHideAll();
		}
	}
}
