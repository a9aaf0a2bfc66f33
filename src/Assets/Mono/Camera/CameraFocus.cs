/*
 * Drives a Unity camera rig from a state machine that LateUpdate runs each frame; public methods
 * such as StartAnim_Begin, StartShakeFollow, SetPreTitanFollow and ResetToInit only change m_State
 * or settings. An intro moves the rig toward a fixed start point while looking at the role, then
 * hands off to Follow, which picks one of four ways to track m_FocusObj: vertical snapping while
 * flying or landing, a first chase, a chase to a bend root on curved road, or normal following
 * with its own vertical speed rules. Awake creates two child roots under the focus object that
 * serve as chase targets. Boss-level offsets and the main camera FOV are saved and restored in
 * pairs, and a vista camera gets a cloud zoom and fixed pitches.
 */
using UnityEngine;
using System;

public class CameraFocus : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, so the last CameraFocus to wake is the one other code reaches through it.
	/// </summary>
	public static CameraFocus m_pIns = null;

	/// <summary>
	/// Caps the camera height in the first chase on land, is the fallback road-section height, and
	/// is the Y of Cam_Start_To_Pos.
	/// </summary>
	public readonly static float HeightOnLand = 4.43f;

	/// <summary>
	/// Y of the flying intro target Cam_Start_To_Pos_Fly.
	/// </summary>
	public readonly static float HeightInAir = 19.43f;

	//摄像机相对目标点的偏移
	public Vector3 m_FocusDelta;
	/// <summary>
	/// Created in Awake; normalCameraChase moves the camera here before normal following starts.
	/// </summary>
	private GameObject cameraNormalRoot = null;
	/// <summary>
	/// Created in Awake; the bend chase target, moved again by Update2CurSetting for each road
	/// follow point.
	/// </summary>
	private GameObject cameraRoot;

	//摄像机要看向的目标
	public GameObject m_FocusObj;
	/// <summary>
	/// Child that holds the camera's pitch toward the role; Follow and preTitanFollow ease its
	/// local rotation.
	/// </summary>
	public GameObject m_ChildObj;
	public GameObject m_VistaCamera;

	/// <summary>
	/// Subtracted from the focus position to place cameraRoot: the default (0,-3,8) puts the root 3
	/// units above and 8 units behind in world axes.
	/// </summary>
	[SerializeField]
	private Vector3 focusDelta = new Vector3(0f, -3f, 8f);

	/// <summary>
	/// Pitch in degrees around X for m_ChildObj on bends and in the air; also the angle that Follow
	/// compares desireAngle against.
	/// </summary>
	private float childObjPosX = 18.7f;
	/// <summary>
	/// These three backups hold real values only while bossLevelStatus is true;
	/// RestoreBossLevelFocus writes them back.
	/// </summary>
	private Vector3 focusDeltaBak;
	private float rateFactorBak;
	private float bendYRateBak;
	private bool bossLevelStatus = false;
	/// <summary>
	/// Replaces m_FocusDelta while boss focus is active.
	/// </summary>
	public readonly Vector3 BossDelta = new Vector3(0,-13,11);

	/// <summary>
	/// FOV saved by BackFOV; RestoreFOV writes it back and CallUpdate zooms from it toward 55.
	/// </summary>
	private float mainCameraFOVBak;
	private bool isBackFOV = false;



	/// <summary>
	/// Captured in Start; ResetToInit puts the camera back here.
	/// </summary>
	public static Vector3 Cam_Init_Pos;
	public static float Cam_Orthographic_Size = 5f;
	public static float Cam_Start_Speed = 1f;
	public Boolean m_HaveChased = false;

	/// <summary>
	/// Where the land intro stops before switching to START_ANIM_END.
	/// </summary>
	public static Vector3 Cam_Start_To_Pos = new Vector3 (4f,HeightOnLand, -50f);
	public static Vector3 Cam_Start_To_Pos_Fly = new Vector3 (4f,HeightInAir, -50f);
	/// <summary>
	/// LateUpdate does nothing past the cloud animation until this is true; ResetToInit clears it.
	/// </summary>
	public static bool GameStartTruly = false;
	public static bool BossAnimStart = false;

	//整个相机开始动画中的阶段：
	private CameraState m_State = CameraState.START_STAY;	

	//设置摄像机动画的速度
	public float _cameraLerp = 0.01f;

	/// <summary>
	/// Extra offset added to the follow target in titan mode; its Y is also added to the target
	/// height.
	/// </summary>
	public Vector3 DeltaPos = new Vector3(0f, 4f, 25f);
	public Vector3 TitanRot = new Vector3(20f, 180f, 0f);
	/// <summary>
	/// Applied directly to the vista camera each frame in preTitanFollow; the Change*Qua methods
	/// replace it.
	/// </summary>
	private Quaternion thisSceneQua = Quaternion.AngleAxis(25, Vector3.right);

	/// <summary>
	/// Either of these two flags makes Follow use the road-height snapping branch and skip chasing.
	/// </summary>
	public Boolean BeFlying = false;
	public Boolean BeLanding = false;
	/// <summary>
	/// Vertical speed for preTitanFollow and, in common, while the role is rising in a normal jump.
	/// </summary>
	[SerializeField] private float factor = 0.5f;
	[SerializeField] private float factor_normal = 8f;
	/// <summary>
	/// Each pair is a per-frame lerp fraction for position and rotation on bends; common4Bend picks
	/// the dash pair first, then the accelerate pair, then this one.
	/// </summary>
	[SerializeField] private float bendRate = 0.1f;
	[SerializeField] private float bendRotateRate = 0.1f;
	[SerializeField] private float bendRate4Acce = 0.1f;
	[SerializeField] private float bendRotateRate4Acce = 0.1f;
	[SerializeField] private float bendRate4Dash = 0.1f;
	[SerializeField] private float bendRotateRate4Dash = 0.1f;
	/// <summary>
	/// Vertical speed and horizontal speed adjustment for bendCameraChase; the Z rate grows by 1 on
	/// some frames and is reloaded from a follow point by Update2CurSetting.
	/// </summary>
	[SerializeField] private float bendNormalSwitchRateY = 3f;
	[SerializeField] private float bendNormalSwitchRateZ = 1f;
	/// <summary>
	/// The same two rates for normalCameraChase.
	/// </summary>
	[SerializeField] private float normalBendSwitchRateY = 5f;
	[SerializeField] private float normalBendSwitchRateZ = 2f;
	[SerializeField] private float bendYRate = 0.1f;
	/// <summary>
	/// Seconds after a bend chase ends during which common4Bend uses the slower rotation blend.
	/// </summary>
	[SerializeField] private float bendRateTime = 0.5f;
	/// <summary>
	/// Position before a shake; StopShake puts the camera back here when the role is grounded.
	/// </summary>
	private Vector3 m_StartShakePos;
	private float m_ShakeTimer = 0f;

	//获取相机的四元数
	private Quaternion m_OriRotation;

	/// <summary>
	/// Chooses the fly intro path and turns off the HeightOnLand cap in Follow's first chase.
	/// </summary>
	private bool bFlyState;
	Vector3 lastPos;
	
	/// <summary>
	/// Remembers that the last frame was on a bend, so leaving it clears chasedNormalCamera once
	/// and forces a new normal chase.
	/// </summary>
	private RoadFollowPoint lastPoint;

	/// <summary>
	/// Active values picked by Init from the boss or normal pair below.
	/// </summary>
	private float deltaHeightWhenNormal = 1.2f;
	private float deltaIntervalWhenNormal = 0.5f;
	[SerializeField]
	private float deltaHeight4LevelBoss;
	[SerializeField]
	private float deltaHeight4Normal = 1.2f;
	[Range(0.01f, 1f)]
	[SerializeField]
	private float deltaInterval4Normal = 0.5f;
	[Range(0.01f, 1f)]
	[SerializeField]
	private float deltaInterval4LevelBoss = 0.2f;
	[SerializeField]
	private float slopeFactor = 10f;

	//记录主角的高度
	private float lastRoleY;
	/// <summary>
	/// Marks the first frame of a fall in common, where m_factor is reset to 0.
	/// </summary>
	private bool startDown;

	//记录相机使用的是什么速度，有时需要特殊的速度来模拟不同效果
	private float m_factor;
	/// <summary>
	/// Divides the camera-to-role height gap in common; a larger value makes the gap-based speedup
	/// start later.
	/// </summary>
	[Range(4f, 15f)]
	[SerializeField]
	private float  rateFactor = 5f;

	//player是否在上升，在上升和在下降时，相机的速度不同
	[SerializeField] 
	private float bounceUpFactor = 10f;
	/// <summary>
	/// Vertical speed in common while bouncing and falling; bounceUpFactor is used while rising.
	/// </summary>
	[SerializeField] 
	private float bounceDownFactor = 10f;

	//相机的转弯参数
	[SerializeField]
	private Vector3 deltaRot = new Vector3(-25f, 0f, 0f);

	/// <summary>
	/// Scales Time.deltaTime as the lerp fraction for all follow rotations.
	/// </summary>
	[SerializeField]
	private float m_RotateSpeed = 5f;

	/// <summary>
	/// True once bendCameraChase has reached cameraRoot; Update2CurSetting clears it.
	/// </summary>
	private bool chasedBendCamera = false;

	/// <summary>
	/// True once normalCameraChase has reached cameraNormalRoot, or when Init, Reset or ResetToInit
	/// mark the chase as skipped.
	/// </summary>
	private bool chasedNormalCamera = false;

	/// <summary>
	/// Degrees that desireAngle may exceed childObjPosX before Follow eases the pitch toward it.
	/// </summary>
	[SerializeField] 
	private float angleCondition = 30f;
	/// <summary>
	/// Sign of the last vertical step (-1, 0 or 1); a step that would reverse it snaps to the
	/// target height instead.
	/// </summary>
	private int lastDirection;

	/// <summary>
	/// Counts up to bendRateTime after each new follow point.
	/// </summary>
	private float bendRateTimer;
	public Camera VistaCamera;
	//控制相机云的动画
	private bool enableCloudAnim;
	//云动画的速度
	[SerializeField]
	private float cloudAnimSpeed = 7.5f;

	/// <summary>
	/// Needs m_FocusObj set in the inspector; both roots become its children, so they move and turn
	/// with it.
	/// </summary>
	private void Awake()
	{
		m_pIns = this;
		cameraRoot = new GameObject("CameraFocusRoot");
		cameraRoot.transform.parent = m_FocusObj.transform;
		cameraRoot.transform.position = m_FocusObj.transform.position - focusDelta;
		cameraRoot.transform.localEulerAngles = deltaRot;
		cameraNormalRoot = new GameObject("CameraFocusNormalRoot");
		cameraNormalRoot.transform.parent = m_FocusObj.transform;
		cameraNormalRoot.transform.position = m_FocusObj.transform.position - m_FocusDelta;
		cameraNormalRoot.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Restores first, so a second call does not save the boss values as the originals.
	/// </summary>
	public void SetBossLevelFocus()
	{
		RestoreBossLevelFocus();

		bossLevelStatus = true;
		focusDeltaBak = m_FocusDelta;
		m_FocusDelta = BossDelta;

		rateFactorBak = rateFactor;
		rateFactor = 15f;

		bendYRateBak = bendYRate;
		bendYRate = 0.8f;
	}

	public void RestoreBossLevelFocus()
	{
		if(bossLevelStatus)
		{
			bossLevelStatus = false;
			m_FocusDelta = focusDeltaBak;
			rateFactor = rateFactorBak;
			bendYRate = bendYRateBak;
		}
	}

	/// <summary>
	/// Restores any earlier saved FOV first, then saves the current main camera FOV as the new
	/// base.
	/// </summary>
	public void BackFOV()
	{
		RestoreFOV();
		isBackFOV = true;
		mainCameraFOVBak = CameraController.m_pIns.MainCamera.fieldOfView;
	}

	public void RestoreFOV()
	{
		if(isBackFOV)
		{
			isBackFOV = false;
			CameraController.m_pIns.MainCamera.fieldOfView = mainCameraFOVBak;
		}
	}

	public void EnableChasedSatate()
	{
		m_State = CameraState.START_ANIM;

		RestoreCamera2Pers();
	}

	/// <summary>
	/// A level config's CameraStartAnim is read as two names split by ';', normal then fly; any
	/// other count, a missing config, or not being in level mode keeps the default names.
	/// </summary>
	public void SetFlyState(bool _flag, int levelId)
	{
		LevelConfig tempInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(levelId);
		string nor = "CameraRootAnim";
		string fly = "CameraRootFlyAnim";
		if(tempInfo != null && Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			string[] anims = tempInfo.CameraStartAnim.Split(';');
			if(anims != null && anims.Length == 2)
			{
				nor = anims[0];
				fly = anims[1];
			}
		}

		bFlyState = _flag;

		RestoreCamera2Pers();

		// Clears the main camera's own rotation so the clip starts from a neutral pose.
		Camera.main.transform.localEulerAngles = Vector3.zero;
		if(_flag)
		{
			MainCameraAnimController.m_pIns.PlayAnim(fly);
		}
		else
		{
			MainCameraAnimController.m_pIns.PlayAnim(nor);
		}
	}
    //不将该脚本放在updata里面的原因是需要在updata后更新
    private void LateUpdate()
    {
		// Called before the pause check, so the cloud zoom goes on while the game is paused.
		playCloudAnim();
		//设置全局的暂停时间
		if (GameUIController.m_pIns.m_PauseGame) {
			return;
		}
		//如果还并没有真正进入游戏

		if(!GameStartTruly)
		{
			return;
		}

			if (m_State == CameraState.START_STAY) {
				// 静止
				return;
			} else if (m_State == CameraState.START_ANIM) {
                if (bFlyState)
                {
                    StartAnim_Move_Fly();
                }
                else{
                    StartAnim_Move();
                }
				
			} else if (m_State == CameraState.START_ANIM_END) {
                if (bFlyState)
                {
                    StartAnim_End_LookAt_Fly();
                }
                else{
                    StartAnim_End_LookAt();
                }
				
			} else if (m_State == CameraState.FOLLOW) {
				Follow ();
			} else if (m_State == CameraState.SHAKE) {
				// Shake gets FIX, but StopShake only uses that outside FOLLOW when the role is in
				// titan form.
				Shake (CameraState.FIX);
			} else if (m_State == CameraState.FIX) {
				return;
			} else if (m_State == CameraState.SHAKE_FOLLOW) {
				// Follow moves the camera first and the shake jitter is added on top in the same
				// frame.
				Follow ();
				Shake (CameraState.FOLLOW);
			}
			else if (m_State == CameraState.PRE_TITAN_FOLLOW)
			{
				preTitanFollow();
			}
			else if (m_State == CameraState.SHAKE_FOLLOW_TITAN)
			{
				preTitanFollow();
				Shake(CameraState.PRE_TITAN_FOLLOW);
			}
    }
    //把初始的相机的四元数获取
    private void Start()
    {
    	// Saved once here; StartAnim_Begin and ResetToInit restore this rotation.
    	m_OriRotation = gameObject.transform.localRotation;
    	Cam_Init_Pos = gameObject.transform.position;
    }

    
    
    public void StartAnim_Begin ()
	{
		//启动镜头动画开始
		m_State = CameraState.START_ANIM;
		RestoreCamera2Pers();
		//恢复相机的初始角度
		gameObject.transform.localRotation = m_OriRotation;
	}

	//开始动画一
	//相机主体的变换
	private void StartAnim_Move ()
	{
		//求出两个点的之间的向量
		Vector3 dir = Cam_Start_To_Pos - transform.position;
		//这个向量的方向
		Vector3 move_dir = dir.normalized;
		//求出跟随目标的速度
		float player_speed = RoleControl.m_pIns.getRoleSpeed() + 1f;
		//先求出vector3的方向为状态的每帧的速度
		Vector3 frame_speed = move_dir * Time.deltaTime * player_speed;
		
		// Snaps when this frame's step would reach or pass the target; e.g. role speed 9 gives 10
		// units/s, at deltaTime 0.02 a 0.2 step, so 0.15 left ends the move.
		if(frame_speed.magnitude >= dir.magnitude)
		{
			transform.position = Cam_Start_To_Pos;
			//进入相机的另一个阶段
			m_State = CameraState.START_ANIM_END;
			// Also sets the vista FOV back to 70 and stops the cloud zoom.
			ResetCloudMoveAnim();
		}
		else
		{
			//全局坐标增加相机的移动的标量
			transform.position += frame_speed;
		}
		// Runs after the move in both cases, so the camera faces the role on the arrival frame
		// too.
		Vector3 targetPoint = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		//时刻看向人物
		transform.LookAt(targetPoint);
	}

    /// <summary>
    /// Same steps as StartAnim_Move, but toward the raised fly start point.
    /// </summary>
    void StartAnim_Move_Fly()
    {
		//求出两个点的之间的向量
		Vector3 dir = Cam_Start_To_Pos_Fly - transform.position;
		//这个向量的方向
		Vector3 move_dir = dir.normalized;
		//求出跟随目标的速度
		float player_speed = RoleControl.m_pIns.getRoleSpeed() + 1f;
		//先求出vector3的方向为状态的每帧的速度
		Vector3 frame_speed = move_dir * Time.deltaTime * player_speed;
		
		if(frame_speed.magnitude >= dir.magnitude)
		{
			transform.position = Cam_Start_To_Pos_Fly;
			//进入相机的另一个阶段
			m_State = CameraState.START_ANIM_END;
			ResetCloudMoveAnim();
		}
		else
		{
			//全局坐标增加相机的移动的标量
			transform.position += frame_speed;
		}
		Vector3 targetPoint = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		//时刻看向人物
		transform.LookAt(targetPoint);
    }
    /// <summary>
    /// Waits until the role is more than 8 units ahead in Z, then moves the look rotation onto
    /// m_ChildObj and zeros the rig, so FOLLOW starts from a level rig and a pitched child.
    /// </summary>
    void StartAnim_End_LookAt()
	{
		//每个时刻朝向人物
		Vector3 targetPoint = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		transform.LookAt (targetPoint);

		//获取z方向上相机和人物角色的距离
	    float towards_ZDirection_Disatance = targetPoint.z - transform.position.z;
		if (towards_ZDirection_Disatance > 8f) {
			m_ChildObj.transform.localRotation = transform.localRotation;
	    	transform.localRotation = Quaternion.identity;
			m_State = CameraState.FOLLOW;
			// The rig rotation was already reset, so the vista camera gets identity here.
			m_VistaCamera.transform.localRotation = transform.localRotation;
			transform.localRotation = Quaternion.identity;
		}

	}

    /// <summary>
    /// Same hand-off as StartAnim_End_LookAt for the fly intro.
    /// </summary>
    void StartAnim_End_LookAt_Fly()
    {
    	//每个时刻朝向人物
		Vector3 targetPoint = RoleLogic.m_pIns.m_CurrentRolePosTransform.position;
		transform.LookAt (targetPoint);

		//获取z方向上相机和人物角色的距离
	    float towards_ZDirection_Disatance = targetPoint.z - transform.position.z;
		if (towards_ZDirection_Disatance > 8f) {
			m_ChildObj.transform.localRotation = transform.localRotation;
	    	transform.localRotation = Quaternion.identity;
			m_State = CameraState.FOLLOW;
			m_VistaCamera.transform.localRotation = transform.localRotation;
			transform.localRotation = Quaternion.identity;
		}
    }

	/// <summary>
	/// Rotation eases toward the focus object's; the target position is the focus minus
	/// m_FocusDelta rotated by the camera's current rotation, so the offset turns with the camera.
	/// </summary>
	void Follow ()
	{
		transform.localRotation = Quaternion.Lerp (transform.localRotation, m_FocusObj.transform.localRotation, Time.deltaTime * m_RotateSpeed);

		Vector3 deltaPos = transform.TransformDirection (m_FocusDelta);
		Vector3 beginPos = m_FocusObj.transform.position - deltaPos;

		// Horizontal position snaps to the target; height moves toward road-section camera height
		// plus role height.
		if (BeFlying || BeLanding) {
			Vector3 finalPos = new Vector3(beginPos.x, transform.position.y, beginPos.z);
			float equalY = GetRoadSectionHeight() + RoleControl.m_pIns.GetRoleHeight();
			float deltaY = equalY - transform.position.y;
			
			float acceleration = 100f;
			// Sign of the gap; with acceleration 100 and deltaTime 0.02 each step is 2 units, so a
			// 5-unit gap takes steps and a 1.5-unit gap snaps.
			float tempScalar = deltaY/Mathf.Abs(deltaY);
			//每帧的距离
			float intervalDis = tempScalar * Time.deltaTime * acceleration;
			if(intervalDis * lastDirection >= 0 && Mathf.Abs(intervalDis) < Mathf.Abs(deltaY))
			{
				transform.position = new Vector3(finalPos.x, finalPos.y + intervalDis, finalPos.z);
				lastDirection = (intervalDis < 0 ? -1 : 1);
			}
			else
			{
				transform.position = new Vector3(finalPos.x, equalY, finalPos.z);
				lastDirection = 0;
			}
		} else if(!m_HaveChased) {
			if(!bFlyState)
			{
				//相机移动的高度，如果大于指定的高度，强制将高度
				if (beginPos.y > HeightOnLand ) {
					beginPos.y = HeightOnLand;
				}
			}
			//用本次的位置减去相机得到本次的向量
			Vector3 beginDir = beginPos - transform.position;
			//单位化向量的方向
			Vector3 beginDirN = beginDir.normalized;
			//求出每帧的速度
			float roleSpeed = RoleControl.m_pIns.getRoleSpeed() + 2f;  
			Vector3 sumSpeed = beginDirN * Time.deltaTime * roleSpeed ;
			if (sumSpeed.magnitude > beginDir.magnitude) {
				m_HaveChased = true;
				transform.position = beginPos;
			} 
			else {
				transform.position += sumSpeed;
			}

		} else if(Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null) {
			lastPoint = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role;
			common4Bend(cameraRoot);
		} else {
			// Clearing chasedNormalCamera here makes common chase cameraNormalRoot again before
			// following.
			if(lastPoint != null)
			{
				lastPoint = null;
				chasedNormalCamera = false;
			}
			common();
		} 

		// On bends or in the air the child pitch eases to the fixed childObjPosX.
		if(Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null || RoleControl.m_pIns.BeInAir)
		{
			Quaternion qua_cameraFocus = Quaternion.AngleAxis (childObjPosX, Vector3.right);
			m_ChildObj.transform.localPosition = new Vector3(0,-0.53f,-0.86f);
			m_ChildObj.transform.localRotation = Quaternion.Lerp (m_ChildObj.transform.localRotation, qua_cameraFocus, Time.deltaTime * m_RotateSpeed);
		}
		else
		{
			float originAngle = childObjPosX;
			// Pitch from height over Z distance: camera y 6, role y 2.8 and height 1.2 give 2 over
			// a Z gap of 8, about 14.0°; that is below 18.7, so LerpAngle with 0.5 gives about
			// 16.4°.
			float desireAngle = Mathf.Atan((transform.position.y - (RoleControl.m_pIns.transform.position.y + deltaHeightWhenNormal)) / (RoleControl.m_pIns.transform.position.z - transform.position.z)) * 180 /  Mathf.PI;
			// Starting again from childObjPosX each frame keeps the eased angle from building up
			// across frames.
			if(RoleControl.m_pIns.BeInBounceState || desireAngle - originAngle < 0 || desireAngle - originAngle > angleCondition)
			{
				originAngle = Mathf.LerpAngle(childObjPosX, desireAngle, deltaIntervalWhenNormal);
			}
			
			Quaternion qua_cameraFocus = Quaternion.AngleAxis ( originAngle, Vector3.right);
			m_ChildObj.transform.localPosition = new Vector3(0,-0.53f,-0.86f);
			m_ChildObj.transform.localRotation = Quaternion.Lerp (m_ChildObj.transform.localRotation, qua_cameraFocus, Time.deltaTime * m_RotateSpeed);
		}
		
		//视野镜头的获取
		Quaternion qua_vistaCamera = Quaternion.AngleAxis (12, Vector3.right);
		// Vista pitch is 12° in OutSpace scenes and 15° elsewhere.
		if(ConditionController.m_pIns.CurSceneType != SceneType.OutSpace)
		{
			qua_vistaCamera = Quaternion.AngleAxis (15, Vector3.right);
		}
		m_VistaCamera.transform.localRotation = Quaternion.Lerp (m_VistaCamera.transform.localRotation, qua_vistaCamera, Time.deltaTime * m_RotateSpeed);
	}
	

	/// <summary>
	/// Meant to be called each frame after BackFOV: it lowers FOV by (saved − 55)/duration per
	/// second, e.g. 70 over 0.5 s is 30 per second, reaching 55 after duration seconds.
	/// </summary>
	public void CallUpdate(float _duration)
	{
		CameraController.m_pIns.MainCamera.fieldOfView -= ( mainCameraFOVBak - 55)/ _duration *  Time.deltaTime;
	}

    public void Init ()
	{
		// In level mode the current level's config must exist, because its MajorGoal is read to
		// choose boss heights.
		if(Singleton<LevelTargetManager>.Instance.IsInLevelModel 
		&& ExLevelGoalType.IsBoss(Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId).MajorGoal))
		{
			deltaHeightWhenNormal = deltaHeight4LevelBoss;
			deltaIntervalWhenNormal = deltaInterval4LevelBoss;
		}
		else
		{
			deltaHeightWhenNormal = deltaHeight4Normal;
			deltaIntervalWhenNormal = deltaInterval4Normal;
		}

		lastPoint = null;

		// m_HaveChased false reruns Follow's first chase; chasedNormalCamera true lets common skip
		// its own chase once that ends.
		m_HaveChased = false;
		chasedNormalCamera = true;

		RestoreBossLevelFocus();
		RestoreFOV();
	}

	public void SetPreTitanFollow()
	{
		m_ChildObj.transform.localRotation = Quaternion.Euler(TitanRot);

		m_State = CameraState.PRE_TITAN_FOLLOW;
	}
	/// <summary>
	/// Snaps the rig to the normal follow offset and pitch, so FOLLOW starts with no chase.
	/// </summary>
	public void SetPostTitanFollow()
	{
		m_ChildObj.transform.localRotation = Quaternion.AngleAxis(childObjPosX, Vector3.right);
		transform.position = m_FocusObj.transform.position -  transform.TransformDirection(m_FocusDelta);

		m_State = CameraState.FOLLOW;
	}

	/// <summary>
	/// Works like Follow's fly branch, but the target is raised by DeltaPos and the speed is
	/// factor; height uses role Y, or role height when on a slider.
	/// </summary>
	private void preTitanFollow()
	{
		transform.localRotation = Quaternion.Lerp (transform.localRotation, m_FocusObj.transform.localRotation, Time.deltaTime * m_RotateSpeed);

		Vector3 deltaPos = transform.TransformDirection (m_FocusDelta);
		Vector3 beginPos = m_FocusObj.transform.position - deltaPos + DeltaPos;

		Vector3 setPos = new Vector3(beginPos.x, transform.position.y, beginPos.z);

		float equalY = GetRoadSectionHeight() + RoleControl.m_pIns.transform.position.y + DeltaPos.y;

		if(RoleControl.m_pIns.InSlider)
		{
			equalY = GetRoadSectionHeight() + RoleControl.m_pIns.GetRoleHeight() + DeltaPos.y;
		}

		float deltaY = equalY - transform.position.y;
		// Found by comparison, so a zero gap counts as upward.
		float tempScalar = deltaY < 0 ? -1 : 1;
		float intervalY = tempScalar * Time.deltaTime * factor;

		if(intervalY * lastDirection >= 0 && Mathf.Abs(intervalY) < Mathf.Abs(deltaY))
		{
			transform.position = new Vector3(setPos.x, setPos.y + intervalY, setPos.z);
			lastDirection = (intervalY < 0 ? -1 : 1);
		}
		else
		{
			transform.position = new Vector3(setPos.x, equalY, setPos.z);
			lastDirection = 0;
		}

		Quaternion qua_cameraFocus = Quaternion.Euler(TitanRot);
		//视野镜头的获取
		Quaternion qua_vistaCamera = thisSceneQua;
		m_ChildObj.transform.localRotation = Quaternion.Lerp (m_ChildObj.transform.localRotation, qua_cameraFocus, Time.deltaTime * m_RotateSpeed);
		// Set directly with no easing, so Change*Qua calls show up on the next frame.
		m_VistaCamera.transform.localRotation = qua_vistaCamera;
	}

	/// <summary>
	/// Copies one follow point's settings, moves cameraRoot to match, and restarts the bend chase
	/// and slow-rotation timer.
	/// </summary>
	public void Update2CurSetting(RoadFollowPoint _point)
	{
		focusDelta = _point.FocusDelta;
		deltaRot = _point.DeltaRot;
		bendRate = _point.BendRate;
		bendRotateRate = _point.BendRotateRate;
		bendRate4Acce = _point.BendRate4Acce;
		bendRotateRate4Acce = _point.BendRotateRate4Acce;
		bendRate4Dash = _point.BendRate4Dash;
		bendRotateRate4Dash = _point.BendRotateRate4Dash;
		bendNormalSwitchRateY = _point.BendNormalSwitchRateY;
		bendNormalSwitchRateZ = _point.BendNormalSwitchRateZ;
		normalBendSwitchRateY = _point.NormalBendSwitchRateY;
		normalBendSwitchRateZ = _point.NormalBendSwitchRateZ;


		cameraRoot.transform.position = m_FocusObj.transform.position - focusDelta;
		cameraRoot.transform.localEulerAngles = deltaRot;

		chasedBendCamera = false;
		bendRateTimer = 0;
	}

	/// <summary>
	/// Steps toward _root until it arrives, then returns true on every later call until
	/// chasedBendCamera is cleared.
	/// </summary>
	private bool bendCameraChase(GameObject _root)
	{
		if(!chasedBendCamera)
		{
			Vector3 beginDir = _root.transform.position - transform.position;
			Vector3 beginDirN = beginDir.normalized;

			float roleSpeed = 0f;
			// When the root is behind in Z, the Z direction is flipped and the speed lowered, so
			// the camera keeps moving forward, only slower, while the root catches up.
			if (beginDirN.z >= 0)
			{
				roleSpeed = RoleControl.m_pIns.getRoleSpeed() + bendNormalSwitchRateZ;
			}
			else
			{
				roleSpeed = RoleControl.m_pIns.getRoleSpeed() - bendNormalSwitchRateZ;
				beginDirN.z *= -1;
			}

			Vector3 sumSpeed = (beginDirN.SetY(0f) * Time.deltaTime * roleSpeed);
			// Vertical speed is separate from role speed.
			sumSpeed += new Vector3(0f, beginDirN.y, 0) * Time.deltaTime * bendNormalSwitchRateY;
			
			if (sumSpeed.magnitude > beginDir.magnitude) 
			{
				transform.position = _root.transform.position;

				chasedBendCamera = true;
				
			} 
			else 
			{
				//比较Y大小
				if(Mathf.Abs(sumSpeed.y) > Mathf.Abs(beginDir.y))
				{	
					sumSpeed.y = beginDir.y;
					if(sumSpeed.SetY(0f).magnitude > beginDir.SetY(0f).magnitude)
					{
						transform.position = _root.transform.position;
						
						chasedBendCamera = true;
					}
					else
					{
						bendNormalSwitchRateZ += 1;
						transform.position += sumSpeed;
					}
				}
				else
				{
					transform.position += sumSpeed;
				}
			}
		}

		return chasedBendCamera;
	}

	/// <summary>
	/// No blending happens until the chase returns true.
	/// </summary>
	private void common4Bend(GameObject _root)
	{
		if(!bendCameraChase(_root))
		{
			return ;
		}

				float tempBendRotateRate = bendRotateRate;
				float tempBendRate = bendRate;
    			if(RoleControl.m_pIns.m_bDash)
    			{
					tempBendRotateRate = bendRotateRate4Dash;
					tempBendRate = bendRate4Dash;
				}
    			else if(AccelerateTrickLogic.m_pIns.BInAccelerateState)
    			{
					tempBendRotateRate = bendRotateRate4Acce;
					tempBendRate = bendRate4Acce;
				}

		// During the first bendRateTime seconds Y lerps at its own bendYRate, and rotation uses
		// 1/angle/3: at 30° that is 1/90 per frame, while below 1/3° the fraction passes 1 and
		// Quaternion.Lerp clamps it, so it snaps.
		if(bendRateTimer < bendRateTime)
		{
			bendRateTimer += Time.deltaTime;
			Vector3 desire = Vector3.Lerp(transform.position, _root.transform.position, tempBendRate);
			transform.position = desire.SetY(Mathf.Lerp(transform.position.y, _root.transform.position.y, bendYRate));
			float angle = Quaternion.Angle(transform.localRotation, _root.transform.rotation);
			transform.localRotation = Quaternion.Lerp(transform.localRotation, _root.transform.rotation, 1f/angle/3f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, _root.transform.position, tempBendRate);
			transform.localRotation = Quaternion.Lerp(transform.localRotation, _root.transform.rotation, tempBendRotateRate);
		}
	}

	/// <summary>
	/// Same stepping as bendCameraChase toward cameraNormalRoot with the normal rates; arriving
	/// also sets m_HaveChased.
	/// </summary>
	private bool normalCameraChase()
	{
		if(!chasedNormalCamera)
		{
			Vector3 beginDir = cameraNormalRoot.transform.position - transform.position;
			Vector3 beginDirN = beginDir.normalized;

			float roleSpeed = 0f;
			if (beginDirN.z >= 0)
			{
				roleSpeed = RoleControl.m_pIns.getRoleSpeed() + normalBendSwitchRateZ;
			}
			else
			{
				roleSpeed = RoleControl.m_pIns.getRoleSpeed() - normalBendSwitchRateZ;
				beginDirN.z *= -1;
			}
			
			
			Vector3 sumSpeed = (beginDirN.SetY(0f) * Time.deltaTime * roleSpeed);
			sumSpeed += new Vector3(0f, beginDirN.y, 0) * Time.deltaTime * normalBendSwitchRateY;
			
			if (sumSpeed.magnitude > beginDir.magnitude) 
			{
				m_HaveChased = true;
				transform.position = cameraNormalRoot.transform.position;

				chasedNormalCamera = true;
				
			} 
			else 
			{

				//比较Y大小
				if(Mathf.Abs(sumSpeed.y) > Mathf.Abs(beginDir.y))
				{
					
					sumSpeed.y = beginDir.y;
					if(sumSpeed.SetY(0f).magnitude > beginDir.SetY(0f).magnitude)
					{
						m_HaveChased = true;
						transform.position = cameraNormalRoot.transform.position;
						
						chasedNormalCamera = true;
						Debug.LogError("!3333333333333333333333333333333333333333333333333333333!");
					}
					else
					{
						normalBendSwitchRateZ += 1;
						transform.position += sumSpeed;
					}
				}
				else
				{
					transform.position += sumSpeed;
				}
			}
		}
		return chasedNormalCamera;
	}

	/// <summary>
	/// Runs only after the normal chase; X eases by _cameraLerp, Z snaps to the target, and Y moves
	/// by the vertical rules below.
	/// </summary>
	private void common()
	{
		if(!normalCameraChase())
		{
			return ;
		}
		transform.localRotation = Quaternion.Lerp (transform.localRotation, m_FocusObj.transform.localRotation, Time.deltaTime * m_RotateSpeed);

		//先求解相机要跟随的目标的在x，y 的2个分量。
		Vector3 deltaPos = transform.TransformDirection (m_FocusDelta);
		
		Vector3 beginPos = m_FocusObj.transform.position - deltaPos;
		Vector3 posInterval = Vector3.Lerp (transform.position, beginPos, _cameraLerp);
		posInterval = new Vector3 (posInterval.x, beginPos.y, beginPos.z);
		//相机位置（原点）
		Vector3 setPos = new Vector3 (posInterval.x, transform.position.y, posInterval.z);

		// The target height is the follow point's Y.
		float deltaY = beginPos.y;
		float MinusY = deltaY - transform.position.y;
		
		//做一个每帧的Y的速度偏移
		float tempScalar = MinusY < 0 ? -1 : 1;

		//减少动作幅度
		if(transform.position.y < RoleControl.m_pIns.transform.position.y + 4)
		{			
			m_factor = slopeFactor * (RoleControl.m_pIns.transform.position.y + 4 - transform.position.y);
		}
		else if(!RoleControl.m_pIns.InSlider &&  RoleControl.m_pIns.m_bIsJumping && !RoleControl.m_pIns.BeInBounceState && !RoleControl.m_pIns.IsJumpShoeTime)
		{			
			// On a normal jump's way down, m_factor restarts at 0, and while the target is still
			// above, the step is forced downward with speed growing 2 per second.
			if((RoleControl.m_pIns.transform.position.y - lastRoleY) < 0)
			{
				if(!startDown)
				{
					startDown = true;
					m_factor = 0f;
				}
				if(tempScalar == 1f)
				{
					tempScalar = -1f;
					m_factor += Time.deltaTime * 2;
				}
				else
				{
					m_factor = factor_normal;
				}
			}
			else
			{
				startDown = false;
				m_factor = factor;	
			}
		}
		//player是否在上升，在上升和在下降时，相机的速度不同
		else if(RoleControl.m_pIns.BeInBounceState)
		{
			if((RoleControl.m_pIns.transform.position.y - lastRoleY) < 0)
			{			
				m_factor = bounceDownFactor;
			}
			else 
			{
				m_factor = bounceUpFactor;
			}
		}
		else
		{
			m_factor = factor_normal;
		}

		// Speedup for big gaps: a 10-unit gap over rateFactor 5 doubles the step; under 1 it stays
		// 1×; boss rateFactor 15 needs a gap over 15.
		float protectY = Mathf.Abs(transform.position.y - RoleControl.m_pIns.transform.position.y) / rateFactor;
		float intervalY = tempScalar * Time.deltaTime * m_factor * (protectY > 1 ? protectY : 1); 
		
		// Saved after the rise/fall checks so the next frame compares against this one.
		lastRoleY = RoleControl.m_pIns.transform.position.y;
		// While jumping, not on jump shoes, and either bouncing or off a slider, the camera always
		// steps and never snaps.
		if (RoleControl.m_pIns.m_bIsJumping && ((!RoleControl.m_pIns.InSlider && !RoleControl.m_pIns.BeInBounceState ) || RoleControl.m_pIns.BeInBounceState) && !RoleControl.m_pIns.IsJumpShoeTime)
		{
			transform.position = new Vector3(setPos.x, setPos.y + intervalY, setPos.z);
			lastDirection = (intervalY < 0 ? -1 : 1);
		}
		//在普通的地方开始跳跃
		else if(intervalY * lastDirection >= 0 && Mathf.Abs(intervalY) < Mathf.Abs(MinusY))
		{
			transform.position = new Vector3(setPos.x, setPos.y + intervalY, setPos.z);
			lastDirection = (intervalY < 0 ? -1 : 1);
		}
		//重合时就不用做相机的处理
		else
		{
			transform.position = new Vector3(setPos.x, deltaY, setPos.z);
			lastDirection = 0;
		}
	}

	/// <summary>
	/// Counts down the shake time; on expiry StopShake chooses the next state.
	/// </summary>
	private void Shake(CameraState state)
	{
		float deltaTime = Time.deltaTime;
		m_ShakeTimer -= deltaTime;
		if (m_ShakeTimer < 0)
		{
			StopShake(state);
		}
		else
		{
			float factor = 0.03f;
			Vector3 vecShakeRange = new Vector3(0.1f, 0.1f, 0.0f);
			// Adds up to ±0.1 of random offset to X and Y from the current position each frame;
			// the Z range is 0, so Z does not change.
			if (vecShakeRange.x >= 0 )
			{
				Vector3 pos = transform.position ;
				pos.x += UnityEngine.Random.Range(-vecShakeRange.x , vecShakeRange.x);
				transform.position = pos;
				vecShakeRange.x -= factor * deltaTime;
			}
			if (vecShakeRange.y >= 0 )
			{
				Vector3 pos = transform.position ;
				pos.y += UnityEngine.Random.Range(-vecShakeRange.y , vecShakeRange.y);
				transform.position = pos;
				vecShakeRange.y -= factor * deltaTime;
			}
			if (vecShakeRange.z >= 0 )
			{
				Vector3 pos = transform.position ;
				pos.z += UnityEngine.Random.Range(-vecShakeRange.z , vecShakeRange.z);
				transform.position = pos;
				vecShakeRange.z -= factor * deltaTime;
			}
		}
	}

	/// <summary>
	/// Turns the focus position into the current road's local space, finds its section, and returns
	/// that section type's camera height; returns HeightOnLand when the road has no info.
	/// </summary>
	private float GetRoadSectionHeight()
	{
		CreateRoadInfo curRoad = SceneBuilder.m_pIns.GetCurrentRoad();
		Transform roadTran = curRoad.m_Obj.transform;
		Vector3 localPos = roadTran.InverseTransformPoint(m_FocusObj.transform.position);
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(curRoad.m_ID);
		if(info == null)
		{
			return HeightOnLand;
		}
		int sectionIndex = info.CalPosInSectionIndex(localPos);
		return Common.GetSectionCameraHeight(info.m_SectionList[sectionIndex].m_type);
	}

	/// <summary>
	/// Shakes for 0.4 s without following; StopShake then gives FOLLOW unless the role is in titan
	/// form.
	/// </summary>
	public void StartShake()
	{
		m_StartShakePos = transform.position;
		m_State = CameraState.SHAKE;
		m_ShakeTimer = 0.4f;
	}
	/// <summary>
	/// Titan form gets a shake that keeps the titan follow running.
	/// </summary>
	public void StartShakeFollow(float shakeTime = 0.2f)
	{
		m_StartShakePos = transform.position;
		if(RoleRunLogic.m_pIns.BeInTitan)
		{
			m_State = CameraState.SHAKE_FOLLOW_TITAN;
		}
		else
		{
			m_State = CameraState.SHAKE_FOLLOW;
		}
		m_ShakeTimer = shakeTime;
	}
	
	
	private void StopShake(CameraState state)
	{
		//由于震动的时候影响了相机的位置，停止震动的时候需要把相机归位后才能重新处理
		if (! RoleControl.m_pIns.BeInAir ) {
			transform.position = m_StartShakePos;
		}
		// Outside titan form the next state is always FOLLOW, whatever was passed in.
		if(RoleRunLogic.m_pIns.BeInTitan)
		{
			m_State = state;
		}
		else
		{
			m_State = CameraState.FOLLOW;
		}
	}

	
	public void StartMove()
	{
		m_State = CameraState.FOLLOW;
		
	}
	
	public void FixCamera()
	{
		m_State = CameraState.FIX;
		
	}

	/// <summary>
	/// Puts the rig back to its pre-game pose: intro not started, orthographic view, starting
	/// position and rotations, no chase pending.
	/// </summary>
	public void ResetToInit()
	{
		GameStartTruly = false;
		bFlyState = false;
		//是否进入角色追逐状态
		m_HaveChased = false;
		m_State = CameraState.START_STAY;
		//设置相机的起始位置
		transform.position = Cam_Init_Pos;
		RestoreCamera2Orth();
		//初始化相机的角度
		gameObject.transform.localRotation = m_OriRotation;
		
		m_ChildObj.transform.localRotation = Quaternion.identity;
		m_VistaCamera.transform.localRotation = Quaternion.identity;
		lastPoint = null;
		chasedNormalCamera = true;
	}

	/// <summary>
	/// Orthographic size 4 is the pre-game view; the intro methods switch back to perspective.
	/// </summary>
	public void RestoreCamera2Orth()
	{
		Camera.main.orthographic = true;
		Camera.main.orthographicSize = 4;
	}
	
	/// <summary>
	/// Perspective at FOV 70, set when the intro or a fly/normal start begins.
	/// </summary>
	public void RestoreCamera2Pers()
	{
		Camera.main.orthographic = false;
		Camera.main.fieldOfView = 70;
	}

	/// <summary>
	/// Snaps to the follow offset and enters FOLLOW with the normal chase marked done; m_HaveChased
	/// is left unchanged.
	/// </summary>
	public void Reset()
	{
		ResetCloudMoveAnim();
        //设置相机在跟随对象的固定角度
        Vector3 deltaPos = transform.TransformDirection (m_FocusDelta);
        transform.position = m_FocusObj.transform.position - deltaPos;
        StartMove();
		lastPoint = null;
		chasedNormalCamera = true;
	}

	public void ChangeNormalQua()
	{
        thisSceneQua = Quaternion.AngleAxis(childObjPosX, Vector3.right);
	}

	public void ChangeSeaQua()
	{
        // Sets Euler angles on the stored quaternion field directly.
        thisSceneQua.eulerAngles = new Vector3(10.19f, -1.270f, -8.67f);
	}

	public void ChangePortalQua()
	{
		thisSceneQua.eulerAngles = new Vector3(9.4f,0f,0f);
	}

	//控制相机云的动画
	public void Anim_StartCloudMoveAnim()
	{
		enableCloudAnim = true;
	}
	public void Anim_StopCloudMoveAnim()
	{
		enableCloudAnim = false;
	}
	public void ResetCloudMoveAnim()
	{
		enableCloudAnim = false;
		VistaCamera.fieldOfView = 70;
	}

	/// <summary>
	/// While on, shrinks the vista FOV at cloudAnimSpeed per second down to 55; from 70 at 7.5 that
	/// takes 2 seconds.
	/// </summary>
	private void playCloudAnim()
	{
		if(!enableCloudAnim)
			return ;
		if(VistaCamera.fieldOfView <= 55)
		{
			VistaCamera.fieldOfView = 55f;
		}
		else 
		{
			VistaCamera.fieldOfView -= cloudAnimSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Checks the root of the hit object, and only for rivals not already marked covered switches
	/// their texture.
	/// </summary>
	private void hideNPC(Collider _clder)
	{
		Transform disableNPCTran = ExMethod.GetWholeTrans(_clder.transform);
		if(disableNPCTran.CompareTag(CommonStr.Instance.RivalStr))
		{
			PKControl pk = disableNPCTran.GetComponent<PKControl>();
			if(pk != null && !pk.BeCovered)
			{
				pk.CurRoleTextureLogic.SwitchTextureWhenBeCovered();
			}
		}
	}

	private void OnTriggerEnter(Collider _clder)
	{
		hideNPC(_clder);
	}
	
	/// <summary>
	/// Also called while staying, so the BeCovered check keeps the switch from repeating.
	/// </summary>
	private void OnTriggerStay(Collider _clder)
	{
		hideNPC(_clder);
	}
	
	/// <summary>
	/// Restores a covered rival's textures when it leaves the trigger.
	/// </summary>
	private void OnTriggerExit(Collider _clder)
	{
		Transform disableNPCTran = ExMethod.GetWholeTrans(_clder.transform);
		if(disableNPCTran.CompareTag(CommonStr.Instance.RivalStr))
		{
			PKControl pk = disableNPCTran.GetComponent<PKControl>();
			if(pk != null && pk.BeCovered)
			{
				pk.CurRoleTextureLogic.RestoreAll(0f);
			}
		}
	}
}
