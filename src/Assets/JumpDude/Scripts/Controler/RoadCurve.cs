using UnityEngine;
using System.Collections.Generic;

public class RoadCurve : MonoBehaviour {
    public float Speed = 45;

    public List<Transform> RootCurve;

    private Vector3[] pathCurve;
    /// <summary>
    /// The array is built on first read. Later moves of the RootCurve transforms are not reflected
    /// in it.
    /// </summary>
    public Vector3[] PathCurve {
        get {
            if (pathCurve == null) {
                pathCurve = new Vector3[RootCurve.Count];
                for (int i = 0; i < RootCurve.Count; i++) { pathCurve[i] = RootCurve[i].position; }
            }
            return pathCurve; 
        }
    }

    private GameObject dest;

    public ROW_TYPE ThenRowType;

    void OnTriggerEnter(Collider _clder) {
        if (_clder.CompareTag(CommonStr.Instance.PlayerStr)) {
            dest = _clder.gameObject;
        }
    }

    void onTweenStart(float _param) {
        RoleControl.m_pIns.m_bHorizontalMove = false;
        Debug.LogError("222");
    }

    /// <summary>
    /// Current and target row are both set so that no row change is left pending after the curve.
    /// </summary>
    void onTweenComplete(bool _param) {
        RoleControl.m_pIns.m_bHorizontalMove = true;
        RoleControl.m_pIns.MoveAction = ROLE_ACTION.ACTION_NONE;
        RoleControl.m_pIns.transform.localRotation = Quaternion.identity;
        RoleControl.m_pIns.CurRowType = ThenRowType;
        RoleControl.m_pIns.TargetRowType = ThenRowType;
        Debug.LogError("111");
    }
}
