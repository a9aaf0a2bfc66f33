/*
 * Eight PK NPC roles whose values match their suffixes, 1 to 8.
 */
using UnityEngine;

public enum PKNPCType
{
	Role1 = 1,
	Role2,
	Role3,
	Role4,
	Role5,
	Role6,
	Role7,
	Role8
}
