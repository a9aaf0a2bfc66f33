/*
 * Payment channel ids 0 to 2, with PC_GOOGLE as the zero default.
 */
using UnityEngine;

public enum PAY_CHANNEL
{
	PC_GOOGLE,
	PC_APPLE,
	PC_THREENET
}
