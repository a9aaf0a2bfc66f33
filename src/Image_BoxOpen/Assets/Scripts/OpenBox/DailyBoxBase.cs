/*
 * Models a daily box that collects up to CacheNum rewards, one every MinutesInterval minutes
 * counted from LastClickTime. Init reads the interval and the cap from the box config and borrows
 * a BoxTimer from the factory. boxTimerReset then chains timer stages, so that each elapsed
 * interval raises CurBoxState to the next cached count, and it gives the timer back to the pool
 * once the cap is reached. AcceptOnce uses up one reward, restarts the timing and opens the box
 * panel with rolled contents. Init must run before the other calls, since they use the timer and
 * the factory that it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyBoxBase : ITestBoxTimer{
	public event Action<DAILY_BOX_STATE> OnStateChangeEvent;

	private DateTime lastClickTime;
	private DateTime endTime;
	private DAILY_BOX_STATE curBoxState;

	protected TreatureBox curTreatureBox;
	protected BoxTimer curTimer;
	protected BoxTimerFactory boxTimerFactory;

	public DailyBoxBase(BOX_TYPE _boxType){
		CurBoxType = _boxType;
	}
	
	public BOX_TYPE CurBoxType{
		get;
		private set;
	}
	public DateTime LastClickTime{
		get{return lastClickTime;}
		set{lastClickTime = value;}
	}
	public string LastClickTimeStr{
		get{return LastClickTime.ToString();}
	}

	public DateTime EndTime{
		get{return endTime;}
		set{endTime = value;}
	}
	public string EndTimeStr{
		get{return EndTime.ToString();}
	}

	/// <summary>
	/// The setter raises OnStateChangeEvent on every assignment, even when the value is unchanged.
	/// </summary>
	public DAILY_BOX_STATE CurBoxState{
		get{return curBoxState;}
		protected set{
			curBoxState = value;
			if(OnStateChangeEvent != null) OnStateChangeEvent(curBoxState);
		}
	}
	

	public int MinutesInterval{
		get;
		private set;
	}
	public int CacheNum{
		get;
		private set;
	}


	public virtual void Init(DateTime _curTime, TreatureBox _treasureBox, BoxTimerFactory _boxTimerFactory){
		MinutesInterval = _treasureBox.BoxUnlockTime;
		CacheNum = _treasureBox.BoxUnlockPer;
		curTreatureBox = _treasureBox;

		curTimer = _boxTimerFactory.GetOneBoxTimer();
		boxTimerFactory = _boxTimerFactory;
	}
	public virtual void DriveTick(DateTime _curTime, int _length){
		// curTimer is checked again after the update, because the reset chain sets it to null once
		// the cap is reached.
		if(curTimer == null) return;
		curTimer.DriveUpdate(_curTime);
		TimeLeftStr = curTimer != null ? curTimer.GetTimeLeftStr(MinutesInterval, _length) : string.Empty;
	}
	public string TimeLeftStr{
		get;
		private set;
	}

	/// <summary>
	/// Stage n ends at LastClickTime plus n intervals, and its callback casts n straight to
	/// DAILY_BOX_STATE. For example, with a 60-minute interval, a cap of 2 and a last click at
	/// 10:00: at 11:00 the state becomes 1 and the timer is reset for 12:00. At 12:00 the state
	/// becomes 2, and because 3 is greater than 2 the timer is recycled and cleared.
	/// </summary>
	protected void boxTimerReset(int _cacheNum){
		curTimer = curTimer.Reset(LastClickTime, LastClickTime.AddMinutes(MinutesInterval*_cacheNum), ()=>{
			CurBoxState = (DAILY_BOX_STATE)_cacheNum;
			if(_cacheNum+1 <= CacheNum){
				boxTimerReset(_cacheNum+1);
			}else{
				boxTimerFactory.RecycleBoxTimer(curTimer); curTimer = null;
			}
		});
		if(curTimer != null) curTimer.StartCount();
	}
	
	public virtual void AcceptOnce(DateTime _curTime){
		// If a full cap's worth of time has passed, LastClickTime is set so that CacheNum-1
		// intervals have already elapsed. For example, with 60 minutes and a cap of 2, a last
		// click at 8:00 and now at 11:00 gives 180 ≥ 120, so the last click becomes 10:00 and one
		// reward stays banked. Otherwise LastClickTime moves forward by one interval: 10:00
		// becomes 11:00.
		if(_curTime.Subtract(LastClickTime).TotalMinutes >= MinutesInterval * CacheNum){
			LastClickTime = _curTime.AddMinutes(-MinutesInterval*(CacheNum-1));
		}else{
			LastClickTime = LastClickTime.AddMinutes(MinutesInterval);
		}

		CurBoxState = DAILY_BOX_STATE.TIMING;
		// A timer is taken from the pool again if the last stage recycled it.
		if(curTimer == null){
			curTimer = boxTimerFactory.GetOneBoxTimer();
		}
		boxTimerReset(1);

		IDictionary<ChipType, int> _boxContents = Singleton<BoxContentManager>.Instance.RndDailyBoxContent
			(Singleton<BoxContentManager>.Instance.GetDailyBox(3, CurBoxType));
		
		UILogic.m_pIns.RegistPanel(PANEL_NAME.OPENBOX_PANEL, "OpenBoxPanel");
		OpenBoxPanelLogic.m_pIns.InitShow(_boxContents, CurBoxType);

		// The open-box panel is brought in, and the level-choice or character panel is pushed
		// depending on which panel is showing now.
		if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL){
			UILogic.m_pIns.BringIn(PANEL_NAME.OPENBOX_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
		}else{
			UILogic.m_pIns.BringIn(PANEL_NAME.OPENBOX_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
		}
	}

	public void ReduceTime(int _minutes){
		if(curTimer != null) curTimer.ReduceTime(_minutes);
	}
	
	/// <summary>
	/// Lists the whole minutes from _now to each future interval boundary, up to EndTime. For
	/// example, with a last click at 10:00, a 60-minute interval, an EndTime of 12:00 and now at
	/// 10:30, the result is [30, 90]. Boundaries that are not after _now are left out.
	/// </summary>
	public virtual IList<int> GetPushTimeLst(DateTime _now){
		IList<int> resultLst = new List<int>();
		int i = 1;
		DateTime boxLstTime = LastClickTime.AddMinutes(MinutesInterval * i);
		while(boxLstTime <= EndTime){
			if(boxLstTime.CompareTo(_now) > 0){
				int delta = (int)boxLstTime.Subtract(_now).TotalMinutes;
				resultLst.Add(delta);
			}
			++i;
			boxLstTime = LastClickTime.AddMinutes(MinutesInterval * i);
		}
		return resultLst;
	}
	
}
