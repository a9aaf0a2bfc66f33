using Io;
using UnityEngine;
using System;


/// <summary>
/// 游戏货币数据信息结构体 加载事件的类
/// </summary>
public class CurrencyTypeValuePair
{
	private Int currencyValue;
	/// <summary>
	/// 货币数量变化回调
	/// </summary>
	public System.Action<int> OnCurrencyNumChange = (_currencyValue) => {};

	public CurrencyTypeValuePair(CURRENCY_TYPE _currencyType, int _currencyValue)
	{
		CurrencyType = _currencyType;
		CurrencyValue = _currencyValue;
	}
	
	public CurrencyTypeValuePair(string _currencyTypeStr, string _currencyValueStr)
	{
		CurrencyType = _currencyTypeStr.Convert2EnumType<CURRENCY_TYPE>();
		CurrencyValue = int.Parse(_currencyValueStr);
	}
	
	public CurrencyTypeValuePair(string _keyValuePairStr)
	{
		// Expects "TYPE:value", e.g. "GOLD:100" → GOLD, 100. Without a colon, tempArr[1] throws.
		string[] tempArr = _keyValuePairStr.Split(':');
		CurrencyType = tempArr[0].Convert2EnumType<CURRENCY_TYPE>();
		CurrencyValue = int.Parse(tempArr[1]);
	}

	public event System.Action<int> OnCurrencyNumChangeEvent;
	/// <summary>
	/// 货币类型 金币 钻石..
	/// </summary>
	/// <value>The type of the currency.</value>
	public CURRENCY_TYPE CurrencyType
	{
		get;
		private set;
	}
	/// <summary>
	/// 货币价值量
	/// </summary>
	/// <value>The currency value.</value>
	public Int CurrencyValue
{
		get
		{
			return currencyValue;
		}
		// Each set raises the delegate first, then the event.
		private set
	{
            currencyValue = value;
            OnCurrencyNumChange(value);
            if (OnCurrencyNumChangeEvent != null)
            {
                OnCurrencyNumChangeEvent(value);
            }
		}
	}
	
	/// <summary>
	/// 消耗货币行为
	/// </summary>
	/// <returns><c>true</c>, if currency was used, <c>false</c> otherwise.</returns>
	/// <param name="_delta">消耗值</param>
    public virtual bool UseCurrency(int _delta)
	{
		// An exact balance is allowed and leaves 0. The new value is saved under the currency type
		// name.
		if(CurrencyValue >= _delta)
        {
            CurrencyValue -= _delta;
            LocalInfoLogic.m_pIns.SetInt(CurrencyType.ToString(), CurrencyValue);
			return true;
		}
		return false;
	}
	/// <summary>
	/// 增加货币行为
	/// </summary>
	/// <returns><c>true</c>, if currency was added, <c>false</c> otherwise.</returns>
	/// <param name="_delta">增加值</param>
    public virtual bool AddCurrency(int _delta)
	{
		int needCount = CurrencyValue + _delta;
		if(needCount <= int.MaxValue)
        {
            CurrencyValue = needCount;

            // The total is saved under the currency type name.
            LocalInfoLogic.m_pIns.SetInt(CurrencyType.ToString(), CurrencyValue);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gets the currency need4 purchase.
	/// </summary>
	/// <returns>购买所需的货币信息</returns>
	/// <param name="_cn41">需要的货币信息结构体</param>
	/// <param name="_itemNum">买的数量</param>
    public static CurrencyTypeValuePair[] GetCurrencyNeed4Purchase(CurrencyTypeValuePair[] _cn41, int _itemNum)
	{
		// Builds new pairs with each unit price times the item count, e.g. GOLD 50 × 3 → GOLD 150.
		// The input is not modified, and empty input gives an empty array.
		System.Collections.Generic.List<CurrencyTypeValuePair> temp = new System.Collections.Generic.List<CurrencyTypeValuePair>();
		CurrencyTypeValuePair tempCn41 = null;
		for(int i = 0; i < _cn41.Length; i++)
        {
            tempCn41 = _cn41[i];
			CurrencyTypeValuePair tempCtvp = new CurrencyTypeValuePair(tempCn41.CurrencyType, tempCn41.CurrencyValue * _itemNum);
			temp.Add(tempCtvp);
		}
		return temp.ToArray();
	}

}
