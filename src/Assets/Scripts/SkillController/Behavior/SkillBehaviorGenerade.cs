/*
 * Fires a boss gimmick attack in one call: Trigger sets the skill animation name, makes this
 * character the current level boss logic, builds a BossAttackInfo from the Generade parameters,
 * hands it to BossAttackInfoManager and then ends the skill straight away.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBehaviorGenerade : SkillBehaviorBase
{
    public SkillBehaviorGenerade()
    {

    }

    public override void Init(SkillController skillCtrl, LevelBossSkillConfig data)
    {
        base.Init(skillCtrl, data);
    }

    public override void Trigger(string param = null)
    {
        base.Trigger(param);
        SkillBehaviorGeneradeParam behaviorParam = _skillBehaviorParam as SkillBehaviorGeneradeParam;

        SkillCtrl.Character.AnimaCtrl.TempSkillAnimName = _data.SkillAnimClip;
        BossLogicManager.m_pIns.CurLevelBossLogic = SkillCtrl.Character;

        // The count range runs from Count to Count+1, so Count 3 gives Range<int>(3, 4).
        BossAttackInfo info = new BossAttackInfo(
            ConfigBossType.BOSS_GIMMICK,
            new Range<float>(0, 0),
            new Range<int>(behaviorParam.Count, behaviorParam.Count+1),
            new List<BossWeaponType>() { behaviorParam.BombType},
            0f);
        BossAttackInfoManager.m_pIns.CurBossInfo = info;
        BossAttackInfoManager.m_pIns.innerCallAttack(behaviorParam.WarningTime, behaviorParam.GeneradeRandomPosMin,behaviorParam.BombDis);
        // End comes in the same call as the attack request.
        End();
    }

    public override void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        base.Update();
    }

    public override void End()
    {
        base.End();
    }
}
