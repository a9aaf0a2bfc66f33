/*
 * Instant item that adds the effect value, truncated to an int, to the run's gem count.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPGem : ICPItemBase
	{
		public int GemNum = 0;
		
		public ICPGem(float _effectValue):base(ItemType.ICPGem, _effectValue)
		{
			GemNum = (int)_effectValue;
		}
		
		public override void BeginItem()
		{
			RoleRunLogic.m_pIns.CurStatisticsInfo.Gem += GemNum;
		}
	}
}
