/*
 * Magic box kinds numbered from 1: MBScore 1, MBCoin 2, MBHurt 3.
 */
using UnityEngine;

public enum MagicBoxType
{
	MBScore = 1,
	MBCoin,
	MBHurt
}
