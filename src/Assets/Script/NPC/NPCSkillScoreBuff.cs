/// <summary>
/// Scales a score by SkillEV as a percentage, truncated; 300 with SkillEV 10 gives 30.
/// </summary>
public class NPCSkillScoreBuff : NPCSkillBase
{
    public override void Init()
    {
        CurSkillType = SkillType.ScoreBuff;
        base.Init();
    }

    public int UseScoreBuffSkill(int _score)
    {
        return (int)(_score * SkillEV / 100);
    }
}
