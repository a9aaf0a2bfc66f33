/*
 * Instant item that heals the role by the effect value truncated to an int.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPHealHP : ICPItemBase
	{
		private int healHP;

		public ICPHealHP(float _effectValue):base(ItemType.ICPHealHP, _effectValue)
		{
			healHP = (int)_effectValue;
		}
		
		public override void BeginItem()
		{
			RoleRunLogic.m_pIns.HealHP(healHP);
		}
	}
}
