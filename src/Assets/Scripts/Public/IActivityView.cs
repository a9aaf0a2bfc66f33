/*
 * Activity phase callbacks, three of them carrying countdowns, plus a change callback carrying
 * content and start and finish times.
 */
using System;
using UnityEngine;

public interface IActivityView
{
	void OnActivityPreStart(TimeSpan _countDown);

	void OnActivityStart(TimeSpan _countDown);

	void OnActivityPreFinish(TimeSpan _countDown);

	void OnActivityFinish();

	void OnActivityChangeEvent(string _content, DateTime _startTime, DateTime _finishTime);
}
