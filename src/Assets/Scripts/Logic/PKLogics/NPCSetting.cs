/// <summary>
/// NPC设置：NPC使用的技能
/// </summary>
public class NPCSetting
{
    /// <summary>
    /// Fixed at construction; GetNPCSetting builds a new one on each call.
    /// </summary>
    public SkillType CurSkillType { get; private set; }

    public NPCSetting(SkillType _skillType)
    {
        CurSkillType = _skillType;
    }
}
