// PK races against NPCs and the PK lottery wheel, with the server stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using GameLogicNew.RoleLogicNew;

public class PKTests : GameTest
{
    public PKTests() : base(true) { }

    /// <summary>
    /// Read fresh on every use, so each assertion sees the panel current at that moment.
    /// </summary>
    static PANEL_NAME Panel { get { return UILogic.m_pIns.CurPanelName; } }

    /// <summary>A returning player at home: the season's PK info has come, the tutorial is switched off, today's login award taken.</summary>
    void Home()
    {
        Run("wait 1");
        // The PK entry follows the season's state, so the tests wait until the season info has
        // arrived.
        WaitFor(() => Singleton<PKActivityManager>.Instance.IsActive(), 5);
        PastTheTutorialTakingTodaysAward();
    }

    /// <summary>Registers with the random name the server offers.</summary>
    void Register()
    {
        // The field stays blank until the server's random name arrives.
        WaitFor(() => Text("/UI Root/RegistPanel/NameInput/Name") != "", 5);
        Run("click /UI Root/RegistPanel/RegistBtn");
    }

    /// <summary>PK from home: the season is on, so the player registers first; the first visit must see the lottery.</summary>
    void OpenPK()
    {
        Home();
        Run("click /UI Root/InitPanel/PKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.REGIST_PANEL, Panel);
        Register();
        WaitFor(() => Panel == PANEL_NAME.PKENTERANCEPANEL, 5);
        // On the first visit the lottery is forced: tapping a room stays on the entrance until the
        // wheel has been opened once.
        Assert.True(PKEntrancePanelLogic.m_pIns.forceIntoLotery);
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 0.2");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        Run("click /UI Root/PKEntrancePanel/enterPKLotteryBtnObj", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKLOTTERY_PANEL, Panel);
        Run("click /UI Root/PKLotteryPanel/ReturnBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
    }

    const string Dialog = "/Managers/DialogManager/Dialog(Clone)", Revive = "/UI Root/MainPanel/rescurrectRootTrans/ResurrectTip(Clone)", Contrast = "/UI Root/PKContrastPanel",
        EndTip = "/UI Root/PopPackage/PKEndTip(Clone)";
    /// <summary>XML/PKNPC's Themes by ID (room 1 draws 1 or 2): name and goal.</summary>
    static readonly string[] ThemeName = { "", "距离", "金币" }, ThemeDesc = { "", "比对手跑得更远", "比对手收集更多金币" };

    /// <summary>From the bracket: the first turn chooses the role and starts (a locked hero or suit on show is offered first, "no" runs on), later turns start at once. Then the countdown.</summary>
    void StartRace()
    {
        Run("click /UI Root/PKTreeViewPanel/BigBtn", "wait 0.5");
        // Turns count down from 4, the round of 16, to 1, the final. Only turn 4 passes through
        // the character panel.
        if (PKRunningLogic.m_pIns.TurnID == 4)
        {
            Assert.Equal(PANEL_NAME.CHARACTER_PANEL, Panel);
            Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.5");
            foreach (string tip in new[] { "BuyNewHeroTip", "BuyNewSuitTip" })
                if (Shown("/UI Root/PopPackage/" + tip + "(Clone)"))
                    Run("click /UI Root/PopPackage/" + tip + "(Clone)/NoBtn", "wait 0.5");
        }
        Assert.Equal(PANEL_NAME.ITEMBEGIN_PANEL, Panel);
        Run("click /UI Root/ItemBeginPanel/StartBtn", "wait 0.5");
        // Up to 6 seconds for the countdown before the run unpauses.
        WaitFor(() => !GameUIController.m_pIns.m_PauseGame, 6);
    }

    /// <summary>Swipes into the lane of the next obstacle ahead (each run into costs the hero 1 of his 3 HP) until he is dead, reading the lines on the way.</summary>
    void RunIntoObstaclesUntilDead()
    {
        // At most 400 steps of 0.1 s, so a hero who never dies cannot hang the test.
        for (int i = 0; i < 400 && !RoleControl.m_pIns.m_bDead; i++)
        {
            if (Shown(Dialog)) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask"); // a pickup's line
            float z = RoleControl.m_pIns.transform.position.z;
            // Obstacles from 2 to 40 units ahead. Tags that cost HP count, except bridges; cars
            // count as well.
            Transform next = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy && t.position.z > z + 2 && t.position.z < z + 40
                && (RoleControl.tagHitHpMap.ContainsKey(t.tag) && !t.tag.Contains("Bridge") || t.tag.StartsWith("Car"))).OrderBy(t => t.position.z).FirstOrDefault();
            // Lanes are 2 units apart. With an obstacle at x = 2 and the hero at x = -2 this gives
            // 1 - (-1) = 2, so the hero swipes right, and the loop keeps swiping until the
            // difference is 0.
            int lane = next == null ? 0 : Mathf.RoundToInt(next.position.x / 2) - Mathf.RoundToInt(RoleControl.m_pIns.transform.position.x / 2);
            Run(lane < 0 ? "swipe left" : lane > 0 ? "swipe right" : "", "wait 0.1");
        }
        Run("wait 1");
    }

    /// <summary>Keeps to the lane of the next pickup of the type ahead (ItemType), stepping aside from obstacles, until done.</summary>
    void TakeThePickups(int type, Func<bool> done)
    {
        // At most 600 steps, so an unmet condition ends the loop instead of hanging the test.
        for (int i = 0; i < 600 && !done(); i++)
        {
            if (Shown(Dialog)) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
            float z = RoleControl.m_pIns.transform.position.z;
            // Pickups from 1 to 40 units ahead, nearest first.
            Item_Trigger next = UnityEngine.Object.FindObjectsOfType<Item_Trigger>().Where(t => t.ItemType == type && t.gameObject.activeInHierarchy
                && t.transform.position.z > z + 1 && t.transform.position.z < z + 40).OrderBy(t => t.transform.position.z).FirstOrDefault();
            int lane = next == null ? 0 : Mathf.RoundToInt(next.transform.position.x / 2) - Mathf.RoundToInt(RoleControl.m_pIns.transform.position.x / 2);
            // Stepping aside from an obstacle wins over steering toward the pickup.
            Run(StepAside() ?? (lane < 0 ? "swipe left" : lane > 0 ? "swipe right" : ""), "wait 0.1");
        }
        Run("wait 0.5");
    }

    void AssertBracketShows(PKHistory.TurnRecord rec)
    {
        Assert.Equal(PANEL_NAME.PKTREEVIEWPANEL, Panel);
        // NameIcon (HeroBase.cs) of hero types 1-4 (RolePropertyConfig.cs: son, father, mother, sugar)
        Assert.Equal(new[] { "", "Head_Son", "Head_Dad", "Head_Mum", "Head_Candy" }[(int)rec.NPCType], GameObject.Find("/UI Root/PKTreeViewPanel/NPC4/RoleIconTex").GetComponent<UISprite>().spriteName);
        Assert.Equal(ThemeDesc[PKRunningLogic.m_pIns.ThemeID], Text("/UI Root/PKTreeViewPanel/GoalDesc"));
        Assert.Equal("x1000", Text("/UI Root/PKTreeViewPanel/Award1/Txt")); // room 1's final: Coin:1000;Cu:2 while the season is on
    }

    [Fact]
    public void RoomsTakeTheFeeOrTheFreeEntryAndTheRoundIsSavedAcrossARestart()
    {
        OpenPK();
        // room 2 costs 2000 gold: too little is refused
        GameRunningData.m_pIns.UpdateGold(1999 - Gold);
        Run("click /UI Root/PKEntrancePanel/Room2/NormalBtn", "wait 0.2");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        Assert.Equal(1999, Gold);
        // room 1: today's first entry is free; turn 4 against a rival from XML/PKNPC, saved
        Assert.True(GameObject.Find("/UI Root/PKEntrancePanel/Room1/FirstFree").activeSelf);
        // The free entry must leave the gold untouched.
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 1");
        Assert.Equal(1999, Gold);
        Assert.Equal(4, PKRunningLogic.m_pIns.TurnID);
        PKHistory.TurnRecord rec = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[4];
        Assert.Equal(1, rec.NPCLevel); // room 1 turn 4: NPCLevelComputeRuleParam "1;1;1", level 1 whatever the hero's
        AssertBracketShows(rec);
        Assert.Equal("选择角色", Text("/UI Root/PKTreeViewPanel/BigBtn/BigBtnTxt"));
        // leaving asks first; yes goes home
        Run("click /UI Root/PKTreeViewPanel/ReturnBtn", "wait 0.2");
        Assert.True(GameObject.Find("/UI Root/PopPackage/PKExitTip(Clone)").activeSelf);
        Run("click /UI Root/PopPackage/PKExitTip(Clone)/OKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.INIT_PANEL, Panel);

        // the game starts again: the saved round is offered and resumed with the same rival
        Host.Start();
        Run("wait 1");
        WaitFor(() => Singleton<PKActivityManager>.Instance.IsActive(), 5);
        Run("click /UI Root/InitPanel/PKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        Assert.Equal("（已保存的锦标赛进度：第一轮）", Text("/UI Root/PopPackage/PKArchiveTip(Clone)/ArchiveTxt"));
        Run("click /UI Root/PopPackage/PKArchiveTip(Clone)/ContinueBtn", "wait 1");
        // The restarted game must restore the same rival, not draw a new one.
        Assert.Equal(rec.NPCType, PKLogic.m_pIns.PKHistoryInfo.HistoryMap[4].NPCType);
        AssertBracketShows(rec);
    }

    [Fact]
    public void GivingUpTakesTheAwardsReachedAndClearsTheRound()
    {
        OpenPK();
        // Enters room 1 and leaves at once, so the next PK tap offers the saved round.
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 0.5", "click /UI Root/PKTreeViewPanel/ReturnBtn", "wait 0.2",
            "click /UI Root/PopPackage/PKExitTip(Clone)/OKBtn", "wait 0.5", "click /UI Root/InitPanel/PKBtn", "wait 0.5");
        Run("click /UI Root/PopPackage/PKArchiveTip(Clone)/GiveUpBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKLOSEORGIVEUPPANEL, Panel);
        Assert.Equal("16强", Text("/UI Root/PKLoseOrGiveUpPanel/AchievementTxt"));
        Assert.False(GameObject.Find("/UI Root/PKLoseOrGiveUpPanel/Tour1") != null); // turn 4 lost: nothing reached yet
        Assert.Equal("X200", Text("/UI Root/PKLoseOrGiveUpPanel/This1/Txt")); // room 1 turn 4 won: Coin:200
        Assert.Equal("200", Text("/UI Root/PKLoseOrGiveUpPanel/AgainCostTxt"));
        int gold = Gold;
        Run("click /UI Root/PKLoseOrGiveUpPanel/RestartPKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        // Restarting from this panel costs nothing.
        Assert.Equal(gold, Gold);
        Assert.Empty(PKLogic.m_pIns.PKHistoryInfo.HistoryMap);
        Assert.False(LocalInfoLogic.m_pIns.HasKey("PKCurModelID"));
        Assert.Null(GameObject.Find("/UI Root/PopPackage/PKArchiveTip(Clone)"));
        // the free entry is used up: now room 1 costs its 500 gold
        GameRunningData.m_pIns.UpdateGold(600 - Gold);
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKTREEVIEWPANEL, Panel);
        Assert.Equal(100, Gold);
    }

    [Fact]
    public void LightningsTakenKnockTheRivalOutTheNextTurnRacesANewRivalWhereTheShieldAndTitanAreTaken()
    {
        OpenPK();
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 0.5");
        StartRace();
        Assert.Equal(PANEL_NAME.MAIN_PANEL, Panel);
        PKHistory.TurnRecord rec = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[4];
        PKCurNPC npc = PKLogic.m_pIns.CurNPCMap[rec.NPCType];
        PKControl ctrl = npc.NPC4ThisTurn.GetComponent<PKControl>();
        Assert.Equal("Role" + (int)rec.NPCType + "(Clone)", npc.NPC4ThisTurn.name);
        Assert.Equal(30, ctrl.CurPropety.NPCHP); // every NPC's level 1 HP
        UILabel distance = PKProgressbar.m_pIns.TipDistanceTxt;
        WaitFor(() => Shown("/UI Root/MainPanel/NPCView/HP/Bar"), 10); // the rival beside: its HP, no distance tip
        Assert.False(distance.gameObject.activeInHierarchy);
        // One strike is enough: the rival's HP drops below 30.
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPLightning, () => ctrl.CurPropety.NPCHP < 30);
        Assert.True(ctrl.BeInLightning);
        Assert.Equal(20, ctrl.CurPropety.NPCHP); // a strike's 10 HP
        // 20 of 30 HP is a bar about 0.667 full, compared to 3 decimals.
        Assert.Equal(20f / 30, MainPanelLogic.m_pIns.HPSprite.fillAmount, 3); // its bar against the full HP
        // Two more strikes take the remaining 20 HP, and the race ends.
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPLightning, () => Shown(EndTip));
        Assert.True(npc.CurStatisticsInfo.Length > 150);
        Assert.Equal("对手的血量已经降为0，\n无法继续比赛", Text(EndTip + "/gameOverDesc"));
        Assert.Equal(PKEND_TYPE.NPCDeath, GameUIController.m_pIns.CurPKGameEndType);
        // the result: a knock-out wins whatever the theme's count
        Run("click " + EndTip + "/OKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKCONTRASTPANEL, Panel);
        Assert.True(Shown(Contrast + "/PlayerItem/WinRoot") && Shown(Contrast + "/NPCItem/LoseRoot") && Shown(Contrast + "/NPCItem/OneDeathObj"));
        Assert.Equal(ThemeName[PKRunningLogic.m_pIns.ThemeID], Text(Contrast + "/PlayerItem/GoalName"));
        Assert.False(Shown(Contrast + "/AgainBtn"));
        Assert.True(PKLogic.m_pIns.PKHistoryInfo.HistoryMap[4].Success);
        // on to the next turn: a rival not met yet, the longer road of turn 3
        Run("click " + Contrast + "/ContinueBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKTREEVIEWPANEL, Panel);
        Assert.Equal(3, PKRunningLogic.m_pIns.TurnID);
        // The new turn is also saved locally, so a restart would resume at turn 3.
        Assert.Equal(3, LocalInfoLogic.m_pIns.GetInt("PKCurTurnID", 0));
        PKHistory.TurnRecord next = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[3];
        // A rival already met is not drawn again.
        Assert.NotEqual(rec.NPCType, next.NPCType);
        Assert.Equal("开始比赛", Text("/UI Root/PKTreeViewPanel/BigBtn/BigBtnTxt"));
        StartRace();
        Assert.Equal(PANEL_NAME.MAIN_PANEL, Panel);
        Assert.Equal(next.NPCType, PKLogic.m_pIns.NPCType);
        Assert.True(PKLogic.m_pIns.CurNPCMap[next.NPCType].NPC4ThisTurn.activeSelf);
        Assert.Equal(1800, PKRunningLogic.m_pIns.EndPointDis); // XML/PKNPC, room 1 turn 3
        // the shield and the titan on the way are taken and run
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPShield, () => RoleRunLogic.m_pIns.BeInShield);
        Assert.True(RoleRunLogic.m_pIns.BeInShield);
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPTitanDrug, () => RoleRunLogic.m_pIns.BeInTitan);
        Assert.True(RoleRunLogic.m_pIns.BeInTitan && ProgressManager.m_pIns.AttachedItemLst.Any(i => i.PT == ProgressType.Titan && i.gameObject.activeInHierarchy));
        // the titan leaves the rival behind: 50 m on, the tip shows its face and the distance
        Transform rival = PKLogic.m_pIns.CurNPCMap[next.NPCType].NPC4ThisTurn.transform;
        // The titan's speed carries the hero 50 units ahead of the rival.
        RunLevel(0, 10, () => RoleControl.m_pIns.transform.position.z - rival.position.z >= 50);
        Assert.True(distance.gameObject.activeInHierarchy && PKProgressbar.m_pIns.TipIconTex.gameObject.activeInHierarchy);
        // The distance is cut, not rounded: 53.8 units shows as "53米".
        Assert.Equal((int)(RoleControl.m_pIns.transform.position.z - rival.position.z) + "米", distance.text);
        Assert.Equal(IconTool.GetRoleIconName(next.NPCType), PKProgressbar.m_pIns.TipIconTex.spriteName);
    }

    [Fact]
    public void ADeadHeroIsRevivedFreeOnceThenTheTurnIsLost()
    {
        OpenPK();
        Run("click /UI Root/PKEntrancePanel/Room1/NormalBtn", "wait 0.5");
        StartRace();
        // the first death ever: mother's line, then a free revive that must be taken
        RunIntoObstaclesUntilDead();
        // One tap before the line is read, one more to close it.
        Run("click " + Dialog + "/Mask");
        Assert.Equal("别灰心，妈妈帮你把血加满，原地复活！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask", "wait 0.5");
        Assert.Equal("免费复活", Text(Revive + "/FreeReadVideo_TitleTxt"));
        // Refusing the free revive is ignored; the race stays on the main panel until the revive
        // is taken.
        Run("click " + Revive + "/NoBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.MAIN_PANEL, Panel);
        Run("click " + Revive + "/ReviveBtn", "wait 0.5");
        Assert.False(RoleControl.m_pIns.m_bDead);
        CurStatistics info = (CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo;
        Assert.Equal(info.MaxHP, info.GetHP());
        // dead again: no more free revive; giving up loses the turn
        RunIntoObstaclesUntilDead();
        Run("wait 0.5");
        // The second death brings no mother's line.
        Assert.False(Shown(Dialog));
        Run("click " + Revive + "/NoBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKCONTRASTPANEL, Panel);
        Assert.True(Shown(Contrast + "/PlayerItem/LoseRoot") && Shown(Contrast + "/NPCItem/WinRoot") && Shown(Contrast + "/PlayerItem/OneDeathObj"));
        Assert.Equal("200", Text(Contrast + "/AgainBtn/AgainCostTxt"));
        Assert.False(PKLogic.m_pIns.PKHistoryInfo.HistoryMap[4].Success);
        // replaying the turn costs 200 gold: too little is refused
        GameRunningData.m_pIns.UpdateGold(199 - Gold);
        Run("click " + Contrast + "/AgainBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKCONTRASTPANEL, Panel);
        Assert.Equal(199, Gold);
        // going on: lost in the round of 16; turn 4 has no consolation award
        Run("click " + Contrast + "/ContinueBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKLOSEORGIVEUPPANEL, Panel);
        Assert.Equal("16强", Text("/UI Root/PKLoseOrGiveUpPanel/AchievementTxt"));
        Assert.False(Shown("/UI Root/PKLoseOrGiveUpPanel/Tour1"));
        Run("click /UI Root/PKLoseOrGiveUpPanel/RestartPKBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        Assert.Equal(199, Gold);
        Assert.Empty(PKLogic.m_pIns.PKHistoryInfo.HistoryMap);
    }

    /// <summary>A returning player whose round in the given room is saved at the final (turn 1), as the game saves it
    /// (PKHistory: turn,hero,rival,rival's level,won;), starts the game again.</summary>
    void SavedFinal(int room, string history)
    {
        Home();
        // Each record reads turn, hero, rival, rival's level, won. "1,1,3,1,0" is the final, hero
        // 1 against Role3 at level 1, not yet won.
        LocalInfoLogic.m_pIns.SetString("PKHistory", history);
        LocalInfoLogic.m_pIns.SetInt("PKCurModelID", room);
        LocalInfoLogic.m_pIns.SetInt("PKCurTurnID", 1);
        // Theme 2 is the coin theme, per ThemeName.
        LocalInfoLogic.m_pIns.SetInt("PKCurThemeID", 2);
        // These keys are written before the restart so the game loads them as a saved round.
        Host.Start();
        Run("wait 1");
        WaitFor(() => Singleton<PKActivityManager>.Instance.IsActive(), 5);
    }

    [Fact]
    public void WinningTheFinalCrownsTheChampion()
    {
        // turns 4 to 2 won, the final against Role3 (level 1) to run
        SavedFinal(1, "4,1,1,1,1;3,1,2,1,1;2,1,4,1,1;1,1,3,1,0;");
        Run("click /UI Root/InitPanel/PKBtn", "wait 0.5");
        Register();
        WaitFor(() => Shown("/UI Root/PopPackage/PKArchiveTip(Clone)"), 5);
        Run("click /UI Root/PopPackage/PKArchiveTip(Clone)/ContinueBtn", "wait 1");
        Assert.Equal("开始比赛", Text("/UI Root/PKTreeViewPanel/BigBtn/BigBtnTxt"));
        StartRace();
        Assert.Equal(PKNPCType.Role3, PKLogic.m_pIns.NPCType);
        // struck by a lightning, the mother heals 1 HP each stretch of her run (XML/PKNPC: Skill HealHP)
        PKControl rival = PKLogic.m_pIns.CurNPCMap[PKNPCType.Role3].NPC4ThisTurn.GetComponent<PKControl>();
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPLightning, () => rival.CurPropety.NPCHP < 30);
        // The mother heals after the strike, so her HP climbs back above 20 without getting past
        // her full 30.
        RunLevel(0, 20, () => rival.CurPropety.NPCHP > 20);
        Assert.InRange(rival.CurPropety.NPCHP, 21, 30);
        TakeThePickups(GameLogicNew.ItemLogic.ItemType.ICPLightning, () => Shown(EndTip));
        Assert.Equal(PKEND_TYPE.NPCDeath, GameUIController.m_pIns.CurPKGameEndType);
        // Gold and copper tickets are read before the champion panel grants the awards.
        int gold = Gold, cu = PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Cu);
        Run("click " + EndTip + "/OKBtn", "wait 0.5", "click " + Contrast + "/ContinueBtn", "wait 2");
        Assert.Equal(PANEL_NAME.PKCHAMPIONPANEL, Panel);
        // room 1's final won while the season is on: Coin:1000;Cu:2
        Assert.Equal("X1000", Text("/UI Root/PKChampionPanel/Award1/Txt"));
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal(cu + 2, PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Cu));
        Assert.Empty(PKLogic.m_pIns.PKHistoryInfo.HistoryMap);
    }

    [Fact]
    public void ASavedChampionshipGrantsTheChampionsAwardsOnce()
    {
        // turns 4 to 1 all won
        SavedFinal(3, "4,1,1,1,1;3,1,2,2,1;2,1,3,2,1;1,1,4,3,1;");
        int gem = Gem, au = PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Au);
        Run("click /UI Root/InitPanel/PKBtn", "wait 0.5");
        Register();
        WaitFor(() => Panel == PANEL_NAME.PKCHAMPIONPANEL, 5);
        Assert.Equal(PANEL_NAME.PKCHAMPIONPANEL, Panel);
        // room 3's final won while the season is on: Gem:20;Au:2
        Assert.Equal("X20", Text("/UI Root/PKChampionPanel/Award1/Txt"));
        Assert.Equal(gem + 20, Gem);
        Assert.Equal(au + 2, PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Au));
        Assert.Empty(PKLogic.m_pIns.PKHistoryInfo.HistoryMap);
        Run("click /UI Root/PKChampionPanel/RestartBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, Panel);
        // Leaving the champion panel must not grant the award a second time.
        Assert.Equal(gem + 20, Gem);
    }

    [Fact]
    public void TheWheelDrawsOnTheServerWithATicketOrCandy()
    {
        OpenPK();
        Run("click /UI Root/PKEntrancePanel/enterPKLotteryBtnObj", "wait 0.5", "click /UI Root/PKLotteryPanel/CuBtn");
        Wheel cu = PKLotteryManager.Instance.WheelMap[TICKET_TYPE.Cu];
        Assert.Equal("UI_Turntable Copper", GameObject.Find("/UI Root/PKLotteryPanel/TurntableBigSpr").GetComponent<UISprite>().spriteName);
        Assert.Equal(12, GameObject.Find("/UI Root/PKLotteryPanel/Wheel/Center").transform.childCount);
        Assert.Equal("1", Text("/UI Root/PKLotteryPanel/TotalLerreryTxt"));
        Assert.Equal("5", Text("/UI Root/PKLotteryPanel/RemainTxt"));

        // no network: the draw fails and costs nothing
        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        // A local port where no game server answers, so the draw fails on the network.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        Run("click /UI Root/PKLotteryPanel/LotteryBtn");
        WaitFor(() => GameObject.Find("/UI Root/PopPackage/NotWinAPriceTip(Clone)") != null, 5);
        Assert.Equal("咦，网络好像有问题？快去更换信号通畅的网络吧！", Text("/UI Root/PopPackage/NotWinAPriceTip(Clone)/noPriceTxt"));
        Assert.Equal(1, PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Cu));
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
        Run("click /UI Root/PopPackage/NotWinAPriceTip(Clone)/CloseBtn");

        // the ticket: the server draws, the award comes by mail
        Run("click /UI Root/PKLotteryPanel/LotteryBtn");
        WaitFor(() => GameObject.Find("/UI Root/PopPackage/WinAPriceTip(Clone)") != null, 12);
        // The single copper ticket is spent and the remaining draws fall from 5 to 4.
        Assert.Equal(0, LocalInfoLogic.m_pIns.GetInt("Cu_All", -1));
        Assert.Equal(4, LocalInfoLogic.m_pIns.GetInt("Cu_Allowed", -1));
        string count = Text("/UI Root/PopPackage/WinAPriceTip(Clone)/awardCountTxt");
        // A single award shows its amount from after the colon ("Coin:200" gives "x200"); a multi
        // award shows "x1".
        Assert.Contains(cu.AwardLst, a => !a.IsMultiAward && "x" + a.AwardContent.Split(':')[1] == count || a.IsMultiAward && count == "x1");
        Run("click /UI Root/PopPackage/WinAPriceTip(Clone)/GotoMailBtn");
        WaitFor(() => Singleton<MailManager>.Instance.ItemLst.Any(m => m.Title == "PK赛转盘奖励"), 5);

        // no ticket left: candy pays, if there is enough
        Run("click /UI Root/MailPanel/Root/ReturnBtn", "wait 0.5");
        Run("click /UI Root/PKLotteryPanel/LotteryBtn");
        Assert.True(GameObject.Find("/UI Root/PKLotteryPanel/NeedUseCandyPop") != null);
        Assert.Equal("x" + TICKET_TYPE.Cu.GetTicketPrice().CurrencyValue, Text("/UI Root/PKLotteryPanel/NeedUseCandyPop/NeedCandyNumber"));
        // With all candy removed, confirming the candy draw must change nothing: 4 draws remain.
        GameRunningData.m_pIns.UpdateGem(-Gem);
        Run("click /UI Root/PKLotteryPanel/NeedUseCandyPop/OKBtn", "wait 0.5");
        Assert.Equal(4, PKLotteryManager.Instance.GetPKLotteryRemainNumber(TICKET_TYPE.Cu));
        // 7 candy, enough for one draw; the price is taken at once, and the remaining count drops
        // when the server replies.
        GameRunningData.m_pIns.UpdateGem(7);
        Run("click /UI Root/PKLotteryPanel/LotteryBtn", "click /UI Root/PKLotteryPanel/NeedUseCandyPop/OKBtn");
        Assert.Equal(7 - (int)TICKET_TYPE.Cu.GetTicketPrice().CurrencyValue, Gem);
        WaitFor(() => PKLotteryManager.Instance.GetPKLotteryRemainNumber(TICKET_TYPE.Cu) == 3, 5);
        Assert.Equal(0, (int)PKLotteryManager.Instance.GetPKLotteryNumber(TICKET_TYPE.Cu));
    }
}
