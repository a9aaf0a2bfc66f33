/*
 * Progress kinds, with None as 0 and nine kinds numbered 1 to 9.
 */
using UnityEngine;

public enum ProgressType
{
	None,
	BPaperPlane,
	BDash,
	PShield,
	CPJump,
	CPMagnet,
	CPPaperPlane,
	Dash,
	Titan,
	Lightning
}
