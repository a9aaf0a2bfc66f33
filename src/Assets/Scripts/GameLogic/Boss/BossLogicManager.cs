/*
 * Hands out the chase bosses in list order, one at a time per run. Init hides them all and,
 * outside level mode, activates the first; ChangeBoss moves to the next only once the current one
 * is Dead or Dismiss. Distance start and distance updates are forwarded to the current boss.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossLogicManager : MonoBehaviour
{
	public static BossLogicManager m_pIns = null;

	/// <summary>
	/// 掉落奖励预制: 0 金币, 4 宝石
	/// </summary>
	public List<GameObject> RewardPrefabLst;
	public List<BossLogic> BossLogicLst;

	public BossLogic CurBossLogic { get; private set; }
	public Character CurLevelBossLogic;
	public int Index { get; private set; }
	public bool isBossTime;
	public bool LevelHaveBoss;

	private int usedBossCount;

	/// <summary>
	/// 本局出现过的BOSS序号
	/// </summary>
	public int DataIndex
	{
		get { return usedBossCount; }
	}

	void Awake()
	{
		m_pIns = this;
	}

	public void Init()
	{
		CloseBossModel();
		usedBossCount = 0;
		if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			return;
		ChangeBoss();
	}

	public int GetBossLst()
	{
		return usedBossCount;
	}

	public void ChangeBoss()
	{
		if (usedBossCount >= BossLogicLst.Count)
			return;
		// A boss in Prepare, NormalAppear or StartRunAway blocks the switch.
		if (CurBossLogic != null && CurBossLogic.BStatus != BossLogic.BossStatus.Dead
			&& CurBossLogic.BStatus != BossLogic.BossStatus.Dismiss)
			return;

		for (int i = 0; i < BossLogicLst.Count; i++)
		{
			BossLogicLst[i].gameObject.SetActive(false);
		}
		// Index takes the count before the increment, so after the first boss Index is 0 and
		// DataIndex is 1.
		Index = usedBossCount;
		usedBossCount++;
		CurBossLogic = BossLogicLst[Index];
		CurBossLogic.Init();
		BossViewLogic.m_pIns.SwitchBossIcon(Index, CurBossLogic.HPSegmentCount);
	}

	public void CountStart()
	{
		if (CurBossLogic != null)
		{
			CurBossLogic.Distancer.StartCount();
		}
	}

	public void UpdateDistanceShow(float _deltaDistance)
	{
		if (CurBossLogic != null)
		{
			CurBossLogic.DriveUpdateDistance(_deltaDistance);
		}
	}

	public void CloseBossModel()
	{
		for (int i = 0; i < BossLogicLst.Count; i++)
		{
			BossLogicLst[i].gameObject.SetActive(false);
		}
		// Clearing CurBossLogic lets the next ChangeBoss proceed without the status check.
		CurBossLogic = null;
		isBossTime = false;
		DeathControl.m_pIns.MoveToFarAway();
	}
}
