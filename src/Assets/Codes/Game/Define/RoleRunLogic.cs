/*
 * Holds the player character's state for one run: the current hero and its model, the skills
 * unlocked by its HP property level, the HP, score and coin statistics, and the shield, titan,
 * lightning and invincibility states. Awake publishes the instance through m_pIns and creates the
 * statistics object, which Start binds to the UI panels. GameStart resets the run, picks the hero
 * and its property map, then rebuilds the skills. GameRealStart applies the begin items. Each
 * unpaused frame, Update drives the heal timer, items, lightning countdown, invincibility and
 * attack-voice cooldown. UpdateCurStatisticsInfo combines the score and coin bonuses for the
 * finish panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GameLogicNew.RoleLogicNew;
using GameLogicNew.ItemLogic;


public class RoleRunLogic : MonoBehaviour
{
	/// <summary>
	/// Recomputed by setHelpHeroType each time CurHeroType is assigned. SwitchHelpHero moves to
	/// this type, and oriHeroType keeps the hero it left so Revive can switch back.
	/// </summary>
	private int helpHeroType;
	private int oriHeroType;
	
	public List<SkillBase> RoleCurSkillLst;

	[HideInInspector]
	public ModelLogic ModelLogicObj;
	private GameObject magicEffect;
	public bool InSorbCoin;

	public bool IBPaperPlane;
		
	public static RoleRunLogic m_pIns = null;
	
	private GameObject effect;

	private CurStatistics curInfo;
		
	/// <summary>
	/// Seconds the pre-lightning countdown in lightningCount runs before BeInLightning is set.
	/// Entering titan sets lightningTimer straight to this value.
	/// </summary>
	public static readonly float LightningTime = 2f;

	/// <summary>
	/// Indexed by hero type minus one in PlaySpecifyHeroSound, so the entry order must follow the
	/// hero type numbering starting at 1. The ten entries cover types 1 to 10.
	/// </summary>
	public static readonly string[] HeroTypeNameArr = new string[]{"BigHead_",
	                                                               "Dad_",
	                                                               "Mum_",
	                                                               "CottonCandy_",
	                                                               "XiaoMing_",
	                                                               "MeiXian_",
	                                                               "IronFaceMan_",
	                                                               "PandaDuDu_",
	                                                               "Raccoon_",
		"Host_"};

	/// <summary>
	/// One instance serves every invincibility period. UseInvincibleState and
	/// UseInvincibleStateWhenFly swap its OnStateChange callback before activating it, and Update
	/// ticks it through CallUpdate.
	/// </summary>
	private InvincibleState invincibleStateObj = new InvincibleState(3f);
	
	void Awake()
	{
		m_pIns = this;
		
		ModelLogicObj = GetComponent<ModelLogic>();
		
		CurStatisticsInfo = new CurStatistics(0, 0, 0, 0, 0, 0, 0, 0, 0f, 1, 1, 0);
		
		// The property is already typed CurStatistics, so this cast changes nothing. curInfo and
		// CurStatisticsInfo refer to the same object and see the same changes.
		curInfo = (CurStatistics)CurStatisticsInfo;
		// Refilled by LoadAndRefreshHeroProperty on every GameStart. refreshHP still tests it for
		// null because it can run through the HP event.
		RoleCurSkillLst = new List<SkillBase>();
	}
	
	
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	public static event System.Action<bool> OnTitanStateChange;
	public static event System.Action<bool> OnLightningStateChange;
	
	/// <summary>
	/// RoleControl is told first. The CurHeroType setter then reloads the model only if the type
	/// actually differs.
	/// </summary>
	public void NotifeHeroChange(int _curHeroType)
	{
		RoleControl.m_pIns.SetCurHeroType(_curHeroType);
		CurHeroType = _curHeroType;
	}

	public CurStatistics CurStatisticsInfo
	{
		get;
		private set;
	}


	/// <summary>
	/// With BHSon as the current hero the helper is BHFather. Any other hero, the father included,
	/// gets BHSon.
	/// </summary>
	private void setHelpHeroType(int _curHeroType)
	{
		if(_curHeroType == HeroType.BHSon)
		{
			helpHeroType = HeroType.BHFather;
		}else{
			
			helpHeroType = HeroType.BHSon;
			
		}
	}

	public bool BeHelpHero
	{
		get;
		private set;
	}


	/// <summary>
	/// BeHelpHero stays true until GameStart clears it. While it is set, Revive restores
	/// oriHeroType.
	/// </summary>
	public void SwitchHelpHero()
	{
		BeHelpHero = true;
		
		oriHeroType = CurHeroType;
		
		CurHeroType = helpHeroType;

	}

	
	private int curHeroType;
	private IDictionary<int, float> curHeroPropertyLevelMap = new Dictionary<int, float>();

	/// <summary>
	/// The model, suit, renderer and HP tip anchor are rebuilt only on a real change. Assigning the
	/// same type again only refreshes helpHeroType.
	/// </summary>
	private int CurHeroType
	{
		get
		{
			return curHeroType;
		}
		set
		{
			if(curHeroType != value){
				
				curHeroType = value;
				ModelLogicObj.InitRoleModel("role" + value);
				
				ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>().ChangeSuit(Singleton<SuitManager>.Instance.NowDressSuit(value),
																					   false,
																					   true);//_enableAnim = true,意味着就算没穿衣服，也会出现一个npc模型出来
				
				ModelLogicObj.SetHeroRender();
	
				HPTipManager.m_pIns.SetWorldTrans(ModelLogicObj.CurrentHPTipTrans);				
			}
			
			setHelpHeroType(curHeroType);
		}
	}

	/// <summary>
	/// The setter copies the HP entry into the statistics when the key exists and always resets
	/// fever to 1. GameStart assigns it before LoadAndRefreshHeroProperty and Reset read from it.
	/// </summary>
	public IDictionary<int, float> CurHeroPropertyLevelMap
	{
		get { return curHeroPropertyLevelMap;}
		private set
		{
			curHeroPropertyLevelMap = value;

			if (curHeroPropertyLevelMap.ContainsKey(RolePropertyType.HP))
				curInfo.SetHP((int)curHeroPropertyLevelMap[RolePropertyType.HP]);

			curInfo.SetFever(1);
		}
	}
	
	public bool IsMaxHP()
	{
		return curInfo.IsMaxHP();
	}
	
	/// <summary>
	/// Multiplying by 1.0f makes the division floating point, so HP 30 of MaxHP 120 gives 0.25.
	/// </summary>
	public float HPPercent()
	{
		return curInfo.HP * 1.0f / curInfo.MaxHP;
	}
	
	/// <summary>
	/// After LoadAndRefreshHeroProperty this holds the skill from the last tier processed, which is
	/// the highest unlocked tier with a non-NULL type. Earlier skills stay reachable through
	/// RoleCurSkillLst.
	/// </summary>
	public SkillBase CurSkill
	{
		get;
		private set;
	}

	public bool IsContainSkillType(SkillType skillType)
	{
		return (GetRoleSkill(skillType) != null);
	}
	
	/// <summary>
	/// Linear search that returns the first skill of the type, or null. IsContainSkillType depends
	/// on that null.
	/// </summary>
	public SkillBase GetRoleSkill(SkillType skillType)
	{
		for(int i=0; i<RoleCurSkillLst.Count; i++)
		{
			if(RoleCurSkillLst[i].CurSkillType.Equals(skillType))
			{
				return RoleCurSkillLst[i];
			}
		}
		return null;
	}
	
	public void UpdateHeroWing()
	{
		ModelLogicObj.SetHeroWing();
	}
	
	/// <summary>
	/// Clears every per-run flag and effect before choosing the hero, because the hero choice
	/// rebuilds the model that the effects attach to.
	/// </summary>
	public void GameStart(bool _useBeginItem = false)
	{
		//计算分数的统计量
		SumDeltaScore = 0;
		 
		BeHelpHero = false;
		
		IBDash = false;
		
		BeInShield = false;
		
		if(BeInTitan)
		{
			// IsResetTitan is true only while the assignment below fires
			// OnTitanStateChange(false). Handlers can read it to tell a reset from the end of a
			// titan period.
			IsResetTitan = true;
			
			BeInTitan = false;
			
			IsResetTitan = false;
		}
		
		BeInLightning = false;

		// A countdown started by PreLightning is stopped here, with its looping sound and warning
		// effect, so it cannot strike in the new run.
		if(enableLightning)
		{
			enableLightning = false;
			
			SoundController.m_pIns.StopSound("PreLightning");
		
			resetLightningEffectBefore();
		}

		// The timer is cleared and all three lightning effects are hidden whether or not a
		// countdown was running.
		lightningTimer = 0;
			
		resetLightningEffectBefore();
		ResetLightningEffect();
		ResetLightningEffectAfter();
			
		ModelLogicObj.GameStart();
		
		if(ModelLogicObj.CurrentLaserEffect != null)
		{
			ModelLogicObj.CurrentLaserEffect.renderer.enabled = false;
		}
		
		ResetItemManager();
		
		// Tutorial levels 1 and 2 force the tutorial hero and property map and also write that
		// hero into GameRunningData. In the other branch the type is set first because the
		// property map is looked up by CurHeroType.
		if(Singleton<TutorialControl>.Instance.IsTutorialEnable 
			&& 
		(Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1 || 
		 Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2))
		{	
			CurHeroPropertyLevelMap = Singleton<UpgradeTutorial>.Instance.TutorialHeroPropertyLevelMap;
			GameRunningData.m_pIns.CurHeroType = Singleton<UpgradeTutorial>.Instance.TutorialHeroType;
			CurHeroType = Singleton<UpgradeTutorial>.Instance.TutorialHeroType;
			
		}
		else
		{
			CurHeroType = GameRunningData.m_pIns.CurHeroType;
			CurHeroPropertyLevelMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMap(CurHeroType);
		}
		
		// Must follow the CurHeroType assignment, since skills and loaded hero info are keyed by
		// it.
		LoadAndRefreshHeroProperty();
		
		RoleControl.m_pIns.InitPassLogic();
		
		lastDistanceTipIndex = 0;
		

		ResetInvincibleState();
		
		RoleLogic.m_pIns.LogicInfoInit();
		
		// Reset reads the HP entry of the map chosen above, so it has to come after the hero
		// selection.
		Reset();

		MainPanelLogic.m_pIns.Init();
		
		if(_useBeginItem && !Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			useIBMaxHP();	
		}

		updateHeroScoreRatingTimes();

		// Applied after Reset so that the level's extra HP is not overwritten by the hero's base
		// HP.
		if(LevelStatistic.m_pIns.UseExHP)
		{
			curInfo.SetMaxHP(Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(LEVEL_IB_ITEM.EX_HP).ItemValue);
		}
		 
		// Runs after the skills are rebuilt, because it only starts the heal timer when
		// AddHpSecond is present.
		InitHealTimer();	

	}

	
	/// <summary>
	/// Rebuilds LevelEVMap and RoleCurSkillLst from the hero's four skill slots, gated by the
	/// hero's HP property level. The ifs are nested, so a slot counts only when every lower slot's
	/// unlock level is also reached.
	/// </summary>
	public void LoadAndRefreshHeroProperty()
	{
		NewRoleSkill nSkill = SkillLogicManager.m_pIns.GetRoleSkill(CurHeroType);

		RoleRunningInfoBase rInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[CurHeroType].RoleRunningInfoObj;
		
		SkillLogicManager.m_pIns.LevelEVMap.Clear();
		
		RoleCurSkillLst.Clear();
		
		int heroLevel = rInfo.GetPropertyCurLevel(RolePropertyType.HP);
		// Below UnlockLevel_1 the hero has no skills at all, and the jump count falls back to 1.
		if(heroLevel >= nSkill.UnlockLevel_1)
		{

			if(nSkill.SkillType_1 != SkillType.NULL)
			{		
				SkillLogicManager.m_pIns.LevelEVMap.Add(nSkill.SkillType_1, nSkill.SkillParam_1);
					
				CurSkill = SkillLogicManager.m_pIns.GetSkill(nSkill.SkillType_1);
					
				RoleCurSkillLst.Add(CurSkill);
			}

			if(heroLevel >= nSkill.UnlockLevel_2)
			{
				if(nSkill.SkillType_2 != SkillType.NULL)
				{
					// A type repeated in a higher slot overwrites the earlier parameter and the
					// existing skill's SkillEV. For example, JumpAdd with 2 in slot 1 and 3 in
					// slot 3 ends at 3, with one list entry.
					if(SkillLogicManager.m_pIns.LevelEVMap.ContainsKey(nSkill.SkillType_2))
					{	
						SkillLogicManager.m_pIns.LevelEVMap[nSkill.SkillType_2] = nSkill.SkillParam_2;
						
						GetRoleSkill(nSkill.SkillType_2).SkillEV = nSkill.SkillParam_2;
					}
					else
					{
						SkillLogicManager.m_pIns.LevelEVMap.Add(nSkill.SkillType_2, nSkill.SkillParam_2);
					}
						
					CurSkill = SkillLogicManager.m_pIns.GetSkill(nSkill.SkillType_2);
						
					if(!hasSomeSkill(RoleCurSkillLst, CurSkill))
					{
						RoleCurSkillLst.Add(CurSkill);
					}
				}
				
				if(heroLevel >= nSkill.UnlockLevel_3)
				{
					if(nSkill.SkillType_3 != SkillType.NULL)
					{						
						
						if(SkillLogicManager.m_pIns.LevelEVMap.ContainsKey(nSkill.SkillType_3))
						{	
							SkillLogicManager.m_pIns.LevelEVMap[nSkill.SkillType_3] = nSkill.SkillParam_3;

							GetRoleSkill(nSkill.SkillType_3).SkillEV = nSkill.SkillParam_3;
						}
						else
						{
							SkillLogicManager.m_pIns.LevelEVMap.Add(nSkill.SkillType_3, nSkill.SkillParam_3);
						}
						
						CurSkill = SkillLogicManager.m_pIns.GetSkill(nSkill.SkillType_3);
						
						if(!hasSomeSkill(RoleCurSkillLst, CurSkill))
						{
							RoleCurSkillLst.Add(CurSkill);
						}
					}
					
					
					if(heroLevel >= nSkill.UnlockLevel_4)
					{
						if(nSkill.SkillType_4 != SkillType.NULL)
						{
							if(SkillLogicManager.m_pIns.LevelEVMap.ContainsKey(nSkill.SkillType_4))
							{	
								SkillLogicManager.m_pIns.LevelEVMap[nSkill.SkillType_4] = nSkill.SkillParam_4;
								
								GetRoleSkill(nSkill.SkillType_4).SkillEV = nSkill.SkillParam_4;
							}
							else
							{
								SkillLogicManager.m_pIns.LevelEVMap.Add(nSkill.SkillType_4, nSkill.SkillParam_4);
							}
							
							CurSkill = SkillLogicManager.m_pIns.GetSkill(nSkill.SkillType_4);
							
							if(!hasSomeSkill(RoleCurSkillLst, CurSkill))
							{
								RoleCurSkillLst.Add(CurSkill);
							}
						}
					}
				}
			}
		}	
		
		// The jump count is reset to 1 each time, then raised to JumpAdd's SkillEV truncated to
		// int, for example 2.0 becomes 2.
		RoleControl.m_pIns.SetJumpTimes(1);
		
		if(IsContainSkillType(SkillType.JumpAdd))
		{
			int jumpAvail = (int)GetRoleSkill(SkillType.JumpAdd).SkillEV;	
			
			RoleControl.m_pIns.SetJumpTimes(jumpAvail);
		}
		
		// The grant is requested on every load of properties for a hero with FreeDailyAnswer.
		if(RoleRunLogic.m_pIns.IsContainSkillType(SkillType.FreeDailyAnswer))
		{
			GamePlayerPrefsData.Instance.SamedayAddFreeDailyAnswer();
		}
	}
	
	/// <summary>
	/// Compares by CurSkillType, so two different objects of the same type count as duplicates.
	/// </summary>
	bool hasSomeSkill(List<SkillBase> _roleCurSkillLst, SkillBase _curSkill)
	{
		for(int i = 0; i < _roleCurSkillLst.Count; i++)
		{
			if(_roleCurSkillLst[i].CurSkillType.Equals(_curSkill.CurSkillType))
				return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// IBPaperPlane is cleared on every call. Begin items and invincibility apply only when
	/// _gameStartFlag is true.
	/// </summary>
	public void GameRealStart(bool _gameStartFlag)
	{			
		IBPaperPlane = false;
		
		if(_gameStartFlag)
		{
			beginItemLogic();

			InitInvincibleState();
		}
	}
	
	/// <summary>
	/// Reads the HP entry without a key check, so the current property map is expected to contain
	/// RolePropertyType.HP.
	/// </summary>
	public void Reset()
	{
		curInfo.Reset((int)CurHeroPropertyLevelMap[RolePropertyType.HP], false);
		
		MainPanelLogic.m_pIns.Reset();
		
		HPTipManager.m_pIns.Reset();	
		
		if(LotteryManager.m_pIns.LBuff != null)
		{
			LotteryManager.m_pIns.LBuff.ResetBuffFlag();
		}
	}
	

	public void AddUpperHP(int _deltaHP)
	{
		curInfo.SetMaxHP(_deltaHP);
		
	}
	
	/// <summary>
	/// The rate is applied to current HP, not MaxHP. For example, HP 80 at rate 0.25 gives 20,
	/// truncated by the int cast.
	/// </summary>
	public void AddUpperHP(float _deltaHPRate)
	{
		int deltaHP = (int)(curInfo.HP * _deltaHPRate);
		
		AddUpperHP(deltaHP);
	}
	
	/// <summary>
	/// The heal effect is parented to RoleControl and destroyed after 1.5 seconds.
	/// </summary>
	public void HealHP(int _deltaHP)
	{		
		curInfo.ComputeHP(_deltaHP);

		HPTipManager.m_pIns.ShowAdd();
		
		GameObject ef_healHP = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HEALHP, false);
		ef_healHP.transform.parent = RoleControl.m_pIns.transform;
		ef_healHP.transform.localPosition = new Vector3(0.58f, 0, 0);
		Destroy(ef_healHP, 1.5f);
	}
	
	/// <summary>
	/// Collects one lantern and plays the panel animation.
	/// </summary>
	public void addLantern(int _addDelta)
	{
		GameRunningData.m_pIns.CollectionManager.CollectItem(StudyItemType.LANTERN, 1);
			
		MainPanelLogic.m_pIns.PlayLanternAnim();
	}
	
	/// <summary>
	/// The rate is applied to MaxHP and truncated. For example, MaxHP 120 at rate 0.3 heals 36.
	/// </summary>
	public void HealHP(float _deltaHPRate)
	{
		int deltaHP = (int)(curInfo.MaxHP * _deltaHPRate);
		
		HealHP(deltaHP);
	}

	/// <summary>
	/// Sets fever to its minimum and hands back the model's position transform and animation event
	/// through the ref parameters. The return value is the Attack property truncated to int.
	/// </summary>
	public int LogicInfoInit(ref Transform _trans, ref RoleAnimEvent _roleAnimEvent)
	{		
		curInfo.SetFever(Common.MIN_FEVER);
		
		_trans = ModelLogicObj.CurrentRolePosTransform;
		
		_roleAnimEvent = ModelLogicObj.CurrentAnimEvent;
	
		return (int)CurHeroPropertyLevelMap[RolePropertyType.Attack];
	}
	
	/// <summary>
	/// Without _reviveSkill the second Reset argument is MaxHP times _rate truncated, for example
	/// 120 and 0.5 give 60. With _reviveSkill, _rate itself is truncated and passed, for example
	/// 30f gives 30.
	/// </summary>
	public void Revive(float _rate = 1f, bool _reviveSkill = false)
	{
		if(!_reviveSkill)
		{	
			curInfo.Reset(curInfo.MaxHP, (int)(curInfo.MaxHP*_rate), true);
		}
		else
		{
			curInfo.Reset(curInfo.MaxHP, (int)_rate, true);
		}
		
		UseInvincibleState();
		
		if(BeHelpHero)
		{
			CurHeroType = oriHeroType;	
		}
		
		BeInLightning = false;
		BeInShield = false;
		// Raises OnTitanStateChange(false) only if titan was active. IsResetTitan stays false
		// here.
		BeInTitan = false;

		// Cancels a running countdown the same way GameStart does, so lightning cannot strike
		// during revive invincibility.
		if(enableLightning)
		{
			lightningTimer = 0;
			
			enableLightning = false;
			
			SoundController.m_pIns.StopSound("PreLightning");
		
			resetLightningEffectBefore();
		}
		
	}

	
	public void AddItem(int _type)
	{
		// A plane item picked up while FlyControl reports the character airborne is dropped.
		if(FlyControl.m_pIns.BeInAir && _type == ItemType.ICPPlane)
		{
			return;
		}
		
		itemModuleManager.AddItem(_type, (int)ItemClassManager.m_pIns.ItemRunningObj.ItemTypeLevelMap.GetValueByKey(_type, -1));//如果没有相应的道具则传-1
	}
	
	ItemModuleManager itemModuleManager = new ItemModuleManager();
	
	
	/// <summary>
	/// The magic effect is created once under the object tagged MagicRoot and destroyed on disable.
	/// The laser effect's renderer and InSorbCoin follow the same flag.
	/// </summary>
	public void SetEnableSorbCoin(bool _able)
	{
		itemModuleManager.SorbCoin = _able;

		ModelLogicObj.CurrentLaserEffect.renderer.enabled = _able;

		InSorbCoin = _able;
		
		if(_able)
		{
			if(magicEffect == null)
			{
			    magicEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_MAGIC, Vector3.zero, Quaternion.identity, false);
				magicEffect.transform.parent = GameObject.FindGameObjectWithTag("MagicRoot").transform;
				magicEffect.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			if(magicEffect != null)
			{
				GameObject.Destroy(magicEffect);
				
				magicEffect = null;
				

			}
		}
	}
	
	public bool BeSorbCoin()
	{
		return itemModuleManager.SorbCoin;
	}
	
	public bool BeCanCreateItem(int _roadID)
	{
		return itemModuleManager.BeCanCreateItem (_roadID);		
	}
	
	public void ResetItemManager()
	{
		itemModuleManager.EndAllItem();
	}
	
	public bool DebugItemUse = true;
	
	/// <summary>
	/// While DebugItemUse is set, types of 1000 and above are applied without asking
	/// ItemClassManager, and the method returns false. Otherwise the item applies only when
	/// ItemClassManager.UseItem succeeds. IBDash only sets its flag, while IBPlane sets its flag
	/// and is also added as an item.
	/// </summary>
	public bool UseItem(int _itemType)
	{
		if(DebugItemUse && _itemType >= 1000)
		{
			if(_itemType == ItemType.IBDash)
			{
				IBDash = true;
			}
			else
			{
				if(_itemType == ItemType.IBPlane)
				{
					IBPaperPlane = true;	
				}
				
				AddItem(_itemType);
			}
			
			return false;
		}
		
		
		if(!ItemClassManager.m_pIns.UseItem(_itemType))
		{
			return false;
		}
		
		if(_itemType == ItemType.IBDash)
		{
			IBDash = true;
		}
		else
		{
			if(_itemType == ItemType.IBPlane)
			{
				IBPaperPlane = true;	
			}
			
			AddItem(_itemType);
		}
		
		return true;
	}
	
	/// <summary>
	/// The name is mapped to its type by ItemType.GetTypeByName, then handled by the int overload.
	/// </summary>
	public bool UseItem(string _itemTypeName)
	{		
		int theType = ItemType.GetTypeByName(_itemTypeName);
		
		return UseItem(theType);
	}
	
	void beginItemLogic()
	{
		UseItem(ItemType.IBDash);
		UseItem(ItemType.IBPlane);
	}
	
	void useIBMaxHP()
	{
		UseItem(ItemType.IBMoreHP);
	}
	
	public bool IBDash
	{
		get;
		set;
	}
	
	
	/// <summary>
	/// Returning early while paused freezes every timer below.
	/// </summary>
	void Update()
	{
		if(GameUIController.m_pIns.m_PauseGame)
		{
			return;
		}
		
		// The field is tested instead of the property, so no heal logic object is created here.
		if(curHealHPLogic != null) CurHealHPLogic.DriveHealTimer();
		
		itemModuleManager.Update();

		lightningCount();
		
		invincibleStateObj.CallUpdate();
		
		
		// GetAttackAnimName clears couldPlayAttackSound. After ATTACKTIMESPACE seconds (1.8) of
		// unpaused time it is set again.
		if(!couldPlayAttackSound)
		{
			attackSoundSpaceTimer += Time.deltaTime;

			if(attackSoundSpaceTimer >= ATTACKTIMESPACE)
			{
				couldPlayAttackSound = true;	
				
				attackSoundSpaceTimer = 0;
			}
		}
	}
	
	public void InitInvincibleState()
	{
		invincibleStateObj.Init();
	}
	
	/// <summary>
	/// On a normal revive the callback shows the shield effect.
	/// </summary>
	public void UseInvincibleState()
	{
		invincibleStateObj.OnStateChange = showInvincibleEffect;
		
		invincibleStateObj.ActiveState();
	}
	
	/// <summary>
	/// The fly variant only toggles BeInvincible and removes the effect at the end. It never
	/// creates one.
	/// </summary>
	public void UseInvincibleStateWhenFly()
	{
		invincibleStateObj.OnStateChange = showInvincibleEffectWhenFly;
		
		invincibleStateObj.ActiveState();
	}
	
	public void ResetInvincibleState()
	{
		invincibleStateObj.Reset();
	}
	
	/// <summary>
	/// The effect is placed 1.0 above RoleControl. The field keeps its reference after Destroy.
	/// </summary>
	void showInvincibleEffect(bool _state)
	{
		BeInvincible = _state;
		
		if(_state)
		{
			effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SHIELD, transform.position, Quaternion.identity, false);
			effect.transform.parent = RoleControl.m_pIns.transform;
			effect.transform.localPosition = new Vector3(0, 1.0f, 0);
		}
		else
		{
			if(effect != null)
			{		
				Destroy(effect);
			}
	
		}
	}
	
	void showInvincibleEffectWhenFly(bool _state)//飞行过程不让眩晕
	{
		BeInvincible = _state;
		
		if(!_state) //receive the end signal will destrory the effect
		{
			if(effect != null)
			{		
				Destroy(effect);
			}		
		}	

	}
	
	public bool BeInvincible
	{
		get;
		private set;
	}
	
	
	private void init()
	{	
		initStatisticsInfo();		
	}
	
	/// <summary>
	/// Every panel shares the same curInfo object, so later changes are visible to all of them. The
	/// HP subscription is made once, from Start.
	/// </summary>
	private void initStatisticsInfo()
	{		
		MainPanelLogic.m_pIns.BindCurStatisticsInfoShow(curInfo);
		MainPanelLogic.m_pIns.UpdateMaxHPDisplay(curInfo.MaxHP);
		
		FinishPanelLogic.m_pIns.BindCurStatisticsInfoShow(curInfo);
		
		RoleControl.m_pIns.BindCurStatisticsInfoShow(curInfo);
		
		LevelStatistic.m_pIns.BindCurStatisticsInfoShow(curInfo);
		
		curInfo.OnHPChangeEvent += refreshHP;
		
		GameUIController.m_pIns.UpdateGameNumberDisplay();
	}
	
	/// <summary>
	/// Without AddHpSecond the heal timer is finished and nothing else happens. With it, reaching
	/// exactly MaxHP ends the timer, and any other HP value starts it.
	/// </summary>
	void refreshHP(int _curHP)
	{
		if(RoleCurSkillLst != null && !IsContainSkillType(SkillType.AddHpSecond))
		{
			if(curHealHPLogic != null) CurHealHPLogic.FinishHealHPTimer();
			return;
		}
		
		if(curHealHPLogic == null) return;
		
		if(_curHP == curInfo.MaxHP)
		{
			CurHealHPLogic.EndHealHPTimer();
		}
		else
		{
			CurHealHPLogic.StartHealTimer();
		}
	}
	
	public void InitHealTimer()
	{
		if(IsContainSkillType(SkillType.AddHpSecond))
		{
			CurHealHPLogic.InitHealTimer();
		}	
	}

	private HealHPLogic curHealHPLogic;
	/// <summary>
	/// Created on first access, so InitHealTimer always finds an object. Update and refreshHP test
	/// the field to avoid creating one.
	/// </summary>
	public HealHPLogic CurHealHPLogic
	{
		get
		{
			if(curHealHPLogic == null) curHealHPLogic = new HealHPLogic();
		
			return curHealHPLogic;
		}
	}

	void playSound()
	{
		// Reseeds the shared UnityEngine.Random from level time. Range(0,100) gives 0 to 99, so 34
		// of the 100 values pass. The integer Range(1,4) then picks Cheer1 to Cheer3.
		Random.seed = (int)(Time.timeSinceLevelLoad * 1468f);
		if(Random.Range(0, 100) > 65)
		{
			Random.seed = (int)(Time.timeSinceLevelLoad * 643f);					
			PlayHeroSound("Cheer" + Random.Range(1, 4).ToString());
		}
	}
	
	public void AddCoin(int _coinValue)
	{
		CurStatisticsInfo.Gold += _coinValue;
	}
	
	public void AddGem(int _gemValue)
	{
		CurStatisticsInfo.Gem += _gemValue;
	}

	
	private bool beInShield;
	/// <summary>
	/// The shield effect is created once and re-parented 1.34 above the character on each true set.
	/// Clearing it destroys the effect and resets the panel's shield progress.
	/// </summary>
	public bool BeInShield
	{
		get
		{
			return beInShield;
		}
		set
		{
			beInShield = value;
			
			if(beInShield)
			{
				if(null == shieldEffect)
				{
					shieldEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SHIELD, Vector3.zero, Quaternion.identity, false);
				}
				
				shieldEffect.transform.parent = this.transform;
				
				shieldEffect.transform.localPosition = new Vector3(0, 1.34f, 0);
				
			}
			else
			{	
				if(shieldEffect != null)
				{
					Destroy(shieldEffect);
					
					shieldEffect = null;
				}
				
				if(MainPanelLogic.m_pIns != null)
				{
					MainPanelLogic.m_pIns.ResetShieldProgress();
				}
			}
		}
	}
	
	private GameObject shieldEffect;
	
	
	
	private bool beInTitan;
	/// <summary>
	/// The event fires before the field changes and only on a real change. Entering titan fills
	/// lightningTimer, so a pending countdown fires on the next frame, is rejected by
	/// BeInLightning, and ends.
	/// </summary>
	public bool BeInTitan
	{
		get
		{
			return beInTitan;
		}
		set
		{
			if(beInTitan != value)
			{
				if(OnTitanStateChange != null)
				{
					OnTitanStateChange(value);
				}
				
				beInTitan = value;
				
				if(beInTitan)
				{
					lightningTimer = LightningTime;
				}
			}

		}
	}
	
	public bool IsResetTitan = false;
	
	
	private bool beInLightning;
	public bool BeInLightning
	{
		get
		{
			return beInLightning;
		}
		set
		{
		
			// Setting true is ignored during titan, invincibility, dash or flight. An active
			// shield absorbs the strike by switching off, and no event fires in that case.
			if(value)
			{
				if(BeInTitan || BeInvincible || RoleControl.m_pIns.m_bDash || RoleControl.m_pIns.BeInAir)
				{
					return;
				}	

				if(BeInShield)
				{
					BeInShield = false;
					
					return;
				}

			}
			
			// Setting false is always applied and always raises the event, even when the value is
			// unchanged.
			beInLightning = value;
			
			if(OnLightningStateChange != null)
			{
				OnLightningStateChange(value);
			}

		}
	}
	
	/// <summary>
	/// The warning effect is detached and deactivated rather than destroyed, so
	/// showLightningEffectBefore can reuse it.
	/// </summary>
	private void resetLightningEffectBefore()
	{
		if(lightningEffectBefore != null)
		{
			lightningEffectBefore.transform.parent = null;
			
			lightningEffectBefore.SetActive(false);
		}
	}
	
	private void showLightningEffectBefore()
	{
		if(null == lightningEffectBefore)
		{
			lightningEffectBefore = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTBEFORE, false);
		}
		
		lightningEffectBefore.SetActive(true);
		
		lightningEffectBefore.transform.parent = ModelLogicObj.CurrentModel.transform;
		
		// Placed 0.25 above the HP tip root of the current model.
		lightningEffectBefore.transform.localPosition = ModelLogicObj.CurrentAnimEvent.HPTipRootTrans.localPosition + new Vector3(0.0f, 0.25f, 0.0f);
		    
	}

    private GameObject lightningEffectBefore;
	private GameObject lightningEffect;
	private GameObject lightningEffectAfter;
	
	
	
	private bool enableLightning = false;

	private float lightningTimer = 0f;

	float attackSoundSpaceTimer = 0f;//播放攻击语音的时间间隔
	
	public void ResetLightningEffect()
	{
		if(lightningEffect != null)
		{
			lightningEffect.transform.parent = null;
			
			lightningEffect.SetActive(false);
		}
	}
	
	public void ShowLightningEffect()
	{
		if(null == lightningEffect)
		{
			lightningEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTONHEAD, false);
		}
		
		lightningEffect.SetActive(true);
		
		lightningEffect.transform.parent = transform;
		
		lightningEffect.transform.localPosition = new Vector3(0.0f, 1.75f, -0.24f);
		
	}
	
	public void ResetLightningEffectAfter()
	{
		if(lightningEffectAfter != null)
		{
			lightningEffectAfter.transform.parent = null;
			
			lightningEffectAfter.SetActive(false);
		}
	}
	
	public void ShowLightningEffectAfter()
	{
		if(null == lightningEffectAfter)
		{
			lightningEffectAfter = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTAFTER, false);
		}
		
		lightningEffectAfter.SetActive(true);
		
		lightningEffectAfter.transform.parent = transform;
		
		lightningEffectAfter.transform.localPosition = new Vector3(0.0f, 1.2f, -0.24f);
		
	}
	
	/// <summary>
	/// Refused during titan. Otherwise lightningCount starts counting on the next frame.
	/// </summary>
	public void PreLightning()
	{
		if(BeInTitan)
		{
			return;
		}
		
		enableLightning = true;
		
		showLightningEffectBefore();
	}	

	/// <summary>
	/// Adds frame time until LightningTime, requesting the sound each frame. Then BeInLightning is
	/// set, subject to its own rules, and the countdown, sound and warning effect end.
	/// </summary>
	private void lightningCount()
	{
		if(!enableLightning)
		{
			return;
		}
		
		if(lightningTimer < LightningTime)
		{
			lightningTimer += Time.deltaTime;
			
			SoundController.m_pIns.PlaySoundByName("PreLightning");
		}
		else
		{
			lightningTimer = 0;
			
			BeInLightning = true;
			
			enableLightning = false;
			
			SoundController.m_pIns.StopSound("PreLightning");
		
			resetLightningEffectBefore();
		}	
	}
	
	/// <summary>
	/// Returns the negation of curInfo.JudgeHP for a change of minus _hitHP.
	/// </summary>
	public bool WhetherDeath(int _hitHP)
	{
		if(curInfo.JudgeHP(_hitHP * -1))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public void BeAttack(DEATH_TYPE _deathType, int _hitHP)
	{		
		HPTipManager.m_pIns.SetWorldTrans(ModelLogicObj.CurrentHPTipTrans);
		
		HPTipManager.m_pIns.ShowReduce();
			
		// A false result from ComputeHP takes the death path: death voice, camera shake and
		// RoleControl's death handling. Otherwise the hero's hurt sound plays and, in PK mode, the
		// progress bar is updated.
		if(!curInfo.ComputeHP(_hitHP * -1))
		{
			PlayHeroSound("Death");
			
			CameraFocus.m_pIns.StartShake();
			RoleControl.m_pIns.enterDeath(_deathType);
		}
		else
		{
			PlayHeroSound(HeroManager.Instance.GetHeroInfo(CurHeroType).GetBeAttackSoundName());
			if(PKRunningLogic.m_pIns.BeInPKModel)
			{
				PKProgressbar.m_pIns.UpdateRoleState(PKStatus.BeAttack);	
			}
		}
	}
	
	public void EnterDeath()
	{
		ResetItemManager();
		
		UILogic.m_pIns.HideItemProgress();
	}
	
	public void PlayHeroSound(string _soundName)
	{
		PlaySpecifyHeroSound(CurHeroType, _soundName);
	}
	
	/// <summary>
	/// Hero type 1 maps to the first prefix. Type 0 or any type above 10 falls outside the array.
	/// </summary>
	public void PlaySpecifyHeroSound(int _hero, string _soundName)
	{
		string heroTypeName = HeroTypeNameArr[_hero -1];
	
		SoundPlayerController.m_pIns.PlaySoundByName(heroTypeName, _soundName);
	}
	
	/// <summary>
	/// The voice roll happens only when the cooldown allows it. The animation id is then chosen
	/// again: the BHMother hero in the New or Old preview suit gets attack3 or attack4, and
	/// everyone else gets attack1 or attack2, since integer Range excludes its maximum.
	/// </summary>
	public string GetAttackAnimName(int _attackLevelAllow)
	{
		int attackAnimNameId = 1;		
		if(couldPlayAttackSound)
		{
			attackAnimNameId = Random.Range(1, 4);
			
		   	if(Random.Range(0, 4) == 0)
		   	{		
				if(attackAnimNameId == 1)
				{	
					PlayHeroSound("Attack1");
				}
				else
				{
					PlayHeroSound("Attack2");
				}
			}
		
			couldPlayAttackSound= false;	
				
		}
		
		if(CurHeroType == HeroType.BHMother)
		{
			if(Singleton<SuitManager>.Instance.PreviewSuitIndex(CurHeroType) == (int)SuitIndex.New ||
			   Singleton<SuitManager>.Instance.PreviewSuitIndex(CurHeroType) == (int)SuitIndex.Old)
			{
				attackAnimNameId = Random.Range(3, 5);
			}
			else
			{
				attackAnimNameId = Random.Range(1, 3);	
			}
		}
		else
		{
			attackAnimNameId = Random.Range(1, 3);		
		}
		
		return "attack" + attackAnimNameId;
	}

	int computeScore(int _length, int _coins, int monsterKill)
	{
		if(Singleton<LevelTargetManager>.Instance.IsInLevelModel && LevelStatistic.m_pIns.UseExScore)
		{
			// Integer math: 10 kills with ItemValue 20 become 10 + 200/100 = 12.
			monsterKill += monsterKill * Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(LEVEL_IB_ITEM.EX_SCORE).ItemValue/100;
		}
		
		// With the weights 1, 0 and 50, length 500, 30 coins and 12 kills score 500 + 0 + 600 =
		// 1100.
		return _length * SCORE_AFFECT_DIS + _coins * SCORE_AFFECT_COINS + monsterKill * SCORE_AFFECT_GHOST;
	}
	
	public void UpdateScore(int _deltaScore = 0)
	{
		// Deltas accumulate in SumDeltaScore for the run, while the base score is recomputed in
		// full each call.
		SumDeltaScore += _deltaScore;
		
		CurStatisticsInfo.Score = 
			computeScore((int)CurStatisticsInfo.Length, CurStatisticsInfo.Gold, CurStatisticsInfo.MonsterKill) + SumDeltaScore;

	}

	private int SumDeltaScore = 0;

	void sumbitRecord(StatisticsInfoBase _curStatisticsInfo)
	{
		
		GameRunningData.m_pIns.UpdateTotalStatisticsInfo(_curStatisticsInfo);
	
		// Totals, currency and lottery coins always update. The single-run statistics skip
		// tutorial and QinZi mode.
		if(!Singleton<TutorialControl>.Instance.IsTutorialEnable && !QinZiLogic.m_pIns.IsInQinZiMode)
		{
			GameRunningData.m_pIns.UpdateSingleStatisticsInfo(_curStatisticsInfo);	
		}
		
		GameRunningData.m_pIns.UpdateCurrencyInfo(_curStatisticsInfo);
		
		GameRunningData.m_pIns.UpdateLotteryCoinCount((CurStatistics) _curStatisticsInfo);

	}
	
	void sumbitRecord()
	{
		sumbitRecord(CurStatisticsInfo);
	}
	
	public void UpdateCurStatisticsInfo()
	{		
		// The main panel's accumulated delta is folded in here and zeroed below, so a second call
		// does not count it twice.
		UpdateScore(MainPanelLogic.m_pIns.SumDeltaScore);
      
		int coinFromSkill = 0;
		int scoreFromSkill = 0;
		
		float curSkillCoinEV = 0;
		float curSkillScoreEV = 0;
		
		// Skill coin and score buffs apply only outside level mode, and their SkillEV is treated
		// as a percentage.
		if(IsContainSkillType(SkillType.EndlessCoinBuff)
		   && 
		   !Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			coinFromSkill = ((SkillCoinBuff)GetRoleSkill(SkillType.EndlessCoinBuff)).UseCoinBuffSkill(CurStatisticsInfo.Gold);//持续时间内吸币数量不会转化为成就对应的2%的积分 但会通过2%转化为金币统计量的增加
			curSkillCoinEV = GetRoleSkill(SkillType.EndlessCoinBuff).SkillEV / 100f;
		}

		if(IsContainSkillType(SkillType.EndlessScoreBuff)
		   && 
		   !Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			scoreFromSkill = ((SkillScoreBuff)GetRoleSkill(SkillType.EndlessScoreBuff)).UseScoreBuffSkill(CurStatisticsInfo.Score);
			curSkillScoreEV = GetRoleSkill(SkillType.EndlessScoreBuff).SkillEV / 100f;
		}		
		
		// Hero buffs are percentages of the base values. For example, ScoreBuff 10 on a score of
		// 5000 adds 500.
		int heroScoreBonus = (int)(CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.ScoreBuff, 0)/ 100f * CurStatisticsInfo.Score);
		int heroCoinBonus = (int)(CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.CoinBuff, 0) / 100f * CurStatisticsInfo.Gold);
		
		float heroScoreBonusRate = CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.ScoreBuff, 0)/ 100f;
		float heroCoinBonusRate =CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.CoinBuff, 0) / 100f;
		
		int lotteryCoinBonus = LotteryManager.m_pIns.GetCoinAddValue(CurStatisticsInfo.Gold);
		int lotteryScoreBonus = LotteryManager.m_pIns.GetScoreAddValue(CurStatisticsInfo.Score);
		
		float lotteryCoinBonusRate = LotteryManager.m_pIns.LBuff.RunningCoinBuff;
		float lotteryScoreBonusRate = LotteryManager.m_pIns.LBuff.RunningScoreBuff;

		//--duty和mysterybox分析结果

		int mysteryCoinBonus = MBSystem.m_pIns.GetCurCoin(CurStatisticsInfo.Gold) - CurStatisticsInfo.Gold;
		int mysteryScoreBonus = MBSystem.m_pIns.GetCurScore(CurStatisticsInfo.Score) - CurStatisticsInfo.Score;

		float mysteryCoinBonusRate = MBSystem.m_pIns.GetCurCoinBuff();
		float mysteryScoreBonusRate = MBSystem.m_pIns.GetCurScoreBuff();
		
		//--duty和mysterybox分析结果

		int dutyScoreBonus = 0 ;
		float dutyScoreBonusRate = 0;

		int curScore = CurStatisticsInfo.Score
					   + heroScoreBonus
		               + lotteryScoreBonus
						+ mysteryScoreBonus
		               + scoreFromSkill
		               + dutyScoreBonus;
		
		MainPanelLogic.m_pIns.SumDeltaScore = 0;

		// Endless mode shows the total and each separate rate. Level mode shows the summed rates
		// instead.
		if(!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
		{
			FinishPanelLogic.m_pIns.SetTotalScore(curScore);
			
			FinishPanelLogic.m_pIns.SetEachCoinBuffValue(curSkillCoinEV, heroCoinBonusRate, lotteryCoinBonusRate, mysteryCoinBonusRate);
			
			FinishPanelLogic.m_pIns.SetEachScoreBuffValue(curSkillScoreEV, heroScoreBonusRate, lotteryScoreBonusRate, mysteryScoreBonusRate, dutyScoreBonusRate);

			FinishPanelLogic.m_pIns.ShowNewRecord();	
		}
		else
		{
			float curCoinBuffRate = curSkillCoinEV + heroCoinBonusRate + lotteryCoinBonusRate + mysteryCoinBonusRate;
			float curScoreBuffRate = curSkillScoreEV + heroScoreBonusRate + lotteryScoreBonusRate + mysteryScoreBonusRate + dutyScoreBonusRate;
				
			LevelFinishPanel.m_pIns.UpdateShow(curScore, curScoreBuffRate, curCoinBuffRate);
		}

		// Reset after its values have been read for this run.
		MBSystem.m_pIns.Reset();
	}
	
	private CurrencyTypeValuePair computeReviveNeedCurrency(int _curReviveTimes)
	{
		// The price doubles with each revive: 2000 gold for the first, then 4000, and 16000 at
		// _curReviveTimes 3.
		return new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, (int)(RESURRECT_PRICE_BASE * Mathf.Pow(RESURRECT_PRICE_EX, _curReviveTimes)));
		
	}
	
	/// <summary>
	/// The effect sits 0.4 above the model's HP tip and is destroyed after 3 seconds.
	/// </summary>
	public void SkillReviveEff()
	{
		GameObject ef_healHP = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SKILLREVIVE, false);
		ef_healHP.transform.parent = ModelLogicObj.CurrentModel.transform;
		ef_healHP.transform.localPosition = ModelLogicObj.CurrentAnimEvent.HPTipRootTrans.localPosition + new Vector3(0, 0.4f, 0);
		Destroy(ef_healHP, 3f);
	}
	
	/// <summary>
	/// Weights used by computeScore. Coins weigh 0, so gold does not add to the score.
	/// </summary>
	public static readonly int SCORE_AFFECT_DIS = 1;
	public static readonly int SCORE_AFFECT_COINS = 0;
	public static readonly int SCORE_AFFECT_GHOST = 50;
	
	public static readonly int RESURRECT_PRICE_BASE = 2000;
	public static readonly float RESURRECT_PRICE_EX = 2f;
	
	

	private static float ATTACKTIMESPACE = 1.8f;

	/// <summary>
	/// Ascending distance thresholds, which ProcDistanceTip relies on to stop after the first that
	/// fails.
	/// </summary>
	private static readonly int[] distanceTips = new int[]{	250,
																500, 
																750, 
																1000,
																1500,
																2000, 
																2500,
																3000,
																4000,
																5000,
																7500,
																10000,
																15000,
																20000,
																25000,
																30000,
																35000,
																40000,
																45000,
																50000,
																55000,
																60000,
																65000,
																70000,
																75000,
																80000,
																85000,
																90000,
																95000,
																100000,
																110000,
																120000,
																130000,
																140000,
																150000,
																160000,
																170000,
																180000,
																190000,
																200000,
																250000,
																300000,
																350000,
																400000,
																450000,
																500000,
																750000,
																1000000
																};
	
	/// <summary>
	/// Scans from lastDistanceTipIndex and returns the first threshold strictly below _inDis, then
	/// moves past it. For example, 600 returns 250 and then 500 on two calls, one tip per call. It
	/// returns -1 when no threshold is passed.
	/// </summary>
	public int ProcDistanceTip(int _inDis)
	{
		
		for(int i = lastDistanceTipIndex; i < distanceTips.Length; i++)
		{
			
			if(_inDis > distanceTips[i])
			{				
				lastDistanceTipIndex = i + 1;
				
				return distanceTips[i];
			}
		}
		
		return -1;

	}
		
	bool couldPlayAttackSound = true;//是否可以让英雄闪出攻击语音
	private int lastDistanceTipIndex = 0;
	
	/// <summary>
	/// BHSon and BHMother always get 0. Other heroes use ScoreRatingTimes, truncated to int, when
	/// the map has it.
	/// </summary>
	public void updateHeroScoreRatingTimes()
	{
		int heroScoreRateTimes = 0;
		
		if(curHeroType != HeroType.BHSon && curHeroType != HeroType.BHMother
			&& CurHeroPropertyLevelMap.ContainsKey(RolePropertyType.ScoreRatingTimes))
			heroScoreRateTimes = (int)CurHeroPropertyLevelMap[RolePropertyType.ScoreRatingTimes];
		
		ScoreMultipleLogic.m_pIns.StartGameUpdateMultileNumber(heroScoreRateTimes);
	}
}
