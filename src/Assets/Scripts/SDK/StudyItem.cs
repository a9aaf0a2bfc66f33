/*
 * Handles collectible "study items" and the data behind them. A StudyItem's trigger hands the
 * touching collider to listeners, then acts by tag: the player may be paused for a one-time
 * tutorial dialog before Use plays sound, spawns an effect, applies the configured buff and counts
 * the item toward collection and level goals; a rival or chest monster is credited instead. In
 * each consuming path the item is parked at InitPos and deactivated. StudyItemConfig parses
 * per-type buff settings from an XML resource into StudyItemBase records, which Use and Use4Rival
 * look up through SIInfoManager. StudyItemMap keeps per-type counts, capped at 999 and saved
 * through LocalInfoLogic, and TimeCounter is a tick-driven countdown that fires a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;

public class StudyItem : MonoBehaviour {
	public StudyItemType SIType;
	public List<AudioClip> AudioLst;
	public EFFECT_TYPE EffectType;
	public Transform RootTrans;

	/// <summary>
	/// Off-track parking spot for consumed items before they are deactivated.
	/// </summary>
	public readonly Vector3 InitPos = new Vector3(1000f, 1000f, 1000f);
	[SerializeField]
	protected int eachItemValue = 1;

	public static IDictionary<StudyItemType, LEVEL_GOAL_TYPE> targetNameMap;

	/// <summary>
	/// Runs once before the class is first used; item types absent from this map make Use log an
	/// error instead of updating a level goal.
	/// </summary>
	static StudyItem() {
		Dictionary<StudyItemType, LEVEL_GOAL_TYPE> tmpMap = new Dictionary<StudyItemType, LEVEL_GOAL_TYPE>();
		tmpMap.Add(StudyItemType.ONE, LEVEL_GOAL_TYPE.COLLECT_ONE);
		tmpMap.Add(StudyItemType.TWO, LEVEL_GOAL_TYPE.COLLECT_TWO);
		tmpMap.Add(StudyItemType.THREE, LEVEL_GOAL_TYPE.COLLECT_THREE);
		tmpMap.Add(StudyItemType.FOUR, LEVEL_GOAL_TYPE.COLLECT_FOUR);
		tmpMap.Add(StudyItemType.FIVE, LEVEL_GOAL_TYPE.COLLECT_FIVE);
		tmpMap.Add(StudyItemType.SIX, LEVEL_GOAL_TYPE.COLLECT_SIX);
		tmpMap.Add(StudyItemType.SEVEN, LEVEL_GOAL_TYPE.COLLECT_SEVEN);
		tmpMap.Add(StudyItemType.EIGHT, LEVEL_GOAL_TYPE.COLLECT_EIGHT);
		tmpMap.Add(StudyItemType.NINE, LEVEL_GOAL_TYPE.COLLECT_NINE);
		tmpMap.Add(StudyItemType.TEN, LEVEL_GOAL_TYPE.COLLECT_TEN);

		tmpMap.Add(StudyItemType.APPLE_GOLDEN, LEVEL_GOAL_TYPE.COLLECT_APPLE_GOLDEN);
		tmpMap.Add(StudyItemType.APPLE_GREEN, LEVEL_GOAL_TYPE.COLLECT_APPLE_GREEN);
		tmpMap.Add(StudyItemType.APPLE_RED, LEVEL_GOAL_TYPE.COLLECT_APPLE_RED);
		tmpMap.Add(StudyItemType.BANARA, LEVEL_GOAL_TYPE.COLLECT_BANARA);
		tmpMap.Add(StudyItemType.PEAR, LEVEL_GOAL_TYPE.COLLECT_PEAR);
		tmpMap.Add(StudyItemType.CHERRY, LEVEL_GOAL_TYPE.COLLECT_CHERRY);
		tmpMap.Add(StudyItemType.WATERMELON, LEVEL_GOAL_TYPE.COLLECT_WATERMELON);
		tmpMap.Add(StudyItemType.WATERMELON_HALF, LEVEL_GOAL_TYPE.COLLECT_WATERMELON_HALF);

		tmpMap.Add(StudyItemType.YellowStar, LEVEL_GOAL_TYPE.COLLECT_YELLOWSTAR);
		tmpMap.Add(StudyItemType.RainbowStar, LEVEL_GOAL_TYPE.COLLECT_RAINBOWSTAR);

		tmpMap.Add(StudyItemType.LANTERN, LEVEL_GOAL_TYPE.COLLECT_LANTERN);
		targetNameMap = tmpMap;
	}

	/// <summary>
	/// Static, so a listener hears every item's trigger, whatever the collider's tag, before the
	/// tag checks run.
	/// </summary>
	public static event Action<StudyItemType, Collider> TriggerEnterHandler;

	public void SetItemValue(int _eachItemValue = 1)
	{
		eachItemValue = _eachItemValue;
	}


	public virtual void Init()
	{

	}
	
	public virtual void Reset()
	{

	}

	public virtual void Use(Vector3 _pos, Quaternion _rot)
	{
		if(EffectType == EFFECT_TYPE.EFFECT_GET_FRUIT)
		{
			SoundController.m_pIns.PlaySoundByName("GetFruit");
		}
		else if(EffectType == EFFECT_TYPE.EFFECT_GET_FRUIT_HALF)
		{
			SoundController.m_pIns.PlaySoundByName("GetFruit");
		}
		else if(EffectType == EFFECT_TYPE.EFFECT_GET_ITEM)
		{
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
		else
		{
            SoundController.m_pIns.PlaySoundByName("GetFruit");
        }
		
		// Random.Range with integer bounds excludes the maximum, so it yields 0, 1 or 2 and the
		// extra clip plays about one time in three; it needs at least two clips since index 1 is
		// used.
		if(UnityEngine.Random.Range(0, 3) == 0 && AudioLst.Count >= 2)
		{
            SoundController.m_pIns.PlaySound(AudioLst[1]);
        }
		
		// Coin effects spawn at the fixed point (0,1,0) and are recycled after 0.2 seconds; other
		// effects appear at the given pose.
		if (EffectType == EFFECT_TYPE.EFFECT_GET_COIN)
		{
			GameObject effect = EffectFactory.m_pInstance.CreateEffect(EffectType, new Vector3(0f, 1f, 0f), Quaternion.identity, false);
			EffectFactory.m_pInstance.RecycleEffectObj(effect, 0.2f);
		}
		else
		{
			GameObject effect = EffectFactory.m_pInstance.CreateEffect(EffectType, _pos, _rot, false);
		}
		
		// The buff is applied only when the config has an entry for this type.
		StudyItemBase tmpStudyItemBase = SIInfoManager.m_pIns.GetStudyItemConfigInfo(SIType);
		if(tmpStudyItemBase != null)
		{
			SI4HeroManager.m_pIns.GiveHeroBuff(tmpStudyItemBase.BuffInfo);
		}
		// 收集词条
		GameRunningData.m_pIns.CollectionManager.CollectItem(SIType, 1);
		// 目标收集词条
		if(targetNameMap.ContainsKey(SIType))
		{
			LevelStatistic.m_pIns.UpdateCurLevelTarget(targetNameMap[SIType], 1);
		}
		else
		{
			Debug.LogError(SIType + " NOT IN THE LEVEL COLLECT GOAL TYPE!!!");
		}
		
		if(SIType == StudyItemType.LANTERN)
		{
			MainPanelLogic.m_pIns.PlayLanternAnim();
		}
	}

	/// <summary>
	/// Player contact may defer Use to callBack through a dialog; rival and monster contact consume
	/// the item at once; other tags leave it in place.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if(TriggerEnterHandler != null)
			TriggerEnterHandler(SIType, other);
		if (other.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
		{
			// The dialog gets callBack, so the item is used and parked only when the dialog calls
			// back; the game stays paused until then.
			if(LocalInfoLogic.m_pIns.GetInt("EatFruit", 0) != 1 && SIType.IsFruit())
			{
				GameUIController.m_pIns.PauseGame(true);
				PKTutorialDialogManager.m_pIns.TutorialDialogLogic(4, callBack);
				SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Fruit");
			}
			else if(LocalInfoLogic.m_pIns.GetInt("EatNumber", 0) != 1 && SIType.IsNumer())
			{
				GameUIController.m_pIns.PauseGame(true);
				PKTutorialDialogManager.m_pIns.TutorialDialogLogic(5, callBack);
				SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Number");
			}
			else
			{
				callBack();
			}
		}
		// PK - Rival 吃 自己一方猪口袋里的 词条
		else if (other.gameObject.CompareTag(CommonStr.Instance.RivalStr))
		{
			// Rivals skip the tutorial and credit the NPC type found on the touching object.
			Use4Rival(other.GetComponent<PKControl>().CurNPCType, this.transform.position, this.transform.rotation);
			RootTrans.position = InitPos;
			RootTrans.gameObject.SetActive(false);
		}
		else if(other.gameObject.CompareTag(CommonStr.Instance.Monster))
		{
			// A monster takes the item only if its current collection goal includes this type;
			// otherwise the item stays active.
			if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.DestCollectTyoeHasStudyItemType(SIType))
			{
				StudyItemBase tmpStudyItemBase = SIInfoManager.m_pIns.GetStudyItemConfigInfo(SIType);
				if(tmpStudyItemBase != null)
				{
					ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.SI4ChestManager.GiveChestMonsterBuff(tmpStudyItemBase.BuffInfo);
				}
				ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurCollectionInfo.CollectionItem(SIType, eachItemValue);
				
				RootTrans.position = InitPos;
				RootTrans.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The pose is read for Use before RootTrans is moved to InitPos.
	/// </summary>
	private void callBack()
	{
		Use(this.transform.position, this.transform.rotation);
		this.RootTrans.position = InitPos;
		RootTrans.gameObject.SetActive(false);
	}

	/// <summary>
	/// Differs from Use: about a one-in-four extra clip, no sound for unlisted effect types, buffs
	/// and counts go to the NPC in CurNPCMap, and no level goal is updated.
	/// </summary>
	public virtual void Use4Rival(PKNPCType _npcType, Vector3 _pos, Quaternion _rot)
	{
		if(EffectType == EFFECT_TYPE.EFFECT_GET_FRUIT)
		{
			SoundController.m_pIns.PlaySoundByName("GetFruit");
		}
		else if(EffectType == EFFECT_TYPE.EFFECT_GET_FRUIT_HALF)
		{
			SoundController.m_pIns.PlaySoundByName("GetFruit");
		}
		else if(EffectType == EFFECT_TYPE.EFFECT_GET_ITEM)
		{
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
		
		if(UnityEngine.Random.Range(0, 4) == 0 && AudioLst.Count >= 2)
		{
            SoundController.m_pIns.PlaySound(AudioLst[1]);
        }
		
		if (EffectType == EFFECT_TYPE.EFFECT_GET_COIN)
		{
			GameObject effect = EffectFactory.m_pInstance.CreateEffect(EffectType, new Vector3(0f, 1f, 0f), Quaternion.identity, false);
			EffectFactory.m_pInstance.RecycleEffectObj(effect, 0.2f);
		}
		else
		{
			GameObject effect = EffectFactory.m_pInstance.CreateEffect(EffectType, _pos, _rot, false);
		}
		
		StudyItemBase tmpStudyItemBase = SIInfoManager.m_pIns.GetStudyItemConfigInfo(SIType);
		if(tmpStudyItemBase != null)
		{
			PKLogic.m_pIns.SI4NPCManager.GiveNPCBuff(PKLogic.m_pIns.CurNPCMap[_npcType], tmpStudyItemBase.BuffInfo);
		}
		PKLogic.m_pIns.CurNPCMap[_npcType].CurCollectionInfo.CollectItem(SIType, 1);
	}
}

public class StudyItemConfig
{
	IDictionary<StudyItemType, StudyItemBase> StudyItemConfigInfoMap;

	#region 构造函数
	public StudyItemConfig()
	{
		StudyItemConfigInfoMap = new Dictionary<StudyItemType, StudyItemBase>();
		
		loadStudyItemConfigInfo();
	}
	#endregion

	#region 加载配置信息
	private void loadStudyItemConfigInfo()
	{
		// Expects a text asset whose root StudyItems holds one StudyItem element per item type.
		TextAsset XmlAsset = (TextAsset)Resources.Load("XML/StudyItems");
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(XmlAsset.text);
		
		XmlNodeList nodelist = doc.SelectNodes("StudyItems/StudyItem");
		XmlElement moduleNode = null;
		for(int i = 0; i != nodelist.Count; ++i)
		{
			moduleNode = (XmlElement)nodelist[i];
			
			// The SIType attribute string is turned into the enum by the base constructor through
			// Convert2EnumType.
			StudyItemBase tmpStudyItemBase = new StudyItemAdvance(ExMethod.GetAttributeValue(moduleNode, "SIType", string.Empty),
			                                                      ExMethod.GetAttributeValue(moduleNode, "SIName", string.Empty),
			                                                      ExMethod.GetAttributeValue(moduleNode, "SIDesc", string.Empty));
			
			#region 读取BUFF信息
			IList<BuffBase> tmpBuffLst = new List<BuffBase>();
			
			// Each Buff child gives one BuffBase from its BType and BValue attributes.
			XmlNodeList subNodeLst = nodelist[i].SelectNodes("Buffs/Buff");
			XmlElement subNode = null;
			for(int j = 0; j < subNodeLst.Count; j++)
			{
				subNode = (XmlElement)subNodeLst[j];
				
				BuffBase tmpBuffInfo = new BuffBase(ExMethod.GetAttributeValue(subNode, "BType", string.Empty),
				                                    ExMethod.GetAttributeValue(subNode, "BValue", string.Empty));
				tmpBuffLst.Add(tmpBuffInfo);
			}
			
			// The Buffs element itself carries the name and description shared by the whole buff
			// group.
			XmlNode childNode = nodelist[i].SelectSingleNode("Buffs");
			XmlElement tmpBuffModuleNode = (XmlElement)childNode;
			tmpStudyItemBase.SetBuffInfo(tmpBuffLst, ExMethod.GetAttributeValue(tmpBuffModuleNode, "BName", string.Empty), ExMethod.GetAttributeValue(tmpBuffModuleNode, "BDesc", string.Empty));
			#endregion
			
			// Dictionary.Add throws ArgumentException if two elements share an SIType.
			StudyItemConfigInfoMap.Add(tmpStudyItemBase.SIType, tmpStudyItemBase);
		}
		// The text is already parsed, so the asset is released.
		Resources.UnloadAsset(XmlAsset);
	}
	#endregion
	
	#region 对外接口
	public StudyItemBase GetStudyItemConfigInfo(StudyItemType _studyItemType)
	{
		// Unknown types give null, which Use and Use4Rival check before applying buffs.
		return StudyItemConfigInfoMap.GetValueByKey(_studyItemType, null);
	}
	#endregion
}

public class BuffInfoBase4StudyItem
{
	public IList<BuffBase> BuffLst;
	
	public BuffInfoBase4StudyItem(IList<BuffBase> _buffLst)
	{
		BuffLst = _buffLst;
	}
}

public class BuffInfoAdvance4StudyItem : BuffInfoBase4StudyItem
{
	public string BuffName;
	public string BuffDesc;
	
	public BuffInfoAdvance4StudyItem(IList<BuffBase> _buffLst, string _buffName = "", string _buffDesc = "")
		:base(_buffLst)
	{
		BuffName = _buffName;
		BuffDesc = _buffDesc;
	}
}

public class StudyItemBase
{
	/// <summary>
	/// Null until SetBuffInfo runs; the loader sets it for every parsed item.
	/// </summary>
	public BuffInfoBase4StudyItem BuffInfo;
	public StudyItemType SIType { get; private set; }
	
	#region 构造函数
	public StudyItemBase(StudyItemType _studyItemType)
	{
		this.SIType = _studyItemType;
	}
	
	public StudyItemBase(string _studyItemTypeName)
	{
		this.SIType = _studyItemTypeName.Convert2EnumType<StudyItemType>();
	}
	#endregion
	
	#region 对外接口
	public virtual void SetBuffInfo(IList<BuffBase> _buffLst, string _buffName = "", string _buffDesc = "")
	{
		// Stores the derived type with name and description, while the field is typed as the base
		// list holder.
		this.BuffInfo = new BuffInfoAdvance4StudyItem(_buffLst, _buffName, _buffDesc);
	}
	#endregion
}

public class StudyItemAdvance : StudyItemBase
{
	public string SIName;
	public string SIDesc;
	
	#region 构造函数
	public StudyItemAdvance(StudyItemType _studyItemType, string _name, string _desc)
		:base(_studyItemType)
	{
		this.SIName = _name;
		this.SIDesc = _desc;
	}
	
	public StudyItemAdvance(string _studyItemTypeName, string _name, string _desc)
		:base(_studyItemTypeName)
	{
		this.SIName = _name;
		this.SIDesc = _desc;
	}
	#endregion
}

public class BuffBase
{
	public BuffType BuffType4Item { get; private set; }
	public float BuffValue { get; private set; }
	
	#region 构造函数
	public BuffBase(BuffType _buffType, float _buffVlue)
	{
		this.BuffType4Item = _buffType;
		this.BuffValue = _buffVlue;
	}
	
	public BuffBase(string _buffTypeName, string _buffVlue)
	{
		this.BuffType4Item = _buffTypeName.Convert2EnumType<BuffType>();
		// Invariant culture makes "1.5" parse the same on any device locale; a non-numeric value
		// throws FormatException.
		this.BuffValue = float.Parse(_buffVlue, System.Globalization.CultureInfo.InvariantCulture);
	}
	#endregion
}

public class FruitItemBase : StudyItemBase
{
	#region 构造函数
	public FruitItemBase(StudyItemType _studyItemType)
		:base(_studyItemType)
	{
	}

	public FruitItemBase(string _studyItemTypeName)
		:base(_studyItemTypeName)
	{
	}
	#endregion
}

public class NumberItemBase : StudyItemBase
{
	#region 构造函数
	public NumberItemBase(StudyItemType _studyItemType)
		:base(_studyItemType)
	{
	}
	
	public NumberItemBase(string _studyItemTypeName)
		:base(_studyItemTypeName)
	{
	}
	#endregion
}

public class StudyItemMap
{
	private IDictionary<StudyItemType, int> studyItemCountMap;
	
	#region 构造函数
	public StudyItemMap()
	{
		this.studyItemCountMap = new Dictionary<StudyItemType, int>();
		this.loadLocalItemCountInfo();
	}
	#endregion

	#region 词条上限
	public static readonly int MaxCount = 999;
	#endregion
	
	#region 加载本地所有词条数量信息
	/// <summary>
	/// Seeds one entry per enum name, read from LocalInfoLogic under that name with default 0, so
	/// every named type has a key.
	/// </summary>
	private void loadLocalItemCountInfo()
	{
		string[] tmpKeyLst = Enum.GetNames(typeof(StudyItemType));
		for(int i = 0; i < tmpKeyLst.Length; i++)
		{
			StudyItemType tmpStudyItemType = tmpKeyLst[i].Convert2EnumType<StudyItemType>();
			this.studyItemCountMap.Add(tmpStudyItemType, LocalInfoLogic.m_pIns.GetInt(tmpKeyLst[i], 0));
		}
	}
	#endregion
	
	#region 对外接口
	public int GetItemCount(StudyItemType _studyItemType)
	{
		return this.studyItemCountMap.GetValueByKey(_studyItemType, 0);
	}

	/// <summary>
	/// With a count of 5, using 3 saves 2 and returns true; using 6 logs an error, returns false
	/// and leaves 5.
	/// </summary>
	public bool UseItem(StudyItemType _studyItemType, int _countUse = 1)
	{
		if(this.GetItemCount(_studyItemType) >= _countUse)
		{
			this.studyItemCountMap[_studyItemType] -= _countUse;
			LocalInfoLogic.m_pIns.SetInt(_studyItemType.ToString(), this.studyItemCountMap[_studyItemType]);
			return true;
		}
		else
		{
			MyDebug.LogError("Study Item " + _studyItemType.ToString() + " Not Enough!!");
			return false;
		}
	}
	
	/// <summary>
	/// At 995, adding 10 gives 1005 over MaxCount: with _forceGet the count becomes 999 and true is
	/// returned, otherwise it stays 995 and false is returned.
	/// </summary>
	public bool AddItem(StudyItemType _studyItemType, int _itemCount = 1, bool _forceGet = true)
	{
		if(this.studyItemCountMap.ContainsKey(_studyItemType))
		{
			if(this.studyItemCountMap[_studyItemType] + _itemCount <= MaxCount)
			{
				this.studyItemCountMap[_studyItemType] += _itemCount;
				LocalInfoLogic.m_pIns.SetInt(_studyItemType.ToString(), this.studyItemCountMap[_studyItemType]);
				return true;
			}
			else
			{
				if(_forceGet)
				{
					this.studyItemCountMap[_studyItemType] = MaxCount;
					LocalInfoLogic.m_pIns.SetInt(_studyItemType.ToString(), MaxCount);
					return true;
				}
				else
				{
					MyDebug.LogError("Cur Study Item of This Type Has Been Max Count!!");
					return false;
				}
			}
		}
		else
		{
			// Reached only for values outside the enum's names; the entry is added in memory
			// without the cap or a LocalInfoLogic write.
			this.studyItemCountMap.Add(_studyItemType, _itemCount);
			return true;
		}
	}
	#endregion
}

/// <summary>
/// Starts finished; StartTick arms it, and each Tick adds elapsed time until the total exceeds the
/// condition. With condition 1.0 and steps of 0.4 the timer reads 0.4, 0.8, 1.2, and the fourth
/// Tick sees 1.2 &gt; 1.0 and fires.
/// </summary>
public class TimeCounter
{
    private float conditionTimer;
    private float conditionTime = 1.0f;
    public bool IsFinish { get; private set; }

    private System.Action callback;
    public TimeCounter(float _condition, System.Action _callback = null)
    {
        conditionTime = _condition;
        callback = _callback;
        IsFinish = true;
    }

    /// <summary>
    /// Returns itself for chaining; the timer value is left as is because StartTick zeroes it.
    /// </summary>
    public TimeCounter Reset(float _condition, System.Action _callback = null)
    {
        conditionTime = _condition;
        callback = _callback;
        IsFinish = true;
        return this;
    }

    public void StartTick()
    {
        // Calling this while already running does not restart the count.
        if (IsFinish)
        {
            conditionTimer = 0.0f;
            IsFinish = false;
        }
    }

    /// <summary>
    /// Stops the count without invoking the callback.
    /// </summary>
    public void FinishTick()
    {
        IsFinish = true;
    }

    public void Tick(float _deltaTime)
    {
        if (IsFinish) return;
        if (conditionTimer > conditionTime)
        {
            IsFinish = true;
            if(callback != null)
                callback();
        }
        else
        {
            conditionTimer += _deltaTime;
        }
    }
}
