/// <summary>
/// NPC AI配置（按AI等级）：换道间隔与概率、攻击间隔、追赶距离与间隔
/// </summary>
public class NPCAI
{
    public int AILevel { get; private set; }
    public float SwitchCD { get; private set; }
    public int SwitchPro { get; private set; }
    public float AtkCD { get; private set; }
    public float FarDis { get; private set; }
    public float FollowCD { get; private set; }

    /// <summary>
    /// Values are fixed at construction. PKNPCConfigInfo builds one of these per AIs/AI element,
    /// keyed by LV, and also passes that LV as AILevel.
    /// </summary>
    public NPCAI(int _aiLevel, float _switchCD, int _switchPro, float _atkCD, float _farDis, float _followCD)
    {
        AILevel = _aiLevel;
        SwitchCD = _switchCD;
        SwitchPro = _switchPro;
        AtkCD = _atkCD;
        FarDis = _farDis;
        FollowCD = _followCD;
    }
}
