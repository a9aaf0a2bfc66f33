/// <summary>
/// hero的碎片信息(0.2版：购买碎片，出售碎片)
/// </summary>
public class RoleChipInfo
{
	/// <summary>
	/// Builds an entry from already-parsed parts.
	/// </summary>
	public RoleChipInfo(int _hType, UnlockChipInfo _chipInfo,
		CurrencyTypeValuePair[] _purchasePair, CurrencyTypeValuePair[] _sellPair)
	{
		HType = _hType;
		ChipNeedInfo = _chipInfo;
		PurchasePriceArr = _purchasePair;
		SellPriceArr = _sellPair;
	}
	/// <summary>
	/// Used by ChipConfig with raw attribute strings. The hero name is resolved through
	/// HeroType.GetTypeByName, and both price strings go through the
	/// Conver2CurrencyTypeValuePairArr extension.
	/// </summary>
	public RoleChipInfo(string _hTypeName, string _cTypeName, string _cCount,
		string _purchasePairStr, string _sellPairStr)
	{
		HType = GameLogicNew.RoleLogicNew.HeroType.GetTypeByName(_hTypeName);
		ChipNeedInfo = new UnlockChipInfo (_cTypeName, _cCount);
		PurchasePriceArr = _purchasePairStr.Conver2CurrencyTypeValuePairArr();
		SellPriceArr = _sellPairStr.Conver2CurrencyTypeValuePairArr();
	}
	/// <summary>
	/// ChipConfig uses this value as the dictionary key.
	/// </summary>
	public int HType{
		get;
		protected set;	
	}
	public UnlockChipInfo ChipNeedInfo{		
		get;
		protected set;
	}
	/// <summary>
	/// 购买碎片的价格 (0.2版：购买碎片)
	/// </summary>
	/// <value>The buy price.</value>
	public CurrencyTypeValuePair[] PurchasePriceArr
	{
		get;
		private set;
	}
	/// <summary>
	/// 出售碎片的价格(设置的和买价格一样，没有ui)
	/// </summary>
	/// <value>The sell price.</value>
	public CurrencyTypeValuePair[] SellPriceArr
	{
		get;
		private set;
	}
	public override string ToString ()
	{
		// Produces the hero name and chip requirement, a newline, then every purchase pair and
		// then every sell pair as tab-separated type and value on a single line.
		string str = GameLogicNew.RoleLogicNew.HeroType.GetNameByType(HType) + "\t\t" +
			ChipNeedInfo.ToString() + "\n";
		CurrencyTypeValuePair temp = null;
		for(int i = 0; i < PurchasePriceArr.Length; ++i)
		{
			temp = PurchasePriceArr[i];
			str += "\t\t" + temp.CurrencyType.ToString() + "\t\t" + temp.CurrencyValue.ToString();
		}
		for(int i = 0; i < SellPriceArr.Length; ++i)
		{
			temp = SellPriceArr[i];
			str += "\t\t" + temp.CurrencyType.ToString() + "\t\t" + temp.CurrencyValue.ToString();
		}
		return str;
	}
}
