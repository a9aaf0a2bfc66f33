/*
 * Maps a suit flag to its grade letter and returns the UpdateLevel of the last ClothStarLevel row
 * with that grade. Only SECOND, THIRD and FOURTH have a letter. Any other flag makes the
 * dictionary indexer throw KeyNotFoundException before the table is searched.
 */
using System.Collections.Generic;

public class ClothStarLevelInfo
{
	private IList<ClothStarLevel> _clothStarLevelLst;

	private static readonly IDictionary<CLOTH_INDEX_TYPE, string> clothStarMap = new Dictionary<CLOTH_INDEX_TYPE, string>
	{
		{
			CLOTH_INDEX_TYPE.SECOND,
			"B"
		},
		{
			CLOTH_INDEX_TYPE.THIRD,
			"A"
		},
		{
			CLOTH_INDEX_TYPE.FOURTH,
			"S"
		}
	};

	private IList<ClothStarLevel> clothStarLevelLst
	{
		get
		{
			if (_clothStarLevelLst == null)
			{
				_clothStarLevelLst = CSVTools.LoadAndAnalyse<ClothStarLevel>("CSV/ClothStarLevel");
			}
			return _clothStarLevelLst;
		}
	}

	public int getUpdateLevel(CLOTH_INDEX_TYPE _type)
	{
		for (int i = clothStarLevelLst.Count - 1; i >= 0; i--)
		{
			if (clothStarLevelLst[i].ClothStart.Equals(clothStarMap[_type]))
			{
				return clothStarLevelLst[i].UpdateLevel;
			}
		}
		throw new System.Exception("No Cloth Type:\t" + _type);
	}
}
