/*
 * A Timer that, after every base drive step, publishes timeCounter / srcTime through
 * OnProgressChange. The value can exceed 1 on the frame that finishes: with srcTime 1 and a
 * counter of 0.99 plus a 0.05 step, Progress becomes 1.04. In looping mode it drops back to 0 when
 * the counter resets.
 */
using UnityEngine;
using System;

/// <summary>
/// 表进度计时器
/// </summary>
public class ProgressTimer : Timer
{

	/// <summary>
	/// 回调--进度为_value，范围在0-1
	/// </summary>
	public Action<float> OnProgressChange;

	private float progress = 0;
	public float Progress
	{
		get
		{
			return progress;
		}
		private set
		{
			progress = value;
			// The callback runs on every assignment, even when the value has not changed.
			if (OnProgressChange != null) {
				OnProgressChange(value);
			}
		}
	}
	
	public ProgressTimer(
		DRIVE_TYPE _driveType = DRIVE_TYPE.NONE, float _conditionTime = 0, Action _callBack = null) :
		base(_driveType, _conditionTime, _callBack)
	{
		Progress = 0;
	}

	public override void DriveUpdateOnce ()
	{
		base.DriveUpdateOnce ();
		Progress = timeCounter / srcTime;
	}

	public override void DriveUpdateTimes ()
	{
		base.DriveUpdateTimes ();
		Progress = timeCounter / srcTime;
	}

	public override Timer Reset (DRIVE_TYPE _driveType = DRIVE_TYPE.NONE, float _conditionTime = -1, Action _callBack = null)
	{
		// Listeners see 0 before the base Reset re-registers the timer.
		Progress = 0;
		return base.Reset (_driveType, _conditionTime, _callBack);
	}
}
