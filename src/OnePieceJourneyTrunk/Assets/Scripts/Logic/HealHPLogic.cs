/*
 * Heals the role one HP at a time through a TimeCounter whose callback is healHP. The delay comes
 * from the AddHpSecond skill's SkillEV. The call order is InitHealTimer, then StartHealTimer, then
 * DriveHealTimer every frame. FinishHealHPTimer parks the counter so the next InitHealTimer can
 * reuse it instead of allocating a new one.
 */
using UnityEngine;

public class HealHPLogic
{
    TimeCounter curSkillTimer;
    TimeCounter cacheSkillTimer;
    public void InitHealTimer()
    {
        // GetRoleSkill must return an AddHpSecond here, or the cast fails before any timer is
        // touched.
        float curSkillDelay = ((AddHpSecond)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.AddHpSecond)).SkillEV;
        if (curSkillTimer == null)
        {
            if (cacheSkillTimer == null)
            {
                curSkillTimer = new TimeCounter(curSkillDelay, healHP);
            }
            else
            {
                curSkillTimer = cacheSkillTimer.Reset(curSkillDelay, healHP);
                cacheSkillTimer = null;
            }
            
        }
        else
        {
            curSkillTimer = curSkillTimer.Reset(curSkillDelay, healHP);
        }
    }
    public void StartHealTimer()
    {
        if (curSkillTimer != null)
        {
            curSkillTimer.StartTick();
        }
    }
    public void DriveHealTimer()
    {
        // While the game is paused the counter gets no time, so no healing happens.
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        if (curSkillTimer != null)
        {
            curSkillTimer.Tick(Time.deltaTime);
        }
    }
    void healHP()
    {
        // At full HP the tick still fires but adds nothing.
        if (!RoleRunLogic.m_pIns.IsMaxHP())
        {
            RoleRunLogic.m_pIns.HealHP(1);
        }
    }
    public void FinishHealHPTimer()
    {
        if (curSkillTimer != null)
        {
            cacheSkillTimer = curSkillTimer;
            cacheSkillTimer.FinishTick();
            curSkillTimer = null;
        }
    }
    /// <summary>
    /// Unlike FinishHealHPTimer, this stops the counter but keeps it as current, so StartHealTimer
    /// can start it again without a new InitHealTimer.
    /// </summary>
    public void EndHealHPTimer()
    {
        if (curSkillTimer != null)
        {
            curSkillTimer.FinishTick();
        }
    }
}
