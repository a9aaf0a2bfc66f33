using System.Linq;
using UnityEngine;
using Xunit;

// Boxes and rewards (J25-J31): level box slots, daily boxes, daily login, quiz.
public abstract class BoxTestBase : GameTest
{
    protected BoxTestBase(bool withServer) : base(withServer) { }
    protected void Boot()
    {
        WaitFor(() => UILogic.m_pIns != null && Application.loadedLevelName == "game", 10);
        Run("wait 1");
        // the tutorial switched off, as the options panel does
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false); TutorialControl.Instance.IsTutorialEnable = false;
    }
    protected static int Gem { get { return GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue; } }
    protected static int Gold { get { return GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue; } }
}

public class BoxTests : BoxTestBase
{
    public BoxTests() : base(false) { }

    [Fact]
    public void LevelBoxTimesThenOpensForGemsAndGrantsItsAwards()
    {
        Boot();
        UILogic.m_pIns.RegistPanel(PANEL_NAME.CHOICELEVEL_PANEL, "LevelChoicePanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.CHOICELEVEL_PANEL);
        // a wood box won in level 1 (as LevelFinishPanel puts it)
        LevelChoicePanelLogic.m_pIns.CurBoxPanelLogic.BoxColumn[0].PutABox(BoxContentManager.Instance.GetLevelBox(1, 1, 0));
        BoxData box = BoxInfoManager.Instance.BoxRunningInfo.GetOwnBox(BOX_INDEX_TYPE.BOX_INDEX_1);
        Assert.Equal(BOX_STATE_TYPE.LOCK, box.CurState);
        Run("wait 0.2", "click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.2",
            "click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/CouldUnlockRootObj/StartTimingBtn", "wait 1");
        Assert.Equal(BOX_STATE_TYPE.TIMING, box.CurState);
        Assert.Equal(15, (int)(box.EndTime - box.StartTime).TotalMinutes);
        Assert.Contains("TIMING", LocalInfoLogic.m_pIns.GetString("BOX_INDEX_0", ""));
        // too few gems: nothing opens
        GameRunningData.m_pIns.UpdateGem(-Gem);
        Run("click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.2", "click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/TimingRootObj/OpenBtn", "wait 0.2");
        Assert.Equal(BOX_STATE_TYPE.TIMING, box.CurState);
        Assert.Equal(0, Gem);
        GameRunningData.m_pIns.UpdateGem(10);
        int coins = box.BoxContentMap[ChipType.Coin], gold = Gold;
        Run("click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/TimingRootObj/OpenBtn", "wait 1");
        Assert.Equal(10 - 3, Gem); // 15 minutes at 5 minutes a gem
        Assert.Equal(gold + coins, Gold);
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("+" + coins, GameObject.Find("/UI Root/OpenBoxPanel/awardNumber").GetComponent<UILabel>().text);
        Run("click /UI Root/OpenBoxPanel/Card", "wait 1", "click /UI Root/OpenBoxPanel/Card", "wait 1", "click /UI Root/OpenBoxPanel/Card", "wait 0.5");
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Null(BoxInfoManager.Instance.BoxRunningInfo.GetOwnBox(BOX_INDEX_TYPE.BOX_INDEX_1));
        Assert.Equal("", LocalInfoLogic.m_pIns.GetString("BOX_INDEX_0", ""));
    }
}

public class BoxOnlineTests : BoxTestBase
{
    public BoxOnlineTests() : base(true) { }

    [Fact]
    public void DailyLoginGrantsTodaysAwardOnServerDay()
    {
        Boot();
        // two days already signed this week: today is the third, which adds the cumulative box
        WaitFor(() => Singleton<DailyLogLogic>.Instance.IsSuccessGetDate, 5);
        LocalInfoLogic.m_pIns.SetInt("ThisWeekSignNumber", 2);
        // back to the game (tutorial now off): the server time is asked again and today's award pops up
        ServerTime.m_pIns.SendMessage("OnApplicationPause", false);
        WaitFor(() => UILogic.m_pIns.CurPanelName == PANEL_NAME.DAILYLOG_PANEL, 5);
        Assert.Equal(PANEL_NAME.DAILYLOG_PANEL, UILogic.m_pIns.CurPanelName);
        int day = (int)System.DateTime.Now.DayOfWeek, gold = Gold, gem = Gem;
        Run("click /UI Root/DailyLogPanel/GetTodayBtn", "wait 0.5");
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("LoginDayOfWeek" + day, 0));
        Assert.Equal(3, LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0));
        int[] coins = { 3000, 1000, 0, 0, 2000, 0, 0 }, gems = { 0, 0, 0, 5, 0, 0, 10 };
        Assert.Equal(coins[day], Gold - gold);
        Assert.Equal(gems[day], Gem - gem);
        gem = Gem;
        Run("click /UI Root/DailyLogPanel/LogAward/OKBtn", "wait 5", "click /UI Root/DailyLogPanel/Mask", "wait 0.2");
        Assert.Equal(gem + 10, Gem); // the day-3 box: 10 gems, a chip or a plane and a draw from box D
        // claimed: the next server time answer of the same day offers no second award
        ServerTime.m_pIns.SendMessage("OnApplicationPause", false);
        WaitFor(() => false, 1);
        Assert.False(Singleton<DailyLogLogic>.Instance.WhetherShowDailyLog);
    }
}
