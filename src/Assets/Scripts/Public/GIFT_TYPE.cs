/*
 * Four gift kinds with default values 0 through 3.
 */
using UnityEngine;

public enum GIFT_TYPE
{
	GIFT_TYPE_1,
	GIFT_TYPE_2,
	GIFT_TYPE_3,
	GIFT_TYPE_4
}
