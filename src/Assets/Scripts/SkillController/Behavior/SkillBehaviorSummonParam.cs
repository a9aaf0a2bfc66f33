/*
 * Parses the summon settings from a semicolon string: fields 0 to 7 are required, fields 8 to 16
 * are optional with defaults, and ProvideParamStr writes all seventeen back in parse order.
 */
using UnityEngine;

public class SkillBehaviorSummonParam:SkillBehaviorParamBase
{
	public ObstacleType ObstacleType;
	/// <summary>
	/// Kept as text because it may be a single X or a "min|max" range, resolved per summon.
	/// </summary>
	public string PosX;
	public float PosY;
	public float PosZ;
	public SummonAppearType SummonAppearType;
	public float StartValue1;
	public float StartValue2;
	public float StartValue3;
	/// <summary>
	/// -1 means use the obstacle's default move rate.
	/// </summary>
	public float Speed;
	public float AppearTime;
	public bool DelayPlay;
	public SummonType SummonType;
	public StudyItemType StudyItemType;
	public SceneItemType SceneItemType;
	public int SummonCount;
	public float SummonInterval;
	/// <summary>
	/// When true, each batch fills three rows at X -2, 0 and 2, ignoring PosX.
	/// </summary>
	public bool AllRow;

	public SkillBehaviorSummonParam():base()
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
		// Enum fields are stored as their integer values.
		ObstacleType = (ObstacleType)(int.Parse(strArr[0]));
		PosX = strArr[1];
		PosY = float.Parse(strArr[2], System.Globalization.CultureInfo.InvariantCulture);
		PosZ = float.Parse(strArr[3], System.Globalization.CultureInfo.InvariantCulture);
		SummonAppearType = (SummonAppearType)(int.Parse(strArr[4]));
		StartValue1 = float.Parse(strArr[5], System.Globalization.CultureInfo.InvariantCulture);
		StartValue2 = float.Parse(strArr[6], System.Globalization.CultureInfo.InvariantCulture);
		StartValue3 = float.Parse(strArr[7], System.Globalization.CultureInfo.InvariantCulture);
		
		// A shorter string falls back to the defaults below, so "1;-2|2;0;30;0;0;5;30" gives Speed
		// -1, AppearTime 0.1, DelayPlay true, SummonObstacle, one summon, interval 0.5 and AllRow
		// false.
		if(strArr.Length > 8 )
		{
			Speed = float.Parse(strArr[8], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			Speed = -1;
		}

		if(strArr.Length > 9)
		{
			AppearTime = float.Parse(strArr[9], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			AppearTime = 0.1f;
		}

		if(strArr.Length > 10)
		{
			// bool.Parse accepts "True" or "False" in any case, which matches what bool.ToString
			// writes back.
			DelayPlay = bool.Parse(strArr[10]);
		}
		else
		{
			DelayPlay = true;
		}

		if(strArr.Length > 11)
		{
			SummonType = (SummonType)(int.Parse(strArr[11]));
		}
		else
		{
			SummonType = global::SummonType.SummonObstacle;
		}

		if(strArr.Length > 12)
		{
			StudyItemType = (StudyItemType)(int.Parse(strArr[12]));
		}
		else
		{
			StudyItemType = global::StudyItemType.BANARA;
		}

		if(strArr.Length > 13)
		{
			SceneItemType = (SceneItemType)(int.Parse(strArr[13]));
		}
		else
		{
			SceneItemType = global::SceneItemType.Magnet;
		}

		if(strArr.Length > 14)
		{
			SummonCount = int.Parse(strArr[14]);
		}
		else
		{
			SummonCount = 1;
		}

		if(strArr.Length > 15)
		{
			SummonInterval = float.Parse(strArr[15], System.Globalization.CultureInfo.InvariantCulture);
		}
		else
		{
			SummonInterval = 0.5f;
		}

		if(strArr.Length > 16)
		{
			AllRow = bool.Parse(strArr[16]);
		}
		else
		{
			AllRow = false;
		}
	}

	public override void ProvideParamStr ()
	{
		base.ProvideParamStr ();
		// PosX is written back as the original text, range included.
		_param = ((int)ObstacleType).ToString() + ";" + PosX.ToString() + ";" 
			+ PosY.ToString() + ";" + PosZ.ToString() + ";"
				+ ((int)SummonAppearType).ToString() + ";" + StartValue1.ToString() + ";"
					+ StartValue2.ToString() + ";" + StartValue3.ToString()
						+ ";" + Speed.ToString() + ";" + AppearTime.ToString()
				+ ";" + DelayPlay.ToString()
				+ ";" + ((int)SummonType).ToString()
				+ ";" + ((int)StudyItemType).ToString()
				+ ";" + ((int)SceneItemType).ToString()
				+ ";" + SummonCount.ToString()
				+ ";" + SummonInterval.ToString()
				+ ";" + AllRow.ToString();
	}
}
