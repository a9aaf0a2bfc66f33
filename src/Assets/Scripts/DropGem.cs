/*
 * Spins a dropped gem while it is on screen and handles its pickup when the gem is less than 10
 * units below the player. Unlike the coin, it enters Gem_Sorb only through SetState, which
 * reparents it to the player. In Gem_Sorb it glides toward one unit above the player's origin.
 * Pick then credits m_Value with sound and an effect when the hero is alive, and destroys the gem
 * in every case.
 */
using UnityEngine;

public class DropGem : MonoBehaviour
{
    private float m_RotateSpeed = 180f;
    private float m_AngleY = 0f;
    private UnityEngine.Quaternion m_BaseRotate = UnityEngine.Quaternion.identity;
    private GameObject m_pPlayer;
    public int m_Value = 0;
    private DropGemState m_State = DropGemState.Gem_Wait;

    private bool activeState = false;
    /// <summary>
    /// Set when the gem is attached to the player, so leaving the view destroys it.
    /// </summary>
    private bool needRecycleState = false;

    void Start()
    {
        m_BaseRotate = this.transform.localRotation;
        m_pPlayer = RoleControl.m_pIns.gameObject;
    }

    public void SetState(DropGemState state)
    {
        m_State = state;
        // Reparents only within the height range. Outside it, the state still changes but the gem
        // stays where it is.
        if (m_State == DropGemState.Gem_Sorb && ConditionY())
        {
            gameObject.transform.parent = m_pPlayer.transform;
            needRecycleState = true;
        }
    }

    void LateUpdate()
    {
        if (!activeState)
            return;

        // At 180 degrees per second and a deltaTime of 0.02, the gem turns 3.6 degrees each frame.
        float rotateOffset = m_RotateSpeed * Time.deltaTime;
        m_AngleY += rotateOffset;
        Quaternion aroundY = Quaternion.AngleAxis(m_AngleY, Vector3.up);
        this.transform.localRotation = aroundY * m_BaseRotate;

        if (!ConditionY())
            return;

        if (m_State == DropGemState.Gem_Sorb)
        {
            // The gem is a child of the player here, so it moves at COIN_SORB_SPEED toward the
            // local point (0,1,0).
            Vector3 CurPos = transform.localPosition;
            Vector3 dir = Vector3.up - CurPos;
            Vector3 dirNormalized = dir.normalized;
            Vector3 newPos = transform.localPosition;
            newPos += dirNormalized * Time.deltaTime * Common.COIN_SORB_SPEED;
            transform.localPosition = newPos;
        }


        if (m_pPlayer != null)
        {
            // Titan mode uses z and x windows of 0.7 and 0.8. Otherwise the sphere check runs from
            // 0.5 above the player, with a radius of 2 while attracted and 1 otherwise.
            if (RoleRunLogic.m_pIns.BeInTitan)
            {
                if (Mathf.Abs(m_pPlayer.transform.position.z - transform.position.z) < 0.7f)
                {
                    if (Mathf.Abs(m_pPlayer.transform.position.x - transform.position.x) < 0.8f)
                    {
                        Pick();
                    }
                }
            }
            else
            {
                float range = 1.0f;
                if (m_State == DropGemState.Gem_Sorb)
                {
                    range = 2.0f;
                }
                else
                {
                    range = 1.0f;
                }

                if (Vector3.Distance(m_pPlayer.transform.position + Vector3.up * 0.5f, transform.position) < range)
                {
                    Pick();
                }
            }
        }
    }

    public void SetAngle(float angle)
    {
        // Wraps the angle, for example 720 becomes 0.
        m_AngleY = angle % 360;
    }

    private bool ConditionY()
    {
        if (m_pPlayer.transform.position.y - this.gameObject.transform.position.y < 10)
            return true;

        return false;
    }

    private void Pick()
    {
        if (!RoleControl.m_pIns.m_bDead)
        {
            RoleRunLogic.m_pIns.AddGem(m_Value);
            SoundController.m_pIns.PlaySoundByName("GetProp");
            // The effect spawns offset by -1 in y and 3 in z from the gem, and it takes the gem's
            // rotation.
            GameObject go = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_ITEM, this.transform.position + new Vector3(0f, -1f, 3f), this.transform.rotation);
        }
        Destroy(gameObject);
    }

    void OnBecameInvisible()
    {
        // Pauses spinning off screen. A gem attached to the player is destroyed as it leaves view.
        activeState = false;

        if (needRecycleState)
        {
            needRecycleState = false;
            GameObject.Destroy(gameObject);
        }
    }

    void OnBecameVisible()
    {
        activeState = true;
    }
}
