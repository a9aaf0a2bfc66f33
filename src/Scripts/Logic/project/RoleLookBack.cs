/*
 * Plays the current hero's look-back clip once on the role's animation. It does nothing while
 * RoleControl reports the plane animation, a continuous attack or a boss attack. playRunAnim puts
 * the looping run clip back at RoleControl's run speed and sets the state to Running.
 */
using UnityEngine;

public class RoleLookBack : MonoBehaviour
{
    public static RoleLookBack m_pIns = null;
    public DynamicAnimControl4Hero m_animation;
    public CharacterState m_characterState = CharacterState.Running;

    private float m_lookBackAnimationSpeed = 1.0f;
    private float m_animSpeedRatio = 1.0f; //动画速度比例因子

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 触发回头
    /// </summary>
    public void LookBack()
    {
        if (RoleControl.m_pIns.PlaneAnimFlag)
            return;

        if (RoleControl.m_pIns.IsContinueAttack || RoleControl.m_pIns.attackBoss) return;

        // The animation is read again from RoleLogic on each call, so it follows whichever hero's
        // animation event is current.
        m_animation = RoleLogic.m_pIns.m_CurrentAnimEvent.CurAnimDynamic;
		string aniName = HeroManager.Instance.GetHeroInfo(GameRunningData.m_pIns.CurHeroType).GetLookBackAnimName ();
		// Both factors start at 1, so the clip plays at its normal rate unless they are changed.
		m_animation [aniName].speed = m_lookBackAnimationSpeed * m_animSpeedRatio;
		m_animation [aniName].wrapMode = WrapMode.Once;
		m_animation.Play(aniName);
    }

    /// <summary>
    /// 由回头动画播放完回调
    /// </summary>
    private void playRunAnim()
    {
        m_characterState = CharacterState.Running;
        m_animation["run"].speed = RoleControl.m_pIns.m_runAnimationSpeed * m_animSpeedRatio;
        m_animation["run"].wrapMode = WrapMode.Loop;
        m_animation.Play("run");
    }
}
