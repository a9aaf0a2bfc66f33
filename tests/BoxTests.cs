using System.Linq;
using UnityEngine;
using Xunit;

// Boxes and rewards: level box slots, daily boxes, daily login, slot lottery, magic box, map ornaments, quiz.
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
    // home → character panel → start: the level map with its box row, the free box and the star box
    protected void OpenLevelMap()
    {
        PastTheTutorialTakingTodaysAward();
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5", "click /UI Root/CharacterPanel/StartBtn", "wait 1");
        // A locked hero needs a second StartBtn click before the level map opens.
        if (!Shown("/UI Root/LevelChoicePanel")) Run("click /UI Root/CharacterPanel/StartBtn", "wait 1"); // a locked hero is shown first
    }
    // a returning player's level map, a wood box of level 1 in each of the four slots (saved as BoxData saves them)
    protected void OpenLevelMapWithFourBoxes()
    {
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        // Keys BOX_INDEX_0 to BOX_INDEX_3 fill all four slots. Key 0 is slot BOX_INDEX_1.
        for (int i = 0; i < 4; i++) LocalInfoLogic.m_pIns.SetString("BOX_INDEX_" + i, "WOOD|LOCK|0|0|Coin:150;IBDash:1;XiaoMingChip:2;|Coin:100-200;IBDash:1-1;XiaoMingChip:1-3;");
        // Restarting makes BoxData load the four saved boxes.
        Host.Start();
        Run("wait 3");
        OpenLevelMap();
    }
    protected const string Level1 = "/UI Root/LevelChoicePanel/Map/Level1/LevelBtn(Clone)";
}

public class BoxTests : BoxTestBase
{
    public BoxTests() : base(false) { }

