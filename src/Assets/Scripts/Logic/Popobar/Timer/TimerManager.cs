/*
 * Singleton MonoBehaviour that advances every registered Timer once per frame. It keeps two
 * parallel lists that share an index, one of timers and one of their drive types. DRIVE_TYPE.ONCE
 * selects DriveUpdateOnce, and any other type, including NONE, selects DriveUpdateTimes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 管理类--一般配合Timer-自身管理类 
/// </summary>
public class TimerManager : MonoSingleton<TimerManager>
{

	private IList<Timer> timerLst;
	private IList<DRIVE_TYPE> driveTypeLst;
	protected override void Init() 
	{
		// Init is called by MonoSingleton only when it creates the manager itself.
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
	void Update()
	{		
		if(timerLst == null)
		{
			return;
		}
		// Both lists must stay the same length, since index i refers to the same timer in each.
		for(int i=0; i<timerLst.Count; ++i)
		{
			if(driveTypeLst[i] == DRIVE_TYPE.ONCE)
			{
				timerLst[i].DriveUpdateOnce();
			}else{
				timerLst[i].DriveUpdateTimes();
			}
		}
	}
	/// <summary>
	/// 注册计时器
	/// </summary>
	/// <param name="_timer">计时器</param>
	/// <param name="_driveType">计时器驱动类型</param>
	public void Regist(Timer _timer, DRIVE_TYPE _driveType)
	{
		if(_timer == null)
		{
			return;
		}
		if(timerLst == null)
		{
			timerLst = new List<Timer>();
			driveTypeLst = new List<DRIVE_TYPE>();
		}
		int index = timerLst.GetIndex(_timer);
		// -1 marks a timer that is not yet registered.
		if(index == -1)
		{
			timerLst.Add(_timer);
			driveTypeLst.Add(_driveType);
		}else{
			driveTypeLst[index] = _driveType;
		}
	}
	/// <summary>
	/// 注销计时器
	/// </summary>
	public void UnRegist(Timer _timer)
	{
		int index = timerLst.GetIndex(_timer);
		if(index != -1)
		{
			// Removes the entry from both lists at the same index so they stay aligned.
			timerLst.RemoveAt(index);
			driveTypeLst.RemoveAt(index);
		}
	}
}
