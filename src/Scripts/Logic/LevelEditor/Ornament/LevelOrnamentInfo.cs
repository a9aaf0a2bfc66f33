/*
 * Finds the ornament config row for a level id in a CSV table that is loaded on first use.
 */
using System.Collections.Generic;

public class LevelOrnamentInfo
{
	public static LevelOrnamentInfo Instance { get { return Singleton<LevelOrnamentInfo>.Instance; } }
	IList<LevelOrnament> _levelOrnamentConfigLst;
	private IList<LevelOrnament> levelOrnamentConfigLst
	{
		get
		{
			if (_levelOrnamentConfigLst == null)
			{
				_levelOrnamentConfigLst = CSVTools.LoadAndAnalyse<LevelOrnament>("CSV/LevelOrnament");
			}
			return _levelOrnamentConfigLst;
		}
	}

	public LevelOrnamentInfo()
	{
	}
	// 按照关卡id取得箱子装饰信息
	public LevelOrnament GetOrnamentInfo(int _levelId)
	{
		// Searching from the end returns the last matching row; null is returned when no row
		// matches.
		for (int i = levelOrnamentConfigLst.Count - 1; i >= 0; i--)
		{
			if (levelOrnamentConfigLst[i].LevelID == _levelId)
			{
				return levelOrnamentConfigLst[i];
			}
		}

		return null;
	}
}
