using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Activity center, VIP, share, version gate, 360 login layout (J38–J42).</summary>
public class ActivityTests : GameTest
{
    public ActivityTests() : base(true)
    {
        WaitFor(() => Singleton<ServerTimeManager>.Instance.TickEnable && Singleton<ActivityItemManager>.Instance.ItemLst.Count > 0, 5);
        // A player past the tutorial (the tutorial keeps these buttons closed).
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Singleton<TutorialControl>.Instance.IsTutorialEnable = false;
        Android.GameActivity.Calls.Clear();
    }

    [Fact]
    public void ActivityCenterListsTheServersActivitiesAndOpensTheirPages()
    {
        Run("click /UI Root/InitPanel Invoke_EnterActivityCenter", "wait 0.5");
        var items = UnityEngine.Object.FindObjectsOfType<ActivityViewItem>().Where(i => i.gameObject.activeInHierarchy).ToList();
        Assert.Equal(new[] { "Activity_PK", "Activity_Question" }, items.Select(i => i.GetComponent<UISprite>().spriteName).OrderBy(s => s));
        items.Single(i => i.GetComponent<UISprite>().spriteName == "Activity_PK").SendMessage("OnClick");
        Assert.Contains("OpenURL(http://activity.example/pk.html?ch=" + ServerControl.m_pIns.ChannelID + "&idg=runner)", Android.GameActivity.Calls);
        Run("click /UI Root/ActivityCenterPanel/CloseBtn", "wait 0.5");
        Assert.NotEqual(PANEL_NAME.ACTIVITYCENTER_PANEL, UILogic.m_pIns.CurPanelName);
    }

    [Fact]
    public void VipIsBoughtThroughBillingAndGivesItsPerks()
    {
        Run("click /UI Root/InitPanel Invoke_EnterVipSystemPanel", "wait 0.5");
        Assert.Equal("仅需6元", OnlineTests.Text("/UI Root/VIPInfoPannel/BuyBtn/Price"));
        Assert.Equal("1", OnlineTests.Text("/UI Root/VIPInfoPannel/DailyNum"));

        // Billing answers unpaid: nothing changes.
        Run("click /UI Root/VIPInfoPannel/BuyBtn", "wait 0.5");
        Assert.Contains(Android.GameActivity.Calls, c => c.StartsWith("Billing("));
        Assert.Equal(0, Singleton<VipRunningData>.Instance.CurVipLevel);

        Android.GameActivity.BillingPaid = true;
        try { Run("click /UI Root/VIPInfoPannel/BuyBtn", "wait 0.5"); }
        finally { Android.GameActivity.BillingPaid = false; }
        Assert.Equal(1, Singleton<VipRunningData>.Instance.CurVipLevel);
        Assert.Equal(1, Singleton<VipRunningData>.Instance.FreeReviveCount);   // CSV/VIP, level 1
        Assert.Equal(1, Singleton<VipRunningData>.Instance.GetcurRoomCount(2));
    }
}

/// <summary>The version gate: the server names a newer version code than the phone's.</summary>
public class VersionGateTests : GameTest
{
    static bool Newer(string code) { Environment.SetEnvironmentVariable("SERVER_VERSION_CODE", code); return true; }
    readonly bool m_Newer = Newer("18");
    public VersionGateTests() : base(true) { Environment.SetEnvironmentVariable("SERVER_VERSION_CODE", null); }

    [Fact]
    public void ANewerVersionOnTheServerStopsPlay()
    {
        WaitFor(() => GameUIController.m_pIns != null && GameUIController.m_pIns.OpenNewVersionTip, 5);
        Assert.True(UnityEngine.Object.FindObjectOfType<NewVersionTip>().gameObject.activeSelf);
        Assert.Equal(0, LocalInfoLogic.m_pIns.GetInt("AllowPlayGame", 1));
        UnityEngine.Object.FindObjectOfType<NewVersionTip>().transform.Find("CloseBtn").SendMessage("OnClick");
        Assert.True(Host.Quit);
    }
}

/// <summary>The 360 SDK's login layout, switched on by the channel's config.</summary>
public class Login360Tests : GameTest
{
    static bool On() { Environment.SetEnvironmentVariable("GAME_360SDK", "true"); return true; }
    readonly bool m_On = On();

    [Fact]
    public void The360LoginShowsItsStateAndCloses()
    {
        try { WaitFor(() => LayoutManager4360SDK.m_pIns != null && LayoutManager4360SDK.m_pIns.Is360LoginState, 5); }
        finally { Environment.SetEnvironmentVariable("GAME_360SDK", null); }
        var success = UnityEngine.Object.FindObjectsOfType<_360LoginTip>().Single(t => t.gameObject.activeSelf);
        Assert.StartsWith("360LoginSuccess", success.name);
        success.transform.Find("CloseBtn").SendMessage("OnClick");
        Assert.False(success.gameObject.activeSelf);
        Assert.False(LayoutManager4360SDK.m_pIns.Is360LoginState);
    }
}
