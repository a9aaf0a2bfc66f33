/*
 * Value struct that bundles the placement transform with the motion and display settings of one
 * bounce trick; the constructor copies each argument into its field without checks.
 */
using UnityEngine;

public struct BounceTrickInfo {
    public BounceType Type;
    public float SpeedFactor;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
    public float Speed;
    public float Height;
    public ROW_TYPE RowType;
    public bool CanChangeRow;
    public BounceEffectType BounceEffectType;
    public BounceArrowType BounceArrowType;
    /// <summary>
    /// Parameter order differs from field order: speedFactor comes after the transform here, so
    /// callers must pass values in this signature's order.
    /// </summary>
    public BounceTrickInfo(
            BounceType _type, 
            Vector3 _pos, 
            Vector3 _rot, 
            Vector3 _scale, 
            float speedFactor, 
            float speed, 
            float height, 
            ROW_TYPE rowType, 
            bool canChangeRow,
            BounceEffectType bounceEffectType,
            BounceArrowType bounceArrowType
        ) {
        SpeedFactor = speedFactor;
        Type = _type;
        Pos = _pos;
        Rot = _rot;
        Scale = _scale;
        Speed = speed;
        Height = height;
        RowType = rowType;
        CanChangeRow = canChangeRow;
        BounceEffectType = bounceEffectType;
        BounceArrowType = bounceArrowType;
    }
}
