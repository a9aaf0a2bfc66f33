/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using GameLogicNew.RoleLogicNew;

public class CharacterBaseInfo : MonoBehaviour {
}
