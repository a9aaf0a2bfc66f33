/*
 * Looks up a LevelIBItemConfig row by item type from a CSV table that is loaded on first use.
 */
using System.Collections.Generic;

public class LevelIBItemInfo
{
	IList<LevelIBItemConfig> _levelIBItemConfigLst;
	private IList<LevelIBItemConfig> levelIBItemConfigLst
	{
		get
		{
			if (_levelIBItemConfigLst == null)
			{
				_levelIBItemConfigLst = CSVTools.LoadAndAnalyse<LevelIBItemConfig>("CSV/LevelIBItemConfig");
			}
			return _levelIBItemConfigLst;
		}
	}

	public LevelIBItemInfo()
	{
	}

	public LevelIBItemConfig GetLevelInfo(LEVEL_IB_ITEM _itemType)
	{
		// Searching from the end means a duplicated type returns its last row; a type that is
		// absent throws.
		for (int i = levelIBItemConfigLst.Count - 1; i >= 0; --i)
		{
			if (levelIBItemConfigLst[i].LevelItemType == _itemType)
			{
				return levelIBItemConfigLst[i];
			}
		}

		throw new System.Exception("No Item Type:\t" + _itemType);
	}
}
