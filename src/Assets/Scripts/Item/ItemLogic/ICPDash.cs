/*
 * Dash item whose duration is the effect value, optionally changed by the MoreTime4Item skill and
 * then scaled by the VIP time rate. Begin clears the fever value, starts the dash and creates a
 * progress display.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPDash : ICPItemBase
	{
		public float TimeLong = 0.0f;
		private ProgressCntrol pc;
		
		public ICPDash(float _effectValue):base(ItemType.ICPDash, _effectValue)
		{
			if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item))
			{
				_effectValue = ((SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item)).UseMoreTime4ItemSkill(_effectValue);
			}
			
			// Example: 5 s with a rate of 1.2 gives a 6 s dash.
			_effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
				
			this.TimeLong = _effectValue;
		}
		
		public override void BeginItem()
		{
			RoleLogic.m_pIns.SetFeverValue(0);
			
            SpeedManager.m_pIns.StartDash(TimeLong, 0);
			pc = new ProgressCntrol(this.m_ItemType, TimeLong);
		}
		
		public override void EndItem()
		{
			if (pc != null && pc.IsFinish() == false)
			{
				pc.Finish();
				pc = null;
			}
		}
		
		public override void Update()
		{
			if (pc != null)
			{
				pc.Update(0.0f);
			}
		}
		
		/// <summary>
		/// Extends the progress and the dash time together; valid only after BeginItem has created
		/// pc.
		/// </summary>
		public void AddCondition(float _deltaCondition)
		{
			pc.AddCondition(_deltaCondition);
			SpeedManager.m_pIns.AddDashTime(_deltaCondition);
		}
		
		public bool IsFinish()
		{
			return pc.IsEnd();
		}
	}
}
