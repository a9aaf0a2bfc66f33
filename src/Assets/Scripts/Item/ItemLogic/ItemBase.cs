/*
 * Base item that stores its type; the constructor calls the virtual Init, so a subclass override
 * runs before that subclass's constructor body.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ItemBase
	{
		public int m_ItemType;
		public ItemBase(int _type, float _effectValue)
		{
			m_ItemType = _type;
			this.Init(_effectValue);
		}
		
		protected virtual void Init(float _effectValue) {
		}
		
		public virtual void BeginItem()
		{
		}
		
		public virtual void EndItem()
		{
		}
		
		public virtual void Update() {
		}
	}
}
