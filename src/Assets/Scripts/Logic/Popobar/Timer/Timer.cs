/*
 * A frame-driven countdown that TimerManager advances every Update. The constructor and Reset
 * register it with the TimerManager singleton, StartCount begins counting, and then either
 * DriveUpdateOnce or DriveUpdateTimes runs, depending on the stored drive type. IsFinish serves
 * both as the completion flag and as the pause flag.
 */
using UnityEngine;
using System;

/// <summary>
/// 简易时间计时器（需配合接口类->封装）
/// </summary>
public class Timer
{
	/// <summary>
	/// 原始计时时间
	/// </summary>
	protected float srcTime;
	/// <summary>
	/// 计时累加量
	/// </summary>
	protected float timeCounter;
	/// <summary>
	/// 计时完会调用方法
	/// </summary>
	private Action callBack;
	private DRIVE_TYPE driveType;

	public Timer (DRIVE_TYPE _driveType = DRIVE_TYPE.NONE, float _conditionTime = 0f, Action _callBack = null)
	{
		this.srcTime = _conditionTime;
		this.callBack = _callBack;
		this.driveType = _driveType;
		timeCounter = 0;	
		// A new timer is idle and counts only after StartCount.
		IsFinish = true;
		IsTiming = false;
		// Registration happens here, so every timer is visited each frame even before it starts.
		MonoSingleton<TimerManager>.instance.Regist(this, driveType);
	}

	public bool IsFinish{
		get;
		private set;
	}
	/// <summary>
	/// 驱动方法--单次
	/// </summary>
	public virtual void DriveUpdateOnce()
	{
		if(IsFinish || !IsTiming)
			return;
		// The check comes before the increment, so the callback fires on the frame after the
		// counter reaches srcTime. For example, with srcTime 1 and 0.4 s frames, the counter reads
		// 0.4, 0.8 and 1.2, and the next frame fires.
		if(timeCounter >= srcTime){
			IsFinish = true;
			if(callBack != null){
				callBack();
			}
			return;
		}else{
			timeCounter += Time.deltaTime;
		}
	}
	/// <summary>
	/// 驱动方法--循环
	/// </summary>
	public virtual void DriveUpdateTimes()
	{
		if(IsFinish || !IsTiming)
			return;
		if(timeCounter >= srcTime){
			// Resetting to 0 discards any overshoot past srcTime.
			timeCounter = 0;
			if(callBack != null){
				callBack();
			}
			return;
		}else{
			timeCounter += Time.deltaTime;
		}		
	}
	/// <summary>
	/// 复用计时器
	/// </summary>
	/// <param name="_conditionTime">等待时间</param>
	/// <param name="_callBack">回调方法</param>
	public virtual Timer Reset(DRIVE_TYPE _driveType = DRIVE_TYPE.NONE, float _conditionTime = -1, Action _callBack = null)
	{
		// A non-positive time, a null callback or DRIVE_TYPE.NONE each keep the previous value.
		if(_conditionTime > 0){
			srcTime = _conditionTime;
		}
		if(_callBack != null){
			this.callBack = _callBack;
		}
		if(_driveType != DRIVE_TYPE.NONE){
			driveType = _driveType;
		}
		timeCounter = 0;
		IsFinish = true;
		IsTiming = false;
		// Registering again updates the drive type of the existing entry instead of adding a
		// second one.
		MonoSingleton<TimerManager>.instance.Regist(this, driveType);
		return this;
	}
	/// <summary>
	/// 暂停计时
	/// </summary>
	/// <param name="_state">是否暂停计时</param>
	public void PauseCount(bool _state)
	{
		// PauseCount(false) clears IsFinish even after a once-mode timer has completed. Because
		// the counter is still at or past srcTime, the next drive step calls the callback again.
		IsFinish = _state;
	}
	/// <summary>
	/// 开始计时
	/// </summary>
	public void StartCount()
	{
		IsFinish = false;
		// IsTiming is cleared again only by the constructor or by Reset.
		IsTiming = true;
	}
	
	/// <summary>
	/// 正在进行计时---防止没有开始计时
	/// </summary>
	public bool IsTiming {
		get;
		private set;
	}
}

