/*
 * Grows and shrinks the role's transform over frames while moving the shared TitanRunningData
 * singleton between growing, shrinking and idle. The state-change handler only sets flags.
 * CallUpdate must run each frame to scale toward TitanRate times the original scale, or back to
 * it. ResetSlip and Reset snap back at once. Init must come first, since every method uses the
 * role. The run animation speed either jumps to its target or, with ActiveRunAnimDelta, eases
 * toward it while the scale changes.
 */
using UnityEngine;

public class TitanLogicClient
{
	/// <summary>
	/// 巨人落地时镜头摇晃幅度(度)
	/// </summary>
	public float ShakeFactor = 3f;

	private RoleControl roleControl;
	private TitanRunningData titanData = Singleton<TitanRunningData>.Instance;
	private Vector3 oriScale = Vector3.one;
	private float runAnimSpeed = 1f;

	public void Init(RoleControl _roleControl)
	{
		roleControl = _roleControl;
		oriScale = roleControl.transform.localScale;
	}

	public void OnTitanStateChangeHandler(bool _beInTitan)
	{
		if (_beInTitan)
		{
			// The original scale is recorded only when entering fresh. Re-entering while shrinking
			// keeps the true original instead of a partly grown scale.
			if (!titanData.BeInTitanState)
			{
				oriScale = roleControl.transform.localScale;
				runAnimSpeed = 1f;
			}
			titanData.BeInTitanState = true;
			titanData.BeDeTitaning = false;
			titanData.BeTitaning = true;
			if (!titanData.ActiveRunAnimDelta)
			{
				setRunAnimSpeed(titanData.RunSpeedInTitan);
			}
		}
		else if (titanData.BeInTitanState)
		{
			if (!titanData.BeDeTitaning)
			{
				SoundController.m_pIns.PlaySoundByName("PostTitan");
			}
			titanData.BeTitaning = false;
			titanData.BeDeTitaning = true;
			if (!titanData.ActiveRunAnimDelta)
			{
				setRunAnimSpeed(1f);
			}
		}
	}

	public void CallUpdate()
	{
		Transform trans = roleControl.transform;
		if (titanData.BeTitaning)
		{
			// Compares only x, so a uniform scale is assumed. With original 1 and rate 2, once x
			// reaches 2 the scale snaps to exactly 2 and growing stops.
			if (trans.localScale.x / oriScale.x >= titanData.TitanRate)
			{
				trans.localScale = oriScale * titanData.TitanRate;
				titanData.BeTitaning = false;
				setRunAnimSpeed(titanData.RunSpeedInTitan);
			}
			else
			{
				trans.localScale += Vector3.one * Time.deltaTime * titanData.TitaningRate;
				if (titanData.ActiveRunAnimDelta && runAnimSpeed > titanData.RunSpeedInTitan)
				{
					setRunAnimSpeed(runAnimSpeed - Time.deltaTime * titanData.RunAnimDeltaSpeed);
				}
			}
		}
		else if (titanData.BeDeTitaning)
		{
			if (trans.localScale.x <= oriScale.x)
			{
				ResetSlip();
			}
			else
			{
				trans.localScale -= Vector3.one * Time.deltaTime * titanData.TitaningRate;
				if (titanData.ActiveRunAnimDelta && runAnimSpeed < 1f)
				{
					setRunAnimSpeed(runAnimSpeed + Time.deltaTime * titanData.RunAnimDeltaSpeed);
				}
			}
		}
	}

	/// <summary>
	/// 结束正在进行的变小过程，立即回到原来体型
	/// </summary>
	public void ResetSlip()
	{
		if (!titanData.BeDeTitaning)
			return;
		titanData.BeDeTitaning = false;
		titanData.BeInTitanState = false;
		roleControl.transform.localScale = oriScale;
		setRunAnimSpeed(1f);
	}

	public void Reset()
	{
		if (titanData.BeInTitanState)
		{
			roleControl.transform.localScale = oriScale;
		}
		titanData.BeInTitanState = false;
		titanData.BeTitaning = false;
		titanData.BeDeTitaning = false;
		setRunAnimSpeed(1f);
	}

	private void setRunAnimSpeed(float _speed)
	{
		runAnimSpeed = _speed;
		roleControl.SetAnimSpeedRation(_speed);
	}
}
