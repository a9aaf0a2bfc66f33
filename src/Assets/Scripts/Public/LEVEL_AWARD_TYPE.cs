/// <summary>
/// Six level award categories numbered 0 to 5, starting from Rank.
/// </summary>
public enum LEVEL_AWARD_TYPE
{
	Rank,
	PK,
	ParentChild,
	BearBox,
	RewardBox,
	BigMatch
}
