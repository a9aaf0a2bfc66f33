/*
 * Drives one chasing boss through Prepare, NormalAppear, StartRunAway or Dead, and Dismiss. After
 * Init it waits on its distance counter, then appears and sets up attacks and DeathControl
 * pursuit. While appeared, Update paces DeathControl, lets BossAttackInfoManager throw, and starts
 * the run-away after RunAwayTime. Hits drop coins and drain CurHP; reaching zero plays a
 * slow-motion death, rewards gold and dismisses the boss. DeathControl is spawned, paced and reset
 * from here.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossLogic : MonoBehaviour
{
	public enum BossStatus
	{
		Prepare,
		NormalAppear,
		StartRunAway,
		Dead,
		Dismiss,
	}

	/// <summary>
	/// 有BOSS被打死，界面上的buff提示放大显示
	/// </summary>
	public static bool bossDeadth = false;

	public int HP = 300;
	public int HPSegmentCount = 3;
	public float AppearDistance = 500f;
	public float RunAwayTime = 30f;
	public float NearDistance = 25f;
	public int DieRewardCoin = 100;
	public Animation Anim;
	public AudioClip BeAttackClip;
	public AudioClip DieClip;
	public ConfigBossType AttackType = ConfigBossType.A;
	public float AttackIntervalMin = 3f;
	public float AttackIntervalMax = 6f;
	public int WeaponCountMin = 1;
	public int WeaponCountMax = 3;
	public List<BossWeaponType> WeaponTypes = new List<BossWeaponType>() { BossWeaponType.Bomb1 };

	public BossStatus BStatus { get; private set; }
	public Counter Distancer = new Counter(0);
	public int CurHP { get; private set; }

	private float runAwayTimer;
	private float oriTimeScale = 1f;
	public readonly float TimeScale = 0.25f;

	public void Init()
	{
		CurHP = HP;
		BStatus = BossStatus.Prepare;
		Distancer.StopCount();
		Distancer.Reset(AppearDistance);
		gameObject.SetActive(true);
	}

	public void DriveUpdateDistance(float _delta)
	{
		// Distance only advances in Prepare and while Distancer.CountEnd is true; appear() fires
		// on the update that turns it false.
		if (BStatus != BossStatus.Prepare || !Distancer.CountEnd)
			return;
		Distancer.Update(_delta);
		// Shows how much distance remains, clamped at 0.
		BossViewLogic.m_pIns.OnDistanceChange(Mathf.Max(0f, Distancer.Condition - Distancer.CounterObj));
		if (!Distancer.CountEnd)
		{
			appear();
		}
	}

	private void appear()
	{
		BStatus = BossStatus.NormalAppear;
		BossLogicManager.m_pIns.isBossTime = true;
		runAwayTimer = 0;
		DeathControl.m_pIns.SpawnAtPosition(RoleControl.m_pIns.transform);
		DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
		BossViewLogic.m_pIns.ShowHP(1f, 1f);
		BossAttackInfoManager.m_pIns.CurBossInfo = new BossAttackInfo(AttackType,
			new Range<float>(AttackIntervalMin, AttackIntervalMax), new Range<int>(WeaponCountMin, WeaponCountMax), WeaponTypes, 2f);
		SwitchAnimPlay("Run");
	}

	public virtual bool CanBeAttack()
	{
		return BStatus == BossStatus.NormalAppear;
	}

	public virtual void BeAttack(int inDamage)
	{
		if (!CanBeAttack())
			return;
		ComputeDamage(inDamage);
	}

	/// <summary>
	/// Applies damage without checking CanBeAttack; BeAttack is the guarded entry point.
	/// </summary>
	public void ComputeDamage(int _damage)
	{
		CurHP -= _damage;
		BossViewLogic.m_pIns.ShowHPTip(transform, _damage.ToString());
		SoundController.m_pIns.PlaySound(BeAttackClip);
		EffectFactory.m_pInstance.CreateEffect(BossViewLogic.m_pIns.BeAttackEffectType, transform.position, Quaternion.identity, false);

		GameObject coin = Instantiate(BossLogicManager.m_pIns.RewardPrefabLst[0]) as GameObject;
		coin.transform.position = transform.position - new Vector3(0, 0.5f, 4);
		// Integer division: damage 12 gives a coin worth 3, and damage 4 gives a coin worth 1.
		coin.GetComponent<DropCoin>().m_Value = _damage / 5 + 1;
		coin.SendMessage("SetState", DropCoinState.Coin_Wait);

		if (CurHP <= 0)
		{
			die();
			return;
		}
		// The bar shows the fraction left, e.g. 150 of 300 shows 0.5; the death branch skips this
		// and hides the bar instead.
		BossViewLogic.m_pIns.ShowHP((float)CurHP / HP, 1f);
		SwitchAnimPlay("Hurt");
	}

	private void die()
	{
		BStatus = BossStatus.Dead;
		bossDeadth = true;
		BossViewLogic.m_pIns.HideHP();
		SoundController.m_pIns.PlaySound(DieClip);
		EffectFactory.m_pInstance.CreateEffect(BossViewLogic.m_pIns.DieEffectType, transform.position, Quaternion.identity, false);
		RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += DieRewardCoin;
		DeathControl.m_pIns.PlayDeadAnim();
		// Saved before time is slowed, so ResetTimeScale restores whatever scale was active.
		oriTimeScale = Time.timeScale;
		Time.timeScale = TimeScale;
		SwitchAnimPlay("Dead");
		// Invoke counts scaled time: 0.25 s at scale 0.25 is about one real second of slow motion.
		Invoke("afterDie", 1f * TimeScale);
	}

	private void afterDie()
	{
		ResetTimeScale();
		MainPanelLogic.m_pIns.BossCoinBuffAnim(DieRewardCoin);
		dismiss();
	}

	public void StartRunAway()
	{
		BStatus = BossStatus.StartRunAway;
		BossViewLogic.m_pIns.HideHP();
		BossViewLogic.m_pIns.PeriodShow(3);
		// Set once here to double the role's speed; Update no longer paces DeathControl in this
		// state.
		DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed * 2;
	}

	private void dismiss()
	{
		BStatus = BossStatus.Dismiss;
		BossLogicManager.m_pIns.isBossTime = false;
		DeathControl.m_pIns.MoveToFarAway();
		DeathControl.m_pIns.Reset();
		ChestMonsterLogicManager.m_pIns.ChanageChestMonsterInfo();
	}

	/// <summary>
	/// 英雄复活时BOSS重新追上
	/// </summary>
	public void Revive()
	{
		// Only a boss still on the field is brought back; Prepare, Dead and Dismiss are left as
		// they are.
		if (BStatus != BossStatus.NormalAppear && BStatus != BossStatus.StartRunAway)
			return;
		BStatus = BossStatus.NormalAppear;
		runAwayTimer = 0;
		DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed;
		BossViewLogic.m_pIns.ShowHP((float)CurHP / HP, 1f);
	}

	public void SwitchAnimPlay(string _animName)
	{
		Anim.CrossFade(_animName);
	}

	public void ResetTimeScale()
	{
		Time.timeScale = oriTimeScale;
	}

	void Update()
	{
		if (GameUIController.m_pIns.m_PauseGame)
			return;
		if (BStatus == BossStatus.NormalAppear)
		{
			BossViewLogic.m_pIns.SetHPPos(transform.position + new Vector3(0, 2f, 0));
			// DeathControl stops when the boss is farther than NearDistance (25) from the role,
			// and matches the role's speed when within it.
			DeathControl.m_pIns.m_runSpeed = RoleControl.m_pIns.m_runSpeed * (Vector3.Distance(transform.position, RoleControl.m_pIns.transform.position) > NearDistance ? 0f : 1f);
			BossAttackInfoManager.m_pIns.UpdateAttack(Time.deltaTime);
			runAwayTimer += Time.deltaTime;
			if (runAwayTimer >= RunAwayTime)
			{
				StartRunAway();
			}
		}
		else if (BStatus == BossStatus.StartRunAway
			&& transform.position.z - RoleControl.m_pIns.transform.position.z > 100f)
		{
			dismiss();
		}
	}
}
