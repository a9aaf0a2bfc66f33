/*
 * Moves one reel vertically in LateUpdate. FAST scrolls down at a fixed speed. SLOW moves at the
 * speed StopAtItem computed, so the target is reached in m_fSlowTime, then snaps to it, stops and,
 * on the notifying reel, calls LotteryView.EndSpin. The reel jumps up by HEIGHT_COLUME whenever it
 * falls to MIN_HEIGHT.
 */
using UnityEngine ;

public class SlotItem : MonoBehaviour
{
	public SLOT_STATE	m_State = SLOT_STATE.STAY ;
	public bool		m_bNotifyEnd = false ;
	public float	m_fSlowTime = 0.5f ;
	float	m_fSlowSpeed ;
	float	m_fSlowTarget ;

	float	m_fTimer ;

	void LateUpdate()
	{
		if( m_State == SLOT_STATE.STAY )
		{
			return ;
		}

		if( transform.localPosition.y <= LotteryViewData.MIN_HEIGHT )//位置超出了，会瞬间移到一个合适的位置上
		{
			MoveY( LotteryViewData.HEIGHT_COLUME ) ;
		}

		if( m_State == SLOT_STATE.FAST )
		{
			// MAX_SPEED is negative, so the reel moves down 1500 units per second.
			float moveY = LotteryViewData.MAX_SPEED * Time.deltaTime;
			MoveY( moveY ) ;
		}
		else if( m_State == SLOT_STATE.SLOW )
		{
			float fDelta = Time.deltaTime ;
			// The last step is clamped to the remaining time, and the snap below corrects any
			// leftover.
			if( m_fTimer < Time.deltaTime )
			{
				fDelta = m_fTimer ;
			}
			MoveY( m_fSlowSpeed * fDelta ) ;

			m_fTimer -= Time.deltaTime ;
			if( m_fTimer < 0 )
			{
				m_fTimer = m_fSlowTime ;
				SetY( m_fSlowTarget ) ;
				m_State = SLOT_STATE.STAY ;
				if( m_bNotifyEnd )
				{
					LotteryView.m_pIns.EndSpin();
				}
			}
		}
	}

	void MoveY( float yDelta ) {
		Vector3 vec3 = transform.localPosition;
		vec3.y += yDelta;
		transform.localPosition = vec3;
	}

	void SetY( float yValue ) {
		Vector3 vec3 = transform.localPosition;
		vec3.y = yValue;
		transform.localPosition = vec3;
	}

	public void SpinFast()
	{
		m_State = SLOT_STATE.FAST ;
	}

	public void SetState( SLOT_STATE state )
	{
		m_State = state ;
	}

	public void StopAtItem( LotteryItemType item )
	{
		// The target is ITEM_POS_RATE[type - 1] × 106 − 42, so type 1 gives 594. From y = 800 the
		// distance is 276.4 − 800 + 594 − 1654.4 = −1584, a speed of −3168 per second over 0.5 s.
		int posIndex = (int)item - 1;
		m_fSlowTarget = LotteryViewData.ITEM_POS_RATE[posIndex] * LotteryViewData.HEIGHT_ONE + LotteryViewData.OFFSET ;
		float distance = LotteryViewData.MIN_HEIGHT - transform.localPosition.y + m_fSlowTarget - LotteryViewData.TURN_HEIGHT ;
		m_fSlowSpeed = distance / m_fSlowTime ;

		m_State = SLOT_STATE.SLOW ;
		m_fTimer = m_fSlowTime ;
	}

	/// <summary>
	/// Places the reel immediately, with no animation and no EndSpin notification.
	/// </summary>
	public void SetItemPos( LotteryItemType item )
	{
		int posIndex = (int)item - 1;
		m_fSlowTarget = LotteryViewData.ITEM_POS_RATE[posIndex] * LotteryViewData.HEIGHT_ONE + LotteryViewData.OFFSET ;
		SetY( m_fSlowTarget ) ;
		m_State = SLOT_STATE.STAY ;
	}
}
