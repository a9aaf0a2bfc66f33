/*
 * Plain data holder: a name and tag paired with a position and scale, set once by the constructor.
 */
using UnityEngine;

public class ObjectInfo {
    public string name;
    public string tag;
    public Vector3 pos;
    public Vector3 scale;
    public ObjectInfo(string _name, string _tag, Vector3 _pos ,Vector3 _scale) {
        name = _name;
        tag = _tag;
        pos = _pos;
        scale = _scale;
    }
}
