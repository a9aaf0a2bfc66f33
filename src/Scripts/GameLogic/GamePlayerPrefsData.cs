/*
 * Keeps five daily counters and flags for the player, loaded from LocalInfoLogic storage when the
 * lazy singleton is first built. Each private setter writes its value back under the same key, but
 * only after construction. Outside code changes a value only through the matching Set...Value
 * method, through RefreshGameData, which restores the daily defaults, or through
 * SamedayAddFreeDailyAnswer, which adds the skill bonus once.
 */
using UnityEngine;

public class GamePlayerPrefsData
{
    /// <summary>
    /// Stays true while the constructor assigns the loaded values, so the setters do not write
    /// those values straight back to storage. It is cleared as the constructor's last step.
    /// </summary>
    bool m_bIsInit = true;
    private GamePlayerPrefsData()
    {        
        TodayAnswerChance = LocalInfoLogic.m_pIns.GetInt("TodayAnswerChance", 0);
        PreWarAnswerChance = LocalInfoLogic.m_pIns.GetInt("PreWarAnswerChance", 0);
        ReviveAnswerChance = LocalInfoLogic.m_pIns.GetInt("ReviveAnswerChance", 0);
        TodayFirstEntryPKRoom1 = LocalInfoLogic.m_pIns.GetInt("TodayFirstEntryPKRoom1", 0);
        // The key starts with a lowercase h and must match the key the setter writes exactly, or a
        // stored value would never be read back.
        HaveGetTodayMonthPackage = LocalInfoLogic.m_pIns.GetInt("haveGetTodayMonthPackage", 0);
        m_bIsInit = false;
    }

    private static readonly object lockHelper = new object();
    private static GamePlayerPrefsData instace = null;
    /// <summary>
    /// The instance is created lazily with double-checked locking. The private setter is empty, so
    /// assigning Instance has no effect.
    /// </summary>
    public static GamePlayerPrefsData Instance
    {
        get
        {
            if (instace == null)
            {
                lock (lockHelper)
                {
                    if (instace == null)
                        instace = new GamePlayerPrefsData();
                }
            }

            return instace;
        }
        private set
        {

        }
    }

    private int todayAnswerChance;
    public int TodayAnswerChance
    {
        get
        {
            return todayAnswerChance;
        }
        private set
        {
            todayAnswerChance = value;
            // Writes are skipped only while m_bIsInit is set. Any assignment after construction is
            // saved at once.
            if (!m_bIsInit)
                LocalInfoLogic.m_pIns.SetInt("TodayAnswerChance", todayAnswerChance);
        }
    }
    public void SetTodayAnswerChanceValue(int _value)
    {
        TodayAnswerChance = _value;
    }

    private int preWarAnswerChance;
    public int PreWarAnswerChance
    {
        get
        {
            return preWarAnswerChance;
        }
        private set
        {
            preWarAnswerChance = value;
            if (!m_bIsInit)
                LocalInfoLogic.m_pIns.SetInt("PreWarAnswerChance", preWarAnswerChance);
        }
    }
    public void SetPreWarAnswerChanceValue(int _value)
    {
        PreWarAnswerChance = _value;
    }

    private int reviveAnswerChance;
    public int ReviveAnswerChance
    {
        get
        {
            return reviveAnswerChance;
        }
        private set
        {
            reviveAnswerChance = value;
            if (!m_bIsInit)
                LocalInfoLogic.m_pIns.SetInt("ReviveAnswerChance", reviveAnswerChance);
        }
    }
    public void SetReviveAnswerChanceValue(int _value)
    {
        ReviveAnswerChance = _value;
    }

    private int todayFirstEntryPKRoom1;
    public int TodayFirstEntryPKRoom1
    {
        get
        {
            return todayFirstEntryPKRoom1;
        }
        private set
        {
            todayFirstEntryPKRoom1 = value;
            if (!m_bIsInit)
                LocalInfoLogic.m_pIns.SetInt("TodayFirstEntryPKRoom1", todayFirstEntryPKRoom1);
        }
    }
    public void SetTodayFirstEntryPKRoom1Value(int _value)
    {
        TodayFirstEntryPKRoom1 = _value;
    }

    private int haveGetTodayMonthPackage;
    public int HaveGetTodayMonthPackage
    {
        get
        {
            return haveGetTodayMonthPackage;
        }
        private set
        {
            haveGetTodayMonthPackage = value;
            if (!m_bIsInit)
                LocalInfoLogic.m_pIns.SetInt("haveGetTodayMonthPackage", haveGetTodayMonthPackage);
        }
    }
    public void SethaveGetTodayMonthPackageValue(int _value)
    {
        HaveGetTodayMonthPackage = _value;
    }

    /// <summary>
    /// Restores the daily defaults and saves each one. If the role has the FreeDailyAnswer skill,
    /// its SkillEV is added after a truncating int cast, so an SkillEV of 2.7 gives 10 + 2 = 12
    /// answer chances.
    /// </summary>
    public void RefreshGameData()
    {
        TodayAnswerChance = 10;
        if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.FreeDailyAnswer))
        {
            TodayAnswerChance += (int)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.FreeDailyAnswer).SkillEV;
            Debug.LogError("TodayAnswerChance=" + TodayAnswerChance);
        }
            
        PreWarAnswerChance = 3;
        ReviveAnswerChance = 1;
        TodayFirstEntryPKRoom1 = 1;
        HaveGetTodayMonthPackage = 0;
    }

    public void SamedayAddFreeDailyAnswer()
    {
        // The stored flag getFreeDailyAnswer is 0 until the bonus has been granted and is then set
        // to 1, so repeat calls add nothing more. Unlike RefreshGameData, this method does not
        // check IsContainSkillType, so the role is expected to have the skill.
        if(LocalInfoLogic.m_pIns.GetInt("getFreeDailyAnswer",0)==0)
        {
            TodayAnswerChance += (int)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.FreeDailyAnswer).SkillEV;
            LocalInfoLogic.m_pIns.SetInt("getFreeDailyAnswer", 1);
        }
    }
}
