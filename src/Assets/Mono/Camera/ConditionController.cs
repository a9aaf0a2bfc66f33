/*
 * Records which scene type the run is in and points CameraFocus at the matching view.
 */
using UnityEngine;
/// <summary>
/// 场景环境（普通/海面/沙滩/雪地/传送门太空）切换：记录当前场景类型并调整相机视角
/// </summary>
public class ConditionController : MonoBehaviour
{
	public static ConditionController m_pIns { get { return Singleton<ConditionController>.Instance; } }

	private SceneType curSceneType = SceneType.Normal;
	public SceneType CurSceneType { get { return curSceneType; } }

	public void SetNormalCondition()
	{
		curSceneType = SceneType.Normal;
		CameraFocus.m_pIns.ChangeNormalQua();
	}

	public void SetSnowCondition()
	{
		// Snow has no type of its own; it is recorded as Normal and uses the normal view.
		SetNormalCondition();
	}

	public void SetBeachCondition()
	{
		// Beach counts as Sea for CurSceneType but keeps the normal camera view, unlike
		// SetSeaCondition.
		curSceneType = SceneType.Sea;
		CameraFocus.m_pIns.ChangeNormalQua();
	}

	public void SetSeaCondition()
	{
		curSceneType = SceneType.Sea;
		CameraFocus.m_pIns.ChangeSeaQua();
	}

	public void SetPortalCondition()
	{
		curSceneType = SceneType.OutSpace;
		CameraFocus.m_pIns.ChangePortalQua();
	}

	public void ResetAllCondition()
	{
		SetNormalCondition();
	}
}
