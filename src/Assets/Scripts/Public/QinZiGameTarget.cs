/*
 * QinZi game targets from HIGHERSCORE 1 through MORENUMBER 5.
 */
using UnityEngine;

public enum QinZiGameTarget
{
	HIGHERSCORE = 1,
	MORECOINS,
	MOREFRUIT,
	MOREMONSTER,
	MORENUMBER
}
