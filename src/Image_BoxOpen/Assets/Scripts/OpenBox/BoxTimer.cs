/*
 * Counts down to an end time, driven by times the caller passes in. After StartCount, the first
 * update at or past the end fires the callback once. Reset leaves the timer stopped.
 */
using System;
using UnityEngine;

public class BoxTimer
{
	private DateTime endTime;
	private DateTime curTime;
	private Action callback;
	private bool counting;

	public BoxTimer(){}

	public BoxTimer(DateTime _startTime, DateTime _endTime, Action _callback)
	{
		Reset(_startTime, _endTime, _callback);
	}

	public BoxTimer Reset(DateTime _startTime, DateTime _endTime, Action _callback)
	{
		endTime = _endTime;
		curTime = _startTime;
		callback = _callback;
		counting = false;
		return this;
	}

	public void StartCount()
	{
		counting = true;
	}

	public void FinishCount()
	{
		counting = false;
		callback = null;
	}

	public void DriveUpdate(DateTime _curTime)
	{
		curTime = _curTime;
		if(!counting || curTime < endTime) return;
		// The callback is taken and cleared before it runs, so a callback that resets and restarts
		// this timer keeps its new callback.
		Action cb = callback;
		FinishCount();
		if(cb != null) cb();
	}

	public void ReduceTime(int _minutes)
	{
		endTime = endTime.AddMinutes(-_minutes);
	}

	public TimeSpan TimeLeft
	{
		get{ return endTime > curTime ? endTime.Subtract(curTime) : TimeSpan.Zero; }
	}

	public string GetTimeLeftStr(int _length)
	{
		return TimeLeft.GetTimeStr(_length, true);
	}

	public string GetTimeLeftStr(int _minutes, int _length)
	{
		TimeSpan left = TimeLeft;
		if(_minutes > 0 && left.TotalMinutes > _minutes)
			left = TimeSpan.FromTicks(left.Ticks % TimeSpan.FromMinutes(_minutes).Ticks);
		return left.GetTimeStr(_length, true);
	}

	public void SetTimeLeftStr(ref UILabel _desc, ref UILabel _first, ref UILabel _second)
	{
		TimeLeft.SetTimeStr(ref _desc, ref _first, ref _second);
	}
}
