/*
 * A currency pair fixed to CURRENCY_TYPE.GEM, holding the given amount.
 */
using UnityEngine;

public class Gem : CurrencyTypeValuePair {
	
	public Gem(int _currencyValue):
		base(CURRENCY_TYPE.GEM, _currencyValue)
	{
	}
}
