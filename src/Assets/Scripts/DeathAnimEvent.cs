/*
 * Receives animation events from the death character's model. Attack start and end toggle
 * m_bKilling, and animation-end events are forwarded to the DeathControl singleton.
 */
using UnityEngine;

public class DeathAnimEvent : MonoBehaviour
{
	public static DeathAnimEvent m_pIns = null;
	
	void Awake() {
		m_pIns = this;
	}
	
	public bool m_bKilling;
	
	public void _event_Attack_Start ()
	{
		m_bKilling = true;
	}
	
	public void _event_Attack_End ()
	{
		m_bKilling = false;
	}
	
	public void _event_Animation_End ()
	{
		DeathControl.m_pIns._event_Animation_End();
	}
	
	public void _event_hurt_animation_End ()
	{
		DeathControl.m_pIns.PlayRunAnim();
	}
}
