/*
 * A collectible that spins every frame on top of its authored local rotation. While waiting, it is
 * absorbed once the player comes within Common.COIN_SORB_DIS on the horizontal plane: it becomes
 * the player's child and then moves toward a point one unit above the player's origin. In any
 * state, if a tagged player object was found in Start, the jewel is picked when close enough to
 * that object. Picking pays out and plays feedback only while the role is alive, and it always
 * destroys the jewel.
 */
using UnityEngine;

public enum JewelState
{
    Jewel_Wait,
    Jewel_Sorb,
    Jewel_Fly
}

public class Jewel : MonoBehaviour {

    private float m_AngleY = 0f;
    private float m_RotateSpeed = 180f;
    /// <summary>
    /// Captured in Start so the accumulated spin is composed onto the authored rotation rather than
    /// replacing it.
    /// </summary>
    private Quaternion m_BaseRotate = Quaternion.identity;
    private JewelState m_State = JewelState.Jewel_Wait;
    public  int m_JewelValue = 0;
    public GameObject SpecialEffect;

    private GameObject m_pPlayer;
    void Start()
    {
        m_BaseRotate = transform.localRotation;
        // If no object carries the player tag this stays null, and the pick check in LateUpdate is
        // skipped entirely.
        m_pPlayer = GameObject.FindWithTag(CommonStr.Instance.PlayerStr);
    }

    public void SetState(JewelState state)
    {
        // Only the absorbing state reparents here; other states just record the value.
        m_State = state;

        if (m_State == JewelState.Jewel_Sorb)
        {
            //switch to player's child
            gameObject.transform.parent = RoleControl.m_pIns.transform;
        }
    }

	// Update is called once per frame
	void LateUpdate () {
        //rotate
        float angleDelta = m_RotateSpeed * Time.deltaTime;
        // The angle accumulates without wrapping; at 180 degrees per second and a 0.02 s frame it
        // grows by 3.6 degrees.
        m_AngleY += angleDelta;

        Quaternion deltaR = Quaternion.AngleAxis(m_AngleY, Vector3.up);
        // Multiplying deltaR on the left applies the spin after the base rotation, about the
        // parent's up axis.
        transform.localRotation = deltaR * m_BaseRotate;

        if (m_State == JewelState.Jewel_Wait)
        {
            //check if player is close
            Vector3 jewelPos = transform.position;
            // Heights are zeroed so only horizontal distance decides absorption; a jewel floating
            // above the player still qualifies.
            jewelPos.y = 0;

            Vector3 playerPos = RoleControl.m_pIns.transform.position;
            playerPos.y = 0;

            Vector3 offset = playerPos - jewelPos;
            // Squared lengths are compared to avoid a square root.
            if (offset.sqrMagnitude < Common.COIN_SORB_DIS * Common.COIN_SORB_DIS)
            {
                //change state to Sorb
                m_State = JewelState.Jewel_Sorb;

                //switch to player's child
                gameObject.transform.parent = RoleControl.m_pIns.transform;
                // Returning here skips this frame's pick check, so absorption and pickup never
                // happen in the same frame.
                return;
            }
        }
        else if (m_State == JewelState.Jewel_Sorb)
        {
            //update position
            Vector3 startPos = transform.localPosition;
            // In the player's local space this is one unit above the player's origin.
            Vector3 endPos = Vector3.up;

            Vector3 dirPos = endPos - startPos;
            Vector3 unit = dirPos.normalized;

            Vector3 newPos = transform.localPosition;
            newPos += unit * Time.deltaTime * Common.COIN_SORB_SPEED;

            transform.localPosition = newPos;
        }
        
        //check if pick jewel
        if (m_pPlayer != null)
        {
            float dis = 1f;
            if (m_State == JewelState.Jewel_Sorb)
            {
                // An absorbed jewel is picked from twice the distance of a waiting one.
                dis = 2f;
            }
            else
            {
                dis = 1f;
            }

            // Distance is measured to a point half a unit above the player's position.
            if (Vector3.Distance(m_pPlayer.transform.position + Vector3.up * 0.5f , transform.position) < dis)
            {
                PickJewel();
            }
        }
    }

    public void SetAngle(float angle)
    {
        // The sign is flipped before the remainder, and C# keeps the dividend's sign: 450 gives
        // -90, and -450 gives 90.
        m_AngleY = -angle % 360;
    }

    void PickJewel()
    {
        // A dead role gets no gems, sound or effect, but the jewel is still destroyed below.
        if (!RoleControl.m_pIns.m_bDead)
        {
            RoleRunLogic.m_pIns.CurStatisticsInfo.Gem += m_JewelValue;

            SoundController.m_pIns.PlaySoundByName("Coins");

            var go = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_COIN, Vector3.zero, Quaternion.identity, false);
            go.transform.parent = RoleControl.m_pIns.transform;
            go.transform.localPosition = new Vector3(0, 1, 0);
            // The effect, parented one unit above the role, is handed back to the factory after
            // 0.2 seconds.
            EffectFactory.m_pInstance.RecycleEffectObj(go, 0.2f);
        }

        Destroy(gameObject);
    }
}
