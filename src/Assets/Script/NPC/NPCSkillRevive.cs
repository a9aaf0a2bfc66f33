/*
 * One-shot revive: the first UseReviveSkill after Init revives the NPC, ends any dash, plays a
 * revive effect and trims speed above a threshold, then returns true; later calls return false
 * until Init runs again.
 */
using UnityEngine;

public class NPCSkillRevive : NPCSkillBase
{
    private int reviveCounts = 1;

    public override void Init()
    {
        CurSkillType = SkillType.Revive;
        base.Init();
        reviveCounts = 1;
    }

    public bool UseReviveSkill(PKControl _pkControl)
    {
        if (reviveCounts > 0)
        {
            MyDebug.LogError("Use Skill To Revive!!!");
            _pkControl.SetEnableSorbCoin(false);
            // SkillEV is read as a percentage, so 50 passes 0.5 to Revive.
            _pkControl.Revive(SkillEV / 100f);
            _pkControl.CurSpeedManager.SetEnable();
            EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_REVIVE, _pkControl.transform.position,
                                                _pkControl.transform.rotation, false);
            if (_pkControl.CurSpeedManager.speed > SpeedManager.REVIVE_TEST_SPEED)
            {
                _pkControl.CurSpeedManager.ChangeSpeed(-SpeedManager.REVIVE_REDUCE_SPEED);
            }
            reviveCounts--;
            return true;
        }
        return false;
    }
}
