using GameLogicNew.ItemLogic;

/// <summary>
/// Lazily created singleton over ItemConfig (static table from XML) and ItemRunning (player state).
/// Overloads that call ItemType.GetTypeByName throw on a name that is not an ItemType field.
/// </summary>
public class ItemClassManager {
	private ItemConfig _itemConfigObj;
	private ItemRunning _itemRunningObj;

	private ItemClassManager() {} 
	
	private static readonly object lockHelper = new object();
	
	private static ItemClassManager _pIns = null;
	public static ItemClassManager m_pIns {
		get {
			if (_pIns == null) { 
				// The null check is repeated inside the lock so two threads cannot both create an
				// instance.
				lock (lockHelper) { 
					if (_pIns == null) {
						_pIns = new ItemClassManager();
					} 
				}
			} 
			return _pIns; 
		} 
		// The setter does nothing; the instance is only ever assigned by the getter.
		private set {
		}
	}
	
	public ItemConfig ItemConfigObj {
		get {
			// First access loads and parses the item XML through the ItemConfig constructor. This
			// is not under the lock.
			if (_itemConfigObj ==  null) {
				_itemConfigObj = new ItemConfig();
			}
			return _itemConfigObj;
		}
		private set {
			_itemConfigObj = value;
		}
	}

	public ItemRunning ItemRunningObj {
		get {
			if (_itemRunningObj == null) {
				_itemRunningObj = new ItemRunning ();
			}
			return _itemRunningObj;
		}
		private set {
			_itemRunningObj = value;
		}
	}

	#region 道具升级相关
	/// <summary>
	/// 道具升级
	/// </summary>
	/// <param name="_itemType">道具类型</param>
	public void UpgradeItem(int _itemType)
	{
		ItemRunningObj.UpgradeItem (_itemType);
	}

	/// <summary>
	/// 道具升级
	/// </summary>
	/// <param name="_itemTypeName">道具类型名称</param>
	public void UpgradeItem(string _itemTypeName)
	{
		ItemRunningObj.UpgradeItem (_itemTypeName);
	}

	/// <summary>
	/// 获取道具下一级别所需货币数据
	/// </summary>
	/// <returns>下一级别道具所需货币数据</returns>
	/// <param name="_itemType">道具类型</param>
	public CurrencyTypeValuePair[] GetCurrencyNeed4Upgrade(int _itemType) {
		// 获取当前道具级别
		int curItemLevel = GetCurLevel (_itemType);

		// The table is indexed by the current level, so the entry for level N holds what it costs
		// to go beyond N. Both the type and that level must be keys, or the dictionary indexer
		// throws KeyNotFoundException.
		return ItemConfigObj.ItemConfigMap [_itemType] [curItemLevel].UpgradeCurrency;
	}

	/// <summary>
	/// 获取道具下一级别所需货币数据
	/// </summary>
	/// <returns>下一级别道具所需货币数据</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public CurrencyTypeValuePair[] GetCurrencyNeed4Upgrade(string _itemTypeName) {
		int itemType = ItemType.GetTypeByName (_itemTypeName);

