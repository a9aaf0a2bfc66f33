/*
 * Each LateUpdate, after the hero has moved, casts a ray down from one unit above the hero and
 * rests the shadow 0.1 units above the first thing hit.
 */
using UnityEngine;
/// <summary>
/// 主角的影子：贴在主角脚下的地面上（同 NPCShadow）
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class Shadow : MonoBehaviour
{
	public static Shadow m_pIns { get { return Singleton<Shadow>.Instance; } }

	RaycastHit hit;

	int layerMask;

	void Start()
	{
		layerMask = 1 << Common.COIN_LAYER;
		// Inverted, the mask covers every layer except coins; if nothing is hit, the shadow keeps
		// its last position.
		layerMask = ~layerMask;
	}

	void LateUpdate()
	{
		if (RoleControl.m_pIns == null)
		{
			return;
		}
		Vector3 _start = RoleControl.m_pIns.transform.position;
		_start += Vector3.up;

		if (Physics.Raycast(_start, -Vector3.up, out hit, 100, layerMask))
		{
			transform.position = hit.point + new Vector3(0, 0.1f, 0);
		}
	}

	public void SetRenderEnable(bool able)
	{
		renderer.enabled = able;
	}
}
