/*
 * Ornament ids whose values match their suffixes, 1 and 2.
 */
using UnityEngine;

public enum OrnamentID
{
	ORNAMENT_01 = 1,
	ORNAMENT_02
}
