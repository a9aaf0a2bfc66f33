using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Level mode: the level map from LevelConfig and saved progress, level runs to the finish panel, the boss
// level, the NPC rival level, the first-run tutorial and its dialogs.
public class LevelTests : GameTest
{
    /// <summary>
    /// The trailing slash lets a level name be appended straight onto the path.
    /// </summary>
    const string Map = "/UI Root/LevelChoicePanel/Map/";
    const string Dialog = "/Managers/DialogManager/Dialog(Clone)";

    /// <summary>A returning player (the tutorial off, as saved) → character panel → start: the level map.</summary>
    void OpenLevelMap()
    {
        Run("wait 3");
        // This must be set before Host.Start. With the tutorial still on, the start button opens
        // the story instead of the character panel.
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false); // a returning player
        Host.Start();
        Run("wait 3");
        StartFromCharacterPanel();
    }

    /// <summary>The character panel's start; a press that offers a locked hero or suit first is followed by another, as a player does.</summary>
    void StartFromCharacterPanel()
    {
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5", "click /UI Root/CharacterPanel/StartBtn", "wait 1");
        // The extra presses are capped at 3, so a panel that never opens fails the test's later
        // map lookups instead of looping forever.
        for (int i = 0; i < 3 && !Shown("/UI Root/LevelChoicePanel"); i++) Run("click /UI Root/CharacterPanel/StartBtn", "wait 1");
    }

    /// <summary>A returning player who has passed the levels before the given one (saved as the game saves them), started again.</summary>
    void StartAfterPassing(int level)
    {
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        // LevelProgress counts the levels passed, as the win at level 1 saves 1.
        // StartAfterPassing(5) saves 4 here, so level 5 is the next one open.
        LocalInfoLogic.m_pIns.SetInt("LevelProgress", level - 1);
        // The level before the given one needs at least one saved star to count as passed. STAR_1
        // is the least the game saves for a win.
        LocalInfoLogic.m_pIns.SetInt("Lv_" + (level - 1) + "_LevelStar", (int)STAR_TYPE.STAR_1);
        Host.Start();
        Run("wait 3");
        StartFromCharacterPanel();
    }

    [Fact]
    public void LevelOneFromTheMapEndsOnTheWinSideSavesItsStarsAndOpensLevelTwo()
    {
        OpenLevelMap();
        Assert.Equal("1", Text(Map + "Level1/LevelBtn(Clone)/levelIndex"));
        // The boss level shows an empty index text.
        Assert.Equal("", Text(Map + "Level5/LevelBtn(Clone)/levelIndex")); // the boss level shows its boss icon instead
        Assert.Equal("Boss_Huanxiong", GameObject.Find(Map + "Level5/LevelBtn(Clone)/BossIcon(Clone)/bossIcon").GetComponent<UISprite>().spriteName);

        // A level not yet reached opens no info panel.
        Run("click " + Map + "Level2/LevelBtn(Clone)", "wait 0.5"); // not reached yet: nothing opens
        Assert.False(Shown("/UI Root/LevelInfoPanel"));
        Run("click " + Map + "Level1/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("快乐出发", Text("/UI Root/LevelInfoPanel/levelName"));
        Assert.Equal("收集5个金币", Text("/UI Root/LevelInfoPanel/firstGoalDesc"));
        Assert.Equal("跳跃1次", Text("/UI Root/LevelInfoPanel/secondGoalDesc"));
        Assert.Equal("跳跃2次", Text("/UI Root/LevelInfoPanel/thirdGoalDesc"));

        // With no gems the item is not taken, so its frame stays ordinary and none is held.
        Run("click /UI Root/LevelInfoPanel/ItemHP/Frame"); // a begin item costs 5 gems (CSV/LevelIBItemConfig): with none it is not taken
        Assert.Equal("开局多一格血", Text("/UI Root/LevelInfoPanel/ItemHP/itemDesc"));
        Assert.Equal("UI_Ordinary frame", GameObject.Find("/UI Root/LevelInfoPanel/ItemHP/Frame").GetComponent<UISprite>().spriteName);
        Assert.Equal(0, Singleton<LevelIBItemManager>.Instance.GetItemSurplusNumber(LEVEL_IB_ITEM.EX_HP));

        Run("click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(8, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 2");
        LevelRunningInfo info = LevelStatistic.m_pIns.CurLevelRunningInfo;
        Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
        Assert.False(Shown("/UI Root/LevelFinishPanel/Lose"));
        Assert.Equal("快乐出发", Text("/UI Root/LevelFinishPanel/Win/LevelName"));
        Assert.Equal(RoleRunLogic.m_pIns.CurStatisticsInfo.Gold.ToString(), Text("/UI Root/LevelFinishPanel/Win/Coin"));
        Assert.Equal(STAR_TYPE.STAR_1 | STAR_TYPE.STAR_2 | STAR_TYPE.STAR_3, info.LevelStar); // 5 coins, 1 and 2 jumps
        Assert.Equal("Icon_Star Big", GameObject.Find("/UI Root/LevelFinishPanel/Win/Star3").GetComponent<UISprite>().spriteName);
        Assert.Equal("钻石宝箱", Text("/UI Root/LevelFinishPanel/Win/BoxName")); // CSV/LevelRewards: level 1, 3 stars, first pass
        Assert.Equal((int)info.LevelStar, LocalInfoLogic.m_pIns.GetInt("Lv_1_LevelStar", 0));
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
        // the first star's animation ends in LevelStarAnim.HideThis: the star box gets a star unless it is still timing
        Assert.False(Shown("/UI Root/LevelFinishPanel/Win/Star1"));
        // The star box gets one star only when the daily box can still take one.
        Assert.Equal(Singleton<DailyBoxData>.Instance.CurDailyBoxStar.CouldGetStar() ? 1 : 0, (int)Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.CurStar);

        Run("click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 1", "click " + Map + "Level2/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("数字乐园", Text("/UI Root/LevelInfoPanel/levelName"));
    }

    [Fact]
    public void LevelsOneTwoAndThreeAreWonWithAllStarsByPlayTheChestMonsterComesInLevelThreeTheMapsOrnamentsAppearOnTheWayAndLevelFourOpens()
    {
        OpenLevelMap();
        Run("click " + Map + "Level1/LevelBtn(Clone)", "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(8, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 2", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");

        Run("click " + Map + "Level2/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("收集10个数字", Text("/UI Root/LevelInfoPanel/firstGoalDesc"));
        Run("click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(0, 45, () => Shown("/UI Root/LevelFinishPanel"), true);
        Run("wait 2");
        Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
        Assert.Equal(STAR_TYPE.STAR_1 | STAR_TYPE.STAR_2 | STAR_TYPE.STAR_3, LevelStatistic.m_pIns.CurLevelRunningInfo.LevelStar); // 10 numbers, 20 and 40 coins
        Assert.Equal(2, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
        Run("click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");
        Run("click " + Map + "Point3/RewardBox(Clone)", "wait 1"); // level 3's reward box (CSV/LevelOrnament) appears under the finger: it opens, then the map goes on
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        CloseOpenBoxPanel();

        Run("click " + Map + "Level3/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("收集5个冰淇淋", Text("/UI Root/LevelInfoPanel/firstGoalDesc"));
        Run("click /UI Root/LevelInfoPanel/StartBtn");
        bool chestCame = false; // CSV/LevelRoadConfig: level 3 holds chest 1
        RunLevel(0, 45, () =>
        {
            ChestMonsterLogic chest = ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic;
            // The chest passes through StartAppear for only a moment, so the state is latched on
            // every poll rather than read at the finish.
            chestCame |= chest != null && chest.CurState == ChestMonsterState.StartAppear;
            return Shown("/UI Root/LevelFinishPanel");
        }, true);
        Run("wait 2");
        Assert.True(chestCame);
        Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
        Assert.Equal(STAR_TYPE.STAR_1 | STAR_TYPE.STAR_2 | STAR_TYPE.STAR_3, LevelStatistic.m_pIns.CurLevelRunningInfo.LevelStar); // 5 ice creams, 20 and 30 coins
        Assert.Equal(3, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
        Run("click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");
        Run("click " + Map + "Point4/ModelIcon(Clone)", "wait 0.5"); // level 4's PK entry under the finger: offline, the PK rooms
        Assert.Equal(PANEL_NAME.PKENTERANCEPANEL, UILogic.m_pIns.CurPanelName);
        // The restart keeps the saved progress, so level 4 is open on the map.
        Host.Start(); // the player leaves and comes back to the map as saved
        Run("wait 3");
        StartFromCharacterPanel();
        Run("click " + Map + "Level4/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("比大头儿子先到终点", Text("/UI Root/LevelInfoPanel/firstGoalDesc"));
    }

    [Fact]
    public void LevelThreeInTheMiddleLaneThroughItsTrickAndTheTutorialsDashEndsAtItsFinishAtTheLevelsOwnSpeed()
    {
        // seed 15: a paper plane taken in the accelerate trick flies over the finish; 107: a dash picked up before the trick, the tutorial's dash on it;
        // 14: a paper plane taken in the tutorial's dash
        foreach (int seed in new[] { 15, 107, 14 })
        {
            // TutorialProgress is saved before the restart, so level 3 starts with its own
            // tutorial stage and the dash line is shown in it.
            LocalInfoLogic.m_pIns.SetInt("TutorialProgress", (int)TUTORIAL_STAGE.LV_3);
            StartAfterPassing(3);
            Run("click " + Map + "Level3/LevelBtn(Clone)", "wait 0.5");
            // The seed is set after the map click and just before the start, so the level's random
            // draws follow it and each seed replays the same road.
            UnityEngine.Random.seed = seed;
            Run("click /UI Root/LevelInfoPanel/StartBtn");
            float runSpeed = RoleControl.m_pIns.m_runSpeed;
            bool trick = false, dash = false;
            // The loop is capped at 100 half-second steps, which is 50 s of play.
            for (int i = 0; i < 100 && !Shown("/UI Root/LevelFinishPanel"); i++)
            {
                Run("wait 0.5");
                // These use |= to latch, because the trick and the dash each last only a short
                // while and may be over by the finish.
                trick |= AccelerateTrickLogic.m_pIns.BInAccelerateState;
                dash |= RoleControl.m_pIns.m_bDash;
                GameObject finger = GameObject.Find("/Managers/DialogManager/Finger");
                // The first click shows the whole line and the second moves on, so a line needs
                // two clicks.
                if (Shown(Dialog + "/Mask")) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
                else if (finger != null && finger.transform.localPosition.x < 1000) Run("click /UI Root/MainPanel/ItemBtns/Dash"); // the finger on the dash
                else Run(StepAside() ?? "");
            }
            Assert.True(trick && dash);
            Assert.Equal(TUTORIAL_STAGE.LV_5, Singleton<TutorialControl>.Instance.TutorialProgress); // the dash's line was read
            Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
            Assert.InRange(RoleRunLogic.m_pIns.CurStatisticsInfo.Length, 400f, 600f); // at the finish line, 400 m past the road's 0 (the run starts 97 m before it)
            // The run speed read at the start must come back unchanged once the trick and the dash
            // have ended.
            Assert.Equal(runSpeed, RoleControl.m_pIns.m_runSpeed);
            Assert.InRange(SpeedManager.m_pIns.speed, 1f, 1.1f);
        }
    }

    [Fact]
    public void BossLevelWarnsAndSpawnsTheWolfWhoseTimeRunsOutIntoTheTimeUpTipAndTheFailSide()
    {
        Run("wait 3");
        LocalInfoLogic.m_pIns.SetInt("TutorialProgress", (int)TUTORIAL_STAGE.LV_5); // as level 3's tutorial leaves it
        StartAfterPassing(5);
        Run("click " + Map + "Level5/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("灰太狼来了", Text("/UI Root/LevelInfoPanel/levelName"));
        Assert.Equal("10秒内打败灰太狼", Text("/UI Root/LevelInfoPanel/firstGoalDesc")); // CSV/LevelGoalConfig's X: LevelConfig's 10 s

        Run("click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(0, 15, () => LevelBossManager.Instance.CurLevelBoss != null);
        Assert.True(Shown("/UI Root/MainPanel/LevelBossWarning"));
        Run("click " + Dialog + "/Mask");
        Assert.Equal("快看，灰太狼就在前面！", Text(Dialog + "/Content"));
        Run("wait 2");
        Assert.False(Shown("/UI Root/MainPanel/LevelBossWarning"));
        Character boss = LevelBossManager.Instance.CurLevelBoss;
        Assert.Equal("Wolf", boss.LevelBossData.ModelName);
        // The three boss healths add up: 100 + 100 + 100 = 300.
        Assert.Equal(300, boss.MaxHealth); // LevelConfig's boss healths 100;100;100
        Assert.True(Shown("/UI Root/MainPanel/BossView/HP"));
        Assert.Equal("10S", Text("/UI Root/MainPanel/LevelStars/Desc1"));
        float side = 0;
        // Side records the widest lateral offset the boss reaches. The run stops past 8.5 s,
        // before the 10 s limit runs out.
        RunLevel(0, 12, () => { side = Math.Max(side, Mathf.Abs(boss.transform.position.x)); return LevelStatistic.m_pIns.BeatTime > 8.5f; });
        Assert.True(side > 1); // its AI rows (CSV/LevelBossAI) make it change lanes
        // The remaining time is 10 less the whole seconds taken. For example, a BeatTime of 8.7
        // truncates to 8 and shows "2s".
        Assert.Equal((10 - (int)LevelStatistic.m_pIns.BeatTime) + "s", Text("/UI Root/MainPanel/bossTimeTxt"));
        // The stars are a bitmask, and by 8.5 s only STAR_1 is left.
        Assert.Equal(STAR_TYPE.STAR_1, LevelStatistic.m_pIns.CurLevelStarStatus); // the 8 s and 6 s stars are gone

        // Up to 8 more seconds are allowed for the limit to run out and the time-up tip to appear.
        RunLevel(0, 8, () => Shown("/UI Root/PopPackage/LevelTimeUpTip(Clone)"));
        Assert.Equal("10秒", Text("/UI Root/PopPackage/LevelTimeUpTip(Clone)/Time"));
        Run("click /UI Root/PopPackage/LevelTimeUpTip(Clone)/OKBtn", "wait 1");
        Assert.True(Shown("/UI Root/LevelFinishPanel/Lose"));
        Assert.False(Shown("/UI Root/LevelFinishPanel/Win"));
        Assert.Equal("10S内\n打败BOSS", Text("/UI Root/LevelFinishPanel/Lose/BossGoal"));
        Assert.Equal("ICON_ Huanxiong", GameObject.Find("/UI Root/LevelFinishPanel/Lose/BossIcon").GetComponent<UISprite>().spriteName);
        // A lost level saves no stars.
        Assert.Equal(0, LocalInfoLogic.m_pIns.GetInt("Lv_5_LevelStar", 0));
    }

    [Fact]
    public void NpcLevelRacesTheRivalAndReachingTheLineFirstWinsTheLevel()
    {
        StartAfterPassing(4);
        Run("click " + Map + "Level4/LevelBtn(Clone)", "wait 0.5");
        Assert.Equal("比大头儿子先到终点", Text("/UI Root/LevelInfoPanel/firstGoalDesc"));

        Run("click /UI Root/LevelInfoPanel/StartBtn", "wait 1");
        PKControl rival = Singleton<LevelNPCLogic>.Instance.CurNPCControl;
        Assert.Equal(PKNPCType.Role1, rival.CurNPCType); // CSV/LevelNPCConfig's rival of level 4
        Assert.Equal("Head_Son", GameObject.Find("/UI Root/MainPanel/npcIcon").GetComponent<UISprite>().spriteName);
        // This is the rival's starting depth, the baseline for how far it runs in 5 s.
        float z0 = rival.transform.position.z;
        RunLevel(0, 5, () => false);
        Assert.True(rival.transform.position.z > z0 + 30); // it races along the road
        // The 5 s run outlasts the 2 s start burst, so the speed read here is the configured one.
        Assert.Equal(13f, rival.RunSpeed); // CSV/LevelNPCConfig's run speed of level 4, back after the start's 2 s burst

        RunLevel(0, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 1");
        Assert.Equal(LEVEL_FINISH_STATE.WIN, Singleton<LevelFinishLogic>.Instance.RoleWinFlag);
        Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
        // Only the STAR_1 bit is tested. The other stars depend on the level's other goals.
        Assert.True((LevelStatistic.m_pIns.CurLevelRunningInfo.LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1); // ahead of the rival
        Assert.Equal(4, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
    }

    // seed 17: the titan, were it on the levels' roads, would be taken before the jump step (the arrow pauses the game, the titan drops jumps)
    [Theory]
    [InlineData(1)]
    [InlineData(17)]
    public void FreshSaveStoryTutorialRunsByClicksThroughTheLevelsUpgradesAndPowerupsToItsEndThenTheHomeButtonsShow(int seed)
    {
        // The seed is set before the first start, so the tutorial's levels draw the same road for
        // each case.
        UnityEngine.Random.seed = seed;
        Run("wait 3", "click /UI Root/InitPanel/StartBtn", "wait 0.5");
        Assert.Equal(TUTORIAL_STAGE.STORY, Singleton<TutorialControl>.Instance.TutorialProgress);
        Assert.False(Shown("/UI Root/CharacterPanel")); // the tutorial's story opens instead
        Assert.Equal("爸爸，", Text(Dialog + "/Content")); // CSV/TutorialLv0, letter by letter
        Run("click " + Dialog + "/Mask"); // shows the whole line
        Assert.Equal("爸爸，乐园里要举办跑酷大赛啦！", Text(Dialog + "/Content"));
        // The four clicks go next line, whole line, next line, whole line.
        Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask", "click " + Dialog + "/Mask", "click " + Dialog + "/Mask"); // next line, whole, next, whole
        Assert.Equal("路上小心，比赛马上就要开始了！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask", "wait 4"); // the story's third line starts level 1
        Assert.True(Singleton<LevelTargetManager>.Instance.IsInLevelModel);
        Assert.Equal(1, Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
        Assert.Equal("欢迎来到乐园跑酷大赛！", Text(Dialog + "/Content")); // after the camera's fly-in
        // Three lines, each shown whole and then advanced.
        for (int i = 0; i < 3; i++) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
        Assert.Equal(TUTORIAL_STAGE.LV_1, Singleton<TutorialControl>.Instance.TutorialProgress);
        Assert.Equal((int)TUTORIAL_STAGE.LV_1, LocalInfoLogic.m_pIns.GetInt("TutorialProgress", -1));

        // the run stops at each arrow until the player does what it shows
        bool left = false, right = false, up = false;
        // The loop ends when the dialog comes back, when the goals' explanation starts, or after
        // 30 s.
        for (float t = 0; t < 30 && !Shown(Dialog + "/Mask"); t += 0.5f)
        {
            Run("wait 0.5");
            // Both the arrow and its flag must be on, so a swipe is sent only while that step is
            // waiting for it.
            if (Shown("/Managers/TutorialManager/SwitchRoad/LeftArrow") && TutorialSwitchRoad.LeftTutorialFlag) { left = true; Run("swipe left"); }
            else if (Shown("/Managers/TutorialManager/SwitchRoad/RightArrow") && TutorialSwitchRoad.RightTutorialFlag) { right = true; Run("swipe right"); }
            else if (Shown("/Managers/TutorialManager/Jump/UpArrow") && TutorialJump.JumpTutorialFlag) { up = true; Assert.True(GameUIController.m_pIns.m_PauseGame); Run("swipe up"); }
        }
        Assert.True(left && right && up);
        Assert.True(RoleControl.MoveLeftTutorialFinishFlag && RoleControl.MoveRightTutorialFinishFlag && RoleControl.JumpTutorialFinishFlag);
        // then the level's goals are explained, the game paused meanwhile
        Assert.True(GameUIController.m_pIns.m_PauseGame);
        Assert.True(Shown("/Managers/DialogManager/Arrow"));
        Run("click " + Dialog + "/Mask");
        Assert.Equal("看，这里是本关的目标，完成它才能过关！", Text(Dialog + "/Content"));
        for (int i = 0; i < 3; i++) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
        Assert.False(GameUIController.m_pIns.m_PauseGame);
        Assert.False(Shown(Dialog));

        // the forced new-player flow (UpgradeTutorial): the level's box is unlocked at once with the gems the tutorial gives
        RunLevel(0, 30, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 1", "click " + Dialog + "/Mask");
        Assert.Equal("过关啦！点这里看看我们的宝箱！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 1",
            "click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.5", "click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/CouldUnlockRootObj/StartTimingBtn", "wait 0.5");
        Assert.Equal(TUTORIAL_STAGE.LV_2, Singleton<TutorialControl>.Instance.TutorialProgress);
        // The balance is read after the start-timing step, which is where the tutorial hands out
        // the gems.
        int gems = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
        Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask", "click /UI Root/LevelChoicePanel/Boxes/Box1/Frame", "wait 0.5");
        int cost = int.Parse(Text("/UI Root/PopPackage/CheckLevelBoxTip(Clone)/OpenImmediatelyCost_Timing"));
        Assert.True(gems >= cost); // StartTimingTutorial gave the gems the box needs
        Run("click /UI Root/PopPackage/CheckLevelBoxTip(Clone)/TimingRootObj/OpenBtn", "wait 1");
        Assert.True(Shown("/UI Root/OpenBoxPanel"));
        int gemsLeft = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
        // The unlock has to cost gems and must not push the balance below 0.
        Assert.True(gemsLeft < gems && gemsLeft >= 0); // the unlock cost gems
        Run("click " + Dialog + "/Mask");
        Assert.Equal("宝箱解锁好了，快打开看看！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask");
        // Clicks on the card go on while the open-box panel stays up, to at most 10.
        for (int i = 0; i < 10 && UILogic.m_pIns.CurPanelName == PANEL_NAME.OPENBOX_PANEL; i++) Run("click /UI Root/OpenBoxPanel/Card", "wait 1");

        // level 2: double coins, and a tap at the flying animal
        Run("click " + Map + "Level2/LevelBtn(Clone)", "wait 1", "click " + Dialog + "/Mask");
        Assert.Equal("第二关开始了，点击开始吧！", Text(Dialog + "/Content")); // CSV/TutorialLv2
        Run("click " + Dialog + "/Mask", "click /UI Root/LevelInfoPanel/ItemCoin/Frame", "wait 0.5",
            "click /UI Root/LevelInfoPanel/StartBtn", "wait 1");
        // The loop waits up to 20 s for the flying-animal line.
        for (float t = 0; t < 20 && !Shown(Dialog + "/Mask"); t += 0.5f) Run("wait 0.5");
        Run("click " + Dialog + "/Mask");
        Assert.Equal("前面有飞来的动物，点击屏幕攻击它！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask", "tap");
        RunLevel(0, 60, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 1", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 1", "click " + Dialog + "/Mask");
        Assert.Equal("真棒！我们去升级角色吧！", Text(Dialog + "/Content"));
        // the level map's return leads to the character panel (a level may end with the hero still dashing)
        Run("click " + Dialog + "/Mask", "click /UI Root/LevelChoicePanel/ReturnBtn", "wait 1");
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);

        // the new player's 2888 coins, then three upgrades of the hero's HP (CSV/BHSonProperty: 200, 400, 600) and no more
        int gold = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue;
        Run("click /UI Root/CharacterPanel/UpgradeBtn", "wait 1", "click /UI Root/PopPackage/NewPlayer_Package(Clone)/GetBtn", "wait 1");
        // The gift package adds exactly 2888 to the gold held before it.
        Assert.Equal(gold + 2888, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Run("click " + Dialog + "/Mask");
        Assert.Equal("点击升级，让角色变得更强！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask");
        // There are four presses but only three charges. The fourth finds no further upgrade, and
        // the hero ends at level 1 + 3 = 4.
        for (int i = 0; i < 4; i++) Run("click /UI Root/UpgradePanel/Upgrade/UpgradeBtn", "wait 0.5");
        Assert.Equal(gold + 2888 - 200 - 400 - 600, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Assert.Equal(4, GameRunningData.m_pIns.GetPropertyAndSkillLevel(GameLogicNew.RoleLogicNew.HeroType.BHSon));
        Run("click /UI Root/UpgradePanel/ReturnBtn", "wait 1");
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);

        // the magnet's and the start plane's first upgrades (XML/Items: 500 each)
        Run("click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click " + Dialog + "/Mask");
        Assert.Equal("道具也可以升级哦！", Text(Dialog + "/Content"));
        Run("click " + Dialog + "/Mask", "click /UI Root/PowerupsPanel/TabProp/ICPMagnet/UpgradeBtn", "wait 0.5",
            "click /UI Root/PowerupsPanel/TabProp/IBPlane/UpgradeBtn", "wait 0.5");
        // 1200 for the HP upgrades plus 500 each for the magnet and the plane leaves the gift 688
        // above the starting gold.
        Assert.Equal(gold + 2888 - 1200 - 500 - 500, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Run("click /UI Root/PowerupsPanel/ReturnBtn", "wait 1", "click " + Dialog + "/Mask");
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("准备好了，开始新的比赛吧！", Text(Dialog + "/Content"));

        // the start ends the tutorial: the level map, and back home the options and back buttons show
        Run("click " + Dialog + "/Mask", "click /UI Root/CharacterPanel/StartBtn", "wait 1");
        Assert.False(Singleton<TutorialControl>.Instance.IsTutorialEnable);
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        Run("click /UI Root/LevelChoicePanel/ReturnBtn", "wait 1", "click /UI Root/CharacterPanel/ReturnBtn", "wait 1");
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.True(Shown("/UI Root/InitPanel/SetBtn") && Shown("/UI Root/InitPanel/BackBtn"));
        Run("click /UI Root/InitPanel/SetBtn", "wait 1");
        Assert.Equal(PANEL_NAME.OPTIONS_PANEL, UILogic.m_pIns.CurPanelName);
        // No exception was logged during the whole tutorial.
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AnUpgradedHerosThrowsKillTheWolfInTimeAndTheBossLevelIsWon()
    {
        Run("wait 3");
        // This is written before the restart, so the hero loads at that level.
        LocalInfoLogic.m_pIns.SetInt("1HP", 30); // the first hero at level 30, as the upgrade panel saves it: attack 69 (CSV/BHSonProperty)
        StartAfterPassing(5);
        Run("click " + Map + "Level5/LevelBtn(Clone)", "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(0, 15, () => LevelBossManager.Instance.CurLevelBoss != null);
        Character boss = LevelBossManager.Instance.CurLevelBoss;
        // This is the health before the first counted hit.
        int hp = boss.CurHealth;
        for (int i = 0; i < 30 && !boss.IsDie; i++) // keeps to the boss's lane, where the hero throws at it
        {
            Run("wait 0.5");
            // The boss is looked up again on every step because the object can change mid-fight,
            // and a stale reference would report the health and position of a boss that is gone.
            boss = LevelBossManager.Instance.CurLevelBoss; // at half health it changes into the flying wolf (CSV/LevelBossSkill 104)
            float dx = boss.transform.position.x - RoleControl.m_pIns.transform.position.x;
            if (Shown(Dialog + "/Mask")) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
            else if (Mathf.Abs(dx) > 1) Run(dx < 0 ? "swipe left" : "swipe right");
            // Only a drop to a health still above 0 is checked, so a killing hit that would take
            // the boss below 0 is never measured. Each counted drop must be a whole number of
            // 67-point hits; for example 300 → 233 → 166 passes.
            if (boss.CurHealth < hp && boss.CurHealth > 0) { Assert.Equal(0, (hp - boss.CurHealth) % 67); hp = boss.CurHealth; } // 69 less the wolf's defence 2 a hit
        }
        Assert.True(boss.IsDie);
        // The kill has to come inside the boss level's 10 s limit.
        Assert.True(LevelStatistic.m_pIns.BeatTime < 10);
        RunLevel(0, 10, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 1");
        Assert.True(Shown("/UI Root/LevelFinishPanel/Win"));
        Assert.Equal(LEVEL_FINISH_STATE.WIN, Singleton<LevelFinishLogic>.Instance.RoleWinFlag);
        Assert.Equal(5, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
        Assert.True(LocalInfoLogic.m_pIns.GetInt("Lv_5_LevelStar", 0) > 0);
    }

    [Fact]
    public void TheMapsLastLevelWonByPlayLeavesTheMapOpenAndItOpensAgainAfterARestart()
    {
        StartAfterPassing(7); // CSV/LevelConfig's last level is 7
        Run("click " + Map + "Level7/LevelBtn(Clone)", "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        RunLevel(8, 40, () => Shown("/UI Root/LevelFinishPanel"));
        Run("wait 2", "click /UI Root/LevelFinishPanel/Win/OKBtn", "wait 3");
        // Winning the last level leaves the progress at 7, with no level beyond it.
        Assert.Equal(7, LocalInfoLogic.m_pIns.GetInt("LevelProgress", 0));
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
        Host.Start();
        Run("wait 3");
        StartFromCharacterPanel();
        // After the restart the map still shows the last level's button.
        Assert.True(Shown(Map + "Level7/LevelBtn(Clone)"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
}
