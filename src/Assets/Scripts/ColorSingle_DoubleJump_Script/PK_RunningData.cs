/*
 * Holds the racer snapshots and per-run totals used in PK mode. The two structs carry one racer's
 * type, position and status, and are passed by value through the progress bar events.
 * PKStatisticsInfo keeps gold, gem, score and kill counts stored through ExMethod.Encrypt and read
 * back through Decrypt. Each property raises its change event only when the stored value actually
 * changes.
 */
using UnityEngine;
using System;

/// <summary>
/// A struct, so every assignment or event argument is a separate copy.
/// </summary>
public struct PKNPCInfo
{
	public PKNPCType NPCType;
	public Vector3 CurPos;
	public PKStatus CurStatus;

	public PKNPCInfo(PKNPCType _type, Vector3 _pos, PKStatus _status)
	{
		NPCType = _type;
		CurPos = _pos;
		CurStatus = _status;
	}
}

public struct PKRoleInfo
{
	public int RoleType;
	public Vector3 CurPos;
	public PKStatus CurStatus;

	public PKRoleInfo(int _type, Vector3 _pos, PKStatus _status)
	{
		RoleType = _type;
		CurPos = _pos;
		CurStatus = _status;
	}
}

[Serializable]
public class PKStatisticsInfo
{
	public PKStatisticsInfo(int _gold = 0, int _gem = 0, int _score = 0, int _monsterKill = 0, int _length = 0)
	{
		this.Gold = _gold;
		this.Gem = _gem;
		Score = _score;
		MonsterKill = _monsterKill;
		Length = _length;
	}
	
	 public event Action<int> OnGoldChangeEvent;
	 public event Action<int> OnGemChangeEvent;
	 public event Action<int> OnScoreChangeEvent;
     public event Action<int> OnMonsterKillChangeEvent;
	 public event Action<int> OnLengthChangeEvent;
	
	private int gold;
	public int Gold
	{
		get
		{
			return ExMethod.Decrypt(gold);
		}
		set
		{
			// Compares the encoded forms, so the event fires only on a real change and receives
			// the plain value; the same pattern repeats for Gem, Score and MonsterKill.
			if (gold != ExMethod.Encrypt(value))
			{
				gold = ExMethod.Encrypt(value);
				if (OnGoldChangeEvent != null)
				{
					OnGoldChangeEvent(value);
				}
			}
		}
	}
	private int gem;
	public int Gem
	{
		get
		{
			return ExMethod.Decrypt(gem);
		}
		set
		{
			if (gem != ExMethod.Encrypt(value))
			{
				gem = ExMethod.Encrypt(value);
				if (OnGemChangeEvent != null)
				{
					OnGemChangeEvent(value);
				}
			}
		}
	}
	private int score;
	public int Score
	{
		get
		{
			return ExMethod.Decrypt(score);
		}
		set
		{
			if (score != ExMethod.Encrypt(value))
			{
				score = ExMethod.Encrypt(value);
				if (OnScoreChangeEvent != null)
				{
					OnScoreChangeEvent(value);
				}
			}
		}
	}
	
	private int monsterKill;
	public int MonsterKill
	{
		get
		{
			return ExMethod.Decrypt(monsterKill);
		}
		set
		{
			if (monsterKill != ExMethod.Encrypt(value))
			{
				monsterKill = ExMethod.Encrypt(value);
				if (OnMonsterKillChangeEvent != null)
				{
					OnMonsterKillChangeEvent(value);
				}
			}
		}
	}
	
	private float length;
	/// <summary>
	/// Stored plainly as a float; the event gets the value truncated, e.g. 12.7 → 12.
	/// </summary>
	public float Length
	{
		get
		{
			return length;
		}
		set
		{
			if (length != value)
			{
				length = value;
				if (OnLengthChangeEvent != null)
				{
					OnLengthChangeEvent((int)value);
				}
			}
		}
	}
	
	public override string ToString()
	{
		return "Gold = " + this.Gold + "\t\tGem = " + this.Gem + "\t\tScore = " + Score +
			   "\t\tMonsterKill = " + MonsterKill + "\t\tLength = " + Length;
	}
	
	/// <summary>
	/// Goes through the setters, so listeners receive 0 for each field that was non-zero.
	/// </summary>
	public void Reset()
	{
		this.Gold = 0;
		this.Gem = 0;
		this.MonsterKill = 0;
		this.Length = 0;
		this.Score = 0;
	}
}
