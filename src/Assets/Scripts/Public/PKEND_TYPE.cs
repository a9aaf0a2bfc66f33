/*
 * Ways a PK ends, by player or NPC death or by reaching the end, numbered 1 to 4.
 */
using UnityEngine;

public enum PKEND_TYPE
{
	PlayerDeath = 1,
	NPCDeath,
	PlayerReachEnd,
	NPCReachEnd
}
