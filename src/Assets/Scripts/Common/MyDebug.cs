/*
 * Forwards strings to Unity's Debug.LogError and holds the public static flag m_bStartTest.
 */
using UnityEngine;
/// <summary>
/// 游戏自己的日志入口（也可写成 "...".LogError()）
/// </summary>
public static class MyDebug
{
	public static bool m_bStartTest = false;

	public static void LogError(this string _msg)
	{
		Debug.LogError(_msg);
	}
}
