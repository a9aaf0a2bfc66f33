/// <summary>
/// Extends an item's duration by adding SkillEV; a length of 5 with SkillEV 2 returns 7.
/// </summary>
public class NPCSkillMoreTime4Item: NPCSkillBase
{
    public override void Init()
    {
        CurSkillType = SkillType.MoreTime4Item;
        base.Init();
    }

    public float UseMoreTime4ItemSkill(float _timeLength)
    {
        return _timeLength + SkillEV;
    }
}
