/*
 * NPC-thrown projectile that reacts to a collision by the other object's tag. Obstacles, the boss,
 * boss weapons, the player and TriggerEnter volumes deactivate it, with effects or damage where
 * they apply. A rival only makes it cycle its own collider, and trick pads are ignored from then
 * on.
 */
using System;
using UnityEngine;

/// <summary>
/// NPC投掷武器
/// </summary>
public class NPCWeapon : Weapon
{
    /// <summary>
    /// NPC类型
    /// </summary>
    public PKNPCType CurNPCType;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(PKNPCType _npcType, Transform _parentTrans, float _attack)
    {
        // Sets up the base weapon with its parent and attack first, then records the owning NPC
        // type.
        Init(_parentTrans, _attack);
        CurNPCType = _npcType;
    }

    public override void OnCollisionEnter(Collision collisionInfo)
    {
        // Branches are tested in order and the first match wins. Any tag listed in
        // RoleControl.tagHitHpMap counts as an obstacle and spawns a hit effect just in front of
        // this weapon's collider, destroyed after one second.
        if (RoleControl.tagHitHpMap.ContainsKey(collisionInfo.transform.tag))
        {
            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_OBSTACLE,
                    collider.transform.position + new Vector3(0f, 0f, -0.5f), Quaternion.identity, false);

            GameObject.Destroy(effectObj, 1f);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.CompareTag(CommonStr.Instance.DeathStr))
        {
            // Hitting the Death-tagged object damages the current boss by Attack truncated to an
            // int.
            BossLogicManager.m_pIns.CurBossLogic.BeAttack((int)Attack);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.collider.CompareTag(CommonStr.Instance.BossWeaponStr))
        {
            // A boss weapon is hit with zero damage, and this weapon disappears.
            collisionInfo.transform.GetComponent<BossWeapon>().BeHit(0);
            gameObject.SetActive(false);
        }
        else if (collisionInfo.collider.CompareTag(CommonStr.Instance.PlayerStr))
        {
            // Further contacts with the player are ignored. Damage applies only when the player is
            // neither dashing nor invincible, while the effect and deactivation happen either way.
            Physics.IgnoreCollision(collider, collisionInfo.collider);
            if (!RoleControl.m_pIns.m_bDash && !RoleRunLogic.m_pIns.BeInvincible)
            {
                RoleControl.m_pIns.PlayHurtAnimWithoutSoundAnim((int)Attack);
            }

            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_OBSTACLE,
                    transform.position + new Vector3(0f, 0f, -0.5f), Quaternion.identity, false);

            GameObject.Destroy(effectObj, 1f);

            gameObject.SetActive(false);
        }
        else if (collisionInfo.collider.CompareTag(CommonStr.Instance.RivalStr))
        {
            // A rival does not stop the weapon: it stays active, and only its own collider is
            // turned off and back on.
            collider.enabled = false;
            collider.enabled = true;
        }
        else if (collisionInfo.transform.tag.StartsWith("TriggerEnter"))
        {
            gameObject.SetActive(false);
        }
        else if (collisionInfo.transform.CompareTag(CommonStr.Instance.BounceTrickStr)
            || collisionInfo.transform.CompareTag(CommonStr.Instance.AccelerateTrickStr)
            || collisionInfo.transform.CompareTag(CommonStr.Instance.DecelerateTrickStr))
        {
            // This weapon ignores trick pads permanently, so it passes over them.
            Physics.IgnoreCollision(collisionInfo.collider, collider);
        }
    }
}
