/*
 * Parses "changeId;delay;aiId" with all three fields required, e.g. "205;1.2;3" sets ChangeId 205,
 * ChangeDealy 1.2 and ChangeAIId 3; ProvideParamStr writes them back in that order.
 */
using UnityEngine;

public class SkillBehaviorShapeChangeParam:SkillBehaviorParamBase
{
	public int ChangeId;
	public float ChangeDealy;
	public int ChangeAIId;

	public SkillBehaviorShapeChangeParam():base()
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
		ChangeId = int.Parse(strArr[0]);
		ChangeDealy = float.Parse(strArr[1], System.Globalization.CultureInfo.InvariantCulture);
		ChangeAIId = int.Parse(strArr[2]);

	}

	public override void ProvideParamStr ()
	{
		base.ProvideParamStr ();
		_param = ChangeId.ToString() + ";" + ChangeDealy.ToString() + ";" + ChangeAIId.ToString();
	}
}
