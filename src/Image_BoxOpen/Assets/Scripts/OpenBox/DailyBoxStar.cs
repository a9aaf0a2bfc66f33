/*
 * A star daily box that keeps its LastClickTime under "StarBox_LastTime". If that key is missing,
 * Init saves a time one interval before now. It then parses the saved time, sets EndTime to the
 * point where the cap fills, and starts the timer stages. AcceptOnce saves the moved time and
 * works out EndTime again.
 */
using System;
using UnityEngine;

public class DailyBoxStar : DailyBoxBase{

	public DailyBoxStar():base(BOX_TYPE.STAR){}
	
	public override void Init(DateTime _curTime, TreatureBox _treasureBox, BoxTimerFactory _boxTimerFactory)
	{
		base.Init(_curTime, _treasureBox, _boxTimerFactory);
		if(!LocalInfoLogic.m_pIns.HasKey("StarBox_LastTime")){
			LocalInfoLogic.m_pIns.SetString("StarBox_LastTime", 
			                                _curTime.AddMinutes(-MinutesInterval).ToString());
		}
		LastClickTime = DateTime.Parse(LocalInfoLogic.m_pIns.GetString("StarBox_LastTime", string.Empty));
		EndTime = LastClickTime.AddMinutes(MinutesInterval * CacheNum);
		
		CurBoxState = DAILY_BOX_STATE.TIMING;
		boxTimerReset(1);
	}
	
	public override void AcceptOnce(DateTime _curTime){
		base.AcceptOnce(_curTime);
		LocalInfoLogic.m_pIns.SetString("StarBox_LastTime", LastClickTime.ToString());
		EndTime = LastClickTime.AddMinutes(MinutesInterval * CacheNum);
	}

	/// <summary>
	/// True once at least one reward is banked, meaning any state other than TIMING.
	/// </summary>
	public bool CouldGetStar(){
		return CurBoxState != DAILY_BOX_STATE.TIMING;
	}

}
