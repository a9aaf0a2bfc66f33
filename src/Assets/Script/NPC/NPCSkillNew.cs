/// <summary>
/// Adds SkillEV, truncated, to this NPC's gold and lowers its score by SCORE_AFFECT_COINS times
/// that same amount.
/// </summary>
public class NPCSkillNew : NPCSkillBase
{
    public override void Init()
    {
        CurSkillType = SkillType.SkillNew;
        base.Init();
    }

    public void UseSkill(PKControl _pkControl)
    {
        PKLogic.m_pIns.CurNPCMap[_pkControl.CurNPCType].CurStatisticsInfo.Gold += (int)SkillEV;
        PKLogic.m_pIns.UpdateScore(_pkControl.CurNPCType, -1 * PKLogic.SCORE_AFFECT_COINS * (int)SkillEV);
    }
}
