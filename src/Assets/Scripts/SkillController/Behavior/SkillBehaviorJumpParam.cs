/*
 * Parses "speed;acceleration" with the invariant culture, e.g. "12;30" gives JumpSpeed 12 and
 * JumpAcc 30; both fields are required, and a null string leaves them unchanged.
 */
using UnityEngine;

public class SkillBehaviorJumpParam:SkillBehaviorParamBase
{
	public float JumpSpeed;
	public float JumpAcc;

	public SkillBehaviorJumpParam():base()
	{
	}

	public override void Parse (string str)
	{
		if(str == null)
		{
			return;
		}
		base.Parse (str);

		string[] strArr = str.Split(';');
		JumpSpeed = float.Parse(strArr[0], System.Globalization.CultureInfo.InvariantCulture);
		JumpAcc = float.Parse(strArr[1], System.Globalization.CultureInfo.InvariantCulture);

	}

	public override void ProvideParamStr ()
	{
		base.ProvideParamStr ();
		_param = JumpSpeed.ToString() + ";" + JumpAcc.ToString();
	}
}
