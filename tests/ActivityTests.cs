/*
 * Exercises the game's activity, VIP, limited-activity, version-gate, login-layout and share
 * features by driving the UI with scripted clicks and waits through the GameTest base, then
 * asserting on panel state, singletons, saved preferences and the recorded Android calls. Classes
 * that need a server setting assign it to an environment variable from a field initializer. C#
 * runs field initializers before the base constructor, so the variable is already set while
 * GameTest's constructor runs. The constructor body then clears it so later test classes start
 * without it. Billing is answered unpaid unless the static BillingPaid flag is raised.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Activity center, VIP, share, version gate, 360 login layout.</summary>
public class ActivityTests : GameTest
{
    public ActivityTests() : base(true)
    {
        // Waits, within a limit of 5, until the server clock ticks and the activity list has
        // arrived, because the first test reads rows built from ItemLst.
        WaitFor(() => Singleton<ServerTimeManager>.Instance.TickEnable && Singleton<ActivityItemManager>.Instance.ItemLst.Count > 0, 5);
        PastTheTutorialTakingTodaysAward();
        // Clears the Android calls made during setup, so assertions that expect exactly one
        // billing call see only the test's own calls.
        Android.GameActivity.Calls.Clear();
    }

    [Fact]
    public void ActivityCenterListsTheServersActivitiesAndOpensTheirPages()
    {
        const string Rows = "/UI Root/ActivityCenterPanel/List/Grid/Item(Clone)";
        Run("click /UI Root/InitPanel/ActivityBtn", "wait 0.5");
        var items = UnityEngine.Object.FindObjectsOfType<ActivityViewItem>().Where(i => i.gameObject.activeInHierarchy).ToList();
        // The sprite names are sorted before the comparison, so the order of the rows on screen
        // does not matter.
        Assert.Equal(new[] { "Activity_PK", "Activity_Question" }, items.Select(i => i.GetComponent<UISprite>().spriteName).OrderBy(s => s));
        // The second row, the PK activity, opens its page in the phone's web view, with the phone's channel.
        Run("click " + Rows + "#2");
        // Channel and Log come from the base class, and the URL carries the same channel value the
        // test runs with.
        Assert.Contains("Log: Android: OpenURL(http://activity.example/pk.html?ch=" + Channel + "&idg=runner)", Log);
        Run("click /UI Root/ActivityCenterPanel/CloseBtn", "wait 0.5");
        // Closing must leave the activity center so the second half starts from the home panel
        // again.
        Assert.NotEqual(PANEL_NAME.ACTIVITYCENTER_PANEL, UILogic.m_pIns.CurPanelName);

        // The first row, the quiz, opens the quiz.
        Run("click /UI Root/InitPanel/ActivityBtn", "wait 0.5", "click " + Rows + "#1", "wait 0.5");
        // Only the quiz row switches panels; the PK row only asks the phone to open a URL.
        Assert.Equal(PANEL_NAME.QUESTION_PANEL, UILogic.m_pIns.CurPanelName);
    }

    [Fact]
    public void TheLimitedOffersCountDown()
    {
        // Entering the character panel starts the home panel's one-minute offer; the preference package's packs run out.
        Run("click /UI Root/InitPanel/StartBtn", "wait 1.5");
        // The label reads like "00:[ed3504]58[-]". The prefix "00:" plus the 8-character colour
        // tag ends at index 11, so Substring(11, 2) yields "58".
        int left = int.Parse(InitPanelLogic.m_pIns.OneMinCountDown_lab.text.Substring(11, 2));
        // A second may already have passed by the time the label is read, so either 58 or 59 is
        // accepted.
        Assert.InRange(left, 58, 59);
        Run("wait 2");
        // Two seconds later the label must show exactly two less. Because left is at least 58, the
        // result keeps two digits and the format stays the same.
        Assert.Equal("00:[ed3504]" + (left - 2) + "[-]", InitPanelLogic.m_pIns.OneMinCountDown_lab.text);
        // Clicks Next at most 8 times, stopping as soon as the iron-face button appears, so the
        // loop ends even if that hero is never shown.
        for (int i = 0; i < 8 && GameObject.Find("/UI Root/CharacterPanel/IconFaceBtn") == null; i++) Run("click /UI Root/CharacterPanel/NextRoleBtn"); // shown with the iron-faced hero
        Run("click /UI Root/CharacterPanel/IconFaceBtn", "wait 1");
        // Only a range is checked because the pack count keeps changing while the test runs.
        Assert.InRange(int.Parse(Text("/UI Root/PopPackage/NewYearPackageTip(Clone)/packageNumTxt")), 588, 596);
    }

    [Fact]
    public void VipIsBoughtThroughBillingAndGivesItsPerks()
    {
        Run("click /UI Root/InitPanel/VipBtn", "wait 0.5");
        Assert.Equal("仅需6元", Text("/UI Root/VIPInfoPannel/BuyBtn/Price"));
        // The daily number starts at 1 before any purchase.
        Assert.Equal("1", Text("/UI Root/VIPInfoPannel/DailyNum"));

        // Billing answers unpaid: nothing changes.
        Run("click /UI Root/VIPInfoPannel/BuyBtn", "wait 0.5");
        // With BillingPaid false, the click makes exactly one billing request and the VIP level
        // stays at 0.
        Assert.Equal(new[] { "Billing(231)" }, Android.GameActivity.Calls); // PayThreeNet: 231 黄金VIP, 6 yuan
        Assert.Equal(0, Singleton<VipRunningData>.Instance.CurVipLevel);

        // Raising the flag makes billing answer paid. The finally block resets it even when the
        // click throws, so the static flag does not leak into later tests.
        Android.GameActivity.BillingPaid = true;
        try { Run("click /UI Root/VIPInfoPannel/BuyBtn", "wait 0.5"); }
        finally { Android.GameActivity.BillingPaid = false; }
        Assert.Equal(1, Singleton<VipRunningData>.Instance.CurVipLevel);
        // The free revive count and the room count for 2 both take the level-1 values once the
        // level is granted.
        Assert.Equal(1, Singleton<VipRunningData>.Instance.FreeReviveCount);   // CSV/VIP, level 1
        Assert.Equal(1, Singleton<VipRunningData>.Instance.GetcurRoomCount(2));

        // The level-up tip closes onto today's VIP award (CSV/VIP_Items, level 1: 2 dashes, 2 shields), which closes too.
        const string Tips = "/UI Root/PopPackage/";
        // Reads the dash count before closing the tips so the award's +2 can be measured against
        // it.
        int dashes = ItemClassManager.m_pIns.GetItemSurplusNumber(GameLogicNew.ItemLogic.ItemType.IBDash);
        Run("click " + Tips + "VipUpgradeSuccessTip(Clone)/CloseBtn");
        // Closing the upgrade tip must remove it before the daily award tip is checked.
        Assert.Null(GameObject.Find(Tips + "VipUpgradeSuccessTip(Clone)"));
        Assert.Equal("1", Text(Tips + "VipDailyGetAwardTip(Clone)/Num0"));
        Assert.Equal(dashes + 2, ItemClassManager.m_pIns.GetItemSurplusNumber(GameLogicNew.ItemLogic.ItemType.IBDash));
        Run("click " + Tips + "VipDailyGetAwardTip(Clone)/CloseBtn");
        Assert.Null(GameObject.Find(Tips + "VipDailyGetAwardTip(Clone)"));

        // The little VIP tip of the shop's props buys the next level.
        Run("click /UI Root/VIPInfoPannel/CloseBtn", "wait 0.5", "click /UI Root/InitPanel/StartBtn", "wait 0.5", "click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click /UI Root/PowerupsPanel/CardProp");
        Android.GameActivity.BillingPaid = true;
        try { Run("click " + Tips + "VipTip(Clone)/BuyBtn", "wait 0.5"); }
        finally { Android.GameActivity.BillingPaid = false; }
        // A second paid purchase through the small tip raises the level from 1 to 2.
        Assert.Equal(2, Singleton<VipRunningData>.Instance.CurVipLevel);
    }
}

/// <summary>Weekly and flash activities on a server whose clock stands at Thursday 19:59:54, just before the
/// evening's double coins.</summary>
public class LimitActivityTests : GameTest
{
    /// <summary>
    /// Returns true only so the call can initialize a readonly field, which makes it run before the
    /// base constructor.
    /// </summary>
    static bool Clock(string time) { Environment.SetEnvironmentVariable("SERVER_TIME", time); return true; }
    readonly bool m_Clock = Clock("2026-12-10 19:59:54");
    /// <summary>
    /// Clears the variable once the base constructor has run, so other test classes see no fixed
    /// server time.
    /// </summary>
    public LimitActivityTests() : base(true) { Environment.SetEnvironmentVariable("SERVER_TIME", null); }

    /// <summary>
    /// Opens the limited-activity tip and returns its coin and gem rate texts. The tip is left
    /// open, so callers close it themselves.
    /// </summary>
    string[] Rates()
    {
        Run("click /UI Root/InitPanel/LimitActivityBtn");
        return new[] { Text("/UI Root/PopPackage/LimitActivityTip(Clone)/coinRateTxt"), Text("/UI Root/PopPackage/LimitActivityTip(Clone)/gemRateTxt") };
    }

    [Fact]
    public void TheEveningsDoubleCoinsStartOnTheServersClock()
    {
        // Waits until the activity logic ticks and the pre-activity label exists, since both
        // assertions below read that label.
        WaitFor(() => ActivityLogic.m_pIns != null && ActivityLogic.m_pIns.TickEnable && GameObject.Find("/UI Root/InitPanel/LimitPreActivity_lab") != null, 5);
        // Before 20:00 the label counts down to the start.
        Assert.EndsWith("[ff0000]后开启[-]", Text("/UI Root/InitPanel/LimitPreActivity_lab"));
        Assert.Equal(new[] { "X1", "X1" }, Rates());
        Assert.Contains("周六：10:00-12:00", Text("/UI Root/PopPackage/LimitActivityTip(Clone)/weekPeriod1Txt"));
        Assert.Contains("周四：20:00-22:00", Text("/UI Root/PopPackage/LimitActivityTip(Clone)/weekPeriod2Txt"));
        Run("click /UI Root/PopPackage/LimitActivityTip(Clone)/Body/CloseBtn");
        Assert.Null(GameObject.Find("/UI Root/PopPackage/LimitActivityTip(Clone)"));

        // The server's clock passes 20:00 (real time: the activities follow the clock, not the frames).
        var start = DateTime.Now;
        // Polls for up to 8 real seconds. Thread.Sleep keeps wall-clock time moving, because the
        // clock starts six seconds before 20:00 and only real time carries it past.
        while (DateTime.Now - start < TimeSpan.FromSeconds(8) && !GameRunningData.m_pIns.m_bIsActivityAwared) { Run("wait 0.1"); System.Threading.Thread.Sleep(50); }
        // Just after 20:00 a two-hour window has under two hours left, so the label starts at 1
        // hour 59 minutes and now counts down to the end.
        Assert.StartsWith("[107ff2]1小时59分钟", Text("/UI Root/InitPanel/LimitPreActivity_lab"));
        Assert.EndsWith("[ff0000]后结束[-]", Text("/UI Root/InitPanel/LimitPreActivity_lab"));
        // The coin rate doubles while the gem rate stays at X1.
        Assert.Equal(new[] { "X2", "X1" }, Rates());
    }
}

/// <summary>The limited activities without a network.</summary>
public class OfflineActivityTests : GameTest
{
    [Fact]
    public void WithoutNetworkTheLimitedActivitiesAskForIt()
    {
        // Uses GameTest's parameterless constructor, unlike the classes above that pass true.
        WaitFor(() => GameObject.Find("/UI Root/InitPanel") != null, 5);
        Run("wait 0.5", "click /UI Root/InitPanel/LimitActivityBtn", "wait 0.5");
        // The not-started label asks for a connection and the activity tip is never opened.
        Assert.Equal("[107ff2]请联网[-]", Text("/UI Root/InitPanel/LimitActivityNotStart_Lab"));
        Assert.Null(GameObject.Find("/UI Root/PopPackage/LimitActivityTip(Clone)"));
    }
}

/// <summary>The version gate: the server names a newer version code than the phone's.</summary>
public class VersionGateTests : GameTest
{
    static bool Newer(string code) { Environment.SetEnvironmentVariable("SERVER_VERSION_CODE", code); return true; }
    /// <summary>
    /// Same field-initializer pattern: version code 18 is in place before the base constructor
    /// runs.
    /// </summary>
    readonly bool m_Newer = Newer("18");
    public VersionGateTests() : base(true) { Environment.SetEnvironmentVariable("SERVER_VERSION_CODE", null); }

    [Fact]
    public void ANewerVersionOnTheServerStopsPlay()
    {
        WaitFor(() => GameUIController.m_pIns != null && GameUIController.m_pIns.OpenNewVersionTip, 5);
        Assert.True(UnityEngine.Object.FindObjectOfType<NewVersionTip>().gameObject.activeSelf);
        // The default of 1 means a 0 can only come from the saved value written by the gate.
        Assert.Equal(0, LocalInfoLogic.m_pIns.GetInt("AllowPlayGame", 1));
        Run("click /UI Root/PopPackage/HaveNewVersionPanel(Clone)/CloseBtn");
        // Closing the tip asks the host to quit.
        Assert.True(Host.Quit);
    }
}

/// <summary>The 360 SDK's login layout, switched on by the channel's config.</summary>
public class Login360Tests : GameTest
{
    static bool On() { Environment.SetEnvironmentVariable("GAME_360SDK", "true"); return true; }
    /// <summary>
    /// This class has no constructor of its own, so the variable stays set until the finally block
    /// below clears it after the wait.
    /// </summary>
    readonly bool m_On = On();

    [Fact]
    public void The360LoginShowsItsStateAndCloses()
    {
        try { WaitFor(() => LayoutManager4360SDK.m_pIns != null && LayoutManager4360SDK.m_pIns.Is360LoginState, 5); }
        finally { Environment.SetEnvironmentVariable("GAME_360SDK", null); }
        // Single also asserts that exactly one login tip is active.
        var success = UnityEngine.Object.FindObjectsOfType<_360LoginTip>().Single(t => t.gameObject.activeSelf);
        Assert.StartsWith("360LoginSuccess", success.name);
        Run("click /UI Root/PopPackage/360LoginSuccess(Clone)/CloseBtn");
        Assert.False(success.gameObject.activeSelf);
        // Closing the tip also ends the login state.
        Assert.False(LayoutManager4360SDK.m_pIns.Is360LoginState);
    }
}

/// <summary>Sharing the result: the buttons the server's code enables; today's first share earns two candies.</summary>
public class ShareTests : GrandPrixRunTest
{
    /// <summary>
    /// Reads the gem currency's current value, so a change is seen directly after each share.
    /// </summary>
    float Gems { get { return GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue; } }

    [Fact]
    public void SharingTheResultPaysOnceADay()
    {
        RegisterAndRun();
        const string Tip = "/UI Root/PopPackage/HighScoreShareTip(Clone)";
        float gems = Gems;
        // The award marker shows before today's first share.
        Assert.True(GameObject.Find("/UI Root/FinishPanel/ShareAwardTipObj") != null);
        Run("click /UI Root/FinishPanel/ShareBtn", "wait 0.5");
        Assert.Equal(RoleRunLogic.m_pIns.CurStatisticsInfo.Score.ToString(), Text(Tip + "/highScoreTxt"));
        Assert.True(GameObject.Find(Tip + "/NewRecord") != null); // the first score is a new record
        // Where keeps the order of the candidate list, so exactly the three enabled buttons must
        // appear, in that order.
        Assert.Equal(new[] { "WX", "PYQ", "QZONE" }, new[] { "WX", "PYQ", "SINA", "QZONE", "TXWB" }.Where(b => GameObject.Find(Tip + "/" + b) != null));

        Run("click " + Tip + "/QZONE", "wait 0.5");
        Assert.Contains("ShareQQZone()", Android.GameActivity.Calls);
        Assert.Equal(gems + 2, Gems);
        // The saved daily counter becomes 1, and that is what stops a second payout.
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("TodayShareAwardGet", 0));
        Assert.Null(GameObject.Find("/UI Root/FinishPanel/ShareAwardTipObj"));
        Run("click /UI Root/PopPackage/ShareSuccessAwardTip(Clone)/CloseBtn");

        // A second share the same day pays nothing.
        Run("click /UI Root/FinishPanel/ShareBtn", "wait 0.5", "click " + Tip + "/WX", "wait 0.5");
        Assert.Contains("ShareWeixin()", Android.GameActivity.Calls);
        // The gem count is still the first share's total: the second share added nothing.
        Assert.Equal(gems + 2, Gems);
        // Sharing closes the share tip.
        Assert.Null(GameObject.Find(Tip));
    }
}
