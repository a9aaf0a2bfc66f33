/*
 * Helper collider on a road piece, typed as ditch or block, with a hit flag that raises OnHitEvent
 * on every assignment, even when the value is unchanged. For blocks the enable request is
 * inverted, so SetHelpColliderEnable(true) turns the collider off. Once the role is dead, a block
 * clears a set hit flag and re-enables its collider, and each activation resets the flag and the
 * collider.
 */
using UnityEngine;
using System;

public class RoadHelpCollider : MonoBehaviour {
    public enum ColliderType{
        TYPE_DITCH,
        TYPE_BLOCK
    }

    public ColliderType m_Type;
    Collider m_cldr;
    
    public event Action<bool> OnHitEvent = null;
    [SerializeField]
    private bool bHit;
    
    public bool m_bHit {
        get { return bHit; }
        private set{
            bHit = value;
            if(OnHitEvent != null) {
                OnHitEvent(bHit);
            }
        }
    }
    
    void Awake() { 
        m_cldr = GetComponent(typeof(Collider)) as Collider;
    }
    
    public bool GetBeHit() {
        return m_bHit;
    }

    public void SetBeHit(bool bhit){
        m_bHit = bhit;
    }

    public void SetHelpColliderEnable(bool able) {
        if (null == m_cldr) return;

        if (m_Type == ColliderType.TYPE_BLOCK) {
            able = !able;
        }

        m_cldr.enabled = able;
    }

    void Update() {
        if(ColliderType.TYPE_DITCH == m_Type) return;

        if(!RoleControl.m_pIns.m_bDead)return;
        if(!m_bHit)return;
        m_bHit = false;
        collider.enabled = true;
    }

    /// <summary>
    /// 重新利用cache Pool
    /// </summary>
    void OnEnable() {
        Reset();
    }

    public void Reset() {
        m_bHit = false;
        collider.enabled = true;
    }
}
