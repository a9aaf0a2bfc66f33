/*
 * Plays a one-shot look-back animation on an NPC and then returns it to the looping run animation.
 * LookBack sets the clip's speed and wrap mode and plays it. It then schedules playRunAnim with
 * Invoke after the clip's length divided by its speed, so the run restarts as the look-back ends.
 */
using UnityEngine;

public class NPCLookBack : MonoBehaviour
{
    public DynamicAnimControl4Hero m_animation;

    private float m_lookBackAnimationSpeed = 1;
    private float m_animSpeedRatio = 1;    
    string lookbackAnimName = "LookBackAnim";

    void Awake()
    {
        if (null == m_animation)
        {
            m_animation = GetComponent<DynamicAnimControl4Hero>();
        }
    }

    public void LookBack(PKNPCType _npcType)
    {
        string tAnimName = lookbackAnimName;
        
        if (_npcType == PKNPCType.Role1)
        {
            // Role1 has numbered variants; int Random.Range excludes 3, so the name ends in 1 or
            // 2.
            int tIndex = UnityEngine.Random.Range(1, 3);
            tAnimName = lookbackAnimName + tIndex;
        }
        
        m_animation[tAnimName].speed = m_lookBackAnimationSpeed * m_animSpeedRatio;

        m_animation[tAnimName].wrapMode = WrapMode.Once;
        
        m_animation.Play(tAnimName);                                


        Invoke("playRunAnim", m_animation[tAnimName].clip.length / m_animation[tAnimName].speed);
    }

    void playRunAnim()
    {
        // Run speed follows RoleControl's run animation speed, scaled by the same ratio.
        m_animation["run"].speed = RoleControl.m_pIns.m_runAnimationSpeed * m_animSpeedRatio;
        
        m_animation["run"].wrapMode = WrapMode.Loop;
        
        m_animation.Play("run");
    }
}
