/*
 * Shared runner constants plus height helpers. Road shapes and section names map to a fixed
 * vertical offset, which is used for coin roots and camera height.
 */
using UnityEngine;
/// <summary>
/// 跑酷公共常量：层、位置、吸币、冲刺提示、路面高度修正
/// </summary>
public static class Common
{
	public static bool Debug = false;

	// 层
	public const int DEFAULT_LAYER = 0;
	/// <summary>
	/// Shadow masks this layer out of its ground raycast.
	/// </summary>
	public const int COIN_LAYER = 8;
	public const int ROAD_TRIGGER = 9;
	public const int OFF_ROAD_BUILDING_COLLIDER = 10;
	public const int ROAD_BLOCK_COLLIDER = 11;

	// 位置
	public static readonly Vector3 START_POS = new Vector3(0f, 15f, -76.5f);
	public static readonly Vector3 ROLE_DEAD_POS = new Vector3(0f, -1000f, 0f);

	// 吸币
	public const float COIN_SORB_DIS = 8f;
	public const float COIN_SORB_SPEED = 40f;
	public const float CHEST_COIN_SORB_SPEED = 30f;

	// 冲刺结束前提示的距离与时间
	public const float DASH_STOP_DIS_TIP = 20f;
	public const float DASH_STOP_TIP = 1f;

	public const int MIN_FEVER = 0;

	// 路面高度：高路抬升，低路下沉
	public const float HIGH_ROAD_HEIGHT = 1.5f;
	public const float LOW_ROAD_HEIGHT = -0.5f;

	public static float CalculateJumpVerticalSpeed(float _targetJumpHeight, float _gravity)
	{
		// From v² = 2gh: a height of 2 and gravity of 9.8 give sqrt(39.2) ≈ 6.26.
		return Mathf.Sqrt(2f * _targetJumpHeight * _gravity);
	}

	public static float CorrectHeight(RoadShapeType _shapeType)
	{
		if (_shapeType == RoadShapeType.ROAD_HIGH)
		{
			return HIGH_ROAD_HEIGHT;
		}
		if (_shapeType == RoadShapeType.ROAD_LOW)
		{
			return LOW_ROAD_HEIGHT;
		}
		// Every shape other than high or low road gets no offset.
		return 0f;
	}

	public static float GetCoinrootHeight(RoadShapeType _shapeType)
	{
		return CorrectHeight(_shapeType);
	}

	public static float GetSectionCameraHeight(SectionType _sectionType)
	{
		string _name = _sectionType.ToString();
		// Matched by the prefix of the enum name, so any SECTION_HIGH... value adds 1.5 to the
		// camera height and any SECTION_LOW... value subtracts 0.5.
		if (_name.StartsWith("SECTION_HIGH"))
		{
			return CameraFocus.HeightOnLand + HIGH_ROAD_HEIGHT;
		}
		if (_name.StartsWith("SECTION_LOW"))
		{
			return CameraFocus.HeightOnLand + LOW_ROAD_HEIGHT;
		}
		return CameraFocus.HeightOnLand;
	}
}
