/*
 * Bend component that starts the role's point-by-point following of RootCurve and supplies the
 * camera settings for the bend. Following starts when the player enters its trigger, or in Update
 * when the role comes within zCondition on z (and, if CurveType is not ALL, within xCondition on
 * x). In both cases the manager must have no current follow point, so only one bend is followed at
 * a time. The index properties use the helper's remaining count to find the nearby points.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadFollowPoint : MonoBehaviour {
    public List<Transform> RootCurve;

    private Vector3[] pathCurve;
    
    /// <summary>
    /// 带控制的跟随
    /// 自由跟随
    /// </summary>
    public FOLLOW_TYPE CurFollowType = FOLLOW_TYPE.CONTROL;

    public Vector3[] PathCurve {
        get {
            if (pathCurve == null) {
                pathCurve = new Vector3[RootCurve.Count];
                for (int i = 0; i < RootCurve.Count; i++) { pathCurve[i] = RootCurve[i].position; }
            }
            return pathCurve;
        }
    }

    [SerializeField]
    [Range(0, 2)]
    private int rotateIndexLimit = 1;

    [Range(1.0f, 10.0f)]
    [SerializeField]
    private int preCurveCount = 4;

    [HideInInspector]
    public FollowPoint4Role CurFollowPoint4Role;

    /// <summary>
    /// 是否左右矫正
    /// </summary>
    [SerializeField]
    private float zCondition = 0.5f;
    [SerializeField]
    private float xCondition = 1f;
    public ROW_TYPE ThenRowType;

    void OnTriggerEnter(Collider _clder) {
        if (_clder.CompareTag(CommonStr.Instance.PlayerStr)) {
            if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role == null) {
                CurFollowPoint4Role = new FollowPoint4Role();
                CurFollowPoint4Role.DriveTriggerEnter(RootCurve, this);
                CameraFocus.m_pIns.Update2CurSetting(this);
            }
        }
    }

    /// <summary>
    /// Counts the points already handed out; for example, 6 points with 4 left gives 2. Valid only
    /// while a follow helper exists.
    /// </summary>
    public int CurCurveIndex { get { return RootCurve.Count - CurFollowPoint4Role.LeftCount; } }
    /// <summary>
    /// Looks ahead by trying offsets from PreCurveCount down to rotateIndexLimit+1 and returns the
    /// farthest point that exists. Example: 10 points, index 7, PreCurveCount 4, limit 1: offsets 4
    /// and 3 point past the end, so offset 2 returns point 9. Returns null if no offset fits.
    /// </summary>
    public Transform RotateCurveRoot {
        get {
            for (int i = PreCurveCount; i > rotateIndexLimit; i--) {
                if (RootCurve.Count > CurCurveIndex + i) {
                    return RootCurve[CurCurveIndex + i];
                }
            }
            
            return null;
        }
    }

    public int PreCurveCount { get { return preCurveCount; } set { preCurveCount = value; } }
    /// <summary>
    /// With index i, these three read points i-1, i and i+1. Right after following starts, i is 1,
    /// so LastCurvePoint is the point being steered toward. Each returns null while i is 0 or when
    /// the index is past the end.
    /// </summary>
    public Transform LastCurvePoint { get { if (CurCurveIndex > 0 && RootCurve.Count > CurCurveIndex - 1) { return RootCurve[CurCurveIndex - 1]; } return null; } }
    public Transform CurCurvePoint { get { if (CurCurveIndex > 0 && RootCurve.Count > CurCurveIndex) { return RootCurve[CurCurveIndex]; } return null; } }
    public Transform NextCurvePoint { get { if (CurCurveIndex > 0 && RootCurve.Count > CurCurveIndex + 1) { return RootCurve[CurCurveIndex + 1]; } return null; } }

    public CURVE_TYPE CurveType = CURVE_TYPE.ALL;

    void Update() {
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role == null) {
            if(CurveType != CURVE_TYPE.ALL) {
                if (Mathf.Abs(RoleControl.m_pIns.transform.position.z - transform.position.z) < zCondition) {
                    if (Mathf.Abs(RoleControl.m_pIns.transform.position.x - transform.position.x) < xCondition) {
                        CurFollowPoint4Role = new FollowPoint4Role();
                        CurFollowPoint4Role.DriveTriggerEnter(RootCurve, this);
                        CameraFocus.m_pIns.Update2CurSetting(this);
                    }
                }
            }
            if(CurveType == CURVE_TYPE.ALL) {
                if (Mathf.Abs(RoleControl.m_pIns.transform.position.z - transform.position.z) < zCondition) {
                    CurFollowPoint4Role = new FollowPoint4Role();
                    CurFollowPoint4Role.DriveTriggerEnter(RootCurve, this);
                    CameraFocus.m_pIns.Update2CurSetting(this);
                }
            }
        }
    }

    #region camera param
    /// <summary>
    /// 圆弧数小于3时，在曲率数的倒数第二个开始
    /// </summary>
    private float criticalValue = 2;
    /// <summary>
    /// 角色在圆弧上的相机观察角度限制（为了能看到角色）
    /// </summary>
    public Vector3 FocusDelta = new Vector3(0.0f,-3,8);
    public Vector3 DeltaRot = new Vector3(-25,0,0);
    public float BendRate = 0.1f;
    public float BendRotateRate = 0.1f;

    public float BendRate4Acce = 0.25f;
    public float BendRotateRate4Acce = 0.25f;

    public float BendRate4Dash = 0.3f;
    public float BendRotateRate4Dash = 0.3f;

    /// <summary>
    /// 弯道相机y
    /// </summary>
    public float BendNormalSwitchRateY = 3;
    /// <summary>
    /// 弯道相机z
    /// </summary>
    public float BendNormalSwitchRateZ = 1;

    /// <summary>
    /// 直道相机y
    /// </summary>
    public float NormalBendSwitchRateY = 5;
    /// <summary>
    /// 直道相机z
    /// </summary>
    public float NormalBendSwitchRateZ = 2;

    public float CriticalValue { get { return criticalValue; } set { criticalValue = value; } }

    #endregion

    /// <summary>
    /// Clears only the helper's state; RoadFollowPointManager.Reset calls this for every registered
    /// point.
    /// </summary>
    public void Reset() {
        if (CurFollowPoint4Role != null) {
            CurFollowPoint4Role.Reset();
        }
    }
}
