/*
 * Turns a skill type into an object that applies that skill's effect value during a run.
 * SkillLogicManager.GetSkill picks the subclass for each SkillType, and every SkillBase
 * constructor reads its effect value once from SkillLogicManager.LevelEVMap. That map must
 * therefore be filled before skills are created, and later changes to it do not reach objects that
 * already exist. SkillLogicManager also serves the per-hero rows of CSV/NewRoleSkill, while
 * SkillManager lazily loads CSV/SkillConfig, whose entries parse their semicolon-separated
 * per-level values on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBase
{
	public SkillType CurSkillType;

	public float SkillEV { get; set; }

	public SkillBase(SkillType _skillType)
	{
		CurSkillType = _skillType;
		// The value is read once here, with 0 passed as the fallback, so a type absent from the
		// map gets an effect value of 0.
		SkillEV = SkillLogicManager.m_pIns.LevelEVMap.GetValueByKey(_skillType, 0f);
	}
}

public class SkillCoinBuff : SkillBase
{
	public SkillCoinBuff(SkillType _type) : base(_type) {}

	public int UseCoinBuffSkill(int _coin)
	{
		// Returns only the bonus, SkillEV percent of _coin, truncated toward zero: 250 coins at 20
		// gives 50, and 33 at 15 gives 4 (from 4.95).
		return (int)(_coin * SkillEV / 100);
	}
}

public class SkillScoreBuff : SkillBase
{
	public SkillScoreBuff(SkillType _type) : base(_type) {}

	public int UseScoreBuffSkill(int _score)
	{
		// Uses the same percentage rule as the coin buff, applied to a score.
		return (int)(_score * SkillEV / 100);
	}
}

public class SkillMoreTime4Item : SkillBase
{
	public SkillMoreTime4Item() : base(SkillType.MoreTime4Item) {}

	public float UseMoreTime4ItemSkill(float _timeLength)
	{
		// The effect value is added to the duration in the same units, not scaled.
		return _timeLength + SkillEV;
	}
}

public class FruitExScore : SkillBase
{
	public FruitExScore() : base(SkillType.FruitExScore) {}
}

public class AddHpSecond : SkillBase
{
	public AddHpSecond() : base(SkillType.AddHpSecond) {}
}

public class ExTicket : SkillBase
{
	public ExTicket() : base(SkillType.ExTicket) {}
}

public class SkillReviveHP : SkillBase
{
	/// <summary>
	/// This is a per-instance budget: each SkillReviveHP object allows one revive, so a new object
	/// from GetSkill starts again at one.
	/// </summary>
	private int reviveCounts = 1;

	public SkillReviveHP() : base(SkillType.ReviveHp) {}

	public bool UseReviveSkill()
	{
		// Once the revive is spent, this returns false without reviving.
		if (reviveCounts <= 0)
			return false;
		reviveCounts--;
		RoleControl.m_pIns.Revive(SkillEV, true);
		EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_REVIVE, RoleControl.m_pIns.transform.position,
		                                       RoleControl.m_pIns.transform.rotation, false);
		return true;
	}
}

public class SkillNew : SkillBase
{
	public SkillNew() : base(SkillType.SkillNew) {}

	public void UseSkill()
	{
		// The effect value is truncated to an int before it is added to the run's gold.
		RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += (int)SkillEV;
	}
}

public class SkillExCoin : SkillBase
{
	public SkillExCoin() : base(SkillType.ExCoin) {}

	public void UseExCoinSkill()
	{
		RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += (int)SkillEV;
	}
}

public class SkillAnim2Fruit : SkillBase
{
	public SkillAnim2Fruit() : base(SkillType.Anim2Fruit) {}

	public void UseAnim2FruitSkill(Transform _monsterTrans)
	{
		// Order matters: the score and the effect use the monster before it is destroyed on the
		// last line, and the fruit is spawned from its transform and then raised by one unit.
		RoleRunLogic.m_pIns.UpdateScore((int)SkillEV);
		EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_MONSTER,
			_monsterTrans.localPosition + new Vector3(0f, 0.5f, 2f), Quaternion.identity, false);
		SceneBuilder.m_pIns.GenerateFruit(_monsterTrans).transform.localPosition += new Vector3(0, 1, 0);
		GameObject.Destroy(_monsterTrans.gameObject);
	}
}

public class SkillAddLantern : SkillBase
{
	/// <summary>
	/// Holds the highest multiple of SkillEV already rewarded; it starts at 0, so the first lantern
	/// comes when _length reaches SkillEV.
	/// </summary>
	private int lastCount;

	public SkillAddLantern() : base(SkillType.EndlessAddLantern) {}

	public void UseLanternSkill(int _length)
	{
		// Integer division counts whole SkillEV steps. With SkillEV 100, a length of 250 gives 2,
		// so one lantern is added and lastCount becomes 2; 299 adds nothing; 300 gives 3 and adds
		// one more. Passing several steps at once still adds only one lantern.
		int count = _length / (int)SkillEV;
		if (count > lastCount)
		{
			lastCount = count;
			RoleRunLogic.m_pIns.addLantern(1);
		}
	}
}

/// <summary>
/// 角色技能配置 CSV/NewRoleSkill
/// </summary>
public class NewRoleSkill
{
	public int HeroType { get; set; }
	public SkillType SkillType_1 { get; set; }
	public int SkillParam_1 { get; set; }
	public int UnlockLevel_1 { get; set; }
	public SkillType SkillType_2 { get; set; }
	public int SkillParam_2 { get; set; }
	public int UnlockLevel_2 { get; set; }
	public SkillType SkillType_3 { get; set; }
	public int SkillParam_3 { get; set; }
	public int UnlockLevel_3 { get; set; }
	public SkillType SkillType_4 { get; set; }
	public int SkillParam_4 { get; set; }
	public int UnlockLevel_4 { get; set; }
	public string SkillIntroduce { get; set; }
}

public class SkillLogicManager
{
	private SkillLogicManager()
	{
		LevelEVMap = new Dictionary<SkillType, float>();
	}

	private static SkillLogicManager _pIns = null;

	public static SkillLogicManager m_pIns
	{
		get
		{
			if (_pIns == null)
			{
				_pIns = new SkillLogicManager();
			}
			return _pIns;
		}
	}

	/// <summary>
	/// 当前英雄已解锁技能的效果值
	/// </summary>
	public IDictionary<SkillType, float> LevelEVMap { get; private set; }

	private IList<NewRoleSkill> roleSkillLst;

	public NewRoleSkill GetRoleSkill(int _heroType)
	{
		// Loads the CSV on the first call and keeps it; returns the first row whose HeroType
		// matches, or null when none does.
		if (roleSkillLst == null)
		{
			roleSkillLst = CSVTools.LoadAndAnalyse<NewRoleSkill>("CSV/NewRoleSkill");
		}
		for (int i = 0; i < roleSkillLst.Count; i++)
		{
			if (roleSkillLst[i].HeroType == _heroType)
			{
				return roleSkillLst[i];
			}
		}
		return null;
	}

	public SkillBase GetSkill(SkillType _skillType)
	{
		switch (_skillType)
		{
			case SkillType.EndlessCoinBuff:
			case SkillType.CoinBuff:
				return new SkillCoinBuff(_skillType);
			case SkillType.EndlessScoreBuff:
			case SkillType.ScoreBuff:
			case SkillType.ScoreBuff2:
				return new SkillScoreBuff(_skillType);
			case SkillType.MoreTime4Item:
				return new SkillMoreTime4Item();
			case SkillType.FruitExScore:
				return new FruitExScore();
			case SkillType.AddHpSecond:
				return new AddHpSecond();
			case SkillType.ExTicket:
				return new ExTicket();
			case SkillType.ReviveHp:
				return new SkillReviveHP();
			case SkillType.SkillNew:
				return new SkillNew();
			case SkillType.ExCoin:
				return new SkillExCoin();
			case SkillType.Anim2Fruit:
				return new SkillAnim2Fruit();
			case SkillType.EndlessAddLantern:
				return new SkillAddLantern();
			default:
				// Types without special behavior still get a plain SkillBase carrying their effect
				// value.
				return new SkillBase(_skillType);
		}
	}
}

/// <summary>
/// 技能配置 CSV/SkillConfig: 描述与各等级效果值 (LevelEV 按等级 0,1,2... 以 ; 分隔)
/// </summary>
public class SkillConfigInfo
{
	public SkillType Type { get; set; }
	public string SkillDesc { get; set; }
	public string LevelEV { get; set; }

	private IDictionary<int, float> levelEVMap;
	public IDictionary<int, float> LevelEVMap
	{
		get
		{
			// Parsed once and cached; index i is level i, so "10;20;35" becomes {0:10, 1:20,
			// 2:35}. Invariant culture keeps the decimal point independent of the device locale.
			if (levelEVMap == null)
			{
				levelEVMap = new Dictionary<int, float>();
				string[] evArr = LevelEV.Split(';');
				for (int i = 0; i < evArr.Length; i++)
				{
					levelEVMap.Add(i, float.Parse(evArr[i], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return levelEVMap;
		}
	}
}

public class SkillConfig
{
	public IDictionary<SkillType, SkillConfigInfo> SkillMap { get; private set; }

	public SkillConfig()
	{
		SkillMap = new Dictionary<SkillType, SkillConfigInfo>();
		IList<SkillConfigInfo> lst = CSVTools.LoadAndAnalyse<SkillConfigInfo>("CSV/SkillConfig");
		for (int i = 0; i < lst.Count; i++)
		{
			// Dictionary.Add throws if the CSV has two rows with the same Type.
			SkillMap.Add(lst[i].Type, lst[i]);
		}
	}
}

public class SkillManager
{
	private SkillManager() {}

	private static SkillManager _pIns = null;

	public static SkillManager m_pIns
	{
		get
		{
			if (_pIns == null)
			{
				_pIns = new SkillManager();
			}
			return _pIns;
		}
	}

	private SkillConfig skillConfigObj;
	public SkillConfig SkillConfigObj
	{
		get
		{
			if (skillConfigObj == null)
			{
				skillConfigObj = new SkillConfig();
			}
			return skillConfigObj;
		}
	}

	public SkillConfigInfo GetSkillConfig(SkillType _skillType)
	{
		// The config file loads on the first call, and the indexer throws KeyNotFoundException for
		// a type missing from CSV/SkillConfig.
		return SkillConfigObj.SkillMap[_skillType];
	}
}

public enum SuitIndex
{
	New = 3,
	Old = 4,
}
