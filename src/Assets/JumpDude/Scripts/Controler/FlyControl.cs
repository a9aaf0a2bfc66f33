/*
 * Runs the role's flying sequence. FlyUpToPos starts a climb to a plane road's height, and Update
 * raises the role each frame until it gets there. Update then checks a distance or time condition
 * to begin landing, and LandFinish clears the air state afterwards. The BeFlying and BeInAir
 * setters copy their values onto the camera, role and shadow singletons and switch the plane road
 * colliders. A condition must be set through SetConditionFlyDistance or SetConditionFlyTime, or
 * beginLand is never reached.
 */
using UnityEngine;

public class FlyControl : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake to the most recently awoken instance; other scripts reach this controller
    /// through it.
    /// </summary>
    public static FlyControl m_pIns = null;
    void Awake() { m_pIns = this; }

    public void Init() {
        BeFlying = false;
        BeInAir = false;
        BeLanding = false;
        CameraFocus.m_pIns.BeLanding = false;
        RoleControl.m_pIns.BeLanding = false;
        RoleRunLogic.m_pIns.IBPaperPlane = false;

        RoleControl.m_pIns.PlaneAnim(false);
        RoleControl.m_pIns.PlaneAnim_Paper(false);
        SceneBuilder.m_pIns.PlaneSceneBuilder.Reset();
        SceneBuilder.m_pIns.PlaneSceneBuilder.ClearAllRoads();
        RoleControl.m_pIns.ResetDataInAir();
    }

    public void SetBeginItemConf() {
        BeFlying = false;
        BeInAir = true;
        BeLanding = false;
        CameraFocus.m_pIns.BeLanding = false;
        RoleControl.m_pIns.BeLanding = false;
    }

    void Start() { 
        Init();
    }

	#region Flying Control
    private bool beFlying;
    public bool BeFlying {
        get { return beFlying; }
        private set {
            beFlying = value;

            CameraFocus.m_pIns.BeFlying = value;
            RoleControl.m_pIns.BeFlying = value;

            if (beFlying) {
                SceneBuilder.m_pIns.PlaneSceneBuilder.DeactiveCollider();
            } else {
                SceneBuilder.m_pIns.PlaneSceneBuilder.ActiveCollider();
            }
        }
    }
	
    private bool beInAir;
    public bool BeInAir {
        get { return beInAir; }
        private set { 
            beInAir = value;
			RoleControl.m_pIns.BeInAir = beInAir;
            // The shadow is hidden while in the air and shown again on the ground.
            Shadow.m_pIns.SetRenderEnable(!beInAir);
        }
    }
    public void LandFinish() {
        BeInAir = false;
        BeLanding = false;
        CameraFocus.m_pIns.BeLanding = false;
        RoleControl.m_pIns.BeLanding = false;
		//bug 飞行器动作卡住
		RoleRunLogic.m_pIns.IBPaperPlane = false;
    }
	
#endregion

    #region Flying Action
    private float skyHeight;
    private bool beLanding;
    void Update() {
        if (GameUIController.m_pIns.m_PauseGame) {
            return;
        }

        if (BeFlying) {
            fly2UpPos();
        }

        // Distance takes precedence: when both conditions are set, only distance is checked until
        // beginLand clears both flags.
        if (distanceFlag) {
            if (this.distnaceCondition <= RoleControl.m_pIns.DistanceInAir) {
                beginLand();
            }
        } else if (timeFlag) {
            if (this.timeCondition <= RoleControl.m_pIns.TimeCounterInAir) {
                beginLand();
            }
        }
    }

    /// <summary>
    /// Moves the role up by DeltaPos per second until its y reaches skyHeight, then ends flying and
    /// lets the role set its flying speed; the last frame may overshoot skyHeight by one step.
    /// </summary>
    private void fly2UpPos() {
        if (RoleControl.m_pIns.transform.position.y < skyHeight) {
            RoleControl.m_pIns.transform.position += DeltaPos * Time.deltaTime;
        } else {
            BeFlying = false;
            RoleControl.m_pIns.ModifyFlySpeed();
        }
    }

    public void FlyUpToPos(Vector3 _planeRoadPos, float _flyTime) {
        skyHeight = _planeRoadPos.y;
        // Constant climb rate that reaches the target height in _flyTime seconds; for example, y 2
        // to y 12 with _flyTime 2 gives 5 units per second. A _flyTime of 0 gives an infinite or
        // NaN velocity.
        float yVelocity = (_planeRoadPos.y - RoleControl.m_pIns.transform.position.y) / _flyTime;
        DeltaPos = new Vector3(0, yVelocity, 0);

        BeFlying = true;
        BeInAir = true;
        AccelerateTrickLogic.m_pIns.RestoreSpeed();
        BounceTrickLogic.m_pIns.RestoreSpeed();
        if (RoleControl.m_pIns.m_bDash)
        {
            SpeedManager.m_pIns.RenderEndDash();
        }
        RoleControl.m_pIns.TakeOffSpeed();
		RoleControl.m_pIns.PlaneAnim_Paper(true);
    }

    public Vector3 DeltaPos { get; private set; }

    private void beginLand() {
        // Stops the climb, marks landing on all three components, clears the plane roads and both
        // conditions so Update does not trigger again, then restores speed and grants
        // invincibility.
        DeltaPos = Vector3.zero;

        BeLanding = true;
        CameraFocus.m_pIns.BeLanding = true;
        RoleControl.m_pIns.BeLanding = true;
        RoleControl.m_pIns.ResetDataInAir();
        SceneBuilder.m_pIns.PlaneSceneBuilder.DeactiveCollider();
        SceneBuilder.m_pIns.PlaneSceneBuilder.ClearAllRoads();
        distanceFlag = false;
        timeFlag = false;
        RoleControl.m_pIns.RestoreSpeed();
        RoleControl.m_pIns.PlaneAnim(false);
        RoleRunLogic.m_pIns.UseInvincibleState();
    }

    public bool BeLanding {
        get { return beLanding; }
        set { beLanding = value; }
    }

    #endregion

    #region 结算条件
    private bool distanceFlag = false;
    private float distnaceCondition = 0;
    public void SetConditionFlyDistance(float _distance) {
        distanceFlag = true;
        distnaceCondition = _distance;
    }

    private bool timeFlag = false;
    private float timeCondition = 0;
    public void SetConditionFlyTime(float _time) {
        timeFlag = true;
        timeCondition = _time;
    }
    #endregion
}
