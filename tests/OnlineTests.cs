/*
 * Drives the game through scripted clicks, key presses and waits (Run, WaitFor and Text from
 * GameTest) and checks singletons and UI labels for the grand prix. The tests cover registration,
 * the season list, mail, the offline rank ladder and a full grand prix run. OnlineTests waits for
 * the activity and device registration in its constructor, then brings the player home, so each
 * fact starts from the init panel. GrandPrixRunTest.RegisterAndRun chains registration, hero
 * choice, two crashes and the result panel. GrandPrixRunTests sets the server time in a field
 * initializer, which C# runs before the base constructor, and clears it in its own constructor
 * body, which runs after.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Mail, registration and the grand prix against the server stand-in.</summary>
public class OnlineTests : GameTest
{
    public OnlineTests() : base(true)
    {
        // Both the activity flag and device registration must be true before any fact starts.
        // PastTheTutorialTakingTodaysAward then clears the tutorial and the login award.
        WaitFor(() => Singleton<ClientRankLogic>.Instance.BInActivity && UserAccount.Instance.IsDeviceRegisted, 5);
        PastTheTutorialTakingTodaysAward();
    }

    /// <summary>
    /// Reads the label of the first RequestFailNewTip found, so a tip must already be on screen. It
    /// is internal and static, so other test classes can call it.
    /// </summary>
    internal static string FailTip() { return Object.FindObjectOfType<RequestFailNewTip>().GetComponentInChildren<UILabel>().text; }
    /// <summary>
    /// Returns an empty string while the name label does not exist, so a WaitFor can poll it before
    /// the registration panel has opened.
    /// </summary>
    string NameShown() { return GameObject.Find("/UI Root/RegistPanel/NameInput/Name") == null ? "" : Text("/UI Root/RegistPanel/NameInput/Name"); }
    /// <summary>Taps the name field, deletes what was typed there and types the name.</summary>
    void Type(string name)
    {
        Run("click /UI Root/RegistPanel/NameInput");
        // The length is read once before the loop, giving one Backspace per character shown. For
        // example, a four-character name gets four Backspaces.
        for (int i = NameShown().Length; i > 0; i--) Run("key Backspace");
        // An empty name only clears the field, which leaves it empty for the empty-name case.
        if (name != "") Run("type " + name);
    }

    void Register()
    {
        // Opens registration and waits for the server's proposed name to fill the field. Pressing
        // register before that would submit an empty name.
        Run("click /UI Root/InitPanel/RankBtn");
        WaitFor(() => NameShown() != "", 3);
        Run("click /UI Root/RegistPanel/RegistBtn");
        WaitFor(() => UserAccount.Instance.IsRegisted, 3);
        // The half second lets the rank list panel appear after the account flag turns true.
        Run("wait 0.5");
    }

    [Fact]
    public void RegistrationTakesAServerNameAndOpensTheGrandPrix()
    {
        Run("click /UI Root/InitPanel/RankBtn");
        WaitFor(() => NameShown() != "", 3);
        string first = NameShown();
        Run("click /UI Root/RegistPanel/RndNameBtn");
        // Polling until the label changes is what makes the NotEqual below meaningful.
        WaitFor(() => NameShown() != first, 3);
        string second = NameShown();
        Assert.NotEqual(first, second);
        Assert.Equal("加入大奖赛", Text("/UI Root/RegistPanel/titleTxt"));

        Run("click /UI Root/RegistPanel/RegistBtn");
        WaitFor(() => UserAccount.Instance.IsRegisted, 3);
        Run("wait 0.5");
        Assert.Equal(second, UserAccount.Instance.UName);
        Assert.Equal(PANEL_NAME.RANKLST_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(second, Text("/UI Root/CurRankPanel/Root/Own/unameTxt"));
        Assert.Equal("7", Text("/UI Root/CurRankPanel/Root/Own/uRankTxt")); // behind the six seeded players
    }

    [Fact]
    public void RegistrationRefusesBadNamesAndTakesATypedOne()
    {
        Run("click /UI Root/InitPanel/RankBtn");
        WaitFor(() => NameShown() != "", 3);
        // Each pair holds the name to type and a fragment the failure tip must contain.
        foreach (var bad in new[] { new[] { "", "用户名不能为空" }, new[] { "跑酷乐园的小熊猫们", "多于8个字符" }, new[] { "小 熊", "空格" }, new[] { "2015", "纯数字" } })
        {
            Type(bad[0]);
            // A fixed half second is enough here. The taken-name case below polls the tip instead,
            // because it needs a server reply.
            Run("click /UI Root/RegistPanel/RegistBtn", "wait 0.5");
            Assert.Contains(bad[1], FailTip());
        }
        // None of the four refused names may have registered the account.
        Assert.False(UserAccount.Instance.IsRegisted);

        // A name another player took: the server refuses it (-10).
        Type("快乐小熊");
        Run("click /UI Root/RegistPanel/RegistBtn");
        WaitFor(() => FailTip().Contains("已被使用"), 3);
        Assert.Contains("已被使用", FailTip());
        Assert.False(UserAccount.Instance.IsRegisted);
        Run("click /UI Root/PopPackage/RequestFailNewTip(Clone)/CloseBtn");
        // Closing the tip must destroy its clone, not just hide it.
        Assert.Null(GameObject.Find("/UI Root/PopPackage/RequestFailNewTip(Clone)"));

        Type("小熊跑跑");
        Run("click /UI Root/RegistPanel/RegistBtn");
        WaitFor(() => UserAccount.Instance.IsRegisted, 3);
        Run("wait 0.5");
        Assert.Equal("小熊跑跑", Text("/UI Root/CurRankPanel/Root/Own/unameTxt"));
    }

    [Fact]
    public void GrandPrixListsTheSeasonFromTheServer()
    {
        Register();
        // Only active RankViewItem objects whose name starts with "Item" are counted as list rows.
        var rows = Object.FindObjectsOfType<RankViewItem>().Where(r => r.gameObject.activeInHierarchy && r.name.StartsWith("Item")).ToList();
        Assert.Equal(6, rows.Count);
        int[] scores = rows.Select(r => int.Parse(r.transform.Find("uScoreTxt").GetComponent<UILabel>().text)).ToArray();
        // The scores must already be in descending order, so they are compared with a sorted copy.
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        Assert.StartsWith("本期大奖赛倒计时：", Text("/UI Root/CurRankPanel/bottomDescTxt"));

        Run("click /UI Root/CurRankPanel/Root/LastTab", "wait 0.5");
        Assert.True(GameObject.Find("/UI Root/CurRankPanel/Root/LastResult/None") != null);
        // With no previous season result, the player's own rank shows a placeholder instead of a
        // number.
        Assert.Equal("暂无排名", Text("/UI Root/CurRankPanel/Root/Own/uRankTxt"));
        Run("click /UI Root/CurRankPanel/Root/RuleBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.CURRANKRULE_PANEL, UILogic.m_pIns.CurPanelName);
        Run("click /UI Root/CurRankRulePanel/ReturnBtn", "wait 0.5", "click /UI Root/CurRankPanel/Root/CurTab", "wait 0.5");
        // rows still holds the components found before, so this passes only if returning to the
        // current tab shows the same scores on the same row objects.
        Assert.Equal(scores, rows.Select(r => int.Parse(r.transform.Find("uScoreTxt").GetComponent<UILabel>().text)).ToArray());

        // The second row's detail comes from the server.
        Run("click /UI Root/CurRankPanel/Root/List/Grid/Item(Clone)#2");
        WaitFor(() => GameObject.Find("/UI Root/CurRankDetailPanel") != null, 3);
        // The detail panel must show the name and score from the second list row.
        Assert.Equal(rows[1].transform.Find("unameTxt").GetComponent<UILabel>().text, Text("/UI Root/CurRankDetailPanel/userNameTxt"));
        Assert.Equal(scores[1].ToString(), Text("/UI Root/CurRankDetailPanel/highestScoreTxt"));
        Assert.Equal("x50", Text("/UI Root/CurRankDetailPanel/awardDescTxt")); // second place: 50 candy
    }

    [Fact]
    public void MailIsListedAcceptedReadAndDeleted()
    {
        Register();
        Run("click /UI Root/CurRankPanel/Root/ReturnBtn", "wait 0.5");
        var gold = GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD];
        var gem = GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM];
        // The starting balances are captured as floats so the mail rewards can be checked as exact
        // increments.
        float gold0 = gold.CurrencyValue, gem0 = gem.CurrencyValue;
        Run("click /UI Root/InitPanel/MailBtn");
        // The server must deliver exactly two mails before the list is checked.
        WaitFor(() => Singleton<MailManager>.Instance.ItemLst.Count == 2, 3);
        Run("wait 0.5");
        Assert.Equal(2, Object.FindObjectsOfType<MailViewItem>().Count(m => m.gameObject.activeInHierarchy));

        // Accept all: the welcome mail's 1000 coins and 10 candy; the mail without attachment stays.
        Run("click /UI Root/MailPanel/Root/AcceptAllBtn");
        WaitFor(() => Singleton<MailManager>.Instance.ItemLst.Count == 1, 3);
        Assert.Equal(gold0 + 1000, gold.CurrencyValue);
        Assert.Equal(gem0 + 10, gem.CurrencyValue);
        // The active ReceiveAll child is the accept-all variant of the mail pop tip.
        Assert.True(Object.FindObjectOfType<MailPopTip>().transform.Find("ReceiveAll").gameObject.activeSelf);

        // Read the other mail, then delete all read mails.
        Run("click /UI Root/MailPanel/Root/List/Grid/Item(Clone)", "wait 0.5");
        Assert.Equal("大奖赛开启", Text("/UI Root/MailDetailPanel/titleTxt"));
        // Delete-all asks for confirmation, and only the yes button sends the deletion.
        Run("click /UI Root/MailDetailPanel/ReturnBtn", "wait 0.5", "click /UI Root/MailPanel/Root/DeleteAllBtn", "click /UI Root/PopPackage/MailPopTip(Clone)/DeleteAll/YesBtn");
        WaitFor(() => Singleton<MailManager>.Instance.ItemLst.Count == 0, 3);
        Assert.Empty(Singleton<MailManager>.Instance.ItemLst);
        // Once the list is empty, the panel shows its no-mail object.
        Assert.True(GameObject.Find("/UI Root/MailPanel/noMailObj") != null);
    }
}

/// <summary>The grand prix without a network.</summary>
public class OfflineOnlineTests : GameTest
{

    [Fact]
    public void GrandPrixWithoutNetworkOffersEndlessMode()
    {
        WaitFor(() => GameObject.Find("/UI Root/InitPanel") != null, 5);
        // The tutorial is turned off in both the saved config and the controller, so the rank
        // button is not captured by the tutorial.
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Singleton<TutorialControl>.Instance.IsTutorialEnable = false;
        Run("click /UI Root/InitPanel/RankBtn", "wait 0.5");
        // Without a network, no registration panel opens and a FailTip is shown instead.
        Assert.Null(GameObject.Find("/UI Root/RegistPanel"));
        Assert.True(Object.FindObjectOfType<FailTip>().gameObject.activeInHierarchy);
    }
}

/// <summary>The local rank ladder, offline: the player among the made-up rivals, reached from the character panel.</summary>
public class RankLadderTests : GameTest
{
    [Fact]
    public void TheLadderPutsANewPlayerLastBehindTheRivals()
    {
        WaitFor(() => GameObject.Find("/UI Root/InitPanel") != null, 5);
        // The state is set before Host.Start so the game that starts sees a returning player.
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false); // a returning player
        Host.Start();
        Run("wait 3", "click /UI Root/InitPanel/StartBtn", "wait 0.5", "click /UI Root/CharacterPanel/RankBtn", "wait 0.5"); // the rank button
        Assert.Equal(PANEL_NAME.RANK_PANEL, UILogic.m_pIns.CurPanelName);
        // Rows are taken only from the Items parent and sorted by descending local y, which gives
        // their top-to-bottom order on screen.
        var rows = Object.FindObjectsOfType<RankItemInfo>().Where(r => r.transform.parent.name == "Items").OrderByDescending(r => r.transform.localPosition.y).ToList();
        Assert.Equal(new[] { "别人家的孩子", "女神玛丽苏", "窗外的班主任", "球场流川疯", "上铺的室友", "你" }, rows.Select(r => r.Name.text));
        Assert.Equal(new[] { "1000000", "500000", "200000", "50000", "10000", "0" }, rows.Select(r => r.Score.text));
        // The new player, with a score of 0, gets the sixth rank icon.
        Assert.Equal("Icon_Num6", rows[5].RankIcon.spriteName);
        Assert.Equal("Text_High", GameObject.Find("/UI Root/RankPanel/ScorePic").GetComponent<UISprite>().spriteName);

        Run("click /UI Root/RankPanel/ReturnBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);
    }
}

/// <summary>A registered player's grand prix run, with the server stand-in.</summary>
public abstract class GrandPrixRunTest : GameTest
{
    /// <summary>
    /// The revive tip's path is shared by its revive and decline buttons.
    /// </summary>
    protected const string Revive = "/UI Root/MainPanel/rescurrectRootTrans/ResurrectTip(Clone)";
    protected GrandPrixRunTest() : base(true) { }

    /// <summary>A returning player (the tutorial done, today's login award taken) registers, attends with the first hero,
    /// takes the free revive at the first crash and gives up at the second: the result panel.</summary>
    protected void RegisterAndRun()
    {
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.LV_3);
        Host.Start();
        WaitFor(() => Singleton<ClientRankLogic>.Instance.BInActivity, 5);
        PastTheTutorialTakingTodaysAward();
        Run("click /UI Root/InitPanel/RankBtn");
        // Registration waits until the proposed name is filled in, as Register does.
        WaitFor(() => GameObject.Find("/UI Root/RegistPanel/NameInput/Name") != null && Text("/UI Root/RegistPanel/NameInput/Name") != "", 3);
        Run("click /UI Root/RegistPanel/RegistBtn");
        WaitFor(() => GameObject.Find("/UI Root/CurRankPanel/Root/AttendBtn") != null, 3);
        Run("wait 0.5", "click /UI Root/CurRankPanel/Root/AttendBtn", "wait 0.5");
        while (GameObject.Find("/UI Root/CharacterPanel/LastRoleBtn") != null) Run("click /UI Root/CharacterPanel/LastRoleBtn");
        Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.5");
        if (GameObject.Find("/UI Root/ItemBeginPanel/StartBtn") == null) Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.5"); // a tried suit is offered first
        Run("click /UI Root/ItemBeginPanel/StartBtn");
        // The run has begun once the game is no longer paused.
        WaitFor(() => !GameUIController.m_pIns.m_PauseGame, 5);
        Crash();
        // The two Mask clicks dismiss the dialog lines shown at the first crash. The free revive
        // is then taken, and five seconds let the run continue.
        Run("click /Managers/DialogManager/Dialog(Clone)/Mask", "click /Managers/DialogManager/Dialog(Clone)/Mask", "wait 0.5", "click " + Revive + "/ReviveBtn", "wait 5");
        Crash();
        // Declining the second revive ends the run on the result panel.
        Run("click " + Revive + "/NoBtn", "wait 3");
    }

    void Crash()
    {
        // Polls for up to 80 half-second waits, about 40 seconds in all. It does not fail if the
        // hero never dies.
        for (int i = 0; i < 80 && !RoleControl.m_pIns.m_bDead; i++) Run("wait 0.5");
        Run("wait 1");
    }
}

/// <summary>The grand prix run on a Thursday evening, in the weekly double coins: the score goes to the server,
/// the list shows the climb.</summary>
public class GrandPrixRunTests : GrandPrixRunTest
{
    /// <summary>
    /// Returns true only so it can serve as a field initializer.
    /// </summary>
    static bool Clock(string time) { System.Environment.SetEnvironmentVariable("SERVER_TIME", time); return true; }
    /// <summary>
    /// Because field initializers run before the base constructor, SERVER_TIME holds this time
    /// while GameTest's constructor runs.
    /// </summary>
    readonly bool m_Clock = Clock("2026-12-10 20:30:00");
    /// <summary>
    /// The body runs after the base constructor, so the variable is cleared once the game has read
    /// it.
    /// </summary>
    public GrandPrixRunTests() { System.Environment.SetEnvironmentVariable("SERVER_TIME", null); }

    [Fact]
    public void AGrandPrixRunSendsTheScoreAndShowsTheRankUp()
    {
        RegisterAndRun();
        Assert.True(Singleton<PrixLogic>.Instance.IsInRankModel);
        Assert.Equal(PANEL_NAME.FINISH_PANEL, UILogic.m_pIns.CurPanelName);
        int score = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
        // Coins show the doubling and gems do not.
        Assert.Equal("X2", Text("/UI Root/FinishPanel/CoinAddition_lab"));
        Assert.Equal("X1", Text("/UI Root/FinishPanel/GemAddition_lab"));
        // No logged line may start with "Exception" during the run.
        Assert.Null(Log.FirstOrDefault(l => l.StartsWith("Exception")));

        // The result panel's button opens the list; the server ranked the score past the beginner (seventh to sixth).
        Run("click /UI Root/FinishPanel/invokeBtn");
        WaitFor(() => UILogic.m_pIns.CurPanelName == PANEL_NAME.RANKUP_PANEL, 3);
        Assert.Equal(PANEL_NAME.RANKUP_PANEL, UILogic.m_pIns.CurPanelName);
        // A delta of -1 means one place up, from seventh to sixth.
        Assert.Equal("-1", Text("/UI Root/CurRankUpPanel/deltaRankTxt"));
        Run("wait 1");
        Assert.Equal(score.ToString(), Text("/UI Root/CurRankUpPanel/curRankViewItem/uScoreTxt"));
        Assert.Equal("6", Text("/UI Root/CurRankUpPanel/curRankViewItem/uRankTxt"));
        Assert.Equal("5", Text("/UI Root/CurRankUpPanel/lastRankViewItem/uRankTxt"));
        Run("wait 2", "click /UI Root/CurRankUpPanel/ConfirmBtn", "wait 1");
        Assert.Equal(PANEL_NAME.RANKLST_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("6", Text("/UI Root/CurRankPanel/Root/Own/uRankTxt"));
        Assert.Equal(score.ToString(), Text("/UI Root/CurRankPanel/Root/Own/uScoreTxt"));
    }
}
