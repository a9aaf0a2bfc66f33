/*
 * A currency pair fixed to CURRENCY_TYPE.GOLD, holding the given amount.
 */
using UnityEngine;

/// <summary>
/// 代表游戏--金币
/// </summary>
public class Gold : CurrencyTypeValuePair{
	public Gold(int _currencyValue):
		base(CURRENCY_TYPE.GOLD, _currencyValue)
	{
	}
}
