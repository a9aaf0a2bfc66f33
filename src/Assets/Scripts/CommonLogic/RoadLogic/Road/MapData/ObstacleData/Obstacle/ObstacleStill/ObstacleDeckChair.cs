/*
 * A still obstacle with two colliders. When its helper collider reports a hit, it shows a crash
 * effect 0.8 above its root and hides the root. Enabling it turns both colliders back on.
 */
using UnityEngine;

//躺椅
public class ObstacleDeckChair : ObstacleStill 
{
    public RoadHelpCollider HelpCollider;
    public Collider SelfCollider;
    public Collider SelfCollider2;

    void OnEnable()
    {
        SelfCollider.enabled = true;
        SelfCollider2.enabled = true;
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
            // Only the first collider is turned off on a hit; the second is explicitly set on
            // again.
            SelfCollider.enabled = false;
            SelfCollider2.enabled = true;
            GameObject effect_crash_obstacle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE);
            effect_crash_obstacle.transform.parent = ThisRoot.transform;
            effect_crash_obstacle.transform.localPosition = new Vector3(0, 0.8f, 0);
            effect_crash_obstacle.transform.parent = null;
            ThisRoot.SetActive(false);
        }
    }
}
