/*
 * Keeps a map from level id to LevelRunningInfo for reached levels, plus a progress value saved
 * under "LevelProgress". On construction, entries 1 through the stored progress are loaded.
 * PassLevel and FailLevel add an unseen level and set progress to its id, then merge or reload it.
 * SetLevelProgress rolls back by deleting the records above the new value.
 */
using Io;
using System.Collections.Generic;

public class LevelRunningInfoManager
{
	public static LevelRunningInfoManager Instance { get { return Singleton<LevelRunningInfoManager>.Instance; } }
	/// <summary>
	/// 已经打到的等级信息<关卡ID,等级信息>
	/// </summary>
	public IDictionary<int, LevelRunningInfo> LevelInfoMap;

	Int levelProgress = 1;

	public Int LevelProgress
	{
		get
		{
			return levelProgress;
		}
		private set
		{
			levelProgress = value;
			/// 将Int类型转为int类型
			LocalInfoLogic.m_pIns.SetInt("LevelProgress", levelProgress);
		}
	}

	/// <summary>
	/// Stored progress defaults to 0, which overwrites the field's initial 1 and leaves the map
	/// empty.
	/// </summary>
	LevelRunningInfoManager()
	{
		/// 加载进度
		levelProgress = LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0);

		LevelInfoMap = new Dictionary<int, LevelRunningInfo>();
		for (int i = 1; i <= levelProgress; i++)
		{
			LevelInfoMap.Add(i, new LevelRunningInfo(i));
		}
	}

	/// <summary>
	/// 完成某一关，更新最好记录
	/// </summary>
	/// <param name="_levelInfo">新玩的关卡信息</param>
	public LevelRunningInfo PassLevel(LevelRunningInfo _levelInfo)
	{
		// For an unseen level the caller's own info is stored, so its PassLevel merges it with
		// itself and simply saves it.
		if (!LevelInfoMap.ContainsKey(_levelInfo.LevelId))
		{
			LevelInfoMap.Add(_levelInfo.LevelId, _levelInfo);
			LevelProgress = _levelInfo.LevelId;
		}

		LevelInfoMap[_levelInfo.LevelId].PassLevel(_levelInfo);
		return LevelInfoMap[_levelInfo.LevelId];
	}

	public LevelRunningInfo FailLevel(LevelRunningInfo _levelInfo)
	{
		if (!LevelInfoMap.ContainsKey(_levelInfo.LevelId))
		{
			LevelInfoMap.Add(_levelInfo.LevelId, _levelInfo);
			LevelProgress = _levelInfo.LevelId;
		}

		LevelInfoMap[_levelInfo.LevelId].FailLevel();
		return LevelInfoMap[_levelInfo.LevelId];
	}

	/// <summary>
	/// 设置关卡进度，从0开始，0的话就是没完成第一关
	/// </summary>
	/// <param name="_levelProgress"></param>
	public void SetLevelProgress(int _levelProgress)
	{
		/// 删除所有玩的记录
		for (int i = _levelProgress + 1; i <= this.LevelProgress; i++)
		{
			// Example: with progress 5, SetLevelProgress(2) deletes levels 3, 4 and 5. Each id in
			// that range must be in the map, since the indexer throws otherwise.
			this.LevelInfoMap[i].DeleteData();
			this.LevelInfoMap.Remove(i);
		}

		/// 要求多进度的话，先更新进度
		LevelProgress = _levelProgress;
	}
}
