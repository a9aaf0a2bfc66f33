/*
 * QinZi states REGULATION 1, GOAL 2 and RESULT 3, so zero has no name.
 */
using UnityEngine;

public enum QinZiState
{
	REGULATION = 1,
	GOAL,
	RESULT
}
