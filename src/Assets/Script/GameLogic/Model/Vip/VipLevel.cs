/// <summary>
/// VIP等级（VipRunningData.CurVipLevel 的取值）
/// </summary>
public enum VipLevel
{
	Gold = 0,
	Platinum = 1,
	Diamonds = 2
}
