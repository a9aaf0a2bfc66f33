/*
 * A free daily box whose LastClickTime is saved as a string under "FreeBox_LastTime". On the first
 * Init the saved time is set one interval in the past, so the first stage ends at once. Init and
 * AcceptOnce both work out EndTime, the moment the cap fills, from the loaded or updated time.
 * AcceptOnce saves the new time after the base logic has moved it.
 */
using System;
using UnityEngine;

public class DailyBoxFree : DailyBoxBase{

	public DailyBoxFree():base(BOX_TYPE.FREE){}
	
	public override void Init(DateTime _curTime, TreatureBox _treasureBox, BoxTimerFactory _boxTimerFactory){
		base.Init(_curTime, _treasureBox, _boxTimerFactory);
		if(!LocalInfoLogic.m_pIns.HasKey("FreeBox_LastTime")){
			LocalInfoLogic.m_pIns.SetString("FreeBox_LastTime", 
			                                _curTime.AddMinutes(-MinutesInterval).ToString());
		}
		LastClickTime = DateTime.Parse(LocalInfoLogic.m_pIns.GetString("FreeBox_LastTime", string.Empty));
		EndTime = LastClickTime.AddMinutes(MinutesInterval * CacheNum);

		CurBoxState = DAILY_BOX_STATE.TIMING;
		boxTimerReset(1);
	}

	public override void AcceptOnce(DateTime _curTime){
		base.AcceptOnce(_curTime);
		LocalInfoLogic.m_pIns.SetString("FreeBox_LastTime", LastClickTime.ToString());
		EndTime = LastClickTime.AddMinutes(MinutesInterval * CacheNum);
	}

}
