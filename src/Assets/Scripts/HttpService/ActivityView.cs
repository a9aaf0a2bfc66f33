/*
 * Shows activity countdowns through TimeLimitView and tracks
 * GameRunningData.m_pIns.m_bIsActivityAwared. Starting or nearing the end sets it, finishing
 * clears it, and content changes are ignored.
 */
using UnityEngine;

public class ActivityView : MonoBehaviour, IActivityView {
	public static ActivityView m_pIns = null;
	void Awake ()
	{
		m_pIns = this;
	}
	
	public void OnActivityPreStart (System.TimeSpan _countDown)
	{
		TimeLimitView.instance.DisPlayActivityCountDown(_countDown, GameRunningData.m_pIns.m_bIsActivityAwared);
	}
	
	public void OnActivityStart (System.TimeSpan _countDown)
	{
		GameRunningData.m_pIns.m_bIsActivityAwared = true;
		TimeLimitView.instance.DisPlayActivityCountDown(_countDown, GameRunningData.m_pIns.m_bIsActivityAwared);
	}
	
	public void OnActivityPreFinish (System.TimeSpan _countDown)
	{
		// The display gets the flag's value from before this call, so the first pre-finish frame
		// still shows the earlier value.
		TimeLimitView.instance.DisPlayActivityCountDown(_countDown, GameRunningData.m_pIns.m_bIsActivityAwared);
		//第一次到这里发奖
		GameRunningData.m_pIns.m_bIsActivityAwared = true;
	}
	
	public void OnActivityFinish ()
	{
		TimeLimitView.instance.ActivityOver();

		GameRunningData.m_pIns.m_bIsActivityAwared = false;
	}
	
	public void OnActivityChangeEvent (string _content, System.DateTime _startTime, System.DateTime _finishTime)
	{
	}
}
