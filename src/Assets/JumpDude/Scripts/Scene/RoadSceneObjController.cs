/*
 * Value struct holding a road scene object's position, angle and scale as given.
 */
using UnityEngine;

public struct RoadSceneObj {
    public Vector3 pos;
    public Vector3 angle;
    public Vector3 Scale;
    public RoadSceneObj(Vector3 _pos, Vector3 _angle, Vector3 _scale) {
        pos = _pos;
        angle = _angle;
        Scale = _scale;
    }
}
