/*
 * A boss whose hits can rebound. On each accepted attack there is a 50-in-100 chance that the hero
 * takes the same damage as a monster hit, with sound and effect. The boss's ComputeDamage runs
 * either way.
 */
using UnityEngine;

public class SnakeLogic : BossLogic
{
    public AudioClip HeroBeAttackClip = null;

    public EFFECT_TYPE HeroBeAttackEffectType;

    public override void BeAttack(int inDamage)
    {
        if (!CanBeAttack())
            return;

        if (Random.Range(0, 100) < 50)
        {
            MyDebug.LogError("Hero Be Hurt Too This Time !!!!!");
            MyDebug.LogError("Play Effect And Sound For This!!!!");
            RoleRunLogic.m_pIns.BeAttack(DEATH_TYPE.MONSTER, inDamage);
            SoundController.m_pIns.PlaySound(HeroBeAttackClip);
            EffectFactory.m_pInstance.CreateEffect(HeroBeAttackEffectType, false);
        }
        
        ComputeDamage(inDamage);
    }
}
