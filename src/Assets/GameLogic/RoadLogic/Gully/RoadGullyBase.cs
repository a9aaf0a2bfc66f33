/*
 * Gully component whose Init parents it under a root, places it at Pos relative to that root,
 * keeps its RoadGullyInfo and activates it; the struct carries type and position.
 */
using UnityEngine;

public class RoadGullyBase : MonoBehaviour
{
    public RoadGullyType RoadGullyType;

    protected RoadGullyInfo _info;

    public virtual void Init(RoadGullyInfo info, Transform rootTrans)
    {
        transform.parent = rootTrans;
        transform.localPosition = info.Pos;
        _info = info;

        gameObject.SetActive(true);
    }
}

public struct RoadGullyInfo
{
    public RoadGullyType RoadGullyType;

    public Vector3 Pos;

    public RoadGullyInfo(RoadGullyType roadGullyType, Vector3 pos)
    {
        RoadGullyType = roadGullyType;
        Pos = pos;
    }
}
