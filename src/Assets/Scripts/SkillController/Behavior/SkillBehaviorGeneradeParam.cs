/*
 * Reads and writes the Generade settings as a semicolon string: Parse fills six required fields
 * and an optional seventh, and ProvideParamStr writes them back in the same order.
 */
using UnityEngine;

public class SkillBehaviorGeneradeParam:SkillBehaviorParamBase
{
	public float WarningTime;
	public int GeneradeRandomPosMin;
	public int GeneradeRandomPosMax;
	public float Speed;
	public int Count;
	public BossWeaponType BombType;
    public float BombDis;

	public SkillBehaviorGeneradeParam():base()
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
		WarningTime = float.Parse(strArr[0], System.Globalization.CultureInfo.InvariantCulture);
		GeneradeRandomPosMin = int.Parse(strArr[1]);
		GeneradeRandomPosMax = int.Parse(strArr[2]);
		Speed = float.Parse(strArr[3], System.Globalization.CultureInfo.InvariantCulture);
		Count = int.Parse(strArr[4]);
		BombType = (BossWeaponType)(int.Parse(strArr[5]));
		// BombDis is optional and defaults to 8, so "1.5;2;5;10;3;1" parses with BombDis 8.
		if(strArr.Length > 6)
		{
			BombDis = float.Parse(strArr[6], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			BombDis = 8;
		}
	}

	public override void ProvideParamStr ()
	{
		base.ProvideParamStr ();
		// The int cast drops the fraction of BombDis, so 8.7 is written as 8.
		_param = WarningTime.ToString() + ";" + GeneradeRandomPosMin.ToString() + ";" 
			+ GeneradeRandomPosMax.ToString() + ";" + Speed + ";"
			+ Count + ";" + (int)BombType + ";" + (int)BombDis;
	}
}
