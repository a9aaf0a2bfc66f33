/*
 * Turns two gears in opposite directions by 120 degrees per StartRotate call at 360 degrees a
 * second, and the last instance to wake is exposed through m_pIns.
 */
using UnityEngine;

public class UI_RotateGear : MonoBehaviour {
    public static UI_RotateGear m_pIns = null;
    void Awake() {
        m_pIns = this;
    }
    public GameObject m_GearSmall;
    public GameObject m_GearLarge;

    float m_angle = 0;
    bool m_bStart = false;

    float m_angleTarget = 0;

    // Update is called once per frame
    void Update() {
        if(!m_bStart)
            return;
        m_angle += Time.deltaTime * 360;
        if(m_angle > m_angleTarget) {
            m_angle = m_angleTarget;
            m_bStart = false;
        }
        m_GearLarge.transform.localRotation = Quaternion.AngleAxis(-m_angle, Vector3.forward);
        m_GearSmall.transform.localRotation = Quaternion.AngleAxis(m_angle, Vector3.forward);
    }

    public void StartRotate() 
    {
        // The target counts from the current angle, so a call mid-turn extends the turn by another
        // 120 degrees.
        m_angleTarget = m_angle + 120;
        m_bStart = true;
    }
}
