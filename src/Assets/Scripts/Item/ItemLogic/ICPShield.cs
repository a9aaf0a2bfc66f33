/*
 * Shield item with its own timer. Begin sets BeInShield and starts a progress display. Update ends
 * it when the timer reaches TimeLong, when BeInShield is cleared elsewhere, or when the display
 * ends.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPShield : ICPItemBase
	{
		public float TimeLong = 0.0f;
		private float timer = 0.0f;
		private ProgressCntrol pc;
		
		public ICPShield(float _effectValue):base(ItemType.ICPShield,_effectValue)
		{
			if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item))
			{
				_effectValue = ((SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item)).UseMoreTime4ItemSkill(_effectValue);
			}
			
			_effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
			
			TimeLong = _effectValue;
		}
		
		public override void BeginItem()
		{
			RoleRunLogic.m_pIns.BeInShield = true;
			pc = new ProgressCntrol(this.m_ItemType, this.TimeLong);
		}
		
		public override void EndItem()
		{
			// Guarding on pc makes EndItem act once; later calls find pc null.
			if (pc != null)
			{
				RoleRunLogic.m_pIns.BeInShield = false;
				
				if (pc.IsFinish() == false)
				{
					pc.Finish();
				}
				
				pc = null;
			}
		}
		
		public override void Update()
		{
			if(pc != null)
			{
				timer += Time.deltaTime;
				pc.Update(0.0f);
				
				if (timer >= TimeLong || RoleRunLogic.m_pIns.BeInShield == false || pc.IsEnd())
				{
					EndItem();
				}
			}
		}
		
		/// <summary>
		/// Extends the display and TimeLong together; needs BeginItem to have run first.
		/// </summary>
		public void AddCondition(float _deltaCondition)
		{
			pc.AddCondition(_deltaCondition);
			TimeLong += _deltaCondition;
		}
		
		/// <summary>
		/// A shield not yet begun, or already ended, counts as finished.
		/// </summary>
		public bool IsFinish()
		{
			if (pc == null)
			{
				return true;
			}
			return pc.IsEnd();
		}
	}
}
