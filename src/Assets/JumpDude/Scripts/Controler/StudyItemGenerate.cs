/*
 * Two value structs for an item to spawn with position, rotation and scale: one takes a numeric
 * item type, the other a StudyItemType. Both default Rate to 100 and copy their arguments without
 * checks.
 */
using UnityEngine;

public struct ItemCreateInfo {
    public Vector3 ItemPos;
    public int ItemType;
    public int Rate;
    public Vector3 Rot;
    public Vector3 Scale;
    public ItemCreateInfo(Vector3 _itemPos, Vector3 _rot, Vector3 _scale, int _itemType, int _rate = 100) {
        ItemPos = _itemPos;
        ItemType = _itemType;
        Rate = _rate;
        Rot = _rot;
        Scale = _scale;
    }
}

public struct CreateInfo4SI {
    public Vector3 ItemPos;
    public StudyItemType SIType;
    public int Rate;
    public Vector3 Rot;
    public Vector3 Scale;
    public CreateInfo4SI(Vector3 _itemPos, Vector3 _rot, Vector3 _scale, StudyItemType _siType, int _rate = 100) {
        ItemPos = _itemPos;
        SIType = _siType;
        Rate = _rate;
        Rot = _rot;
        Scale = _scale;
    }
}
