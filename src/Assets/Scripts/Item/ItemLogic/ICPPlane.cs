/*
 * Timed flight item on ICPBase. Begin plays a take-off effect on the role, builds a plane road,
 * flies the role up to it and makes it invincible while flying. Each Update also makes a live boss
 * run away while the role is airborne.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPPlane : ICPBase
	{
		private ProgressCntrol pc;
		
		public ICPPlane(float _effectValue):base (ItemType.ICPPlane, _effectValue)
		{
			if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.MoreTime4Item))
			{
				_effectValue = ((SkillMoreTime4Item)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.MoreTime4Item)).UseMoreTime4ItemSkill(_effectValue);
			}
			
			_effectValue *= Singleton<VipRunningData>.Instance.GetVipInfo().PropExTimeLongRate;
			
			m_fLastTime = _effectValue;
			m_bEnd = false;
			m_timer = 0.0f;
		}
		
		public override void BeginItem()
		{
			GameObject go = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PAPERPLANE_TAKEOFF, false);
			go.transform.parent = RoleLogic.m_pIns.m_CurrentAnimEvent.transform;
			go.transform.localPosition = new Vector3(0.0f, 0.0f, 0.5f);
			
			Vector3 planeRoadPos = SceneBuilder.m_pIns.CreatePlaneRoad(500.0f);
			FlyControl.m_pIns.SetConditionFlyTime(m_fLastTime);
			
			float flyDur = 1.0f;
			// The role flies to 15 units before the road position along z over flyDur seconds; the
			// progress display covers that climb too, so 8 s of flight gives 9 s.
			FlyControl.m_pIns.FlyUpToPos(planeRoadPos - new Vector3(0.0f, 0.0f, 15.0f), flyDur);
            RoleRunLogic.m_pIns.UseInvincibleStateWhenFly();
			
			pc = new ProgressCntrol(m_ItemType, m_fLastTime + flyDur);
			
			RoleControl.m_pIns.m_bIsJumping = false;
		}
		
		public override void EndItem()
		{
			base.EndItem();
			
			// On the main panel the item returns before finishing the progress display.
			if (UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL)
			{
				return;
			}
			
			if (pc != null && pc.IsFinish() == false)
			{
				pc.Finish();
				pc = null;
			}
		}
		
		public override void Update()
		{
			// Skipped when there is no boss or it is dead, dismissed or already in StartRunAway
			// status.
			if (RoleControl.m_pIns.BeInAir && BossLogicManager.m_pIns.CurBossLogic != null && BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dead && BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dismiss && BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.StartRunAway)
			{
				BossLogicManager.m_pIns.CurBossLogic.StartRunAway();
			}
			
			base.Update();
			
			if (pc != null)
			{
				pc.Update(0.0f);
			}
		}
	}
}
