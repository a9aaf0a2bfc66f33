/*
 * Moving obstacle that rotates itself around CenterPoint about the world left axis on each
 * MoveLogic call. On a help-collider hit it spawns a crash effect and hides its root.
 */
using UnityEngine;

public class ObstacleSpilingLong : ObstacleMove
{
    public float AngleRate;
    public GameObject CenterPoint;
    public RoadHelpCollider HelpCollider;

    public override void Init()
    {
        TriggerMoveLength = 60f;
        MoveRate = 12f;
        AngleRate = 150f;
    }

    public override void MoveLogic()
    {
        // AngleRate is in degrees per second; with 150 and a 0.02 s frame, each step turns 3
        // degrees.
        transform.RotateAround(CenterPoint.transform.position, Vector3.left, AngleRate * Time.deltaTime);
    }


    public override void OnEnable()
    {
        base.OnEnable();

        HelpCollider.OnHitEvent += onHitChangeHandler;
        HelpCollider.Reset();
    }

    void OnDisable()
    {
        HelpCollider.OnHitEvent -= onHitChangeHandler;
    }

    /// <summary>
    /// On a hit the effect is placed 0.5 units above ThisRoot and detached before the root is
    /// deactivated.
    /// </summary>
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
