using System;

public class LevelBossAIConfig : ICloneable
{
    /// <summary>
    /// A public parameterless constructor satisfies new() constraints such as the one on
    /// CSVTools.LoadAndAnalyse.
    /// </summary>
    public LevelBossAIConfig()
    {
    }
    /// <summary>
    /// The interface method forwards to the typed Clone, so both return the same shallow copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }
    /// <summary>
    /// 序号，无用
    /// </summary>
    public int Id
    {
        get;
        set;
    }

    /// <summary>
    /// AI编号
    /// </summary>
    public int AIId
    {
        get;
        set;
    }
    
    /// <summary>
    /// 对应行为列表，参考LevelAIBehavior (LevelBossConfig.Behavior)
    /// </summary>
    public int LevelBossId
    {
        get;
        set;
    }
    
    /// <summary>
    /// 只执行一次
    /// </summary>
    public bool TriggerOnce
    {
        get;
        set;
    }
    
    /// <summary>
    /// 触发条件, 参考LevelAICondition
    /// </summary>
    public int TriggerConditionType
    {
        get;
        set;
    }
    
    /// <summary>
    /// 触发条件的参数列表，推荐配置为：param1:param2
    /// </summary>
    public string TriggerParam
    {
        get;
        set;
    }
    
    /// <summary>
    /// 执行的BOSS技能Id(引自LevelBossSkillConfig.cs),默认执行2区间的技能
    /// </summary>
    public int SkillId
    {
        get;
        set;
    }    
    
    /// <summary>
    /// 执行的技能,如果同时存在SkillId，则此变量失效
    /// </summary>
    public string SkillParam
    {
        get;
        set;
    }
    
    /// <summary>
    /// A shallow copy is enough because every member is an int, bool or immutable string. A mutable
    /// reference member added later would be shared between copies.
    /// </summary>
    public LevelBossAIConfig Clone()
    {
        return (LevelBossAIConfig)this.MemberwiseClone();
    }
}
