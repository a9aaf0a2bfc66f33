/*
 * A pooled projectile that the hero holds and then throws. Init parents it to the hand, kinematic
 * and set as a trigger. ThrowAway detaches it, turns physics on and pushes it along the role's
 * heading as a solid collider. Reset detaches it, turns physics off and hides its effect. On a
 * collision, the other object's tag decides who takes damage, and in most branches the weapon
 * hides itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Both components are required because the code reads transform.rigidbody and transform.collider
/// directly.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Weapon : MonoBehaviour
{
    public WeaponType WeaponType;
    public GameObject WeaponSpecialEffect;
    private float attack;
    /// <summary>
    /// Overwritten on every throw, so the inspector value is only a starting default.
    /// </summary>
    public Vector3 ForceDirect = new Vector3(0, 0, 10);
    public float ForceValue = 200;
    public float Attack
    {
        get { return attack; }
        private set { attack = value; }
    }

    private Transform parentTrans;



    public virtual void ThrowAway(object param=null)
    {
        gameObject.SetActive(true);
        WeaponSpecialEffect.SetActive(true);
        // Zeroing the local position while still parented puts the weapon at the hand's origin.
        // Unparenting on the next line then keeps that world position.
        transform.localPosition = Vector3.zero;
        transform.parent = null;
        transform.localRotation = RoleControl.m_pIns.transform.rotation;
        transform.rigidbody.isKinematic = false;
        float angle = RoleControl.m_pIns.transform.eulerAngles.y * Mathf.Deg2Rad;
        // While the role follows a road point, the yaw is bent toward RotatePos. cos is the cosine
        // between the role's forward vector and the vector to that point. For example, a point
        // straight ahead gives cos 1, acos 0, so the yaw is unchanged. A point straight behind
        // gives cos -1 and turns the yaw by -180 degrees.
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null)
        {
            IRoleMove rolemove = RoleControl.m_pIns.RoleMove as RoleMoveFollowPoint;
            Vector3 size = (rolemove as RoleMoveFollowPoint).RotatePos-RoleControl.m_pIns.transform.transform.position;
            float cos = Vector3.Dot(RoleControl.m_pIns.transform.forward, size) / RoleControl.m_pIns.transform.forward.magnitude / size.magnitude;
            angle = (RoleControl.m_pIns.transform.eulerAngles.y + Mathf.Sign(cos) * Mathf.Acos(cos) * Mathf.Rad2Deg) * Mathf.Deg2Rad;
        }
        // Builds a flat vector of length 10 along the yaw. For example, yaw 90 degrees gives (10,
        // 0, 0) and yaw 0 gives (0, 0, 10).
        float x = 10 * (float)Math.Sin(angle);
        float z = 10 * (float)Math.Cos(angle);
        ForceDirect = new Vector3(x, 0, z);
        // Velocity is cleared first so a pooled weapon does not carry speed from its last flight.
        // The force is scaled by the global speed times ForceValue minus 20, which is 180 for the
        // default.
        transform.rigidbody.velocity = Vector3.zero;
        transform.rigidbody.AddForce(ForceDirect * (SpeedManager.m_pIns.speed * (ForceValue - 20)));
        // Switching from trigger to solid collider is what lets OnCollisionEnter fire during
        // flight.
        transform.collider.isTrigger = false;
    }
    

    public virtual void Init(Transform _parentTrans, float _attack)
    {
        Reset();
        gameObject.SetActive(true);
        transform.parent = _parentTrans;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        // While held, the weapon is kinematic and a trigger, so it neither falls nor pushes
        // anything it touches.
        transform.rigidbody.isKinematic = true;
        transform.collider.isTrigger = true;
        Attack = _attack;
        parentTrans = _parentTrans;
    }

    public virtual void Reset()
    {
        // Detaches and disables physics, but leaves the GameObject active. Callers hide it
        // separately.
        transform.parent =null;
        transform.rigidbody.isKinematic = true;
        transform.collider.isTrigger = true;
        WeaponSpecialEffect.SetActive(false);
    }

    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        // Obstacles listed in RoleControl.tagHitHpMap, and car or flower-car tags, show a hit
        // effect for one second and stop the weapon.
        if (RoleControl.tagHitHpMap.ContainsKey(collisionInfo.transform.tag) ||
            collisionInfo.transform.tag.StartsWith(CommonStr.Instance.CarStr) ||
            collisionInfo.transform.tag.StartsWith(CommonStr.Instance.FlowerCarStr))
        {
            GameObject hitEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_OBSTACLE, collider.transform.position + new Vector3(0, 0, -0.5f), Quaternion.identity);
            GameObject.Destroy(hitEffect, 1f);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.CompareTag(CommonStr.Instance.DeathStr))
        {
            // Damage values throughout are Attack truncated to int, so an Attack of 1.9 deals 1.
            BossLogicManager.m_pIns.CurBossLogic.BeAttack((int)Attack);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.CompareTag(CommonStr.Instance.Monster))
        {
            ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.BeAttack((int)Attack);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.collider.CompareTag(CommonStr.Instance.BossWeaponStr))
        {
            collisionInfo.transform.GetComponent<BossWeapon>().BeHit(0);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.collider.CompareTag((CommonStr.Instance.PlayerStr)))
        {
            // A hit on the player turns the collider off and on and leaves the weapon active.
            this.collider.enabled = false;
            this.collider.enabled = true;
        }

        else if (collisionInfo.collider.CompareTag(CommonStr.Instance.RivalStr))
        {
            // Further contacts with this rival are ignored. Damage is (int)(Attack/5 * random 0.8
            // to 1.2) + 3. For example, Attack 50 gives 10 scaled to 8 to 12, which truncates and
            // adds 3 for 11 to 15.
            Physics.IgnoreCollision(this.collider, collisionInfo.collider);
            PKControl pkControlTarget = (PKControl)collisionInfo.gameObject.GetComponent(typeof(PKControl));
            pkControlTarget.BeAttack((int)((Attack / 5) * UnityEngine.Random.Range(0.8f, 1.2f))+3);
            GameObject hitEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_OBSTACLE, transform.position + new Vector3(0, 0, -0.5f), Quaternion.identity);
            GameObject.Destroy(hitEffect, 1f);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.tag.StartsWith("TriggerEnter"))
        {
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.CompareTag(CommonStr.Instance.BounceTrickStr)
            || collisionInfo.transform.CompareTag(CommonStr.Instance.AccelerateTrickStr)
            || collisionInfo.transform.CompareTag(CommonStr.Instance.DecelerateTrickStr))
        {
            // Trick objects are ignored from now on, so the weapon keeps flying through them.
            Physics.IgnoreCollision(collisionInfo.collider, collider);
        }
        // Checked after the tag chain whatever branch ran. An AnimaController target takes damage
        // at the first contact point and the weapon hides.
        AnimaController newTarget = collisionInfo.transform.GetComponent<AnimaController>();
        if (newTarget != null)
        {
            if (newTarget.Character != null)
            {
                newTarget.Character.Damage((int)Attack, collisionInfo.contacts[0].point);
            }
            gameObject.SetActive(false);
        }
    }


}
