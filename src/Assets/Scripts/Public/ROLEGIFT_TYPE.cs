/*
 * Role gift kinds numbered 1 to 3, starting from GOD_GIFT.
 */
using UnityEngine;

public enum ROLEGIFT_TYPE
{
	GOD_GIFT = 1,
	GODNESS_GIFT,
	IRONFACE_GIFT
}
