/*
 * Turns a monster into a fruit: adds SkillEV to the NPC's score, spawns a hit effect near the
 * monster, spawns a fruit there raised one unit, then destroys the monster.
 */
using UnityEngine;

public class NPCSkillAnim2Fruit : NPCSkillBase
{
    public override void Init()
    {
        CurSkillType = SkillType.Anim2Fruit;
        base.Init();
    }

    public void UseAnim2FruitSkill(Transform _monsterTrans, PKControl _pkControl)
    {
        PKLogic.m_pIns.UpdateScore(_pkControl.CurNPCType, (int)SkillEV);
        GameObject hitEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_MONSTER,
                    _monsterTrans.localPosition + new Vector3(0f, 0.5f, 2f), Quaternion.identity, false);
        SceneBuilder.m_pIns.GenerateFruit(_monsterTrans).transform.localPosition += new Vector3(0, 1, 0);
        GameObject.Destroy(_monsterTrans.gameObject);
    }
}
