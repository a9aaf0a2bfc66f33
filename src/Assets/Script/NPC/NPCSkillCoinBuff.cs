/// <summary>
/// Scales a coin amount by SkillEV as a percentage, truncated; 250 coins with SkillEV 20 gives 50.
/// </summary>
public class NPCSkillCoinBuff : NPCSkillBase
{
    public override void Init()
    {
        CurSkillType = SkillType.CoinBuff;
        base.Init();
    }

    public int UseCoinBuffSkill(int _coin)
    {
        return (int)(_coin * SkillEV / 100);
    }
}
