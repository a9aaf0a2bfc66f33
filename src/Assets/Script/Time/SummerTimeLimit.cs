/*
 * Runs the one-minute countdown for a limited summer package offer, plus a decreasing stock number
 * shown in the package popup. Awake publishes the instance through m_pIns. Update ticks both
 * counters, scaled by numRatio. When the clock runs out, it stops itself, hides the package on the
 * character panel and closes the popup.
 */
using UnityEngine;
#pragma warning disable 649
public class SummerTimeLimit : MonoBehaviour {

    [SerializeField]
    private UILabel lastTimeTxt = null;
    float timer = 0f;
    float timer2 = 0f;
    [SerializeField]
    int seconds = 60;//假设秒表时钟为一分钟
    [SerializeField]
    int packageCounts = 600;
    [SerializeField]
    int numRatio = 1;
    bool countDownOver = false;
    public bool startPackageNumCountDown = false;
    public bool SummerPackageHasBuy = false;

    #region m_pIns
    public static SummerTimeLimit m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }
    #endregion

    void Start()
    {
        // A saved value of 1 marks the package as bought.
        SummerPackageHasBuy = (LocalInfoLogic.m_pIns.GetInt("SummerPackageHasBuy", 0) == 1);       
    }

    public void StartCountDown()
    {
        timer = 0f;
        seconds = 60;
        countDownOver = false;
    }

    public void StopCountDown()
    {
        countDownOver = true;
        startPackageNumCountDown = false;      
    }

    void Update()
    {
        if (countDownOver)
        {
            return;
        }

        // numRatio speeds the clock: with 2, sixty ticks take about 30 seconds.
        timer += Time.deltaTime * numRatio;

        // This is checked before the tick, so the offer closes on the frame after the label
        // reaches 00.
        if (seconds <= 0)
        {
            StopCountDown();
            CharacterPanelLogic.m_pIns.UpdateSummerPackageShow(false);
            PopPackageLogic.m_pIns.CloseSummerPackage();
            return;
        }
        if (timer >= 1f)
        {
            timer = 0f;
            seconds--;
            string tStrSec = string.Format("00:{0}", seconds.ToString("D2"));
            lastTimeTxt.SetText(string.Format("00:[ed3504]{0}[-]", seconds.ToString("D2")));
        }
        if (startPackageNumCountDown == true)
        {
			// One unit drops every 0.1 s, so the 600 starting units span the same 60 s as the
			// clock when numRatio is 1.
			timer2 += Time.deltaTime * numRatio;
            if (timer2 >= 0.1f)
            {
                packageCounts--;
                timer2 = 0f;
                PopPackageLogic.m_pIns.UpdatePackageNumber(packageCounts.ToString());
            }
        }
    }

    public void SetPackageNumCountDown()
    {
        // Repeated calls while the count is running don't restart it.
        if (startPackageNumCountDown == true) return;
        startPackageNumCountDown = true;        
        packageCounts = 600;
        timer2 = 0f;
        PopPackageLogic.m_pIns.UpdatePackageNumber("600");
    }
} 
