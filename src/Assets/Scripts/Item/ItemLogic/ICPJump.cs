/*
 * Timed jump item built on ICPBase. Begin activates the jump item on RoleControl and starts a
 * progress display, the inherited timer ends it, and ending restores normal jumping and finishes
 * the display.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPJump : ICPBase
	{
		private ProgressCntrol pc;
		
		public ICPJump(float _effectValue):base(ItemType.ICPJump, _effectValue)
		{
			if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item))
			{
				_effectValue = ((SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item)).UseMoreTime4ItemSkill(_effectValue);
			}
			
			_effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
			
			// Overwrites the raw effect value stored by the ICPBase constructor with the skill-
			// and VIP-adjusted duration.
			m_fLastTime = _effectValue;
			m_bEnd = false;
			m_timer = 0.0f;
		}
		
		public override void BeginItem()
		{
			RoleControl.m_pIns.ActiveJumpItem(3.9f);
			
			pc = new ProgressCntrol(this.m_ItemType, this.m_fLastTime);
		}
		
		public override void EndItem()
		{
			base.EndItem();
			
			RoleControl.m_pIns.RestoreJump();
			
			if (pc != null && pc.IsFinish() == false)
			{
				pc.Finish();
				pc = null;
			}
		}
		
		public override void Update()
		{
			base.Update();
			
			if (pc != null)
			{
				pc.Update(0.0f);
			}
		}
	}
}
