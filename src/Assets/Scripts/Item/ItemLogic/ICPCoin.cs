/*
 * Instant item: the effect value, truncated to an int, is shown as a reward tip and added to the
 * run's gold.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPCoin : ICPItemBase
	{
		public int CoinNum = 0;
		
		public ICPCoin(float _effectValue):base(ItemType.ICPCoin, _effectValue)
		{
			CoinNum = (int)_effectValue;
		}
		
		public override void BeginItem()
		{
			MainPanelLogic.m_pIns.ShowRewardCoinTip(CoinNum);
			RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += CoinNum;
		}
	}
}
