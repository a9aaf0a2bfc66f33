/*
 * Contract for a layout that switches into or out of 360 mode.
 */
using UnityEngine;

public interface I360SDKLayout
{
	void SwitchIn360Mode(bool _beIn360Mode);
}
