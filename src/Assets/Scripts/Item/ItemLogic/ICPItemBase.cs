/*
 * Passes the type and effect value on to ItemBase and adds nothing else.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPItemBase : ItemBase
	{
		public ICPItemBase(int _type, float _effectValue):base(_type, _effectValue)
		{
		}
	}
}
