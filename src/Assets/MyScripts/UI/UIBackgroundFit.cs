/*
 * Stretches sprites and shifts positions by how much wider the screen is than 1280, at a fixed UI
 * height of 720.
 */
using UnityEngine;
/// <summary>
/// UI适配：按设计分辨率 ManualWidth x ManualHeight（UIRoot 固定高度）把背景铺满屏幕、把金币/糖果栏移到屏幕边上
/// </summary>
public static class UIBackgroundFit
{
	public const int ManualWidth = 1280;
	public const int ManualHeight = 720;

	/// <summary>
	/// 屏幕宽度（UI单位）与设计宽度之比
	/// </summary>
	private static float widthRate
	{
		// Example: a 2340x1080 screen gives 720*2340/1080/1280 = 1.21875, and a 16:9 screen gives
		// 1.
		get { return (float)ManualHeight * Screen.width / Screen.height / ManualWidth; }
	}

	public static void AdaptiveBG(UISprite _bg)
	{
		if (widthRate > 1f)
		{
			_bg.width = Mathf.CeilToInt(_bg.width * widthRate);
			_bg.height = Mathf.CeilToInt(_bg.height * widthRate);
		}
	}

	public static void AdaptiveLastBG(UISprite _bg)
	{
		if (widthRate > 1f)
		{
			_bg.width = Mathf.CeilToInt(_bg.width * widthRate);
		}
	}

	public static void AdaptiveCoinGem(GameObject _obj)
	{
		Vector3 _pos = _obj.transform.localPosition;
		// Only x is scaled, and this happens even when the rate is below 1.
		_obj.transform.localPosition = new Vector3(_pos.x * widthRate, _pos.y, _pos.z);
	}
}
