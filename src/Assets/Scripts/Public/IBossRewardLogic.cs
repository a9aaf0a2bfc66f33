/*
 * Drops rewards by REWARD_TYPE and exposes a settable Transform.
 */
using UnityEngine;

public interface IBossRewardLogic
{
	Transform Trans { get; set; }

	void DropRewards(REWARD_TYPE type);
}
