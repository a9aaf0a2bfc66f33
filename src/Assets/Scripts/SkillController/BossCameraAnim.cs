/*
 * Slides a camera over _time seconds, on a GameUIController coroutine, to a point _distance back
 * from a target along the camera's own facing. Game pause is blocked meanwhile, and an optional
 * callback runs at the end.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossCameraAnim
{
	private static BossCameraAnim instance;
	public static BossCameraAnim Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new BossCameraAnim();
			}
			return instance;
		}
	}

	public void Trigger(Vector3 _lookPos, Transform _camera, float _distance, float _time, Action _end = null)
	{
		GameUIController.m_pIns.StartCoroutine(move(_lookPos, _camera, _distance, _time, _end));
	}

	private IEnumerator move(Vector3 _lookPos, Transform _camera, float _distance, float _time, Action _end)
	{
		LevelBossManager.Instance.BanGamePause = true;
		Vector3 from = _camera.position;
		// The camera keeps its direction: with forward (0,0,1), distance 10 and target z 50, it
		// ends at z 40. A _time of 0 or less snaps it straight there.
		Vector3 to = _lookPos - _camera.forward * _distance;
		float timing = 0;
		while (timing < _time)
		{
			timing += Time.deltaTime;
			_camera.position = Vector3.Lerp(from, to, timing / _time);
			yield return null;
		}
		_camera.position = to;
		LevelBossManager.Instance.BanGamePause = false;
		if (_end != null)
			_end();
	}
}
