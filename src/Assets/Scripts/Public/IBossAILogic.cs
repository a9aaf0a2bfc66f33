/*
 * Boss logic contract: setup, tutorial hunting, handling hero turns and damage, an update call and
 * drops by REWARD_TYPE.
 */
using UnityEngine;

public interface IBossAILogic
{
	void LogicInfoInit();

	void StartTutorialHunting();

	void FnishTutorialHunting();

	void HeroTurningMsg(ROLE_ACTION inTurnAction);

	void ProcessBeAttackMsg(int inDamage);

	void CallUpdate();

	void BeAttack(int inDamage);

	void DropRewards(REWARD_TYPE type);
}
