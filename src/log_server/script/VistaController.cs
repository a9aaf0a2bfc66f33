/*
 * Keeps this object's z 45 units ahead of the tagged player found in Awake, with x and y
 * unchanged, and does nothing without a player.
 */
using UnityEngine;

public class VistaController : MonoBehaviour {
    GameObject m_Player;
    void Awake()
    {
        m_Player = GameObject.FindWithTag(CommonStr.Instance.PlayerStr);
    }
    void Update() 
    {
        if(m_Player != null)
        {
            Vector3 pos = this.gameObject.transform.position;
            pos.z = m_Player.transform.position.z + 45;
            this.gameObject.transform.position = pos;
        }
    }
}
