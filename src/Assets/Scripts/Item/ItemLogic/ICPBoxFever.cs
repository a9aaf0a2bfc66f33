/*
 * On begin, grants a random item between IBDash and IBPlane with the force flag set.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPBoxFever : ICPItemBase
	{
		public ICPBoxFever(float _effectValue):base(ItemType.ICPBoxFever, _effectValue)
		{
			return;
		}
		
		public override void BeginItem()
		{
			// The +1 is needed because the int Random.Range excludes its maximum; likewise the
			// count below is 1 or 2.
			int tRand = Random.Range(ItemType.IBDash, ItemType.IBPlane + 1);

			ItemClassManager.m_pIns.GetItem(tRand, Random.Range(1, 3), true);

			Debug.LogError ("!!!!!!!!!!!!!!!!!tRand = " + tRand);
		}
		
		public override void EndItem()
		{
			return;
		}
	}
}
