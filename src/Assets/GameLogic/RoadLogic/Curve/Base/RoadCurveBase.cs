/*
 * Base component for road curve pieces: Init places and parents the object, keeps its
 * RoadCurveInfo and activates it, while the other virtual methods are empty hooks for subclasses.
 */
using UnityEngine;

public class RoadCurveBase : MonoBehaviour
{
    public RoadCurveType RoadCurveType;

    protected RoadCurveInfo _info;

    public virtual void OnEnable()
    {

    }

    public virtual void OnDisable()
    {

    }

    public virtual void Init(RoadCurveInfo info, Transform rootTrans)
    {
        Debug.LogError("RoadCurveBase -> Init");

        // Position is set before parenting, and assigning transform.parent keeps world position,
        // so Pos acts as a world coordinate.
        transform.position = info.Pos;
        transform.parent = rootTrans;
        _info = info;

        gameObject.SetActive(true);
    }

    public virtual void Update()
    {

    }

    public virtual void Trigger()
    {

    }

    public virtual void End()
    {

    }
}

public struct RoadCurveInfo
{
    public RoadCurveType RoadCurveType;

    public Vector3 Pos;

    public RoadCurveInfo(RoadCurveType roadCurveType, Vector3 pos)
    {
        RoadCurveType = roadCurveType;
        Pos = pos;
    }
}
