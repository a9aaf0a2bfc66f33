/*
 * Tracks how many of each in-level item the player holds, capped at MaxItemCount, and saves every
 * change under "LevelIBItem_" + type + "_Count". Counts are loaded once at construction. GetItem
 * adds, UseItem removes one, and the ChipType overload maps chip types to item types first.
 */
using Io;
using System.Collections.Generic;

public class LevelIBItemManager
{
	public static readonly int MaxItemCount = 99;

	/// <summary>
	/// 物品数目字典<物品类型,物品数目>
	/// </summary>
	public IDictionary<LEVEL_IB_ITEM, Int> ItemTypeCountMap;

	/// <summary>
	/// 照应道具类型的映射mapuper
	/// </summary>
	private static IDictionary<ChipType, LEVEL_IB_ITEM> levelItemMap = new Dictionary<ChipType, LEVEL_IB_ITEM>()
	{
		{ChipType.IBExHP,LEVEL_IB_ITEM.EX_HP},
		{ChipType.IBExCoin,LEVEL_IB_ITEM.EX_COIN},
		{ChipType.IBExScore,LEVEL_IB_ITEM.EX_SCORE}
	};

	public LevelIBItemManager()
	{
		init();
	}

	void init()
	{
		ItemTypeCountMap = new Dictionary<LEVEL_IB_ITEM, Int>();
		loadLocalInfo();
	}


	void loadLocalInfo()
	{
		// Loads enum values 0 to 2, so only three item types get entries; any other type throws on
		// lookup.
		for (int i = 0; i <= 2; i++)
		{
			LEVEL_IB_ITEM _itemType = (LEVEL_IB_ITEM)i;
			string _keyName = "LevelIBItem_" + _itemType + "_Count";
			int _initCount = LocalInfoLogic.m_pIns.GetInt(_keyName, 0);

			// Entries already present are kept, so a repeat call would not read storage again for
			// them.
			if (ItemTypeCountMap.ContainsKey(_itemType))
				continue;
			else
				ItemTypeCountMap.Add(_itemType, _initCount);
		}
	}

	/// <summary>
	/// 获取物品
	/// </summary>
	/// <param name="_itemType">物品类型</param>
	/// <param name="_count">数量</param>
	/// <param name="_forceFlag">是否强制全额获取,不足则获取0个</param>
	/// <returns></returns>
	public bool GetItem(LEVEL_IB_ITEM _itemType, int _count = 1, bool _forceFlag = false)
	{
		// Example: holding 97 and adding 5 gives 102, which is over 99. With _forceFlag the count
		// becomes 99 and true is returned; without it nothing changes and false is returned.
		if (ItemTypeCountMap[_itemType] + _count > MaxItemCount)
		{
			if (_forceFlag)
			{
				ItemTypeCountMap[_itemType] = MaxItemCount;
				LocalInfoLogic.m_pIns.SetInt("LevelIBItem_" + _itemType + "_Count", ItemTypeCountMap[_itemType]);
				return true;
			}
			else
				return false;
		}

		ItemTypeCountMap[_itemType] += _count;
		LocalInfoLogic.m_pIns.SetInt("LevelIBItem_" + _itemType + "_Count", ItemTypeCountMap[_itemType]);
		return true;
	}

	public bool GetItem(ChipType _itemType, int _count = 1, bool _forceFlag = false)
	{
		// Only IBExHP, IBExCoin and IBExScore are mapped; any other ChipType throws
		// KeyNotFoundException.
		return GetItem(levelItemMap[_itemType], _count, _forceFlag);
	}

	/// <summary>
	/// 使用物品
	/// </summary>
	/// <param name="_itemType"></param>
	/// <returns></returns>
	public bool UseItem(LEVEL_IB_ITEM _itemType)
	{
		if (ItemTypeCountMap[_itemType] <= 0)
			return false;

		ItemTypeCountMap[_itemType] -= 1;
		LocalInfoLogic.m_pIns.SetInt("LevelIBItem_" + _itemType + "_Count", ItemTypeCountMap[_itemType]);
		return true;
	}

	/// <summary>
	/// 查询剩余道具数量
	/// </summary>
	/// <param name="_itemType"></param>
	/// <returns></returns>
	public int GetItemSurplusNumber(LEVEL_IB_ITEM _itemType)
	{
		// Negative counts are reported as 0.
		if (ItemTypeCountMap[_itemType] < 0)
			return 0;

		return ItemTypeCountMap[_itemType];
	}
}
