/*
 * Times and throws boss bombs. Setting CurBossInfo arms the first attack after FirstDelay;
 * UpdateAttack counts down each frame and re-arms with a random interval; innerCallAttack starts
 * one coroutine per bomb. Each coroutine shows a drop warning in a lane ahead of the role, waits,
 * then spawns the weapon prefab at the boss and throws it to that spot. CurBossInfo must be set
 * before the first UpdateAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAttackInfo
{
	public ConfigBossType BossType;
	/// <summary>
	/// 两次攻击的间隔(秒)
	/// </summary>
	public Range<float> AttackInterval;
	/// <summary>
	/// 每次扔出的炸弹数 [Min, Max)
	/// </summary>
	public Range<int> WeaponCount;
	public List<BossWeaponType> WeaponTypes;
	/// <summary>
	/// 出场后第一次攻击的延时(秒)
	/// </summary>
	public float FirstDelay;

	public BossAttackInfo(ConfigBossType _type, Range<float> _interval, Range<int> _count, List<BossWeaponType> _weaponTypes, float _firstDelay)
	{
		BossType = _type;
		AttackInterval = _interval;
		WeaponCount = _count;
		WeaponTypes = _weaponTypes;
		FirstDelay = _firstDelay;
	}
}

public class BossAttackInfoManager
{
	/// <summary>
	/// 炸弹落点在英雄前方的距离
	/// </summary>
	public static float ZDis = 12f;

	private static BossAttackInfoManager _pIns;
	public static BossAttackInfoManager m_pIns
	{
		get
		{
			if (_pIns == null)
			{
				_pIns = new BossAttackInfoManager();
			}
			return _pIns;
		}
	}

	private BossAttackInfo curBossInfo;
	private float attackTimer;

	public BossAttackInfo CurBossInfo
	{
		get { return curBossInfo; }
		set
		{
			curBossInfo = value;
			attackTimer = value.FirstDelay;
		}
	}

	/// <summary>
	/// BOSS出场期间按间隔攻击
	/// </summary>
	public void UpdateAttack(float _deltaTime)
	{
		attackTimer -= _deltaTime;
		if (attackTimer > 0)
			return;
		// The float Random.Range includes both ends, so the next attack comes anywhere from 3 to 6
		// s later with those bounds.
		attackTimer = Random.Range(curBossInfo.AttackInterval.Min, curBossInfo.AttackInterval.Max);
		innerCallAttack(0.5f, -1, ZDis);
	}

	/// <summary>
	/// 扔炸弹
	/// </summary>
	/// <param name="_warningTime">落点预警时间</param>
	/// <param name="_posMin">最左的道 (-1 左, 0 中, 1 右)</param>
	/// <param name="_bombDis">落点在英雄前方的距离</param>
	public void innerCallAttack(float _warningTime, int _posMin, float _bombDis)
	{
		ZDis = _bombDis;
		// The int Random.Range excludes Max: a WeaponCount of 1 to 3 throws 1 or 2 bombs.
		int count = Random.Range(curBossInfo.WeaponCount.Min, curBossInfo.WeaponCount.Max);
		for (int i = 0; i < count; i++)
		{
			BossWeaponType type = curBossInfo.WeaponTypes[Random.Range(0, curBossInfo.WeaponTypes.Count)];
			// Lane x is Random.Range(_posMin, 2) * 2: with _posMin at -1 that gives -2, 0 or 2,
			// and bombs may share a lane.
			GameUIController.m_pIns.StartCoroutine(throwBomb(_warningTime, Random.Range(_posMin, 2) * 2f, type));
		}
	}

	private IEnumerator throwBomb(float _warningTime, float _x, BossWeaponType _type)
	{
		Vector3 rolePos = RoleControl.m_pIns.transform.position;
		// This line runs when the coroutine starts, before the first yield, so each bomb uses the
		// ZDis that innerCallAttack set just before.
		Vector3 dest = new Vector3(_x, rolePos.y, rolePos.z + ZDis);
		GameObject tip = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Boss/DropTip")) as GameObject;
		tip.transform.position = dest;

		yield return new WaitForSeconds(_warningTime);

		Vector3 from = BossLogicManager.m_pIns.CurLevelBossLogic != null
			? BossLogicManager.m_pIns.CurLevelBossLogic.Position : BossLogicManager.m_pIns.transform.position;
		GameObject bomb = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Boss/" + _type)) as GameObject;
		bomb.transform.position = from;
		BossWeapon weapon = bomb.GetComponent<BossWeapon>();
		weapon.PlayThrowAnim(from, dest);
		weapon.BindDropTipAnimObj(tip);
	}
}
