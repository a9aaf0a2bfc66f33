/*
 * Question states REGULATION 1, ANSWER 2 and FINISH 3, so zero has no name.
 */
using UnityEngine;

public enum QuestionState
{
	REGULATION = 1,
	ANSWER,
	FINISH
}
