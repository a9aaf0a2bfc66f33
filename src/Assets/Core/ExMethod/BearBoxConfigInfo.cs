using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 小熊宝箱信息
/// </summary>
public class BearBoxConfigInfo : MonoBehaviour 
{
	/// <summary>
	/// The bear box info lst.
	/// </summary>
	private IList<BearBoxConfig> _bearBoxInfoLst;

	private BearBoxConfigInfo() 
	{
	}

	/// <summary>
	/// The bear box info lst.
	/// </summary>
	private IList<BearBoxConfig> bearBoxInfoLst 
	{
		get 
		{
			if (_bearBoxInfoLst == null) 
			{
				// The table is read from CSV/BearBoxConfig on first access and reused afterwards.
				_bearBoxInfoLst = CSVTools.LoadAndAnalyse<BearBoxConfig>("CSV/BearBoxConfig");
			}
			return _bearBoxInfoLst;
		}
	}


	/// <summary>
	/// Gets the bear box content.
	/// </summary>
	/// <returns>The bear box content.</returns>
	/// <param name="_index">_index.</param>
	public CurrencyTypeValuePair GetBearBoxContent(int _index) 
	{
		BearBoxConfig _tmpBearBoxConfig = null;
		// The whole list is scanned without breaking, so the last row with a matching index is
		// used.
		for (int i = 0; i < bearBoxInfoLst.Count; i++) 
		{
			if (bearBoxInfoLst[i].BearBoxIndex == _index) 
			{
				_tmpBearBoxConfig = bearBoxInfoLst[i];
			}
		}

		CurrencyTypeValuePair _rewardCurPart;
		// Only Gem becomes GEM. Every other ChipType, including None, is paid out as GOLD with the
		// same count.
		if (_tmpBearBoxConfig.RewardID == ChipType.Gem)
		{
			_rewardCurPart = new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, _tmpBearBoxConfig.RewardCount);
		}
		else
		{
			_rewardCurPart = new CurrencyTypeValuePair(CURRENCY_TYPE.GOLD, _tmpBearBoxConfig.RewardCount);
		}
		return _rewardCurPart;
	}
}
