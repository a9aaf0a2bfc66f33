/*
 * Runs timers for the limited-time packages and pushes each value to TimeLimitView. Start resets a
 * per-second countdown of `seconds`; it ticks only while the public m_bIsStart is true and stops
 * at zero. A separate coroutine counts a package number down from packageCounts, with faster steps
 * in the middle range. Two counters, loaded from LocalInfoLogic in Start, grow by numRatio on
 * coroutines whose delay is re-picked at random each second. RefreshFaceIconGetNum adds growth for
 * the time between logins and saves it.
 */
using UnityEngine;
using System;
using System.Collections;

public class TimeLimitActivityColdDown: MonoBehaviour
{
    public static TimeLimitActivityColdDown instance = null;

    /// <summary>
    /// Seconds left in the countdown, reset from `seconds` by SomeInit.
    /// </summary>
    Int32 m_nTime;
    
    /// <summary>
    /// Countdown ticks only decrement while this is true. It is cleared in Start and again when the
    /// count reaches zero.
    /// </summary>
    public bool m_bIsStart;

    public bool m_bIsCountDownOver;

    void Start()
    {
        instance = this;

        StartCountDown();

        m_bIsStart = false;

        StartJudgeRate();

        PackNumAddInit();
    }
    
    void SomeInit()
    {
        m_nTime = seconds;
    }

    /// <summary>
    /// Does nothing when m_OpenTime is false. Once the package is bought, it hides the button
    /// instead of ticking.
    /// </summary>
    public void StartCountDown()
    {
        if (!m_OpenTime)
        {
            return;
        }
        SomeInit();

        //买了之后就不重复调用
        if (LocalInfoLogic.m_pIns.GetInt("hasBuyPreferencePackage", 0) == 1)
        {
            TimeLimitView.instance.IconFacePackageBtn_Obj.SetActive(false);
            m_bIsCountDownOver = true;
            return;
        }
        // Calls DoesDisplayCold every second. Calling StartCountDown again while ticks are still
        // scheduled adds a second series, and each series decrements m_nTime.
        InvokeRepeating("DoesDisplayCold", 0, 1);
    }

    void DoesDisplayCold()
    {
        // While not started or after a purchase, a tick only marks the countdown over and keeps
        // repeating. m_nTime is untouched, so counting resumes from the same value.
        if (!m_bIsStart || LocalInfoLogic.m_pIns.GetInt("hasBuyPreferencePackage", 0) == 1)
        {
            m_bIsCountDownOver = true;
            return;
        }
        m_nTime--;
        // With seconds = 60, the 60th started tick reaches 0. The view then gets true and 0, and
        // the ticks are cancelled.
        bool tIsOver = m_nTime <= 0;
        TimeLimitView.instance.DisplayColdTime(tIsOver, m_nTime);
        if(tIsOver)
        {
            // Clearing this stops StartPackageNumDown from starting the package countdown
            // afterwards.
            m_bIsStartPackageNum = false;
            m_bIsStart = false;
            CancelInvoke("DoesDisplayCold");
        }
    }

    //----------------------------抢购券数目递减方法------------------------------------------------- 
    public bool m_bIsStartPackageNum = true;

    public bool m_OpenTime = true;

    [SerializeField]
    Int32 seconds = 60;
    [SerializeField]
    Int32 packageCounts = 600;
    [SerializeField]
    Int32 numRatio = 1;
    IEnumerator PackageNumCountDown()
    {
        // Cleared on the first step, so any later StartPackageNumDown returns at once.
        m_bIsStartPackageNum = false;

        Int32 show_num = packageCounts;
        float tSlowDeltaTime = 0.14285715f * numRatio;
        float tQuikeDeltaTime = 0.08695652f * numRatio;
        bool tIsOver = false;

        // With numRatio 1, show_num runs from 599 to 0 over 600 steps. The 461 values from 530 to
        // 70 wait about 0.087 s each, about 40.1 s. The other 139 values wait about 0.143 s each,
        // about 19.9 s. The total is about 60 s.
        for (Int32 i = 0; i < packageCounts; ++i)
        {
            show_num -= numRatio;
            tIsOver = show_num <= 0;

            float tDeltaTime;

            // Both bounds are inclusive, so 70 and 530 take the short delay.
            if (show_num >= 70 && show_num <= 530)
            {
                tDeltaTime = tQuikeDeltaTime;
            }
            else
            {
                tDeltaTime = tSlowDeltaTime;
            }

            TimeLimitView.instance.DiaplayPackNumDown(tIsOver, show_num);
            yield return new WaitForSeconds(tDeltaTime);
        }
    }

    public void StartPackageNumDown()
    {
        if (!m_bIsStartPackageNum)
        {
            return;
        }
        StartCoroutine(PackageNumCountDown());
    }

    //------------判断数字增长速度快和慢-------------------
    
    
    float m_fFaceIconSlowDeltaTime = 0.1f;
    float m_fFaceIcontQuikeDeltaTime = 0.2f;
    
    float m_fAllHerotSlowDeltaTime = 0.5f;
    float m_fAllHeroQuikeDeltaTime = 0.2f;
    void StartJudgeRate()
    {
        //开启头像判断
        if(LocalInfoLogic.m_pIns.GetInt("IconFaceHasBuy" , 0) != 1)
        {
            // Uses the same purchase check as StartFaceIconNumAdd, so the face-icon delay is
            // picked whenever that counter can run.
            InvokeRepeating("judgeRateFaceIcon", 0, 1);
        }

        // Keyed on the "SuperRoleFlag" string, while StartAllHeroNumAdd checks IsAllHeroUnlcok
        // instead.
        if(LocalInfoLogic.m_pIns.GetString("SuperRoleFlag" , "false").Equals("false"))
        InvokeRepeating("judgeRateAllHero", 0, 1);
    }

    

