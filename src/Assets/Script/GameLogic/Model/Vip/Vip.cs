/// <summary>
/// Holds a player's VIP perks. The shown bonus rates are fractions, and PropExTimeLongRate turns
/// the prop-time rate into a multiplier, so 0.1 gives 1.1.
/// </summary>
public class Vip
{
    public int CurVipLevel { get; set; }
    /// <summary>金币加成(0.1为+10%)</summary>
    public float UPCoinRate4Show { get; set; }
    /// <summary>道具时长加成(0.1为+10%)</summary>
    public float PropExTimeLongRate4Show { get; set; }
    public int ReviveFreeCount { get; set; }
    public int PKFreeCount { get; set; }
    /// <summary>可同时解锁的宝箱数</summary>
    public int UnlockBoxNum { get; set; }

    /// <summary>道具时长的倍数</summary>
    public float PropExTimeLongRate
    {
        get { return 1 + PropExTimeLongRate4Show; }
    }
}
