/*
 * Walks the role along a list of curve points one at a time. DriveTriggerEnter switches the role
 * to point-following, copies the points, registers the owning RoadFollowPoint with the manager and
 * targets the first point. Each ChangeCurvePoint call moves to the next point. When none remain,
 * it returns the role to forward movement, applies the exit row if the curve type is not ALL, and
 * clears the manager's current point.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FollowPoint4Role {
    /// <summary>
    /// Private copy of the points still to visit, consumed from the front, so the caller's list is
    /// left unchanged.
    /// </summary>
    private List<Transform> rootCurveBak4Role;

    private RoleMoveFollowPoint roleMoveFollowPoint4Role;

    private Transform curCurve4Role;

    public void DriveTriggerEnter(List<Transform> _rootCurve, RoadFollowPoint _roadFollowPoint) {
        RoleControl.m_pIns.ChangeRoleMoveBehavior(RoleMoveType.FollowPoint);
        if (rootCurveBak4Role == null) {
            rootCurveBak4Role = new List<Transform>();
        } else {
            rootCurveBak4Role.Clear();
        }

        for (int i = 0; i < _rootCurve.Count; i++) {
            rootCurveBak4Role.Add(_rootCurve[i]);
        }

        Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role = _roadFollowPoint;
        Singleton<RoadFollowPointManager>.Instance.Regist(_roadFollowPoint);

        roleMoveFollowPoint4Role = RoleControl.m_pIns.RoleMove as RoleMoveFollowPoint;
        // Requires _rootCurve to have at least one point and RoleMove to be a RoleMoveFollowPoint
        // after the behaviour change above.
        roleMoveFollowPoint4Role.SetFollowPoint(rootCurveBak4Role[0]);
        curCurve4Role = rootCurveBak4Role[0];
        rootCurveBak4Role.RemoveAt(0);

        RoleControl.m_pIns.ChangeRadius();
    }

    /// <summary>
    /// Reads the list directly, so it is valid only after DriveTriggerEnter has created it.
    /// </summary>
    public int LeftCount { get { return rootCurveBak4Role.Count; } }

    public void Reset() {
        curCurve4Role = null;
        roleMoveFollowPoint4Role = null;

        if (rootCurveBak4Role != null) {
            rootCurveBak4Role.Clear();
        }
    }

    public void ChangeCurvePoint() {
        if (rootCurveBak4Role != null && rootCurveBak4Role.Count > 0) {
            roleMoveFollowPoint4Role.SetFollowPoint(rootCurveBak4Role[0]);
            curCurve4Role = rootCurveBak4Role[0];
            rootCurveBak4Role.RemoveAt(0);
        } else if (curCurve4Role != null && rootCurveBak4Role.Count == 0) {
            RoleControl.m_pIns.ChangeRoleMoveBehavior(RoleMoveType.Foward);
            RoleControl.m_pIns.transform.localRotation = Quaternion.identity;

            roleMoveFollowPoint4Role.SetFollowPoint(null);
            curCurve4Role = null;
            RoleControl.m_pIns.m_bHorizontalMove = true;
            RoleControl.m_pIns.MoveAction = ROLE_ACTION.ACTION_NONE;
            if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurveType != CURVE_TYPE.ALL) {
                RoleControl.m_pIns.CurRowType = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.ThenRowType;
                RoleControl.m_pIns.TargetRowType = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.ThenRowType;
            }
            Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role = null;
            RoleControl.m_pIns.RestoreRadius();
        } else {
            RoleControl.m_pIns.ChangeRoleMoveBehavior(RoleMoveType.Foward);
            RoleControl.m_pIns.transform.localRotation = Quaternion.identity;

            curCurve4Role = null;
            RoleControl.m_pIns.m_bHorizontalMove = true;
            RoleControl.m_pIns.MoveAction = ROLE_ACTION.ACTION_NONE;
            if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurveType != CURVE_TYPE.ALL) {
                RoleControl.m_pIns.CurRowType = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.ThenRowType;
                RoleControl.m_pIns.TargetRowType = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.ThenRowType;
            }
            Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role = null;
            RoleControl.m_pIns.RestoreRadius();
        }
    }
}
