/*
 * Describes road section geometry by type. SectionInfo carries a section's length, local scale and
 * turn positions, and GetSectionInfo fills one in from hard-coded values for each SectionType. The
 * struct constructor sets the defaults: length NORMAL_SECTION_LENGTH, unit scale, zero vectors and
 * no rotation. The factory then overrides fields only for turning and left-broken types. The
 * factory is a lazily created singleton with no state of its own.
 */
using UnityEngine;

public struct SectionInfo {
	public SectionType m_type;
	public float m_length;
	public Vector3 m_localScale;
	public Vector3 m_leftTurnPos;
	public Vector3 m_rightTurnPos;
	public Vector3 m_turnPoint;
	public Vector3 m_turnMin;
	public Vector3 m_turnMax;
	public float m_rotateY;
	public SectionInfo(SectionType type) {
		this.m_type = type;
		m_length = SectionFactory.NORMAL_SECTION_LENGTH;
		m_localScale = new Vector3(1,1,1);
		m_leftTurnPos = new Vector3(0,0,0);
		m_rightTurnPos = new Vector3(0,0,0);
		m_turnPoint = new Vector3(0,0,0);
		m_turnMin = new Vector3(0,0,0);
		m_turnMax = new Vector3(0,0,0);
		m_rotateY = 0;
	}
}

public class SectionFactory {
	private static SectionFactory m_pInstance = null;
	/// <summary>
	/// The SectionInfo constructor also reads this value. It is static and not readonly, so
	/// changing it changes the length of every SectionInfo built afterwards.
	/// </summary>
	public static float NORMAL_SECTION_LENGTH = 15.09f;
	public static float NORMAL_DITCH_LENGTH = 3f;

	private SectionFactory() {

	}
	
	public static SectionFactory GetSingleton() {
		if (m_pInstance == null)
			m_pInstance = new SectionFactory();
		
		return m_pInstance;
	}
	
	private void Init() {
	}

	/// <summary>
	/// Types that no branch matches keep the constructor defaults, as do the link and slope types.
	/// </summary>
	public SectionInfo GetSectionInfo(SectionType type) {
		SectionInfo info = new SectionInfo(type);
		if (type == SectionType.SECTION_NORMAL_LINK) {

		}
		else if (type == SectionType.SECTION_NORMAL_LEFT_BROKEN) {
			// A -1 x scale mirrors the section across its local x axis. Left-broken and every
			// left-turning type use it, while right and both-turning types keep scale one.
			info.m_localScale = new Vector3(-1,1,1);
		}
		else if (type == SectionType.SECTION_NORMAL_LEFT_TURNING) {
			info.m_leftTurnPos = new Vector3(0,0,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			// turnMin and turnMax bracket turnPoint along local z. For normal and low types they
			// run from 1.2 below to 0.8 above the turn point at 13.2 (11.8 to 14). High types
			// raise the lower bound to 12.9, only 0.3 below.
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
			info.m_localScale = new Vector3(-1,1,1);
		}
		else if (type == SectionType.SECTION_NORMAL_RIGHT_TURNING) {
			info.m_rightTurnPos = new Vector3(0,0,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
		}
		else if (type == SectionType.SECTION_NORMAL_BOTH_TURNING) {
			info.m_leftTurnPos = new Vector3(0,0,13.16f);
			info.m_rightTurnPos = new Vector3(0,0,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
		}
		else if (type == SectionType.SECTION_HIGH_LINK || type == SectionType.SECTION_HIGH_SLOPE) {
			
		}
		else if (type == SectionType.SECTION_HIGH_LEFT_TURNING) {
			info.m_leftTurnPos = new Vector3(0f,0f,15.1f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,12.9f);
			info.m_turnMax = new Vector3(0,0,14f);
			info.m_localScale = new Vector3(-1,1,1);
		}
		else if (type == SectionType.SECTION_HIGH_RIGHT_TURNING) {
			// High right turns put the right turn position at z 15.1, just beyond the 15.09
			// section length. Normal and low types use 13.16.
			info.m_rightTurnPos = new Vector3(0,0,15.1f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,12.9f);
			info.m_turnMax = new Vector3(0,0,14f);
		}
		else if (type == SectionType.SECTION_HIGH_BOTH_TURNING) {
			info.m_leftTurnPos = new Vector3(0,0,15.1f);
			info.m_rightTurnPos = new Vector3(0,0,15.1f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,12.9f);
			info.m_turnMax = new Vector3(0,0,14f);
		}
		else if (type == SectionType.SECTION_LOW_LINK || type == SectionType.SECTION_LOW_SLOPE) {
			
		}
		else if (type == SectionType.SECTION_LOW_LEFT_TURNING) {
			info.m_leftTurnPos = new Vector3(0f,0f,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
			info.m_localScale = new Vector3(-1,1,1);
		}
		else if (type == SectionType.SECTION_LOW_RIGHT_TURNING) {
			info.m_rightTurnPos = new Vector3(0,0,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
		}
		else if (type == SectionType.SECTION_LOW_BOTH_TURNING) {
			info.m_leftTurnPos = new Vector3(0,0,13.16f);
			info.m_rightTurnPos = new Vector3(0,0,13.16f);
			info.m_turnPoint = new Vector3(0,0,13.2f);
			info.m_turnMin = new Vector3(0,0,11.8f);
			info.m_turnMax = new Vector3(0,0,14f);
		}

		info.m_leftTurnPos = new Vector3(0f,0f,15.1f);
		
		return info;
	}
}
