/*
 * Builds the limited-time activity intro from an ActivityLogic. It fills the multiplier labels,
 * then two weekly schedules grouped by activity content, then reward text for each schedule and
 * for the flash award. Awake hooks the scale tween so that PopPackageLogic refreshes this tip's UI
 * when the open animation finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LimitActivityTip : MonoBehaviour 
{
    [SerializeField]
    private UILabel gemRateTxt;
    [SerializeField]
    private UILabel coinRateTxt;
	[SerializeField]
    private TweenScale limitActivityTween;
    [SerializeField]
    private UILabel weekContent1Txt;
    [SerializeField]
    private UILabel weekPeriod1Txt;
    [SerializeField]
    private UILabel weekContent2Txt;
    [SerializeField]
    private UILabel weekPeriod2Txt;
    [SerializeField]
    private UILabel weekContent3Txt;
    [SerializeField]
    private UILabel weekContent4Txt;

	// 关闭特惠活动介绍
    public void Invoke_CloseLimitActivityIntro()
    {
		SoundController.m_pIns.PlaySoundByName("Button");
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        // Added once in Awake, so each finish of the tween calls the refresh.
        EventDelegate.Add(limitActivityTween.onFinished, delegate() {
            PopPackageLogic.m_pIns.CallBack_RefreshUI(gameObject);
        });
    }
    // 打开Tip
    public void OpenLimitActivityTip(ActivityLogic _activityLogic)
    {
		// Reset before playing so each opening animates from the start.
		limitActivityTween.ResetToBeginning();
		limitActivityTween.PlayForward();

        SoundController.m_pIns.PlaySoundByName("Button");
        // Both labels show the multiplier prefixed with "X", e.g. "X2".
        gemRateTxt.SetText("X" + _activityLogic.GemRate.ToString());
        coinRateTxt.SetText("X" + _activityLogic.CoinRate.ToString());

        // Sorts the caller's list in place using WeeklyInfo's own ordering; the first and last
        // entries then define the two groups.
        _activityLogic.WeeklyInfoLst.Sort();

		// 活动1
		WeeklyInfo weeklyInfo1 = _activityLogic.WeeklyInfoLst[0];
		string flag1 = weeklyInfo1.ActivityContent;
        string week1 = string.Empty;
        int count1 = 0;
        // 活动2
		WeeklyInfo weeklyInfo2 = _activityLogic.WeeklyInfoLst[_activityLogic.WeeklyInfoLst.Count - 1];
        string flag2 = weeklyInfo2.ActivityContent;
        string week2 = string.Empty;
        int count2 = 0;

        // Entries matching flag1 go to group 1, otherwise those matching flag2 go to group 2, and
        // others are dropped; if both flags are equal, all entries go to group 1.
        for (int i = 0; i < _activityLogic.WeeklyInfoLst.Count; i++)
        {
			// 活动1
            if (flag1.Equals(_activityLogic.WeeklyInfoLst[i].ActivityContent))
            {
                count1++;
                week1 += (
                    _activityLogic.WeeklyInfoLst[i].WeekDayID.GetWeekDayDesc() +
                    "：" + _activityLogic.WeeklyInfoLst[i].StartTime.GetDayPeriod() +
                    "-" + _activityLogic.WeeklyInfoLst[i].FinishTime.GetDayPeriod());
                // Two entries per line: an odd count appends a spacing gap and an even count a
                // line break, so three entries read "A      B\nC      ".
                if (count1 % 2 == 0)
                {
                    week1 += "\n";
                }
                else
                {
                    week1 += "      ";
                }
            }
			// 活动2
			else if (flag2.Equals(_activityLogic.WeeklyInfoLst[i].ActivityContent))
            {
				count2++;
                week2 += (
                    _activityLogic.WeeklyInfoLst[i].WeekDayID.GetWeekDayDesc() +
                    "：" + _activityLogic.WeeklyInfoLst[i].StartTime.GetDayPeriod() +
                    "-" + _activityLogic.WeeklyInfoLst[i].FinishTime.GetDayPeriod());
                if (count2 % 2 == 0)
                {
                    week2 += "\n";
                }
                else
                {
                    week2 += "      ";
                }
            }
        }

        // Color tags for UILabel; each "[-]" ends the color opened before it, and A colors the
        // numbers while B colors the text.
        string colorX2A = "[e85d15]";
		string colorX2B = "[1b6f57]";
        // Key is shown as the coin multiplier and Value as the second multiplier in the label.
        KeyValuePair<float, float> rate = _activityLogic.GetCoinGemRatePair(flag1);
        weekContent1Txt.SetText(colorX2B + "参与大奖赛获得的金币变为[-]" 
                                + colorX2A + rate.Key + "[-]"
                                + colorX2B + "倍，棒棒糖变为[-]"
                                + colorX2A + rate.Value + "[-]"
                                + colorX2B + "倍。[-]");
		weekPeriod1Txt.SetText(week1);
        rate = _activityLogic.GetCoinGemRatePair(flag2);
        weekContent2Txt.SetText(colorX2B + "参与大奖赛获得的金币变为[-]" 
                                + colorX2A + rate.Key + "[-]"
                                + colorX2B + "倍，棒棒糖变为[-]"
                                + colorX2A + rate.Value + "[-]"
                                + colorX2B + "倍。[-]");
        weekPeriod2Txt.SetText(week2);
        // Only the first flash award entry's content is used, so FlashAwardInfoLst needs at least
        // one entry.
        rate = _activityLogic.GetCoinGemRatePair(_activityLogic.FlashAwardInfoLst[0].ActivityContent);
        weekContent3Txt.SetText(colorX2B + "节日期间全天开放，奖励提升为：金币变为[-]"
                                + colorX2A + rate.Key + "[-]"
                                + colorX2B + "倍，棒棒糖变为[-]"
                                + colorX2A + rate.Value + "[-]"
                                + colorX2B + "倍！[-]");
        // 开启活动后才开始乐跑的玩家才可获得奖励
        weekContent4Txt.SetText(colorX2B + "只有在活动时间内开始乐跑的玩家才可获得奖励哦。[-]");

        gameObject.SetActive(true);
    }
}
