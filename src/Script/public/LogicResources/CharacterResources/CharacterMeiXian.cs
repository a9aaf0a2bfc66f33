/*
 * Derives from CharacterBase without adding or overriding anything.
 */
using UnityEngine;

public class CharacterMeiXian : CharacterBase
{
	
}