    [Fact]
    public void LevelBoxTimesThenOpensForGemsAndGrantsItsAwards()
    {
        Boot();
        OpenLevelMap();
        Run("click " + Level1, "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(8, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 2", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");
        // Slot BOX_INDEX_1 is saved under key "BOX_INDEX_0".
        BoxData box = BoxInfoManager.Instance.BoxRunningInfo.GetOwnBox(BOX_INDEX_TYPE.BOX_INDEX_1);
        Assert.Equal(BOX_TYPE.JEWEL, box.CurBoxType); // CSV/LevelRewards: level 1 won first with 3 stars
        Assert.Equal(BOX_STATE_TYPE.LOCK, box.CurState);
        Run("click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.2",
            "click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/CouldUnlockRootObj/StartTimingBtn", "wait 1");
        Assert.Equal(BOX_STATE_TYPE.TIMING, box.CurState);
        Assert.Equal(720, (int)(box.EndTime - box.StartTime).TotalMinutes); // CSV/TreatureBox: JEWEL unlocks in 720 minutes
        Assert.StartsWith("JEWEL|TIMING|", LocalInfoLogic.m_pIns.GetString("BOX_INDEX_0", ""));
        // too few gems: nothing opens
        GameRunningData.m_pIns.UpdateGem(-Gem);
        Run("click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.2", "click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/TimingRootObj/OpenBtn", "wait 0.2");
        Assert.Equal(BOX_STATE_TYPE.TIMING, box.CurState);
        Assert.Equal(0, Gem);
        GameRunningData.m_pIns.UpdateGem(80);
        // The contents are read before opening, because the slot is emptied once the box opens.
        int coins = box.BoxContentMap[ChipType.Coin], gems = box.BoxContentMap[ChipType.Gem], gold = Gold;
        Assert.InRange(coins, 1500, 2500); // CSV/BoxRewards: JEWEL at level progress 1
        Assert.InRange(gems, 10, 20);
        Run("click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/TimingRootObj/OpenBtn", "wait 1");
        // 720 minutes at 10 minutes a gem costs 72 gems, and the box's own gems come back. With 15
        // in the box: 80 - 72 + 15 = 23.
        Assert.Equal(80 - 72 + gems, Gem); // 720 minutes at 10 minutes a gem
        Assert.Equal(gold + coins, Gold);
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("+" + coins, Text("/UI Root/OpenBoxPanel/awardNumber"));
        CloseOpenBoxPanel();
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Null(BoxInfoManager.Instance.BoxRunningInfo.GetOwnBox(BOX_INDEX_TYPE.BOX_INDEX_1));
        // The opened slot's saved string is cleared to empty.
        Assert.Equal("", LocalInfoLogic.m_pIns.GetString("BOX_INDEX_0", ""));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
    [Fact]
    public void DailyBoxesWaitForTheServerTime()
    {
        Boot();
        OpenLevelMap();
        Run("wait 0.5", "click /UI Root/LevelChoicePanel/FreeBox", "click /UI Root/LevelChoicePanel/StarBox", "wait 0.5");
        Assert.True(Shown("/UI Root/LevelChoicePanel/FreeBox/needNetObj"));
        Assert.True(Shown("/UI Root/LevelChoicePanel/StarBox/needNetObj"));
        Assert.False(Shown("/UI Root/LevelChoicePanel/FreeBox/collectAcceptObj1"));
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        // Offline, clicking the daily boxes stores no claim time.
        Assert.False(LocalInfoLogic.m_pIns.HasKey("FreeBox_LastTime"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FourBoxesStopALevelTheWarningOffersTheOtherModes()
    {
        OpenLevelMapWithFourBoxes();
        Run("click " + Level1, "wait 0.5");
        const string tip = "/UI Root/PopPackage/FullBoxWarningTip(Clone)";
        Assert.True(Shown(tip));
        // YesBtn only closes the warning and stays on the map. PKBtn leaves for PK.
        Run("click " + tip + "/YesBtn");
        Assert.False(Shown(tip));
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        Run("click " + Level1, "wait 0.5", "click " + tip + "/PKBtn", "wait 0.5");
        Assert.False(Shown(tip));
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, UILogic.m_pIns.CurPanelName);
    }

    // endless mode offline: the grand prix button offers the endless run, whose start shows the begin-items panel
    void OpenItemBeginPanel()
    {
        Run("click /UI Root/InitPanel/RankBtn", "wait 0.3", "click /UI Root/PopPackage/RequestFailEndlessTip(Clone)/Btn1", "wait 0.3",
            "click /UI Root/CharacterPanel/StartBtn", "wait 0.3");
        // A locked hero is shown first and needs a second click.
        if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL) Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.3"); // a locked hero is shown first
        Assert.Equal(PANEL_NAME.ITEMBEGIN_PANEL, UILogic.m_pIns.CurPanelName);
    }
    void AnswerPreWar(bool right)
    {
        // Clicks the first option whose rightness matches, and waits 2.5 seconds for the answer to
        // play out.
        PreWarQuesOptionsLogic o = PreWarAnswerPanelLogic.m_pInstance.PreWarQuesOptions.First(q => q.thisOptionIsRight == right);
        Run("click /UI Root/PreAnswerPanel/PreWarAnsPanel/" + o.ThisOption, "wait 2.5");
    }

    [Fact]
    public void MagicBoxQuizBeforeARunGivesARandomBuff()
    {
        Boot();
        // Three free chances, as a new server day would give.
        GamePlayerPrefsData.Instance.SetPreWarAnswerChanceValue(3); // the day's free chances (given on a new server day)
        OpenItemBeginPanel();
        const string box = "/UI Root/ItemBeginPanel/MagicBox/";
        Assert.Equal("3", Text(box + "LastTimes"));
        // a wrong answer: no buff
        Run("click " + box + "PrewarAnswerBtn", "wait 0.3");
        Assert.True(Shown("/UI Root/PreAnswerPanel/PreWarAnsPanel"));
        // The chance is spent when the panel opens, before any answer.
        Assert.Equal("2", Text(box + "LastTimes"));
        AnswerPreWar(false);
        Assert.False(Shown("/UI Root/PreAnswerPanel/PreWarAnsPanel"));
        // -1 means no magic-box buff is active.
        Assert.Equal(-1, MagicBoxManager.m_pIns.MBRunningData.CurActiveMB);
        // a right one: one of the three buffs for this run, at the box's level
        Run("click " + box + "PrewarAnswerBtn", "wait 0.3");
        AnswerPreWar(true);
        int type = MagicBoxManager.m_pIns.MBRunningData.CurActiveMB;
        Assert.InRange(type, 1, 3);
        // Buff types 1 to 3 index these three descriptions.
        Assert.Equal(new[] { "本局分数+10%", "本局金币+10%", "本局攻击+10%" }[type - 1], Text(box + "MagicBoxDesc")); // XML/MagicBoxes: level 1, EV 10
        Assert.Equal(type == 2 ? 0.1f : 0f, MBSystem.m_pIns.GetCurCoinBuff()); // the same 10%
        // Only the score buff changes the score: 100 × 1.10 = 110.
        Assert.Equal(type == 1 ? 110 : 100, MBSystem.m_pIns.GetCurScore(100));
        Assert.Equal(type, LocalInfoLogic.m_pIns.GetInt("CurActiveMBType", 0));
        // no free chance left: 500 coins a question, and without them nothing opens
        Run("click " + box + "PrewarAnswerBtn", "wait 0.3");
        AnswerPreWar(false);
        Assert.Equal(0, GamePlayerPrefsData.Instance.PreWarAnswerChance);
        // This offline player starts with no coins, so the paid question cannot open.
        Assert.Equal(0, Gold);
        Run("click " + box + "PrewarAnswerBtn", "wait 0.3");
        Assert.False(Shown("/UI Root/PreAnswerPanel/PreWarAnsPanel"));
        GameRunningData.m_pIns.UpdateGold(600);
        Run("click " + box + "PrewarAnswerBtn", "wait 0.3");
        Assert.True(Shown("/UI Root/PreAnswerPanel/PreWarAnsPanel"));
        // 600 - 500 for the question leaves 100.
        Assert.Equal(100, Gold);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    // an endless run on the left lane up to the first change of scene (some 600 m), whose lottery ticket is picked up,
    // then into the right lane's blocks; the revive declined
    void RunAndDieWithATicket()
    {
        const string dialog = "/Managers/DialogManager/Dialog(Clone)";
        OpenItemBeginPanel();
        Run("click /UI Root/ItemBeginPanel/StartBtn", "wait 3");
        Run("swipe left");
        CurStatistics info = (CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo;
        // Up to 200 steps, dismissing any dialog, until the ticket has been counted.
        for (int i = 0; i < 200 && info.LotteryCoinCount == 0; i++)
            Run(GameObject.Find(dialog + "/Mask") != null ? "click " + dialog + "/Mask" : "wait 0.5"); // the first number's, fruit's and lightning's lines
        // Two swipes right take the runner from the left lane into the right lane's blocks.
        Run("swipe right", "wait 0.5", "swipe right");
        WaitFor(() => Object.FindObjectOfType<ResurrectTip>() != null, 60);
        Run("click /UI Root/MainPanel/rescurrectRootTrans/ResurrectTip(Clone)/NoBtn", "wait 0.5");
    }
    const string Slot = "/UI Root/LotteryPanel/";

    [Fact]
    public void SlotLotteryAfterARunSpinsEachTicket()
    {
        Boot();
        RunAndDieWithATicket();
        Assert.True(Shown("/UI Root/LotteryPanel"));
        Assert.Equal("X1", Text(Slot + "LotteryCountLeft"));
        int gold = Gold, gem = Gem;
        // The reels spin by themselves after about 2 seconds and use the one ticket.
        Run("wait 2.2"); // the reels start by themselves
        Assert.Equal("X0", Text(Slot + "LotteryCountLeft"));
        Assert.Equal("正在抽奖，祝你好运！", LotteryView.m_pIns.LotteryResultDesc.text);
        Run("click " + Slot + "RockerBtn", "wait 1");
        string result = LotteryView.m_pIns.LotteryResultDesc.text;
        LotteryBuff buff = LotteryManager.m_pIns.LBuff;
        Assert.Contains(result, new[] { "好可惜，再玩一次吧！", "非常遗憾，欢迎您下次再来", "获得金币200个", "获得糖果1个", "下一局金币加成10%", "下一局分数加成10%" });
        // Only the 200-coin and 1-candy results change the currencies. The two 10% results only
        // set their buff flags.
        Assert.Equal(gold + (result == "获得金币200个" ? 200 : 0), Gold);
        Assert.Equal(gem + (result == "获得糖果1个" ? 1 : 0), Gem);
        Assert.Equal(result == "下一局金币加成10%", buff.CoinBuffFlag);
        Assert.Equal(result == "下一局分数加成10%", buff.ScoreBuffFlag);
        // no ticket left: the run's results
        Run("wait 5");
        Assert.Equal(PANEL_NAME.FINISH_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.False(Shown("/UI Root/LotteryPanel"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void SlotLotteryDrawAllListsWhatItGranted()
    {
        Boot();
        RunAndDieWithATicket();
        int gold = Gold, gem = Gem;
        // Read before draw-all is clicked, since the spin's result decides whether draw-all waits.
        bool revive = Object.FindObjectOfType<LotteryView>().m_SpinResult == LotteryItemType.Revive;
        Run("click " + Slot + "SlotAllBtn", "wait 0.2");
        if (revive) // the ticket's spin drew a revive: draw-all waits for it (LotteryView.Invoke_SlotAll)
        {
            Assert.False(Shown(Slot + "Rewards/Exist") || Shown(Slot + "Rewards/None"));
            return;
        }
        Assert.Equal(0, (int)LotteryManager.m_pIns.LRunningData.LotteryCount);
        // A hidden row gives null, which the sums below count as 0.
        System.Func<int, string> count = i => Shown(Slot + "Rewards/R" + i) ? Text(Slot + "Rewards/R" + i + "/CountDescTxt") : null;
        // Rows R1 to R13. Exactly one of Exist and None is shown.
        bool any = Enumerable.Range(1, 13).Any(i => Shown(Slot + "Rewards/R" + i));
        Assert.Equal(any, Shown(Slot + "Rewards/Exist"));
        Assert.Equal(!any, Shown(Slot + "Rewards/None"));
        Assert.Equal(gold + int.Parse(count(5) ?? "0"), Gold); // SmallCoin: 200 a draw
        Assert.Equal(gem + int.Parse(count(4) ?? "0"), Gem);   // Gem: 1 a draw
        Assert.Equal(count(2) != null, LotteryManager.m_pIns.LBuff.CoinBuffFlag);
        // The coin-buff row shows "10%" instead of a count.
        Assert.Equal(count(2) != null ? "10%" : null, count(2));
        Run("click " + Slot + "Rewards/" + (any ? "Exist/ConfirmBtn" : "None/OKBtn"), "wait 0.5");
        Assert.Equal(PANEL_NAME.FINISH_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
}

public class BoxOnlineTests : BoxTestBase
{
    public BoxOnlineTests() : base(true) { }

    [Fact]
    public void DailyLoginGrantsTodaysAwardOnServerDay()
    {
        // a returning player who signed two days this week: today is the third, which adds the cumulative box
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        LocalInfoLogic.m_pIns.SetInt("ThisWeekSignNumber", 2);
        Host.Start();
        // today's award pops up once the server time is in
        WaitFor(() => UILogic.m_pIns != null && UILogic.m_pIns.CurPanelName == PANEL_NAME.DAILYLOG_PANEL, 8);
        Assert.Equal(PANEL_NAME.DAILYLOG_PANEL, UILogic.m_pIns.CurPanelName);
        // DayOfWeek counts Sunday as 0, which indexes the arrays below. For example, Sunday gives
        // 3000 coins and Saturday 10 gems.
        int day = (int)System.DateTime.Now.DayOfWeek, gold = Gold, gem = Gem;
        Run("click /UI Root/DailyLogPanel/GetTodayBtn", "wait 0.5");
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("LoginDayOfWeek" + day, 0));
        // Two signs this week plus today's make 3.
        Assert.Equal(3, LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0));
        int[] coins = { 3000, 1000, 0, 0, 2000, 0, 0 }, gems = { 0, 0, 0, 5, 0, 0, 10 };
        Assert.Equal(coins[day], Gold - gold);
        Assert.Equal(gems[day], Gem - gem);
        gem = Gem;
        // Five seconds lets the award animation end before the box is clicked.
        Run("click /UI Root/DailyLogPanel/LogAward/OKBtn", "wait 5", "click /UI Root/DailyLogPanel/BoxAnimation", "wait 0.2");
        Assert.Equal(gem + 10, Gem); // the day-3 box: 10 gems, a chip or a plane and a draw from box D
        Run("click /UI Root/DailyLogPanel/AddUpLogAward/OKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        // claimed: the game started again the same day offers no second award
        Host.Start();
        // Waits for the server date, since the claim check depends on it.
        WaitFor(() => Singleton<DailyLogLogic>.Instance.IsSuccessGetDate, 8);
        Run("wait 1");
        Assert.False(Singleton<DailyLogLogic>.Instance.WhetherShowDailyLog);
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
    [Fact]
    public void FourBoxesAskBeforeALevelWhereTheServerAllowsIt()
    {
        OpenLevelMapWithFourBoxes();
        Run("click " + Level1, "wait 0.5");
        const string tip = "/UI Root/PopPackage/FullBoxTip(Clone)";
        Assert.True(Shown(tip)); // the server's BOX_CHAPTER=1
        Run("click " + tip + "/NOBtn");
        Assert.False(Shown(tip));
        Run("click " + Level1, "wait 0.5", "click " + tip + "/OKBtn", "wait 0.5");
        Assert.False(Shown(tip));
        Assert.Equal(PANEL_NAME.LEVELINFO_PANEL, UILogic.m_pIns.CurPanelName);
    }
    // the quiz: waits for the options of the next question, then clicks the right one or a wrong one
    void Answer(bool right)
    {
        QuestionPanelLogic q = QuestionPanelLogic.m_pIns;
        // The next question is ready once all options are shown and none of the last question's
        // right or wrong marks remain.
        WaitFor(() => q.AnswerTwoState[1].activeInHierarchy && q.OptionsObj.All(o => o.activeSelf) && !q.FourRight.Concat(q.FourWrong).Any(o => o.activeSelf), 5);
        Run("click /UI Root/QuestionPanel/Answer/Start/" + q.QuestionOption.First(o => o.thisOptionIsRight == right).ThisOption, "wait 0.2");
    }
    static string Label(string path) { return GameObject.Find("/UI Root/QuestionPanel/" + path).GetComponent<UILabel>().text; }

    [Fact]
    public void QuizOfFiveGrantsCoinsAndABoxForThreeRight()
    {
        Boot();
        // Ten chances a day, set once the server time is in.
        WaitFor(() => GamePlayerPrefsData.Instance.TodayAnswerChance == 10, 5); // the day's chances, on server time
        PastTheTutorialTakingTodaysAward();
        Run("click /UI Root/InitPanel/QuestionBtn", "wait 0.5", "click /UI Root/QuestionPanel/Regulation/StartAnswerBtn", "wait 0.2");
        // 10 becomes 9. Of the three free chances, 2 remain.
        Assert.Equal(9, GamePlayerPrefsData.Instance.TodayAnswerChance);
        Assert.Equal("2", Label("RemainChance"));
        int gold = Gold;
        // Four right and one wrong, in this order.
        Answer(true); Answer(true); Answer(false); Answer(true);
        Answer(true);
        WaitFor(() => QuestionPanelLogic.m_pIns.buttomMaskClick, 8);
        // 4 right: 10+30+100+200 coins and a draw from the quiz box (no hero of the box unlocked: box J)
        string item = QuestionPanelLogic.m_pIns.RandomItem.spriteName;
        // The first character before the number is dropped.
        int count = int.Parse(Label("ItemBoxAnim/RandomItem/Number").Substring(1));
        // 340 quiz coins, plus the box draw only when the draw is coins.
        Assert.Equal(gold + 340 + (item == "ICON_Gold" ? count : 0), Gold);
        Assert.True(count > 0);
        Run("click /UI Root/QuestionPanel/ItemBoxAnim", "wait 0.2");
        Assert.Equal(QuestionState.FINISH, QuestionPanelLogic.m_pIns.CurQuestionState);
        Assert.Equal("恭喜您答对4题", QuestionPanelLogic.m_pIns.FinishIntroduce.text);
        Assert.Equal("340", QuestionPanelLogic.m_pIns.TotalCoinTxt.text);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void QuizChancesAfterTheFreeOnesCostAGem()
    {
        Boot();
        WaitFor(() => GamePlayerPrefsData.Instance.TodayAnswerChance == 10, 5);
        PastTheTutorialTakingTodaysAward();
        // 10 - 7 = 3: the free chances are gone.
        GamePlayerPrefsData.Instance.SetTodayAnswerChanceValue(7); // the three free chances used
        GameRunningData.m_pIns.UpdateGem(-Gem);
        Run("click /UI Root/InitPanel/QuestionBtn", "wait 0.5", "click /UI Root/QuestionPanel/Regulation/StartAnswerBtn", "wait 0.2");
        Assert.Equal(QuestionState.REGULATION, QuestionPanelLogic.m_pIns.CurQuestionState);
        // no gems: yes offers the gem pack (billing unpaid), no chance is used
        Run("click /UI Root/PopPackage/MoreAnswerChanceTip(Clone)/YesBtn", "wait 0.5");
        Assert.Equal(7, GamePlayerPrefsData.Instance.TodayAnswerChance);
        Assert.Equal(QuestionState.REGULATION, QuestionPanelLogic.m_pIns.CurQuestionState);
        GameRunningData.m_pIns.UpdateGem(2);
        Run("click /UI Root/QuestionPanel/Regulation/StartAnswerBtn", "wait 0.2", "click /UI Root/PopPackage/MoreAnswerChanceTip(Clone)/YesBtn", "wait 0.2");
        Assert.Equal(1, Gem);
        // One gem buys one chance: gems go from 2 to 1 and chances from 7 to 6.
        Assert.Equal(6, GamePlayerPrefsData.Instance.TodayAnswerChance);
        Assert.Equal(QuestionState.ANSWER, QuestionPanelLogic.m_pIns.CurQuestionState);
        // leaving mid-quiz asks first
        Run("click /UI Root/QuestionPanel/ReturnBtn", "wait 0.2", "click /UI Root/QuestionPanel/Exit/YesBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        // none left today
        GamePlayerPrefsData.Instance.SetTodayAnswerChanceValue(0);
        Run("click /UI Root/InitPanel/QuestionBtn", "wait 0.5", "click /UI Root/QuestionPanel/Regulation/StartAnswerBtn", "wait 0.2");
        Assert.True(GameObject.Find("/UI Root/PopPackage/NoAnswerChanceTip(Clone)").activeSelf);
        Assert.Equal(1, Gem);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
    [Fact]
    public void DailyFreeBoxAndStarBoxOpenOnServerTime()
    {
        Boot();
        LocalInfoLogic.m_pIns.SetInt("CurStar", 19); // a returning player with 19 stars won in levels toward the star box
        Host.Start();
        Boot();
        WaitFor(() => ServerTimeManager.Instance.TickEnable, 5);
        // the last free box was taken 9 hours ago (server time): two boxes (one every 4 hours) wait
        System.DateTime now = ServerTimeManager.Instance.CurTime;
        // 9 hours at one box every 4 hours gives 2 boxes waiting, with 1 hour left over.
        LocalInfoLogic.m_pIns.SetString("FreeBox_LastTime", now.AddHours(-9).ToString());
        OpenLevelMap();
        Run("wait 0.5");
        Assert.True(Shown("/UI Root/LevelChoicePanel/FreeBox/collectAcceptObj2"));
        // The first pass leaves one box (collectAcceptObj1), the second none.
        for (int left = 1; left >= 0; left--)
        {
            int gold = Gold;
            Run("click /UI Root/LevelChoicePanel/FreeBox", "wait 1");
            Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
            Assert.Equal("ICON_Gold", GameObject.Find("/UI Root/OpenBoxPanel/awardIcon").GetComponent<UISprite>().spriteName);
            Assert.Equal(gold + int.Parse(Text("/UI Root/OpenBoxPanel/awardNumber").Substring(1)), Gold);
            CloseOpenBoxPanel();
            Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
            Assert.Equal(left == 1, Shown("/UI Root/LevelChoicePanel/FreeBox/collectAcceptObj1"));
        }
        // both taken: the next one comes 4 hours from now
        Assert.InRange((System.DateTime.Parse(LocalInfoLogic.m_pIns.GetString("FreeBox_LastTime", "")) - now).TotalMinutes, -0.1, 1);
        // The next box is just under 4 hours away, so the label starts at 3 hours.
        Assert.StartsWith("3小时", Text("/UI Root/LevelChoicePanel/FreeBox/lastTime"));
        Run("click /UI Root/LevelChoicePanel/FreeBox", "wait 0.2");
        Assert.Equal("您每隔4小时0分钟可以领取一次免费宝箱", Text("/UI Root/LevelChoicePanel/FreeBox/remindTxt"));
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);

        // the star box: ready on the first day, but it needs 20 stars won in levels
        Assert.Equal("19/20", Text("/UI Root/LevelChoicePanel/StarBox/starCollectNumber"));
        Run("click /UI Root/LevelChoicePanel/StarBox", "wait 0.2");
        Assert.Equal("在关卡中累计获得20个星星可兑换星星宝箱", Text("/UI Root/LevelChoicePanel/StarBox/remindTxt"));
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        // level 1 won: its finish panel's first star goes to the star box (LevelStarAnim.HideThis)
        Run("click " + Level1, "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(8, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 2", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");
        // 19 saved stars plus level 1's first star make 20.
        Assert.Equal("20/20", Text("/UI Root/LevelChoicePanel/StarBox/starCollectNumber"));
        Assert.True(Shown("/UI Root/LevelChoicePanel/StarBox/collectAcceptObj2"));
        int g = Gold;
        Run("click /UI Root/LevelChoicePanel/StarBox", "wait 1");
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(g + int.Parse(Text("/UI Root/OpenBoxPanel/awardNumber").Substring(1)), Gold);
        CloseOpenBoxPanel();
        Assert.Equal("0/20", Text("/UI Root/LevelChoicePanel/StarBox/starCollectNumber"));
        Assert.True(Shown("/UI Root/LevelChoicePanel/StarBox/timingObj"));
        Assert.False(Singleton<DailyBoxData>.Instance.CurDailyBoxStar.CouldGetStar()); // no stars counted till tomorrow
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
    [Fact]
    public void LevelMapOrnamentsOpenTheirBoxesAndEntries()
    {
        Boot();
        // a returning player who has passed levels 1-6
        for (int i = 1; i <= 6; i++) LocalInfoLogic.m_pIns.SetInt("Lv_" + i + "_LevelStar", 7);
        LocalInfoLogic.m_pIns.SetInt("LevelProgress", 6);
        Host.Start();
        Boot();
        WaitFor(() => ServerTimeManager.Instance.TickEnable, 5);
        OpenLevelMap();
        Run("wait 0.5");
        const string map = "/UI Root/LevelChoicePanel/Map/";
        System.Func<string, string> icon = o => GameObject.Find(map + o).GetComponent<UISprite>().spriteName;
        Assert.Equal("Icon_Duizhan", icon("Point4/ModelIcon(Clone)"));
        Assert.Equal("Icon_Dajiangsai", icon("Point8/ModelIcon(Clone)"));
        Assert.Equal("Icon_Qinzi", icon("Point10/ModelIcon(Clone)"));
        // the reward box of level 3 opens once
        int gold = Gold, gem = Gem;
        Run("click " + map + "Point3/RewardBox(Clone)", "wait 1");
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(gold + 500, Gold);
        Assert.Equal(gem + 5, Gem);
        CloseOpenBoxPanel();
        Assert.True(Shown(map + "Point3/RewardBox(Clone)/Open"));
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("RewardBox1", 0));
        Run("click " + map + "Point3/RewardBox(Clone)", "wait 1");
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        // A second click on the opened box gives nothing and stays on the map.
        Assert.Equal(gold + 500, Gold);
        // the bear's gift of level 5: 800 coins, then the VIP offer
        gold = Gold;
        Run("click " + map + "Point7/BearBox(Clone)", "wait 0.2");
        Assert.Equal(gold + 800, Gold);
        Assert.False(Shown(map + "Point7/BearBox(Clone)/Pop"));
        Run("wait 1.5");
        Assert.Equal(PANEL_NAME.VIPSYSTEM_PANEL, UILogic.m_pIns.CurPanelName);
        Run("click " + map + "Point7/BearBox(Clone)", "wait 0.2");
        // A second click on the bear gives no more coins.
        Assert.Equal(gold + 800, Gold);
        Run("click /UI Root/VIPInfoPannel/CloseBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        // the PK (level 4) and grand prix (level 6) entries: an unregistered player is asked to register first
        Run("click " + map + "Point4/ModelIcon(Clone)", "wait 0.5");
        Assert.Equal(PANEL_NAME.REGIST_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("加入PK赛", Text("/UI Root/RegistPanel/titleTxt"));
        Run("click /UI Root/RegistPanel/CancelBtn", "wait 0.5", "click " + map + "Point8/ModelIcon(Clone)", "wait 0.5");
        Assert.Equal(PANEL_NAME.REGIST_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("加入大奖赛", Text("/UI Root/RegistPanel/titleTxt"));
        // the parent-child entry (level 7) opens its mode's rules
        Run("click /UI Root/RegistPanel/CancelBtn", "wait 0.5", "click " + map + "Point10/ModelIcon(Clone)", "wait 0.5");
        Assert.Equal(PANEL_NAME.QINZI_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.True(QinZiLogic.m_pIns.IsInQinZiMode);
        Assert.True(Shown("/UI Root/QinZiPanel/Regulation"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
}
