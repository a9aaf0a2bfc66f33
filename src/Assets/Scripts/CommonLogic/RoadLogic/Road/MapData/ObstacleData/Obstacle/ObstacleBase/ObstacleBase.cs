/*
 * Root type for road obstacles; Awake runs the overridable Init once per object.
 */
using UnityEngine;

public abstract class ObstacleBase : MonoBehaviour
{
    public ObstacleType ObstaleType;
    public GameObject ThisRoot;

    private void Awake()
    {
        Init();
    }

    public virtual void Init() { }

    public virtual void SetDestTrans(Transform _trans) { }
}
