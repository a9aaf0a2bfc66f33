/*
 * Lottery prizes, with None as 0 and the rest numbered 1 to 13 in order.
 */
using UnityEngine;

public enum LotteryItemType
{
	None,
	ScoreAdd,
	CoinAdd,
	Revive,
	Gem,
	SmallCoin,
	BigCoin,
	Again,
	IBPlane,
	IBDash,
	IBMoreHP,
	IPDash,
	IPShield,
	IPHealHP
}
