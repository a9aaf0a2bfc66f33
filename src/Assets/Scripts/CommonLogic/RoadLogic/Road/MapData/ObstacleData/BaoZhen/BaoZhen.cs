/*
 * A still obstacle that, when its helper collider reports a hit, shows a crash effect and returns
 * itself to BaoZhenManager's pool.
 */
using UnityEngine;

public abstract class BaoZhen : ObstacleStill
{
    public BaoZhenType BZType;
    [HideInInspector]
    public Transform Root;
    [HideInInspector]
    public ObstacleStill Obstacle;
    public RoadHelpCollider HelpCollider;

    public virtual void Reset(bool _hideRoot = true)
    {
        // With no Obstacle assigned nothing changes, and Root's visibility is left as it is.
        if (null == Obstacle)
        {
            return;
        }

        Obstacle = null;
        
        if (_hideRoot)
        {
            Root.gameObject.SetActive(false);
        }
    }

    public virtual void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a pooled object enabled many times holds
        // only one handler.
        HelpCollider.OnHitEvent += onHitChangeHandler;
        HelpCollider.Reset();
    }

    public virtual void OnDisable()
    {
        HelpCollider.OnHitEvent -= onHitChangeHandler;
    }

    protected virtual void onHitChangeHandler(bool _bHit)
    {
        if (_bHit)
        {
            GameObject effect_crash_obstacle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE);
            effect_crash_obstacle.transform.parent = ThisRoot.transform;
            effect_crash_obstacle.transform.localPosition = new Vector3(0, 0.4f, 0);
            // The effect is detached after placing it, so deactivating ThisRoot below does not
            // hide it.
            effect_crash_obstacle.transform.parent = null;

            BaoZhenManager.m_pIns.CacheRecycle(this);
            ThisRoot.SetActive(false);
        }
    }
}
