/*
 * A still obstacle that, once its helper collider reports a hit, spawns a crash effect 0.4 above
 * its root, detaches it and hides the root.
 */
using UnityEngine;

//路牌
public class ObstacleIndicatorBoard : ObstacleStill 
{
    public RoadHelpCollider HelpCollider;

    void OnEnable()
    {
        HelpCollider.OnHitEvent += onHitChangeHandler;
        HelpCollider.Reset();
    }

    void OnDisable()
    {
        HelpCollider.OnHitEvent -= onHitChangeHandler;
    }

    private void onHitChangeHandler(bool _bHit)
    {
        if (_bHit)
        {
            GameObject effect_crash_obstacle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE);
            effect_crash_obstacle.transform.parent = ThisRoot.transform;
            effect_crash_obstacle.transform.localPosition = new Vector3(0, 0.4f, 0);
            // Detaching the effect before the root is deactivated keeps the effect visible.
            effect_crash_obstacle.transform.parent = null;
            ThisRoot.SetActive(false);
        }
    }
}
