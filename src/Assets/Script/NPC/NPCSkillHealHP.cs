/// <summary>
/// Heals one HP each time the given length passes a new multiple of SkillEV; with SkillEV 50,
/// lengths 50, 100 and 150 heal once each.
/// </summary>
public class NPCSkillHealHP: NPCSkillBase
{
    private int lastHeal;

    public override void Init()
    {
        CurSkillType = SkillType.HealHP;
        base.Init();
        lastHeal = 0;
    }

    public void UseHealHPSkill(PKControl _pkControl, float _length)
    {
        int newHeal = (int)_length / (int)SkillEV;
        if (lastHeal < newHeal)
        {
            lastHeal = newHeal;
            _pkControl.HealHP(1);
        }
    }
}
