/*
 * Still obstacle that watches its RoadHelpCollider only while enabled. On a true hit it leaves a
 * crash effect 0.5 units above ThisRoot and deactivates that root.
 */
using UnityEngine;

    /// <summary>
    /// 扎地面， 短的定身柱子
    /// </summary>
public class ObstacleStaticSpilingShort : ObstacleStill
{
    public RoadHelpCollider HelpCollider;

    void OnEnable()
    {
        // OnDisable removes this handler, so repeated enabling keeps a single subscription.
        HelpCollider.OnHitEvent += onHitChangeHandler;

        HelpCollider.Reset();
    }

    void OnDisable()
    {
        HelpCollider.OnHitEvent -= onHitChangeHandler;
    }

    void onHitChangeHandler(bool _bHit)
    {
        if (_bHit)
        {
            GameObject posParticle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE, false);

            posParticle.transform.parent = ThisRoot.transform;
            posParticle.transform.localPosition = new Vector3(0, 0.5f, 0);
            posParticle.transform.parent = null;

            ThisRoot.SetActive(false);
        }
    }
}
