/*
 * Instant item that adds the effect value, truncated to an int, to the run's lottery coin count.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPLottery : ICPItemBase
	{
		public int LotteryNum = 0;
		
		public ICPLottery(float _effectValue):base(ItemType.ICPLottery, _effectValue)
		{
			LotteryNum = (int)_effectValue;
		}
		
		public override void BeginItem()
		{
			RoleRunLogic.m_pIns.CurStatisticsInfo.LotteryCoinCount += LotteryNum;
		}
	}
}