    float m_fCurFaceIconDaltaTime;
    void judgeRateFaceIcon()
    {
        // Random.Range(0, 2) returns 0 or 1. A 0 picks a 0.1 s delay and a 1 picks 0.2 s.
        int tNumber = UnityEngine.Random.Range(0, 2);
        if (tNumber == 0)
        {
            m_fCurFaceIconDaltaTime = m_fFaceIconSlowDeltaTime;
        }
        else
        {
            m_fCurFaceIconDaltaTime = m_fFaceIcontQuikeDeltaTime;
        }
    }

    /// <summary>
    /// Loaded and saved under "FaceIconGetNum"; it changes only in memory until
    /// SaveCurFaceIconGetNum runs.
    /// </summary>
    int m_nFaceIconGetNum;
    public UILabel FaceIconGetNum_Text;
    bool m_bFaceIconNumAddStart;
    IEnumerator FaceIconPackageAdd()
    {
       
            m_bFaceIconNumAddStart = true;
            // The bounded loop also ends when the coroutine is stopped. The started flag is never
            // cleared, so StartFaceIconNumAdd does not start it again afterwards.
            for (int i = 0; i < 9999999; i++)
            {
                m_nFaceIconGetNum += numRatio;
                FaceIconGetNum_Text.SetText(m_nFaceIconGetNum);
                yield return new WaitForSeconds(m_fCurFaceIconDaltaTime);
            }
        
    }

    public void StartFaceIconNumAdd()
    {
        //帅气头像礼包已购买
        if (LocalInfoLogic.m_pIns.GetInt("IconFaceHasBuy", 0) == 1)
        {
            return;
        }

        // StartCoroutine runs the body up to its first yield, so the flag is already set when
        // StartCoroutine returns, and a second call stops here.
        if (m_bFaceIconNumAddStart)
            return;

        StartCoroutine(FaceIconPackageAdd());
    }


    //===============和平使者礼包加速============
    void PackNumAddInit()
    {
        // These defaults apply only when no value has been saved under the key.
        m_nFaceIconGetNum = LocalInfoLogic.m_pIns.GetInt("FaceIconGetNum", 302415);
        m_nAllHeroGetNum = LocalInfoLogic.m_pIns.GetInt("AllHeroGetNum", 208429);
    }

    public void RefreshFaceIconGetNum()
    {
        // Each time falls back to the current server time when its key is missing. Parse reads
        // back the same ToString format that SaveCurFaceIconGetNum writes.
        System.DateTime cur_login = System.DateTime.Parse(LocalInfoLogic.m_pIns.GetString("curLoginTime", Singleton<ServerTimeManager>.Instance.CurTime.ToString()));
        System.DateTime last_login = System.DateTime.Parse(LocalInfoLogic.m_pIns.GetString("LastLoginTime", Singleton<ServerTimeManager>.Instance.CurTime.ToString()));
        System.TimeSpan subTime = cur_login.Subtract(last_login);

        // Adds onto the counts loaded in Start. A one-hour gap of 3600 s adds 72 here and 36 to
        // the all-hero count. The int cast truncates toward zero.
        m_nFaceIconGetNum = m_nFaceIconGetNum + (int)(subTime.TotalSeconds * 0.02);
        m_nAllHeroGetNum = m_nAllHeroGetNum + (int)(subTime.TotalSeconds * 0.01);
        SaveCurFaceIconGetNum();
    }

    public void SaveCurFaceIconGetNum()
    {
        LocalInfoLogic.m_pIns.SetInt("FaceIconGetNum", m_nFaceIconGetNum);
        LocalInfoLogic.m_pIns.SetInt("AllHeroGetNum", m_nAllHeroGetNum);
        // Stamps now, so the next refresh measures from this save.
        LocalInfoLogic.m_pIns.SetString("LastLoginTime", Singleton<ServerTimeManager>.Instance.CurTime.ToString());
    }

    float m_fCurAllHeroDaltaTime;
    void judgeRateAllHero()
    {
        // A 0 picks a 0.5 s delay and a 1 picks 0.2 s.
        int tNumber = UnityEngine.Random.Range(0, 2);
        if (tNumber == 0)
        {
            m_fCurAllHeroDaltaTime = m_fAllHerotSlowDeltaTime;
        }
        else
        {
            m_fCurAllHeroDaltaTime = m_fAllHeroQuikeDeltaTime;
        }
    }


    int m_nAllHeroGetNum;
    public UILabel AllHeroGetNum_Text;
    bool m_bCurAllHeroAddStart;
    IEnumerator AllHeroPackageAdd()
    {

        // The flag is set before the first yield and never cleared, so this coroutine is started
        // at most once per instance.
        m_bCurAllHeroAddStart = true;
        for (int i = 0; i < 9999999; i++)
        {
            m_nAllHeroGetNum += numRatio;
            AllHeroGetNum_Text.SetText(m_nAllHeroGetNum);
            yield return new WaitForSeconds(m_fCurAllHeroDaltaTime);
        }
    }

    public void StartAllHeroNumAdd()
    {
        // If judgeRateAllHero was never scheduled, m_fCurAllHeroDaltaTime stays 0 and the counter
        // rises once per frame.
        if (GameRunningData.m_pIns.IsAllHeroUnlcok())
            return;

        if (m_bCurAllHeroAddStart)
            return;

        StartCoroutine(AllHeroPackageAdd());
    }
}
