/*
 * Pools BoxTimer objects for reuse. GetOneBoxTimer takes the first pooled timer if there is one
 * and otherwise builds a new one. RecycleBoxTimer calls FinishCount on a timer and appends it to
 * the pool. The pool list is only created on the first recycle, so both getters first check it for
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoxTimerFactory{
	public static BoxTimerFactory Instance { get { return Singleton<BoxTimerFactory>.Instance; } }
	IList<BoxTimer> boxTimerLst;
	
	private BoxTimerFactory(){}

	public BoxTimer GetOneBoxTimer(DateTime _startTime, DateTime _endTime, 
	                               Action _callback = null)
	{
		BoxTimer bt;
		if(boxTimerLst != null && boxTimerLst.Count > 0){
			// The timer that Reset returns is the one handed out, and the pooled entry is then
			// dropped from the front of the list.
			bt = boxTimerLst[0].Reset(_startTime, _endTime, _callback);
			boxTimerLst.RemoveAt(0);
		}else{
			bt = new BoxTimer(_startTime, _endTime, _callback);
		}
		return bt;
	}
	public BoxTimer GetOneBoxTimer(){
		BoxTimer bt;
		if(boxTimerLst != null && boxTimerLst.Count > 0){
			bt = boxTimerLst[0];
			boxTimerLst.RemoveAt(0);
		}else{
			bt = new BoxTimer();
		}
		return bt;
	}

	public void RecycleBoxTimer(BoxTimer _timer){
		if(_timer == null) return;
		if(boxTimerLst == null){
			boxTimerLst = new List<BoxTimer> ();
		}
		_timer.FinishCount();
		boxTimerLst.Add(_timer);
	}

}
