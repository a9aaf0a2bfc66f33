/*
 * Two languages, with ENGLISH as the zero default and CHINESE as 1.
 */
using UnityEngine;

public enum LANGUAGE_TYPE
{
	ENGLISH,
	CHINESE
}
