/*
 * Reward kinds numbered from 1; this DeathReward is 1, while the one in REWARD_TYPE is 2.
 */
using UnityEngine;

public enum RewardType
{
	DeathReward = 1,
	FallReward,
	ExReward,
	CommonReward
}
