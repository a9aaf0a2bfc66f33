/*
 * Holds suit skill hooks, reached through the static m_pIns set in Awake.
 */
using UnityEngine;

public class SuitSkillLogic : MonoBehaviour {

    public static SuitSkillLogic m_pIns = null;

    void Awake()
    {
        m_pIns = this;
    }

    public bool UseSuitReviveSkill()
    {
        return false;
    }
    private int lastHeal = 0;
    private int reviveCounts = 1;
    private int mi = 1;
    public void UseSuitHealHPSkill(int _length)
    {
        // With mi at 1, i equals _length. One HP is healed each time it exceeds the highest value
        // seen, so 3, 3, 5 heals twice.
        int i = (int)(_length / mi);
        if (lastHeal < i)
        {
            lastHeal = i;
            RoleRunLogic.m_pIns.HealHP(1);
        }
    }

    public void Reset()
    {
        
    }
}
