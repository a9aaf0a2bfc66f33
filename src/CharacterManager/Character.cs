/*
 * Runs a level boss: Character holds its health, death and a skill AI, while MoveBehavior keeps it
 * KeepDistance ahead of the player and moves it between lanes or through jumps. Init must run
 * before Update does anything; it loads the AI list and builds the animation, movement and skill
 * controllers. Each frame Update advances movement and skills, then, unless the game is paused,
 * places the HP bar and runs the AI, which fires at most one skill a frame. Death ends any running
 * skill, hides the HP bar and reports the boss killed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
	public LevelBossConfig LevelBossData { get; private set; }
	public AnimaController AnimaCtrl { get; private set; }
	public MoveBehavior MoveBehavior { get; private set; }
	public SkillController SkillCtrl { get; private set; }

	public bool Invincible;
	public int CurHealth;
	public int MaxHealth { get; private set; }
	public bool IsDie { get; private set; }
	public string ResourcePath { get; private set; }

	private List<LevelBossAIConfig> aiLst;
	/// <summary>
	/// Last aiTiming at which each AI entry fired a skill; an entry being present also marks a
	/// TriggerOnce entry as spent.
	/// </summary>
	private Dictionary<LevelBossAIConfig, float> aiFireTimeMap = new Dictionary<LevelBossAIConfig, float>();
	private float aiTiming;

	public Vector3 Position
	{
		get { return transform.position; }
	}

	/// <summary>
	/// Clears death, invincibility and the AI clock and record, so the same object can be set up
	/// again.
	/// </summary>
	public void Init(LevelBossConfig _data, string _resourcePath, int _curHealth, int _maxHealth, int _aiId, float _posX)
	{
		LevelBossData = _data;
		ResourcePath = _resourcePath;
		CurHealth = _curHealth;
		MaxHealth = _maxHealth;
		IsDie = false;
		Invincible = false;
		aiLst = DataManager.GetLevelBossAIList(_aiId);
		aiFireTimeMap.Clear();
		aiTiming = 0;

		AnimaCtrl = GetComponent<AnimaController>();
		AnimaCtrl.Init(this);
		MoveBehavior = new MoveBehavior(this, _posX);
		SkillCtrl = new SkillController();
		SkillCtrl.Init(this);
		AnimaCtrl.ChangeState(AnimaStateType.AnimaStateMove);
		LevelStatistic.m_pIns.UpdateCurLevelTarget(LevelBossData.BossDestType, 0);
	}

	public void Damage(int _attack, Vector3 _point)
	{
		if (Invincible || IsDie)
			return;

		// At least 1 damage always lands: attack 30 against defence 50 deals 1, attack 80 deals
		// 30.
		int damage = Mathf.Max(1, _attack - LevelBossData.Defence);
		CurHealth -= damage;
		BossViewLogic.m_pIns.ShowHPTip(_point, damage.ToString());
		if (CurHealth <= 0)
		{
			CurHealth = 0;
			die();
			return;
		}
		BossViewLogic.m_pIns.ShowHP((float)CurHealth / MaxHealth, 1f);
		AnimaCtrl.ChangeState(AnimaStateType.AnimaStateHurt);
		AnimaCtrl.PlayAudiosFromStateType(AnimaStateType.AnimaStateHurt);
	}

	private void die()
	{
		IsDie = true;
		if (SkillCtrl.CurSkillBehavior != null)
		{
			SkillCtrl.CurSkillBehavior.End();
		}
		AnimaCtrl.SetBoxColliderEnable(false);
		AnimaCtrl.ChangeState(AnimaStateType.AnimaStateDie);
		AnimaCtrl.PlayAudiosFromStateType(AnimaStateType.AnimaStateDie);
		BossViewLogic.m_pIns.HideHP();
		LevelStatistic.m_pIns.UpdateCurLevelTarget(LevelBossData.BossDestType, 1);
		Singleton<LevelFinishLogic>.Instance.RoleBossDeadLogic(false);
	}

	public void ReturnResource()
	{
		PoolManager.Instance.ReturnResource(ResourcePath, gameObject);
	}

	void Update()
	{
		if (IsDie || LevelBossData == null)
			return;

		MoveBehavior.Update();
		SkillCtrl.Update();
		// While paused, movement and skills still update; only the HP bar placement and the AI
		// stop.
		if (GameUIController.m_pIns.m_PauseGame)
			return;
		BossViewLogic.m_pIns.SetHPPos(Position + new Vector3(0, LevelBossData.Height, 0));
		runAI();
	}

	/// <summary>
	/// 触发条件: 0 出现时, 1 每隔TriggerParam秒, 2 血量低于TriggerParam百分比
	/// </summary>
	private void runAI()
	{
		// The clock runs even while a skill is in use, so interval timers keep counting; the AI
		// itself waits until the skill ends.
		aiTiming += Time.deltaTime;
		if (SkillCtrl.UsingSkill())
			return;
		for (int i = 0; i < aiLst.Count; i++)
		{
			LevelBossAIConfig ai = aiLst[i];
			if (ai.TriggerOnce && aiFireTimeMap.ContainsKey(ai))
				continue;
			// Type 0 fires whenever tried; type 1 with TriggerParam "5" first fires once aiTiming
			// reaches 5, and after firing at 5.2 again at 10.2; type 2 with "30" and MaxHealth
			// 1000 fires once CurHealth is 300 or less, as 300*100 <= 1000*30.
			bool fire = ai.TriggerConditionType == 0
				|| (ai.TriggerConditionType == 1 && aiTiming - aiFireTimeMap.GetValueByKey(ai, 0f) >= float.Parse(ai.TriggerParam, System.Globalization.CultureInfo.InvariantCulture))
				|| (ai.TriggerConditionType == 2 && CurHealth * 100 <= MaxHealth * int.Parse(ai.TriggerParam));
			// Entries are tried in list order and the first that fires and whose skill
			// TriggerSkill accepts ends the pass; a refused skill leaves no record, so it is tried
			// again next frame.
			if (fire && SkillCtrl.TriggerSkill(ai.SkillId, ai.SkillParam))
			{
				aiFireTimeMap[ai] = aiTiming;
				return;
			}
		}
	}
}

public class MoveState
{
	public MoveStateType MoveStateType;
}

/// <summary>
/// 关卡BOSS的移动: 在英雄前方保持距离奔跑，换道、跳跃
/// </summary>
public class MoveBehavior
{
	public static readonly float KeepDistance = 20f;

	public ROW_TYPE RowType { get; private set; }
	public MoveState CurMoveState { get; private set; }
	public float JumpAcc;

	private Character character;
	private float groundY;
	private float verticalSpeed;
	private float fromX, toX, turnTime, turnTiming, endY;
	private bool turning, jumping;
	private Action endAction;

	public MoveBehavior(Character _character, float _posX)
	{
		character = _character;
		CurMoveState = new MoveState();
		CurMoveState.MoveStateType = MoveStateType.MoveStateRunning;
		// Start lane from x: below -1 is LEFT, above 1 RIGHT, otherwise MIDDLE; -2 gives LEFT, 0.5
		// MIDDLE.
		RowType = _posX < -1f ? ROW_TYPE.LEFT : (_posX > 1f ? ROW_TYPE.RIGHT : ROW_TYPE.MIDDLE);
		groundY = RoleControl.m_pIns.transform.position.y + (character.LevelBossData.LevelBossType == (int)LevelBossType.AirLevelBoss ? character.LevelBossData.OperaterPosY : 0f);
		character.transform.position = new Vector3(_posX, groundY, RoleControl.m_pIns.transform.position.z + KeepDistance);
	}

	public void Jump(float _speed, float _acc, Action _end, float _groundY)
	{
		verticalSpeed = _speed;
		JumpAcc = _acc;
		endAction = _end;
		endY = _groundY;
		jumping = true;
		CurMoveState.MoveStateType = MoveStateType.MoveStateNone;
		character.AnimaCtrl.ChangeState(AnimaStateType.AnimaStateJump);
	}

	public void TriggerTurn(ROW_TYPE _row, Action _end, float _time, float _jumpSpeed, float _jumpHeight)
	{
		fromX = character.Position.x;
		// Lane centres are (row - 1) * 2, so row values 0, 1 and 2 give x of -2, 0 and 2.
		toX = ((int)_row - 1) * 2f;
		RowType = _row;
		turnTime = _time;
		turnTiming = 0;
		verticalSpeed = _jumpSpeed;
		// This acceleration turns speed +v into -v exactly over the turn, so rise and fall cancel:
		// speed 5 over 0.5 s gives 20. A zero time gives none, and Update then ends the turn on
		// its next frame.
		JumpAcc = _time > 0 ? 2f * _jumpSpeed / _time : 0f;
		endY = RoleControl.m_pIns.transform.position.y + _jumpHeight;
		endAction = _end;
		turning = true;
		CurMoveState.MoveStateType = MoveStateType.MoveStateNone;
	}

	public void TriggerTurnRandom(Action _end, float _time, float _jumpSpeed, float _jumpHeight)
	{
		ROW_TYPE row = (ROW_TYPE)UnityEngine.Random.Range(0, 3);
		// A draw equal to the current lane is shifted by 1 or 2 modulo 3, so the new lane always
		// differs: current 1 plus 2 gives 0.
		if (row == RowType)
			row = (ROW_TYPE)(((int)row + UnityEngine.Random.Range(1, 3)) % 3);
		TriggerTurn(row, _end, _time, _jumpSpeed, _jumpHeight);
	}

	public void Update()
	{
		float dt = Time.deltaTime;
		Vector3 pos = character.Position;
		pos.z = RoleControl.m_pIns.transform.position.z + KeepDistance;
		if (turning)
		{
			turnTiming += dt;
			verticalSpeed -= JumpAcc * dt;
			pos.y += verticalSpeed * dt;
			pos.x = Mathf.Lerp(fromX, toX, turnTiming / turnTime);
			if (turnTiming >= turnTime)
			{
				pos.x = toX;
				pos.y = endY;
				groundY = endY;
				turning = false;
				finish();
			}
		}
		else if (jumping)
		{
			verticalSpeed -= JumpAcc * dt;
			pos.y += verticalSpeed * dt;
			// Landing only counts while falling, so a jump that starts at endY is not ended on its
			// first frame.
			if (verticalSpeed < 0 && pos.y <= endY)
			{
				pos.y = endY;
				jumping = false;
				finish();
			}
		}
		character.transform.position = pos;
	}

	private void finish()
	{
		CurMoveState.MoveStateType = MoveStateType.MoveStateRunning;
		character.AnimaCtrl.ChangeState(AnimaStateType.AnimaStateMove);
		// The callback is cleared before it runs, so a callback that starts another turn or jump
		// keeps the endAction it sets.
		Action end = endAction;
		endAction = null;
		if (end != null)
			end();
	}
}
