/*
 * Ornament component that Init places under a root using local position, rotation and optional
 * scale from RoadOrnamentalInfo, then activates.
 */
using UnityEngine;

public class RoadOrnamentalBase : MonoBehaviour
{
    public RoadOramentalType RoadOramentType;

    protected RoadOrnamentalInfo _info;

    public virtual void Init(RoadOrnamentalInfo info, Transform rootTrans)
    {
        transform.parent = rootTrans;
        transform.localPosition = info.Pos;
        transform.localEulerAngles = info.Ang;

        // -99 in x or y means keep the prefab's scale: Scale (-99, 1, 1) leaves localScale
        // unchanged, while (2, 2, 2) is applied.
        if (info.Scale.x != -99 && info.Scale.y != -99)
        {
            transform.localScale = info.Scale;
        }
        
        _info = info;

        gameObject.SetActive(true);
    }
}

public struct RoadOrnamentalInfo
{
    public RoadOramentalType RoadOramentalType;

    public Vector3 Pos;

    public Vector3 Ang;

    public Vector3 Scale;

    public RoadOrnamentalInfo(RoadOramentalType roadOramentalType, Vector3 pos, Vector3 ang, Vector3 scale)
    {
        RoadOramentalType = roadOramentalType;
        
        Pos = pos;
        Ang = ang;
        Scale = scale;
    }
}