		return GetCurrencyNeed4Upgrade (itemType);
	}

	/// <summary>
	/// 道具是否已满级
	/// </summary>
	/// <returns><c>true</c> if this instance is max level the specified _itemType; otherwise, <c>false</c>.</returns>
	/// <param name="_itemType">道具类型</param>
	public bool IsMaxLevel(int _itemType) {
		// The maximum is the highest level key in the table for the type. Using <= means a stored
		// level above the table still counts as maxed.
		return GetMaxLevel (_itemType) <= GetCurLevel (_itemType);
	}

	/// <summary>
	/// 道具是否已满级
	/// </summary>
	/// <returns><c>true</c> if this instance is max level the specified _itemTypeName; otherwise, <c>false</c>.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public bool IsMaxLevel(string _itemTypeName) {
		return GetMaxLevel (_itemTypeName) <= GetCurLevel (_itemTypeName);
	}

	/// <summary>
	/// 获取当前道具级别
	/// </summary>
	/// <returns>The current level.</returns>
	/// <param name="_itemType">道具类型</param>
	public int GetCurLevel(int _itemType) {
		return (int)ItemRunningObj.ItemTypeLevelMap [_itemType];
	}

	/// <summary>
	/// 获取当前道具级别
	/// </summary>
	/// <returns>The current level.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public int GetCurLevel(string _itemTypeName) {
		int itemType = ItemType.GetTypeByName (_itemTypeName);

		return GetCurLevel (itemType);
	}

	/// <summary>
	/// 获取道具最大级别
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="_itemType">道具类型</param>
	public int GetMaxLevel(int _itemType) {
		return ItemConfigObj.ItemConfigMap [_itemType].GetMaxKey ();
	}

	/// <summary>
	/// 获取道具最大级别
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public int GetMaxLevel(string _itemTypeName) {
		int itemType = ItemType.GetTypeByName (_itemTypeName);

		return GetMaxLevel (itemType);
	}
	#endregion

	#region 道具使用相关
	/// <summary>
	/// 使用道具
	/// </summary>
	/// <returns><c>true</c>, if item was used, <c>false</c> otherwise.</returns>
	/// <param name="_itemType">道具类型</param>
	public bool UseItem(int _itemType) {
		return ItemRunningObj.UseItem (_itemType);
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	/// <returns><c>true</c>, if item was used, <c>false</c> otherwise.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public bool UseItem(string _itemTypeName) {
		return ItemRunningObj.UseItem (_itemTypeName);
	}

	/// <summary>
	/// 获取道具剩余数量
	/// </summary>
	/// <returns>The item quantity.</returns>
	/// <param name="_itemType">道具类型</param>
	public int GetItemSurplusNumber(int _itemType) {
		return ItemRunningObj.GetItemSurplusNumber (_itemType);
	}

	/// <summary>
	/// 获取道具剩余数量
	/// </summary>
	/// <returns>The item quantity.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public int GetItemSurplusNumber(string _itemTypeName) {
		return ItemRunningObj.GetItemSurplusNumber (_itemTypeName);
	}

	/// <summary>
	/// 获取道具
	/// </summary>
	/// <param name="_itemType">道具类型</param>
	/// <param name="_itemCount">获得道具数量</param>
	/// <param name="_forceFlag">强制获得标识</param>
	public bool GetItem(int _itemType, int _itemCount, bool _forceFlag = false) {
		return ItemRunningObj.GetItem(_itemType, _itemCount, _forceFlag);
	}

	/// <summary>
	/// 获取道具
	/// </summary>
	/// <param name="_itemTypeName">道具类型名称</param>
	/// <param name="_itemCount">获得道具数量</param>
	/// <param name="_forceFlag">强制获得标识</param>
	public bool GetItem(string _itemTypeName, int _itemCount, bool _forceFlag = false) {
		return ItemRunningObj.GetItem(_itemTypeName, _itemCount, _forceFlag);
	}
	#endregion

	#region 道具购买/出售相关
	/// <summary>
	/// 获取购买道具至当前级别所需货币数据
	/// </summary>
	/// <returns>The currency need4 purchase.</returns>
	/// <param name="_itemType">道具类型</param>
	public CurrencyTypeValuePair[] GetCurrencyNeed4Purchase(int _itemType) {
		// 获取当前道具级别
		int curItemLevel = GetCurLevel (_itemType);

		// The cast holds because ItemConfig builds every entry as ItemInfoAdvance. Any other
		// ItemInfoBase in the map would throw InvalidCastException.
		ItemInfoAdvance itemInfoObj = (ItemInfoAdvance)ItemConfigObj.ItemConfigMap [_itemType] [curItemLevel];

		return itemInfoObj.PurchasePrice;
	}

	/// <summary>
	/// 获取购买道具至当前级别所需货币数据
	/// </summary>
	/// <returns>The currency need4 purchase.</returns>
	/// <param name="_itemType">道具类型</param>
	/// <param name="_itemNum">道具数量</param>
	public CurrencyTypeValuePair[] GetCurrencyNeed4Purchase(int _itemType, int _itemNum) {
		CurrencyTypeValuePair[] orginCTVPArr = GetCurrencyNeed4Purchase (_itemType);

		return CurrencyTypeValuePair.GetCurrencyNeed4Purchase (orginCTVPArr, _itemNum);
	}
	#endregion

	#region 道具文字相关
	/// <summary>
	/// 获取道具文字相关
	/// </summary>
	/// <returns>The item word.</returns>
	/// <param name="_itemType">道具类型</param>
	public ItemWord GetItemWord(int _itemType) {
		return ItemConfigObj.ItemWordConfigMap [_itemType];
	}

	/// <summary>
	/// 获取道具文字相关
	/// </summary>
	/// <returns>The item word.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public ItemWord GetItemWord(string _itemTypeName) {
		return GetItemWord (ItemType.GetTypeByName (_itemTypeName));
	}

	/// <summary>
	/// 获取道具效果
	/// </summary>
	/// <returns>The item effect value.</returns>
	/// <param name="_itemType">道具类型</param>
	public float GetItemEffectValue(int _itemType) {
		// 获取当前道具级别
		int curItemLevel = GetCurLevel (_itemType);

		return ItemConfigObj.ItemConfigMap [_itemType] [curItemLevel].EffectValue;
	}

	/// <summary>
	/// 获取道具效果
	/// </summary>
	/// <returns>The item effect value.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public float GetItemEffectValue(string _itemTypeName) {
		int itemType = ItemType.GetTypeByName (_itemTypeName);

		return GetItemEffectValue (itemType);
	}

	/// <summary>
	/// 获取道具名称
	/// </summary>
	/// <returns>The item name.</returns>
	/// <param name="_itemType">道具类型</param>
	public string GetItemName(int _itemType) {
		return GetItemWord (_itemType).Name;
	}

	/// <summary>
	/// 获取道具名称
	/// </summary>
	/// <returns>The item name.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public string GetItemName(string _itemTypeName) {
		return GetItemWord (_itemTypeName).Name;
	}

	/// <summary>
	/// 获取道具描述
	/// </summary>
	/// <returns>The item desc.</returns>
	/// <param name="_itemType">道具类型</param>
	public string GetItemDesc(int _itemType) {
		// Every capital "X" in the description becomes the effect value at the current level. For
		// example, "Lasts X s" with EffectValue 5 gives "Lasts 5 s". The replace is
		// case-sensitive, so a lowercase x is left alone.
		return GetItemWord (_itemType).Desc.Replace ("X", GetItemEffectValue (_itemType).ToString ());
	}

	/// <summary>
	/// 获取道具描述
	/// </summary>
	/// <returns>The item desc.</returns>
	/// <param name="_itemTypeName">道具类型名称</param>
	public string GetItemDesc(string _itemTypeName) {
		int itemType = ItemType.GetTypeByName (_itemTypeName);

		return GetItemWord (itemType).Desc.Replace ("X", GetItemEffectValue (itemType).ToString ());
	}
	#endregion
}
