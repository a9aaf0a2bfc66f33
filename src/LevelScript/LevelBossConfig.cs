using System;

/// <summary>
/// Boss definition. Healths, HealthLength and HealthBarOffset are kept as raw strings; this class
/// does not parse them.
/// </summary>
public class LevelBossConfig : ICloneable
{
    /// <summary>
    /// Keep a public parameterless constructor for new()-constrained loaders.
    /// </summary>
    public LevelBossConfig()
    {
    }
    /// <summary>
    /// Explicit ICloneable implementation that returns the typed shallow copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// 序号
    /// </summary>
    public int Id
    {
        get;
        set;
    }
    
    /// <summary>
    /// Boss模型
    /// </summary>
    public string ModelName
    {
        get;
        set;
    }
    
    /// <summary>
    /// 高度
    /// </summary>
    public float Height
    {
        get;
        set;
    }
    
    /// <summary>
    /// BOSS类型
    /// </summary>
    public int LevelBossType
    {
        get;
        set;
    }

    /// <summary>
    /// 血条块数
    /// </summary>
    public string Healths
    {
        get;
        set;
    }
    
    /// <summary>
    /// 血条长度
    /// </summary>
    public string HealthLength
    {
        get;
        set;
    }
    
    /// <summary>
    /// 血条偏移
    /// </summary>
    public string HealthBarOffset
    {
        get;
        set;
    }
    
    /// <summary>
    /// 防御
    /// </summary>
    public int Defence
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能1
    /// </summary>
    public int Skill1
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能2
    /// </summary>
    public int Skill2
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能3
    /// </summary>
    public int Skill3
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能4
    /// </summary>
    public int Skill4
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能5
    /// </summary>
    public int Skill5
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能6
    /// </summary>
    public int Skill6
    {
        get;
        set;
    }
    
    /// <summary>
    /// 技能7
    /// </summary>
    public int Skill7
    {
        get;
        set;
    }
    
    /// <summary>
    /// 相机运动距离
    /// </summary>
    public float CameraMVDistance
    {
        get;
        set;
    }
    
    /// <summary>
    /// 能否切换列
    /// </summary>
    public bool CanChangeRow
    {
        get;
        set;
    }
    
    /// <summary>
    /// boss处罚镜头动画时的高度
    /// </summary>
    public float OperaterPosY
    {
        get;
        set;
    }
    
    /// <summary>
    /// 出现特效
    /// </summary>
    public string AppearEffect
    {
        get;
        set;
    }
    
    public LEVEL_GOAL_TYPE BossDestType
    {
        get;
        set;
    }
    
    public string DieEffect
    {
        get;
        set;
    }
    /// <summary>
    /// MemberwiseClone copies the fields one by one. The strings are immutable and the numbers and
    /// bools are values, so changing a copy's properties leaves the source unchanged.
    /// </summary>
    public LevelBossConfig Clone()
    {
        return (LevelBossConfig)this.MemberwiseClone();
    }
}
