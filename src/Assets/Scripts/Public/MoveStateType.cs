/*
 * Move states, in which None 0 is a separate value from MoveStateNone 2.
 */
using UnityEngine;

public enum MoveStateType
{
	None,
	MoveStateRunning,
	MoveStateNone
}
