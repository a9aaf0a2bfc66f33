/*
 * Parses "type;time;jumpSpeed;jumpHeight" where only the type is required; missing fields default
 * to 0.2, 3 and 0, so "1;0.5" gives TurnTime 0.5, TurnJumpSpeed 3 and TurnJumpHeight 0.
 * ProvideParamStr writes all four back in that order.
 */
using UnityEngine;

public class SkillBehaviorTurnParam:SkillBehaviorParamBase
{
	public SkillTurnType SkillTurnType;
	public float TurnTime;
	public float TurnJumpSpeed;
	public float TurnJumpHeight;

	public SkillBehaviorTurnParam():base()
	{
	}

	public override void Parse (string str)
	{
		if(str == null)
		{
			return;
		}
		base.Parse (str);

		string [] strArr = str.Split(';');
		SkillTurnType = (SkillTurnType)(int.Parse(strArr[0]));
		if(strArr.Length > 1)
		{
			TurnTime = float.Parse(strArr[1], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			TurnTime = 0.2f;
		}
		if(strArr.Length > 2)
		{
			TurnJumpSpeed = float.Parse(strArr[2], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			TurnJumpSpeed = 3;
		}
		if(strArr.Length > 3)
		{
			TurnJumpHeight = float.Parse(strArr[3], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			TurnJumpHeight = 0;
		}
	}

	public override void ProvideParamStr ()
	{
		base.ProvideParamStr ();
		_param = ((int)SkillTurnType).ToString() + ";" + TurnTime.ToString() + ";" + TurnJumpSpeed.ToString() + ";" + TurnJumpHeight;
	}
}
