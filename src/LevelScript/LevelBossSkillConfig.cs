/*
 * Holds one boss skill's ID, name, animation clip, behavior type and parameter, auto-trigger type
 * and parameter, and start effect as auto-properties, and can copy itself.
 */
using System;

public class LevelBossSkillConfig : ICloneable
{
    public LevelBossSkillConfig()
    {
    }
    object ICloneable.Clone()
    {
        return this.Clone();
    }    
    public int Id
    {
        get;
        set;
    }
    
    public string SkillName
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能动画切片
    /// </summary>
    public string SkillAnimClip
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能效果类型	
    /// </summary>
    public int SkillBehaviorType
    {
        get;
        set;
    }
    
    /// <summary>
    /// 效果参数，当SkillBehaviorType是LASER时，参数表示毫秒；BULLET时，参数表示每隔多少毫秒预警查找一次角色方位
    /// </summary>
    public string SkillBehaviorParam
    {
        get;
        set;
    }
    
    /// <summary>
    /// 自动触发类型
    /// </summary>
    public int AutoTriggerType
    {
        get;
        set;
    }
    
    /// <summary>
    /// 自动触发参数
    /// </summary>
    public string AutoTriggerParam
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能起始特效
    /// </summary>
    public string SkillStartFx
    {
        get;
        set;
    }
    
    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every property here is an int or a string, and strings
    /// are immutable, so changing a copy's property never changes the original. The explicit
    /// ICloneable.Clone returns this same copy as an object.
    /// </summary>
    public LevelBossSkillConfig Clone()
    {
        return (LevelBossSkillConfig)this.MemberwiseClone();
    }
}
