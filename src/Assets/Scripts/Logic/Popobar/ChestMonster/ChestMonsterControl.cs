/*
 * Places a runner 45 units ahead of the role and moves it forward each time CallUpdate is called,
 * scaled by RunSpeed and SpeedManager speed. MoveToFarAway parks and freezes it.
 */
using UnityEngine;

public class ChestMonsterControl : MonoBehaviour
{
	public static readonly float SpawnDistance = 45f;

	public float RunSpeed;

	private bool freeze = true;
	private bool pause;

	public void Init(ChestMonsterLogicManager _manager)
	{
		RunSpeed = 0;
		// RunSpeed starts at 0, so the runner stays still until something sets it.
		MoveToFarAway();
	}

	public void SpawnAtPosition()
	{
		Transform role = RoleControl.m_pIns.transform;
		transform.rotation = role.rotation;
		transform.position = (role.position + role.forward * SpawnDistance).SetX(0f);
		freeze = false;
		ActiveController();
	}

	public void MoveToFarAway()
	{
		freeze = true;
		transform.position = Common.ROLE_DEAD_POS.SetZ(float.MaxValue);
	}

	public void ActiveController()
	{
		setColliders(true);
	}

	public void DeactiveController()
	{
		setColliders(false);
	}

	private void setColliders(bool _enable)
	{
		// Passing true includes colliders on inactive children.
		foreach (Collider c in GetComponentsInChildren<Collider>(true))
		{
			c.enabled = _enable;
		}
	}

	public void PauseGame(bool _state)
	{
		pause = _state;
	}

	public void CallUpdate()
	{
		if (freeze || pause)
			return;
		transform.position += transform.forward * RunSpeed * SpeedManager.m_pIns.speed * Time.deltaTime;
	}
}
