/*
 * Throws a dropped item in an arc from a start point to start plus offset over AnimTime, then
 * either chases the role or lands; nothing moves until PlayDeadAnim runs.
 */
using UnityEngine;

public class DropItemAnim : MonoBehaviour
{
	public float AnimTime = 0.4f;
	public float Height = 2f;
	public float FlySpeed = 10f;

	private Vector3 fromPos;
	private Vector3 toPos;
	private float timer;
	private bool playing;
	private bool flyToRole;

	public void PlayDeadAnim(Vector3 _fromPos, Vector3 _offset, bool _flyToRole)
	{
		fromPos = _fromPos;
		toPos = _fromPos + _offset;
		flyToRole = _flyToRole;
		timer = 0;
		playing = true;
		transform.position = fromPos;
	}

	void Update()
	{
		if (!playing || GameUIController.m_pIns.m_PauseGame)
			return;
		timer += Time.deltaTime;
		if (timer < AnimTime)
		{
			float t = timer / AnimTime;
			// The term 4t(1-t) peaks at 1 when t = 0.5, so the arc tops out Height (2) above the
			// straight path.
			transform.position = Vector3.Lerp(fromPos, toPos, t) + new Vector3(0, Height * 4f * t * (1f - t), 0);
		}
		else if (flyToRole)
		{
			transform.position = Vector3.Lerp(transform.position, RoleControl.m_pIns.transform.position, FlySpeed * Time.deltaTime);
		}
		else
		{
			transform.position = toPos;
			playing = false;
		}
	}
}
