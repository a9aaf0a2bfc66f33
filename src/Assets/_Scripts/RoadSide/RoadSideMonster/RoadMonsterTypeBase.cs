/*
 * Shared behaviour for road-side monsters. Init builds an AI object through AILogicManager and
 * starts its clip, and Update forwards to CallUpdate every frame. A trigger hit from the player,
 * its weapon, a rival or a rival weapon knocks the monster away. beAttack registers it with
 * RoadSideMonsterManager; flayAway then carries it up and forward until local Y passes 30, after
 * which it is deactivated, marked DEAD and unregistered. Nothing runs while paused or once the
 * state leaves ALIVE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class RoadMonsterTypeBase : MonoBehaviour {
	#region Public Members
	public RoadSideMonsterType MonsterType;
	public AIBase AIObj;
	#endregion
	
	private static readonly float flyAwayAnimSpeed = 4.0f;
	private static readonly string animFlyAway = "Fly";
	
	/// <summary>
	/// Blocks repeat hits and tells CallUpdate to run the fly-off step.
	/// </summary>
	public bool isFlayAway = false;
	private static readonly float beAttackAwayDistance = 2.8f;
	private static readonly float flyAwaySpeed = 10.0f;
	private static readonly float rollSpeed = 10.0f;
	
	
	protected DynamicAnimControl4Monster m_Animation = null;

	/// <summary>
	/// Player or weapon hits on a type missing from this map throw an exception.
	/// </summary>
	private static IDictionary<RoadSideMonsterType, LEVEL_GOAL_TYPE> targetNameMap = new Dictionary<RoadSideMonsterType, LEVEL_GOAL_TYPE>{
		{RoadSideMonsterType.HEN, LEVEL_GOAL_TYPE.ATTACK_HEN},
		{RoadSideMonsterType.RABBIT, LEVEL_GOAL_TYPE.ATTACK_RABBIT},
		{RoadSideMonsterType.SeaHorse, LEVEL_GOAL_TYPE.ATTACK_SEAHORSE},
		{RoadSideMonsterType.Starfish, LEVEL_GOAL_TYPE.ATTACK_STARFISH},
		{RoadSideMonsterType.JellyFish, LEVEL_GOAL_TYPE.ATTACK_JELLYFISH},
		{RoadSideMonsterType.LadyBird, LEVEL_GOAL_TYPE.ATTACK_LADYBIRD}
	};
	
	public MonsterState m_monsterState = MonsterState.ALIVE;
	
	protected RoadMonsterTypeBase(){
		
	}
	
	/// <summary>
	/// Resets state on creation so the monster starts alive and grounded.
	/// </summary>
	private void Awake(){
		m_monsterState = MonsterState.ALIVE;
		isFlayAway = false;
	}
	
	/// <summary>
	/// Replaces any earlier AI object. The animation component is looked up only once and reused.
	/// </summary>
	public virtual void Init(MonsterAIType _monsterAIType) {
		if (AIObj != null) AIObj = null;
		AIObj = AILogicManager.m_pIns.CreateAIBehaviour(gameObject, _monsterAIType);

		if (null == m_Animation) m_Animation = GetComponent<DynamicAnimControl4Monster>();
		AIObj.Init(m_Animation);
		AIObj.PlayAnim();
		m_monsterState = MonsterState.ALIVE;
	}

	private void Update() {
		if (AIObj == null) {
			return;
		}
		
		CallUpdate();
	}

	/// <summary>
	/// The fly step runs before the AI action. beAttack clears StartAction, so the AI stops moving
	/// while the monster flies.
	/// </summary>
	public virtual void CallUpdate() {
		if (GameUIController.m_pIns.m_PauseGame || m_monsterState != MonsterState.ALIVE) {
			return;
		}
		
		if (isFlayAway) {
			flayAway();
		}
		
		if (AIObj.StartAction) AIObj.DoAction();
	}
	
	private void beAttack() {
		int rand = Random.Range(1, 3);
		m_Animation[animFlyAway].speed = flyAwayAnimSpeed;
		m_Animation[animFlyAway].wrapMode = WrapMode.Loop;

		m_Animation.CrossFade(animFlyAway);
		// Registered so that RoadSideMonsterManager can pause or reset its animation while it is
		// flying.
		RoadSideMonsterManager.m_pIns.Add(this);
		isFlayAway = true;
		AIObj.StartAction = false;
		
		SoundController.m_pIns.PlaySoundByName("Hit");
		// effect
		var hitMonsterEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_MONSTER, transform.position + new Vector3(0f, 0.5f, 2f), Quaternion.identity, false);
		Destroy(hitMonsterEffect, 2.0f);
	}
	
	/// <summary>
	/// Moves by (0, 1, 4) × 10 per second in local space, which is 10 up and 40 forward. From Y
	/// near 0, the Y &gt; 30 cut-off is reached after about 3 seconds.
	/// </summary>
	private void flayAway() {
		Vector3 newPos = transform.localPosition;
		Vector3 animDir = new Vector3(0, 1f, 4);
		newPos += animDir * Time.deltaTime * flyAwaySpeed;
		transform.localPosition = newPos;
		if(transform.localPosition.y > 30f) {
			isFlayAway = false;
			m_monsterState = MonsterState.DEAD;
			this.gameObject.SetActive(false);
			RoadSideMonsterManager.m_pIns.Remove(this);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(!isFlayAway && (other.gameObject.CompareTag(CommonStr.Instance.PlayerStr) || other.gameObject.CompareTag(CommonStr.Instance.WeaponStr))) {
			// A weapon hit while Anim2Fruit is active hands the monster to that skill instead of
			// knocking it away, but the goal, multiplier, kill count and sounds below still apply.
			if(other.gameObject.CompareTag(CommonStr.Instance.WeaponStr) && RoleRunLogic.m_pIns.IsContainSkillType(SkillType.Anim2Fruit)) {
				(RoleRunLogic.m_pIns.GetRoleSkill(SkillType.Anim2Fruit) as SkillAnim2Fruit).UseAnim2FruitSkill(transform);
			}
			else {
				if(RoleRunLogic.m_pIns.IsContainSkillType(SkillType.ExCoin)) {
					(RoleRunLogic.m_pIns.GetRoleSkill(SkillType.ExCoin) as SkillExCoin).UseExCoinSkill();
				}

				beAttack();
			}
			
			// Level-goal counting applies only to the player and weapon branch.
			if (targetNameMap.ContainsKey(MonsterType)) {
				LevelStatistic.m_pIns.UpdateCurLevelTarget(targetNameMap[MonsterType], 1);
			}
			else {
				throw new System.Exception(MonsterType + " NOT IN THE LEVEL COLLECT GOAL TYPE!!!");
			}
			
			ScoreMultipleLogic.m_pIns.AddMultiple();
			RoleRunLogic.m_pIns.CurStatisticsInfo.MonsterKill ++;
			SoundController.m_pIns.PlaySoundByName("FlyingMonster");
			SoundController.m_pIns.PlaySoundByName("Hit");
		}
		else if(!isFlayAway && other.gameObject.CompareTag(CommonStr.Instance.RivalStr)) {
			// A rival body hit uses ExCoin if that is the rival's current skill and always knocks
			// the monster away. The multiplier is computed for that NPC and no level goal is
			// updated.
			var curPKControl = other.GetComponent(typeof(PKControl)) as PKControl;
			var pkCurNpcType = curPKControl.CurNPCType;
			if(curPKControl.CurSkill.CurSkillType.Equals(SkillType.ExCoin)) {
				(curPKControl.CurSkill as NPCSkillExCoin).UseExCoinSkill(curPKControl);
			}
			
			beAttack();
			PKLogic.m_pIns.MultiCompute(pkCurNpcType, ScoreMultipleLogic.MonsterNeedEachLevel, ScoreMultipleLogic.MultipleOfLevel);
			SoundController.m_pIns.PlaySoundByName("FlyingMonster");
			SoundController.m_pIns.PlaySoundByName("Hit");
		}
		else if(!isFlayAway && other.gameObject.CompareTag("RivalWeapon")) {
			// The rival weapon's owner is found through CurNPCMap using the weapon's CurNPCType.
			var weapon = other.GetComponent(typeof(NPCWeapon)) as NPCWeapon;
			var curNPCObj = PKLogic.m_pIns.CurNPCMap[weapon.CurNPCType].NPC4ThisTurn;
			var curPKControl = curNPCObj.GetComponent(typeof(PKControl)) as PKControl;
			if(curPKControl.CurSkill.CurSkillType.Equals(SkillType.Anim2Fruit)) {
				(curPKControl.CurSkill as NPCSkillAnim2Fruit).UseAnim2FruitSkill(transform, curPKControl);
			}
			else {
				beAttack();
			}
			PKLogic.m_pIns.MultiCompute(weapon.CurNPCType, ScoreMultipleLogic.MonsterNeedEachLevel, ScoreMultipleLogic.MultipleOfLevel);
			SoundController.m_pIns.PlaySoundByName("FlyingMonster");
			SoundController.m_pIns.PlaySoundByName("Hit");
		}
		else if(other.gameObject.tag.StartsWith("TriggerEnter")) {
			Debug.Log("zzzzzzzzzzzzzzzzzzzzzz");
			other.transform.localPosition += new Vector3(0, 0, 50);
		}
	}
}
