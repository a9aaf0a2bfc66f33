/*
 * Three IB item kinds, from EX_HP 0 through EX_COIN 2.
 */
using UnityEngine;

public enum LEVEL_IB_ITEM
{
	EX_HP,
	EX_SCORE,
	EX_COIN
}
