/*
 * PK status values from Running 1 through RealDead 6, with Dead 4 and RealDead 6 kept separate.
 */
using UnityEngine;

public enum PKStatus
{
	Running = 1,
	Dashing,
	BeAttack,
	Dead,
	Revive,
	RealDead
}
