/// <summary>
/// Base for NPC skills: a subclass must set CurSkillType before calling Init, which caps the
/// current hero's level at 30 and reads SkillEV for that type and level.
/// </summary>
public abstract class NPCSkillBase
{

    public SkillType CurSkillType;

    protected int SkillLevel;

    public float SkillEV
    {
        get;
        private set;
    }

    public virtual void Init()
    {
        SkillLevel = GameRunningData.m_pIns.GetPropertyAndSkillLevel(GameRunningData.m_pIns.CurHeroType);
        if (SkillLevel >= 30)
        {
            SkillLevel = 30;
        }
        SkillEV = SkillManager.m_pIns.SkillConfigObj.SkillMap[CurSkillType].LevelEVMap[SkillLevel];
    }
}
