/*
 * Study item whose Use only forwards to the StudyItem base behaviour.
 */
using UnityEngine;

public class CollectionItem : StudyItem
{
    public override void Use(Vector3 _pos, Quaternion _rot)
    {
        base.Use(_pos, _rot);
    }
}
