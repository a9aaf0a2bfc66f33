/*
 * Reward kinds HitReward 0, SmallReward 1 and DeathReward 2, as taken by the boss DropRewards
 * methods.
 */
using UnityEngine;

public enum REWARD_TYPE
{
	HitReward,
	SmallReward,
	DeathReward
}
