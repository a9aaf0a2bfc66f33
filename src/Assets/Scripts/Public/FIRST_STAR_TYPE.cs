/*
 * Bit flags 1, 2, 4 and 8, with STAR_1 implicitly 2, so values can be combined.
 */
using System;
using UnityEngine;

[Flags]
public enum FIRST_STAR_TYPE
{
	STAR_0 = 1,
	STAR_1,
	STAR_2 = 4,
	STAR_3 = 8
}
