/*
 * Boss messages: LEVEL_BOSS_DIE is 0 and LEVEL_BOSS_APPEAR_END is 1.
 */
using UnityEngine;

public enum LEVEL_BOSS_MSG
{
	LEVEL_BOSS_DIE,
	LEVEL_BOSS_APPEAR_END
}
