/*
 * Runs the bounce pad effect. StartBounce overrides the role's run speed and locks SpeedManager
 * unless the role is dashing, makes it jump and sets a duration. Update counts that duration down
 * and calls StopBounce, which puts the saved speed back. InDashWhenStart records whether the
 * override happened, so StopBounce only restores SpeedBack when one was actually taken.
 */
using UnityEngine;

public class BounceTrickLogic : MonoBehaviour
{
	public static BounceTrickLogic m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public bool InDashWhenStart = true;

	public float SpeedBack { get; private set; }

	public bool BInBounceState;

	private float bounceTimeLength;

	private float timer;

	public void RestoreSpeed()
	{
		if (BInBounceState)
		{
			StopBounce();
		}
	}

	public void StartBounce(float _zSpeed, float _yHeight, float _speedFactor)
	{
		// Bouncing again mid-bounce restores the old speed first; otherwise SpeedBack would be
		// overwritten with the previous bounce speed.
		if (BInBounceState && !InDashWhenStart)
		{
			RoleControl.m_pIns.m_runSpeed = SpeedBack;
			SpeedManager.m_pIns.UnLockSpeed();
		}

		AccelerateTrickLogic.m_pIns.RestoreSpeed();

		if (RoleControl.m_pIns.m_bDash)
		{
			InDashWhenStart = true;
		}
		else
		{
			InDashWhenStart = false;
			SpeedBack = RoleControl.m_pIns.m_runSpeed;
			RoleControl.m_pIns.m_runSpeed = _zSpeed;
			SpeedManager.m_pIns.LockSpeed(_speedFactor);
		}
		// The bounce covers the way up and the way down: if reaching _yHeight takes 0.5 s, the
		// bounce lasts 1 s.
		bounceTimeLength = RoleControl.m_pIns.GetTimeLength(_yHeight) * 2;

		RoleControl.m_pIns.ActiveJump();

		timer = 0;
		BInBounceState = true;
	}

	public void StartBounce(BounceTrick _bounceTrick)
	{
		GameRunningData.m_pIns.BounceTiming = 0;
		GameRunningData.m_pIns.BounceRowType = _bounceTrick.RowType;
		if (_bounceTrick.RowType != ROW_TYPE.OLD)
		{
			RoleControl.m_pIns.CanHorizontalMove = false;
		}
		StartBounce(_bounceTrick.ZSpeed, _bounceTrick.YHeight, _bounceTrick.SpeedFactor);
		SoundController.m_pIns.PlaySoundByName("Eatfruit");
	}

	public void StopBounce()
	{
		if (!InDashWhenStart)
		{
			RoleControl.m_pIns.m_runSpeed = SpeedBack;
		}
		InDashWhenStart = true;
		SpeedManager.m_pIns.UnLockSpeed();
		BInBounceState = false;
	}

	void Update()
	{
		if (GameUIController.m_pIns.m_PauseGame)
		{
			return;
		}
		if (bounceTimeLength > 0)
		{
			// The timer is checked before it is advanced, so the bounce ends on the frame after
			// the timer passes the duration.
			if (timer > bounceTimeLength)
			{
				StopBounce();
				timer = 0;
				bounceTimeLength = 0;
			}
			else
			{
				timer += Time.deltaTime;
			}
		}
	}

	public void Reset()
	{
		StopBounce();
		SpeedBack = 0;
		bounceTimeLength = 0;
		timer = 0;
	}
}
