/*
 * Models speed-trap and bounce-pad objects and the run-speed override a speed trap applies.
 * AccelerateTrick and BounceTrick copy their settings from info records in Init; AccelerateTrick
 * also scrolls its texture while on screen, and BounceTrick picks which of its visual objects and
 * arrow collider are active. When the runner hits a speed trap, AccelerateTrickLogic saves
 * RoleControl's run speed, replaces it, and ends the override in Update once the runner's
 * statistics length has advanced ZDistance past the start. Triggered bounce pads register with the
 * BounceTrickManager singleton, which can clear their trigger flags in one pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccelerateTrick : MonoBehaviour
{
	public AccelerateType AType;
	public float ZDistance;
	public float ZSpeed;
	public float SpeedFactor;

    /// <summary>
    /// Fetched on first visibility; renderer.material gives this renderer its own material
    /// instance, so the offset below does not move other objects sharing the asset.
    /// </summary>
    private Material mat;
	
	public float UVAnimSpeed = 0.5f;
    private bool activeUVAnim;
	
	#region 构造函数
	public AccelerateTrick()
	{
	}
	#endregion

    #region 更新UV动画
    void Update()
    {
        if (activeUVAnim)
        {
            anim4UV();
        }
    }
    #endregion

    #region UV动画
    private void anim4UV()
    {
        // The offset comes from absolute Time.time, not an accumulated value: at Time.time 4 with
        // UVAnimSpeed 0.5 it is (0, -2), and after the object becomes visible again the texture
        // jumps to the current time.
        mat.mainTextureOffset = new Vector2(0.0f, -Time.time * UVAnimSpeed);
    }
    #endregion

    #region 可见性回调函数
    void OnBecameVisible()
    {
        if (mat == null) mat = renderer.material;
        activeUVAnim = true;
    }

    void OnBecameInvisible()
    {
        activeUVAnim = false;
    }
    #endregion
	
	#region 对外接口
	public void Init(AccelerateInfo _info)
	{
		this.AType = _info.AType;
		this.ZDistance = _info.ZDistance;
		this.ZSpeed = _info.ZSpeed;
		this.SpeedFactor = _info.SpeedFactor;
		this.UVAnimSpeed = _info.UVAnimSpeed;
	}
	#endregion
}

public class AccelerateTrickLogic : MonoBehaviour
{
	#region 静态
	/// <summary>
	/// Holds whichever instance ran Awake last.
	/// </summary>
	public static AccelerateTrickLogic m_pIns = null;
	private void Awake()
	{
		m_pIns = this;
	}
	#endregion

	public bool BInAccelerateState = false;
	/// <summary>
	/// Run speed from before the trap, written back by StopAccelerate.
	/// </summary>
	public float SpeedBack { get; private set; }
	
	public float DisWhenAccelerate = 0;
	public float ZDistance = 0;
	public bool InDashWhenStart = true;
	
	#region 对外接口
	public void RestoreSpeed()
	{
		if(BInAccelerateState)
		{
			this.StopAccelerate();
		}
	}
	
	public void StartAccelerate(float _zSpeed, float _zDistance, float _speedFactor)
	{
		// 加速期间 再遇到加速陷阱
		if(BInAccelerateState)
		{
			// Restoring first means SpeedBack below captures the pre-trap speed: at base 10 with
			// trap A at 20, trap B resets to 10, saves 10, then applies its own speed; without
			// this SpeedBack would become 20.
			RoleControl.m_pIns.m_runSpeed = SpeedBack;
			SpeedManager.m_pIns.UnLockSpeed();
		}
		
		// Lets the bounce logic restore its override before the current speed is sampled into
		// SpeedBack.
		BounceTrickLogic.m_pIns.RestoreSpeed();
		
		this.ZDistance = _zDistance;
		// While dashing, the speed is replaced but SpeedManager is not locked; InDashWhenStart
		// records which branch ran.
		if(RoleControl.m_pIns.m_bDash)
		{
			InDashWhenStart = true;
			
			this.SpeedBack = RoleControl.m_pIns.m_runSpeed;
			RoleControl.m_pIns.m_runSpeed = _zSpeed;
		}
		else
		{
			InDashWhenStart = false;
			
			this.SpeedBack = RoleControl.m_pIns.m_runSpeed;
			RoleControl.m_pIns.m_runSpeed = _zSpeed;
			SpeedManager.m_pIns.LockSpeed(_speedFactor);
		}
		this.BInAccelerateState = true;
		RoleControl.m_pIns.BInAccelerateState = true;
		RoleControl.m_pIns.ShowAcceEff();

        // Start point for the distance check in checkEndThisAccelerate.
        this.DisWhenAccelerate = RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
	}
	
	public void StartAccelerate(AccelerateTrick _accelerateTrick)
	{
		StartAccelerate(_accelerateTrick.ZSpeed, _accelerateTrick.ZDistance, _accelerateTrick.SpeedFactor);
	}
	
	/// <summary>
	/// Deceleration traps take the same path; whether the runner speeds up or slows depends only on
	/// the ZSpeed given.
	/// </summary>
	public void StartDecelerate(DecelerateTrick _decelerateTrick)
	{
		StartAccelerate(_decelerateTrick.ZSpeed, _decelerateTrick.ZDistance, _decelerateTrick.SpeedFactor);
	}
	
	public void StopAccelerate()
	{
		RoleControl.m_pIns.m_runSpeed = SpeedBack;
		InDashWhenStart = true;
		// Unlocks whichever branch started the override, including the dash branch that never
		// locked.
		SpeedManager.m_pIns.UnLockSpeed();
		this.BInAccelerateState = false;
		RoleControl.m_pIns.BInAccelerateState = false;
		RoleControl.m_pIns.HideAcceEff();
	}
	#endregion
	
	#region 判断本次加速是否已经结束
	void Update()
	{
		// While paused no end check runs, so the override cannot expire.
		if(GameUIController.m_pIns.m_PauseGame)
			return;
		this.checkEndThisAccelerate();
	}
	
	private void checkEndThisAccelerate()
	{
		// Starting at length 100 with ZDistance 30, the override stops on the first unpaused frame
		// where length reaches 130.
		if(BInAccelerateState && DisWhenAccelerate + ZDistance <= RoleRunLogic.m_pIns.CurStatisticsInfo.Length)
		{
			StopAccelerate();
		}
	}
	#endregion

	/// <summary>
	/// Unlike StopAccelerate, leaves m_runSpeed and the effect as they are and zeroes the saved
	/// speed and start distance.
	/// </summary>
	public void Reset()
	{
		InDashWhenStart = true;
		SpeedManager.m_pIns.UnLockSpeed();
		this.BInAccelerateState = false;
		RoleControl.m_pIns.BInAccelerateState = false;
		this.SpeedBack = 0f;
        this.DisWhenAccelerate = 0f;
    }
}

public class BounceTrick : MonoBehaviour
{
	public GameObject BounceNormalObj;
	public GameObject BounceCloudObj;
	public GameObject ArrowObj;
	
	public BounceType BType;
	public float ZSpeed;
	public float YHeight;
	public float SpeedFactor;

	public BounceEffectType BounceEffectType;
	public BounceArrowType BounceArrowType;

	public BoxCollider _arrowCollider;
	
	public bool CanChangeRow;

	public ROW_TYPE _rowType = ROW_TYPE.OLD;

	public bool IsTrigger;
	
	public ROW_TYPE RowType {
		get {
			return _rowType;
		}
		set {
			_rowType = value;
		}
	}
	#region 对外接口
	public void Init(BounceTrickInfo _info)
	{
		this.BType = _info.Type;
		this.ZSpeed = _info.Speed;
		this.YHeight = _info.Height;
		this.RowType = _info.RowType;
		this.CanChangeRow = _info.CanChangeRow;
		this.SpeedFactor = _info.SpeedFactor;
		this.BounceEffectType = _info.BounceEffectType;
		this.BounceArrowType= _info.BounceArrowType;

		// Cloud shows both objects; effect types other than Normal and Cloud leave their
		// visibility unchanged.
		if (this.BounceEffectType == BounceEffectType.Normal)
		{
			if (this.BounceNormalObj != null)
				this.BounceNormalObj.SetActive(true);

			if (this.BounceCloudObj != null)
				this.BounceCloudObj.SetActive(false);
		}
		else if (this.BounceEffectType == BounceEffectType.Cloud)
		{
			if (this.BounceNormalObj != null)
				this.BounceNormalObj.SetActive(true);

			if (this.BounceCloudObj != null)
				this.BounceCloudObj.SetActive(true);
		}
		// The arrow collider is looked up only once and then cached.
		if (this._arrowCollider == null && ArrowObj != null)
			this._arrowCollider = ArrowObj.GetComponent<BoxCollider>();
		// The Normal arrow type hides the arrow and disables its collider; any other type shows
		// and enables both.
		if (this.BounceArrowType == BounceArrowType.Normal)
		{
			if (this._arrowCollider != null)
				this._arrowCollider.enabled = false;

			if (this.ArrowObj != null)
				this.ArrowObj.gameObject.SetActive(false);
		}
		else
		{
			if (this._arrowCollider != null)
				this._arrowCollider.enabled = true;
			
			if (this.ArrowObj != null)
				this.ArrowObj.gameObject.SetActive(true);
		}
		// Clears any rotation left on the arrow from earlier use.
		if (this.ArrowObj != null)
			this.ArrowObj.transform.eulerAngles = new Vector3(0, 0, 0);
		IsTrigger = false;
	}
	#endregion
    

	/// <summary>
	/// OnDisable undoes this registration, so a disabled pad is not touched by the manager's Reset.
	/// </summary>
	public void NotifyTrigger()
	{
		IsTrigger = true;
		Singleton<BounceTrickManager>.Instance.Regist(this);
	}

	public void OnDisable()
	{
		IsTrigger = false;
		Singleton<BounceTrickManager>.Instance.UnRegist(this);
	}

	public void Reset()
	{
		IsTrigger = false;
	}
}

public class BounceTrickManager
{
	private IList<BounceTrick> bounceLst;

	/// <summary>
	/// Private, so the only instance is the one reached through
	/// Singleton&lt;BounceTrickManager&gt;.Instance.
	/// </summary>
	private BounceTrickManager()
	{
		bounceLst = new List<BounceTrick>();
	}

	public void Regist(BounceTrick _bounceTrick)
	{
		// The Contains check keeps a pad from being listed twice when triggered more than once.
		if(!bounceLst.Contains(_bounceTrick))
		{
			bounceLst.Add(_bounceTrick);
		}
	}

	public void UnRegist(BounceTrick _bounceTrick)
	{
		if(bounceLst.Contains(_bounceTrick))
		{
			bounceLst.Remove(_bounceTrick);
		}
	}

	/// <summary>
	/// Clears each listed pad's trigger flag, then empties the list so pads must trigger again to
	/// be tracked.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < bounceLst.Count; i++)
		{
			bounceLst[i].Reset();
		}
		bounceLst.Clear();
	}
}

public struct AccelerateInfo
{
	public AccelerateType AType;
	public float ZDistance;
	public float ZSpeed;
	public float SpeedFactor;
	public float UVAnimSpeed;
	
	public AccelerateInfo(AccelerateType _type, float _dis, float _speed, float _factor, float _uv)
	{
		this.AType = _type;
		this.ZDistance = _dis;
		this.ZSpeed = _speed;
		this.SpeedFactor = _factor;
		this.UVAnimSpeed = _uv;
	}
}

public struct BounceInfo
{
	public BounceType BType;
	public float ZSpeed;
	public float YHeight;
	public float SpeedFactor;
	
	public BounceInfo(BounceType _type, float _speed, float _height, float _factor)
	{
		this.BType  = _type;
		this.ZSpeed = _speed;
		this.YHeight = _height;
		this.SpeedFactor = _factor;
	}
}
