/*
 * Value struct holding an accelerate trick's type with its position, rotation and scale, copied as
 * given.
 */
using UnityEngine;

public struct AccelerateTrickInfo {
    public AccelerateType Type;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
    public AccelerateTrickInfo(AccelerateType _type, Vector3 _pos, Vector3 _rot, Vector3 _scale) {
        Type = _type;
        Pos = _pos;
        Rot = _rot;
        Scale = _scale;
    }
}
