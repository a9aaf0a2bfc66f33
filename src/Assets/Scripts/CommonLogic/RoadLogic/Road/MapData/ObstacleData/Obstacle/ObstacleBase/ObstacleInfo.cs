/*
 * Plain value describing one obstacle placement: type, position, rotation, scale and animation
 * type.
 */
using UnityEngine;

public struct ObstacleInfo
{
    public ObstacleType ObstacleType;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
    public AnimType CurAnimType;
    public ObstacleInfo(ObstacleType _obstacleType, Vector3 _pos, Vector3 _rot,Vector3 _scale,AnimType _animType)
    {
        CurAnimType = _animType;
        Rot = _rot;
        Scale = _scale;
        ObstacleType = _obstacleType;
        Pos = _pos;
    }

    
    /// <summary>
    /// Used when no animation type is given; it defaults to AnimType.Rand.
    /// </summary>
    public ObstacleInfo(ObstacleType _obstacleType, Vector3 _pos, Vector3 _rot, Vector3 _scale)
    {
        CurAnimType = AnimType.Rand;
        Rot = _rot;
        ObstacleType = _obstacleType;
        Pos = _pos;
        Scale = _scale;
    }
}
