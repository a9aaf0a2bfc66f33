/*
 * Manages the level-mode boss. Reset picks this level's config if its main goal is a boss with an
 * AI set; PreLoad warms the model in the pool; Update shows the remaining run distance until it
 * reaches zero, then spawns the boss once through CreateLevelBoss. None returns any current boss
 * to the pool and clears state.
 */
using UnityEngine;

public class LevelBossManager
{
	private static LevelBossManager instance;
	public static LevelBossManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelBossManager();
			}
			return instance;
		}
	}

	public Character CurLevelBoss { get; private set; }

	/// <summary>
	/// BOSS镜头动画期间不能暂停
	/// </summary>
	public bool BanGamePause;

	private LevelConfig levelInfo;
	private int bossId;
	private bool appeared;

	public void None()
	{
		if (CurLevelBoss != null)
		{
			CurLevelBoss.ReturnResource();
		}
		CurLevelBoss = null;
		levelInfo = null;
		appeared = false;
		BanGamePause = false;
	}

	public void Reset()
	{
		None();
		if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
			return;
		LevelConfig info = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
		if (info.MajorGoal.IsBoss() && info.LevelBossAIId != 0)
		{
			levelInfo = info;
		}
	}

	public void PreLoad()
	{
		if (levelInfo == null)
			return;
		// Update later spawns this bossId, so PreLoad must run after Reset and before the boss
		// distance is reached.
		bossId = DataManager.GetLevelBossAIList(levelInfo.LevelBossAIId)[0].LevelBossId;
		// The model is borrowed and handed straight back, so the pool holds an instance before the
		// boss is needed.
		PoolManager.Instance.ReturnResource(resourcePath(DataManager.LevelBossDatas[bossId].ModelName),
			PoolManager.Instance.BorrowResource(resourcePath(DataManager.LevelBossDatas[bossId].ModelName), false));
	}

	public void Update()
	{
		if (levelInfo == null || appeared || GameUIController.m_pIns.m_PauseGame)
			return;

		// For example, an appear distance of 1000 and a run length of 940 shows 60.
		float dis = levelInfo.LevelBossAppearDis - RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
		BossViewLogic.m_pIns.OnDistanceChange(Mathf.Max(0f, dis));
		if (dis <= 0)
		{
			appeared = true;
			MainPanelLogic.m_pIns.PlayLevelBossWarnAnim();
			CreateLevelBoss(bossId, 0, levelInfo.LevelBossHealths, levelInfo.LevelBossAIId,
				DataManager.LevelBossDatas[bossId].ModelName, true, 0f, true);
		}
	}

	/// <summary>
	/// 生成关卡BOSS
	/// </summary>
	/// <param name="_healths">各段血量, 以;分隔</param>
	/// <param name="_appear">播放出场动画</param>
	/// <param name="_fullHealth">满血出场, 否则血量为_curHealth</param>
	public Character CreateLevelBoss(int _id, int _curHealth, string _healths, int _aiId, string _modelName,
		bool _appear, float _posX, bool _fullHealth)
	{
		// A clone, so setting Healths does not change the shared config entry.
		LevelBossConfig data = DataManager.LevelBossDatas[_id].Clone();
		data.Healths = _healths;
		int maxHealth = 0;
		// The segments are summed: "100;200;300" gives 600. An empty or non-numeric segment makes
		// int.Parse throw.
		foreach (string h in _healths.Split(';'))
		{
			maxHealth += int.Parse(h);
		}

		string path = resourcePath(_modelName);
		GameObject obj = PoolManager.Instance.BorrowResource(path, true);
		Character boss = obj.GetComponent<Character>();
		boss.Init(data, path, _fullHealth ? maxHealth : _curHealth, maxHealth, _aiId, _posX);
		CurLevelBoss = boss;
		// Registered so BossAttackInfoManager throws bombs from this boss's position.
		BossLogicManager.m_pIns.CurLevelBossLogic = boss;
		BossViewLogic.m_pIns.ShowHP((float)boss.CurHealth / maxHealth, 1f);

		if (_appear)
		{
			boss.AnimaCtrl.ChangeState(AnimaStateType.AnimaStateAppear);
			boss.AnimaCtrl.PlayAudiosFromStateType(AnimaStateType.AnimaStateAppear);
		}
		return boss;
	}

	private string resourcePath(string _modelName)
	{
		return "Prefabs/LevelBoss/" + _modelName;
	}
}
