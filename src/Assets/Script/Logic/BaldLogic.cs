/*
 * Boss whose hits can be dodged. On a dodge it plays a sound and an effect and takes no damage.
 */
using UnityEngine;

public class BaldLogic : BossLogic
{
    public AudioClip AvoidClip;
    public EFFECT_TYPE AvoidEffectType;

    public override void BeAttack(int inDamage)
    {
        if (!CanBeAttack())
            return;

        // Random.Range with ints excludes the max, giving 0–99. Values 0–19 are 20 of those 100,
        // so about one hit in five is dodged.
        if (UnityEngine.Random.Range(0, 100) < 20)
        {
            MyDebug.LogError("Avoid The Attack This Time !!!!!");
            MyDebug.LogError("Play Effect And Sound For This Avoid !!!!");
            SoundController.m_pIns.PlaySound(AvoidClip);
            EffectFactory.m_pInstance.CreateEffect(AvoidEffectType, false);
            return;
        }

        ComputeDamage(inDamage);
    }
}
