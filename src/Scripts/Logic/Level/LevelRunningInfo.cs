/*
 * Holds one level's saved record (star flags, first-star flags and best score) read from
 * LocalInfoLogic under keys built as "Lv_" + id + a field suffix. PassLevel merges a run's copy
 * into this stored one and writes all three values back. FailLevel throws away changes made in
 * memory by reading storage again. UpdateRunningStar and UpdateFirstStarState change memory only,
 * so nothing they set is saved until PassLevel runs.
 */
using Io;
public class LevelRunningInfo
{
	public int LevelId;
	STAR_TYPE levelStar;
	FIRST_STAR_TYPE firstStarState;
	Int bestScore;

	public LevelRunningInfo(int _levelId)
	{
		this.LevelId = _levelId;
		// Missing keys default to 0 for stars, 1 (bit 0 set) for first-star flags and 0 for score.
		levelStar = (STAR_TYPE)LocalInfoLogic.m_pIns.GetInt("Lv_" + _levelId + "_LevelStar", 0);
		firstStarState = (FIRST_STAR_TYPE)LocalInfoLogic.m_pIns.GetInt("Lv_" + _levelId + "_FirstStarState", 1);
		bestScore = LocalInfoLogic.m_pIns.GetInt("Lv_" + _levelId + "_BestScore", 0);
	}

	/// <summary>
	/// 玩到这关获取的星级
	/// </summary>
	public STAR_TYPE LevelStar
	{
		get
		{
			return levelStar;
		}
		private set
		{
			this.levelStar = value;
		}
	}

	/// <summary>
	/// 该关卡还剩多少未点亮的星
	/// </summary>
	public FIRST_STAR_TYPE FirstStarState
	{
		get
		{
			return firstStarState;
		}
		private set
		{
			this.firstStarState = value;
		}
	}

	/// <summary>
	/// 该关卡玩家历史最好分数
	/// </summary>
	public Int BestScore
	{
		get
		{
			return bestScore;
		}
		set
		{
			bestScore = value;
		}
	}

	public void PassLevel(LevelRunningInfo _levelInfo)
	{
		if (_levelInfo.BestScore > BestScore)
			BestScore = _levelInfo.BestScore;

		// The run's star flags replace the stored ones only if they contain every stored bit.
		// Stored 0b01 with run 0b11 gives 0b11, while stored 0b11 with run 0b01 keeps 0b11.
		LevelStar = (LevelStar | _levelInfo.LevelStar) == _levelInfo.LevelStar ? _levelInfo.LevelStar : LevelStar;
		// First-star flags only accumulate, so a bit once set stays set.
		FirstStarState = FirstStarState | _levelInfo.FirstStarState;

		LocalInfoLogic.m_pIns.SetInt("Lv_" + LevelId + "_LevelStar", (int)levelStar);
		LocalInfoLogic.m_pIns.SetInt("Lv_" + LevelId + "_FirstStarState", (int)firstStarState);
		LocalInfoLogic.m_pIns.SetInt("Lv_" + LevelId + "_BestScore", bestScore);
	}

	/// <summary>
	/// Restores all three fields from storage, which discards changes such as UpdateRunningStar.
	/// </summary>
	public void FailLevel()
	{
		/// 到目前为止为止没有失败的条件，所以先这样写，未来有失败条件的话，将按照记录的星级以及小星星亮起情况算回去，重写逻辑

		levelStar = (STAR_TYPE)LocalInfoLogic.m_pIns.GetInt("Lv_" + LevelId + "_LevelStar", 0);
		firstStarState = (FIRST_STAR_TYPE)LocalInfoLogic.m_pIns.GetInt("Lv_" + LevelId + "_FirstStarState", 1);
		bestScore = LocalInfoLogic.m_pIns.GetInt("Lv_" + LevelId + "_BestScore", 0);
	}

	/// <summary>
	/// 获取今天第一次点亮此等级开启的星星
	/// </summary>
	public bool IsFirstStarState
	{
		get
		{
			// True when the bit at position GetStarCount() is clear. The default flags of 1 have
			// bit 0 set, so a star count of 0 gives false until storage says otherwise.
			FIRST_STAR_TYPE _star = (FIRST_STAR_TYPE)(1 << LevelStar.GetStarCount());
			return (~FirstStarState & _star) == _star;

		}
	}

	public bool IsFirstStarStateGiven(int _starNum)
	{
		FIRST_STAR_TYPE _star = (FIRST_STAR_TYPE)(1 << _starNum);
		return (~FirstStarState & _star) == _star;
	}

	/// <summary>
	/// 更新第一颗星的获取状态，已获取
	/// </summary>
	public void UpdateFirstStarState()
	{
		FirstStarState = (FIRST_STAR_TYPE)((int)FirstStarState | 1 << LevelStar.GetStarCount());
	}

	public override string ToString()
	{
		return LevelId + "\t" + BestScore + "\t" + LevelStar + "\t" + FirstStarState;
	}

	public void UpdateRunningStar(STAR_TYPE _starStatis)
	{
		levelStar = _starStatis;
	}


	/// <summary>
	/// Removes only the stored keys; the fields in memory keep their values.
	/// </summary>
	public void DeleteData()
	{
		LocalInfoLogic.m_pIns.DeleteKey("Lv_" + LevelId + "_LevelStar");
		LocalInfoLogic.m_pIns.DeleteKey("Lv_" + LevelId + "_FirstStarState");
		LocalInfoLogic.m_pIns.DeleteKey("Lv_" + LevelId + "_BestScore");
	}
}
