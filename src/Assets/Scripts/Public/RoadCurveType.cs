/*
 * Road curve kinds: None 0 or Normal 1.
 */
using UnityEngine;

public enum RoadCurveType
{
	None,
	Normal
}
