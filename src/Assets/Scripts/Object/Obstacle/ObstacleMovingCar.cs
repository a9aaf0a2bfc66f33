/*
 * Car obstacle that moves through ObstacleMove. When its RoadHelpCollider reports a hit, it
 * disables its own collider, leaves a crash effect behind and hides the whole obstacle root.
 */
using UnityEngine;

public class ObstacleMovingCar : ObstacleMove
{
    public RoadHelpCollider HelpCollider;
    public Collider SelfCollider;

    public override void Init()
    {
        TriggerMoveLength = 60;
        MoveRate = 8f;
    }

    /// <summary>
    /// Hitting anything whose tag starts with "TriggerEnter" pushes the car 30 units further along
    /// local z.
    /// </summary>
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.transform.tag.StartsWith("TriggerEnter"))
        {
            transform.localPosition = transform.localPosition + new Vector3(0, 0, 30);
        }        
    }

    public override void OnEnable()
    {
        base.OnEnable();

        SelfCollider.enabled = true;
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
            SelfCollider.enabled = false;
            GameObject posParticle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE, false);

            // The effect is parented to ThisRoot only to place it one unit above the root, then
            // detached, so it stays visible after ThisRoot is deactivated below.
            posParticle.transform.parent = ThisRoot.transform;
            posParticle.transform.localPosition = new Vector3(0, 1f, 0);
            posParticle.transform.parent = null;

            ThisRoot.SetActive(false);
        }
    }

}
