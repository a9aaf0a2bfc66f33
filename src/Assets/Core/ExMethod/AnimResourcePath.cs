/*
 * Holds one record of a key name, an animation clip name and a path, which ToString joins with
 * tabs.
 */
using UnityEngine;

public class AnimResourcePath 
{
	private string _keyName;

	public string KeyName
	{
		get { return _keyName; }
		set { _keyName = value; }
	}

	private string _animClipName;

	public string AnimClipName 
	{
		get { return _animClipName; }
		set { _animClipName = value; }
	}

	private string _animPath;

	public string AnimPath 
	{
		get { return _animPath; }
		set { _animPath = value; }
	}

	/// <summary>
	/// Convert to string.
	/// </summary>
	public override string ToString ()
	{
		// For example, key "run", clip "Run01" and path "Anim/Run" give "run\tRun01\tAnim/Run".
		return KeyName + "\t" + AnimClipName + "\t" + AnimPath;
	}
}
