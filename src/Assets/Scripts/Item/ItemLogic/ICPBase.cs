/*
 * Base for timed items. Each Update adds the frame time, and once the total exceeds m_fLastTime
 * (initially the effect value) it calls EndItem, whose m_bEnd flag stops further counting.
 */
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
	public class ICPBase : ICPItemBase
	{
		protected float m_fLastTime;
		protected float m_timer;
		protected bool m_bEnd;

		public ICPBase(int _type, float _effectValue) : base(_type, _effectValue)
		{
			m_fLastTime = _effectValue;
			m_bEnd = false;
			m_timer = 0.0f;
		}

		public override void BeginItem()
		{
		}

		public override void EndItem()
		{
			m_timer = 0.0f;
			m_bEnd = true;
		}

		public override void Update()
		{
			if (m_bEnd)
			{
				return;
			}

			m_timer += Time.deltaTime;
			
			if (m_timer > m_fLastTime)
			{
				EndItem();
			}
		}
	}
}
