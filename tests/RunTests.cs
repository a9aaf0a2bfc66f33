// The run itself: endless run, death and revive, pause, items, study items, track, sky road.
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    const string Tip = "/UI Root/MainPanel/rescurrectRootTrans/ResurrectTip(Clone)", Dialog = "/Managers/DialogManager/Dialog(Clone)";

    /// <summary>A returning player (saved as the forced tutorial's end saves it), offline: the grand prix offers the endless mode →
    /// the character panel, the first hero → start → the begin items' start.</summary>
    void StartRun(int gems = 0, bool diedBefore = false, int gold = 0, string beginItem = null, System.Action saved = null, float look = 0)
    {
        Run("wait 3");
        if (saved != null) saved();
        GameRunningData.m_pIns.UpdateGem(gems);
        GameRunningData.m_pIns.UpdateGold(gold);
        if (diedBefore) LocalInfoLogic.m_pIns.SetInt("ReviveCount4Tutorial", 1); // as the first death's tutorial revive saves it
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.LV_3);
        Host.Start();
        Run("wait 3", "click /UI Root/InitPanel/RankBtn", "wait 0.5", "click /UI Root/PopPackage/RequestFailEndlessTip(Clone)/Btn1", "wait 0.5");
        StartFromCharacterPanel("/UI Root/ItemBeginPanel");
        if (beginItem != null) Run("click /UI Root/ItemBeginPanel/" + beginItem);
        if (look > 0) Run("wait " + look);
        Run("click /UI Root/ItemBeginPanel/StartBtn");
        WaitFor(() => !GameUIController.m_pIns.m_PauseGame, 5);
    }

    /// <summary>The character panel's start with the first hero; a tried suit is offered first, a second press goes on.</summary>
    void StartFromCharacterPanel(string next)
    {
        while (GameObject.Find("/UI Root/CharacterPanel/LastRoleBtn") != null) Run("click /UI Root/CharacterPanel/LastRoleBtn");
        Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.5");
        if (GameObject.Find(next) == null) Run("click /UI Root/CharacterPanel/StartBtn", "wait 0.5");
    }

    /// <summary>Runs on (the middle lane has a parked car on every first road) until the hero dies and the revive offer shows.</summary>
    void RunUntilDead()
    {
        for (int i = 0; i < 80 && !RoleControl.m_pIns.m_bDead; i++) Run("wait 0.5");
        Run("wait 1");
    }

    void DismissDialog()
    {
        WaitFor(() => GameObject.Find(Dialog) != null, 6);
        Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask");
    }

    bool Bar(ProgressType type) { return ProgressManager.m_pIns.AttachedItemLst.Any(i => i.PT == type && i.gameObject.activeInHierarchy); }

    CurStatistics Info { get { return (CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo; } }

    [Fact]
    public void EndlessRun()
    {
        StartRun();
        Assert.Equal(PANEL_NAME.MAIN_PANEL, UILogic.m_pIns.CurPanelName);
        // the first hero's 3 HP (CSV/BHSonProperty level 1): three full hearts, the other three slots hidden
        for (int i = 1; i <= 6; i++)
        {
            GameObject heart = GameObject.Find("/UI Root/MainPanel/HP/H" + i);
            Assert.Equal(i <= 3, heart != null);
            if (heart != null) Assert.Equal("Icon_Blood1", heart.GetComponent<UISprite>().spriteName);
        }
        float z0 = RoleControl.m_pIns.transform.position.z;
        Run("swipe left");
        DismissDialog(); // the first number ever: a tutorial line holds the run until tapped
        Run("wait 0.5");
        Assert.False(GameUIController.m_pIns.m_PauseGame);
        WaitFor(() => GameUIController.m_pIns.m_PauseGame, 12); // and the first fruit
        Assert.NotNull(GameObject.Find(Dialog));
        Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask", "swipe up", "wait 3", "show /UI Root/MainPanel");
        Assert.True(RoleControl.m_pIns.transform.position.z > z0 + 50);
        Assert.Equal(ROW_TYPE.LEFT, RoleControl.m_pIns.CurRowType);
        Assert.True(SceneBuilder.m_pIns.m_RoadNum >= 3);
        Assert.True(SpeedManager.m_pIns.speed > SpeedManager.MIN_SPEED);
        Assert.True(Info.Gold > 0);
        Assert.Equal(Info.GetHP(), Info.MaxHP);
        Assert.Contains("MainPanel/Coin_Txt: " + Info.Gold, Log);
        Assert.Contains("MainPanel/Score_Txt: " + Info.Score, Log);
        string exception = Log.FirstOrDefault(l => l.StartsWith("Exception"));
        Assert.True(exception == null, exception);
    }

    [Fact]
    public void MinutesOfEndlessRunBuildRoadThroughTheLowShapeAndTheWaysLightningTicketAndTitanAreTaken()
    {
        // the scene's changes follow the game's random seed, taken from the time of each coin's sound: the run is started
        // again, after looking at the begin items a moment longer, until its first change (road 12, some 600 m in) goes
        // down to the low road (SceneTools picks among high, low and snow)
        for (int k = 1; ; k++)
        {
                StartRun(0, false, 0, null, null, 0.1f * k);
                Run("swipe left"); // the left lane holds no obstacle on any road
                for (int i = 0; i < 120 && SceneBuilder.m_pIns.nextSceneTypeIndex == -1; i++)
                    Run(GameObject.Find(Dialog + "/Mask") != null ? "click " + Dialog + "/Mask" : "wait 0.5");
                if (SceneBuilder.m_pIns.nextSceneTypeIndex == (int)RoadShapeType.ROAD_LOW) break;
                Assert.True(k < 15);
        }
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        System.Collections.Generic.HashSet<RoadShapeType> shapes = new System.Collections.Generic.HashSet<RoadShapeType>();
        System.Collections.Generic.Dictionary<int, GameObject> ahead = new System.Collections.Generic.Dictionary<int, GameObject>(); // the first titan, lightning and ticket seen on the road
        System.Collections.Generic.Dictionary<int, bool> passed = new System.Collections.Generic.Dictionary<int, bool>(); // each gone once the hero is past it
        bool wasTitan = false;
        // some 3 minutes of run, to the 51st road (about 3000 m); the third boss comes later (about 3500 m): the hero throws by himself
        // at a boss in his lane (RoleControl.Update), and that one (SnakeLogic) gives back half the throws, 11 damage to his 3 HP
        for (int i = 0; i < 400 && !RoleControl.m_pIns.m_bDead && SceneBuilder.m_pIns.m_RoadNum <= 50; i++)
        {
            if (GameObject.Find(Dialog + "/Mask") != null)
            {
                Run("click " + Dialog + "/Mask");
                lines.Add(Text(Dialog + "/Content"));
                Run("click " + Dialog + "/Mask");
            }
            float z = RoleControl.m_pIns.transform.position.z;
            foreach (Item_Trigger item in Object.FindObjectsOfType<Item_Trigger>())
                if (item.ItemType >= 8 && item.ItemType != 9 && !ahead.ContainsKey(item.ItemType) && item.transform.position.z > z)
                    ahead[item.ItemType] = item.gameObject;
            foreach (var pair in ahead)
                if (!passed.ContainsKey(pair.Key) && pair.Value.transform.position.z < z - 3)
                    passed[pair.Key] = !pair.Value.activeSelf;
            Run("wait 0.5");
            shapes.Add(RoadInfoManager.GetSingleton().GetRoadInfo(SceneBuilder.m_pIns.m_NextLeftRoad.m_ID).m_shapeType);
            wasTitan |= RoleRunLogic.m_pIns.BeInTitan && Bar(ProgressType.Titan);
        }
        Assert.False(RoleControl.m_pIns.m_bDead);
        Assert.True(SceneBuilder.m_pIns.m_RoadNum > 50);
        Assert.Contains(RoadShapeType.ROAD_WALL_TO_LOW, shapes);
        Assert.Contains(RoadShapeType.ROAD_LOW, shapes);
        Assert.Contains(shapes, s => s == RoadShapeType.ROAD_LOW_TO_WALL || s == RoadShapeType.ROAD_LOW_TO_HIGH || s == RoadShapeType.ROAD_LOW_TO_SNOW);
        // the pickups of the change of scene on the left lane: each taken as the hero runs through it
        Assert.True(passed[11]);
        Assert.Contains("闪电可以打中前面的对手，快试试！", lines); // the lightning's first pickup line (CSV/PKTutroailDialog)
        Assert.True(passed[8]);
        Assert.True(Info.LotteryCoinCount >= 1); // a ticket a pickup at its first level (XML/Items), on each change of scene
        Assert.True(passed[10]);
        Assert.True(wasTitan);
        string exception = Log.FirstOrDefault(l => l.StartsWith("Exception") || l.Contains("Can't found road"));
        Assert.True(exception == null, exception);
    }

    [Fact]
    public void DeathOffersRevivesTheFreeOneResumesAfterTheCountdownNoRevivingShowsTheResultAndKeepsTheBestScore()
    {
        StartRun(saved: () => { foreach (int hero in new[] { 2, 3, 4, 6, 7, 8 }) LocalInfoLogic.m_pIns.SetString(hero + "_HeroState", "ACTIVE"); });
        RunUntilDead();
        // the first death ever: a tutorial line, then a free revive
        Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask", "wait 0.5");
        Assert.Equal("免费复活", Text(Tip + "/FreeReadVideo_TitleTxt"));
        Run("click " + Tip + "/ReviveBtn", "wait 2");
        Assert.False(RoleControl.m_pIns.m_bDead);
        Assert.Equal(Info.MaxHP, Info.GetHP());
        Assert.True(GameUIController.m_pIns.m_PauseGame);
        float z = RoleControl.m_pIns.transform.position.z;
        Run("wait 3");
        Assert.False(GameUIController.m_pIns.m_PauseGame);
        Assert.True(RoleControl.m_pIns.transform.position.z > z + 5);

        // the next death: the revive is sold; unpaid, the hero stays dead
        RunUntilDead();
        Assert.Equal("购买0.1元礼包，免费复活", Text(Tip + "/FreeReadVideo_TitleTxt"));
        Android.GameActivity.Calls.Clear();
        Run("click " + Tip + "/ReviveBtn", "click " + Tip + "/SuperReviveBtn", "wait 1");
        Assert.NotNull(GameObject.Find("/UI Root/PopPackage/SpecialOffer_Package(Clone)"));
        Assert.Equal(new[] { "Billing(14)" }, Android.GameActivity.Calls); // PayThreeNet: 14 超级复活
        Assert.True(RoleControl.m_pIns.m_bDead);
        // the one hero still locked is offered with it (小明: 40 chips at 6 candy, CSV/NewRoleConfig): unlocked and charged once, then no longer offered
        GameRunningData.m_pIns.UpdateGem(300);
        Run("click " + Tip + "/UnlockBtn", "click /UI Root/PopPackage/UnLockCharacterWin(Clone)/UnlockBtn", "wait 0.5");
        Assert.NotEqual(HERO_STATE.LOCK, GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.XiaoMing].RoleRunningInfoObj.HeroState);
        Assert.Equal(60, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
        Assert.Null(GameObject.Find(Tip + "/UnlockBtn"));
        Assert.Null(GameObject.Find("/UI Root/PopPackage/UnLockCharacterWin(Clone)"));

        int gold = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue;
        Run("click " + Tip + "/NoBtn", "wait 3");
        Assert.Equal(PANEL_NAME.FINISH_PANEL, UILogic.m_pIns.CurPanelName);
        int score = Info.Score;
        Assert.Equal(score.ToString(), Text("/UI Root/FinishPanel/TotalScoreText"));
        Assert.Equal(Info.Gold.ToString(), Text("/UI Root/FinishPanel/CoinNumText"));
        Assert.Equal(gold + Info.Gold, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Assert.Equal("历史最高分" + score, Text("/UI Root/FinishPanel/text_highRecord"));
        Assert.Equal("Text_The highest", GameObject.Find("/UI Root/FinishPanel/pic_theResults").GetComponent<UISprite>().spriteName); // the first score is a new record
        Run("wait 2", "click /UI Root/FinishPanel/rankBtn", "wait 0.5"); // the local rank ladder
        Assert.Equal(PANEL_NAME.RANK_PANEL, UILogic.m_pIns.CurPanelName);

        Host.Start();
        Run("wait 3");
        Assert.Equal(score, GameRunningData.m_pIns.SingleStatisticsInfo.Score);
    }

    const string StoryDialog = "/Managers/DialogManager/Dialog(Clone)";

    /// <summary>Taps through a story's lines until the run goes.</summary>
    void PlayThroughStory()
    {
        for (int i = 0; i < 40 && GameUIController.m_pIns.m_PauseGame; i++)
            Run(GameObject.Find(StoryDialog + "/Mask") != null ? "click " + StoryDialog + "/Mask" : "wait 0.2");
    }

    [Fact]
    public void PauseHoldsTheRunBackResumesAfterTheCountdownALevelRunRestartsAndLeavesToTheMap()
    {
        StartRun();
        Run("wait 1", "click /UI Root/MainPanel/PauseBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.PAUSE_PANEL, UILogic.m_pIns.CurPanelName);
        float z = RoleControl.m_pIns.transform.position.z;
        Run("wait 1", "click /UI Root/PausePanel/BackBtn", "wait 3");
        Assert.Equal(PANEL_NAME.MAIN_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(z, RoleControl.m_pIns.transform.position.z);
        Run("wait 1.5");
        Assert.True(RoleControl.m_pIns.transform.position.z > z + 5);
        Run("click /UI Root/MainPanel/PauseBtn", "wait 0.5", "click /UI Root/PausePanel/HomeBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(0, SceneBuilder.m_pIns.m_RoadNum);

        // level 1 from the map: its pause shows the level's goals, restart runs it again from the start, leaving goes back to the map
        Run("click /UI Root/CharacterPanel/ReturnBtn", "wait 0.5", "click /UI Root/InitPanel/StartBtn", "wait 0.5");
        StartFromCharacterPanel("/UI Root/LevelChoicePanel");
        Run("click /UI Root/LevelChoicePanel/Map/Level1/LevelBtn(Clone)", "wait 0.5", "click /UI Root/LevelInfoPanel/StartBtn");
        // level 1 opens with its story (CSV/StoryLv1) once the camera has flown in; the run starts at its end
        WaitFor(() => GameObject.Find(StoryDialog) != null, 5);
        Run("click " + StoryDialog + "/Mask");
        Assert.Equal("爸爸，今天我们去乐园玩吧！", Text(StoryDialog + "/Content"));
        PlayThroughStory();
        GameRunningData.m_pIns.UpdateGem(2);
        WaitFor(() => Shown("/UI Root/MainPanel/ItemBtns/Dash"), 10); // the item buttons once the camera has caught up
        Run("click /UI Root/MainPanel/ItemBtns/Dash", "wait 0.5", "click /UI Root/MainPanel/IPDashInShop/BuyBtn", "wait 0.5");
        Assert.True(RoleControl.m_pIns.m_bDash);
        Run("click /UI Root/MainPanel/PauseBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.LEVELPAUSE_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("快乐出发", Text("/UI Root/LevelPausePanel/levelName"));
        Assert.Equal("收集5个金币", Text("/UI Root/LevelPausePanel/firstGoalDesc"));
        float length = Info.Length;
        Assert.True(length > 0);
        Run("click /UI Root/LevelPausePanel/RestartBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.MAIN_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(0, Info.Length);
        Assert.Equal(SpeedManager.MIN_SPEED, SpeedManager.m_pIns.speed); // a restart in a dash starts slow again
        PlayThroughStory();
        Run("wait 1", "click /UI Root/MainPanel/PauseBtn", "wait 0.5", "click /UI Root/LevelPausePanel/ExitBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.CHOICELEVEL_PANEL, UILogic.m_pIns.CurPanelName);
    }

    [Fact]
    public void PickedAndBoughtItemsRunWithTheirBarsTooFewCandiesAskForAPurchase()
    {
        StartRun(3);
        Run("swipe left");
        DismissDialog(); // the first number's line
        WaitFor(() => RoleRunLogic.m_pIns.InSorbCoin, 12); // the magnet on the left lane
        Assert.True(Bar(ProgressType.CPMagnet));
        DismissDialog(); // the first fruit's line
        WaitFor(() => GameObject.Find("/UI Root/MainPanel/ItemBtns/Shield") != null, 5);

        Run("click /UI Root/MainPanel/ItemBtns/Shield", "wait 0.5"); // none in the bag: the shop offers one
        Assert.True(GameUIController.m_pIns.m_PauseGame);
        Assert.Equal("X2", Text("/UI Root/MainPanel/IPShieldInShop/Gem"));
        Run("click /UI Root/MainPanel/IPShieldInShop/BuyBtn", "wait 0.5");
        Assert.True(RoleRunLogic.m_pIns.BeInShield);
        Assert.True(Bar(ProgressType.PShield));
        Assert.Equal(1, Gem);
        Assert.False(GameUIController.m_pIns.m_PauseGame);

        Run("click /UI Root/MainPanel/ItemBtns/Dash", "wait 0.5", "click /UI Root/MainPanel/IPDashInShop/BuyBtn", "wait 0.5");
        Assert.Contains("Billing(9)", Android.GameActivity.Calls);
        Assert.False(RoleControl.m_pIns.m_bDash);
        Assert.Equal(1, Gem);
        Run("click /UI Root/MainPanel/IPDashInShop/ReturnBtn", "wait 0.5");
        Assert.False(GameUIController.m_pIns.m_PauseGame);
    }

    [Fact]
    public void StudyItemsGiveTheirBuffsAndAreCountedTheCountsAreSavedWhenTheRunEnds()
    {
        StartRun(0, true);
        ItemCollectionManager collection = GameRunningData.m_pIns.CollectionManager;
        int ones = collection.PersistantCollectionMap[StudyItemType.ONE].ItemCount, apples = collection.PersistantCollectionMap[StudyItemType.APPLE_RED].ItemCount;
        Run("swipe left");
        DismissDialog(); // a number: +10 score (XML/StudyItems)
        Assert.Equal("+10", Text("/UI Root/MainPanel/ScoreBuffAnimRoot/BuffTip(Clone)/Value"));
        Assert.Equal(1, (int)collection.RunningCollectionMap[StudyItemType.ONE]);
        WaitFor(() => GameUIController.m_pIns.m_PauseGame, 12);
        int gold = Info.Gold;
        DismissDialog(); // a red apple: +5 gold
        Assert.Equal(gold + 5, Info.Gold);
        Assert.Equal("+5", Text("/UI Root/MainPanel/CoinBuffAnimRoot/BuffTip(Clone)/Value"));
        Assert.Equal(1, (int)collection.RunningCollectionMap[StudyItemType.APPLE_RED]);
        Assert.Equal(ones, (int)collection.PersistantCollectionMap[StudyItemType.ONE].ItemCount);

        Run("swipe right"); // into the parked cars
        RunUntilDead();
        Run("click " + Tip + "/NoBtn", "wait 1");
        Assert.Equal(ones + 1, (int)collection.PersistantCollectionMap[StudyItemType.ONE].ItemCount);
        Host.Start();
        Run("wait 3");
        collection = GameRunningData.m_pIns.CollectionManager;
        Assert.Equal(ones + 1, (int)collection.PersistantCollectionMap[StudyItemType.ONE].ItemCount);
        Assert.Equal(apples + 1, (int)collection.PersistantCollectionMap[StudyItemType.APPLE_RED].ItemCount);
    }

    [Fact]
    public void TheRightLanesTricksSplashMudSlowDownSpeedUpAndThrowTheHeroUpAHenByTheRoadIsKnockedOff()
    {
        StartRun();
        Run("swipe right");
        float speed = RoleControl.m_pIns.getRoleSpeed();
        WaitFor(() => MudTrpLogic.m_pIns != null, 10);
        Assert.True(MudTrpLogic.m_pIns.MudSprite.gameObject.activeInHierarchy);
        WaitFor(() => AccelerateTrickLogic.m_pIns.BInAccelerateState, 3); // the decelerate trick
        Assert.True(RoleControl.m_pIns.getRoleSpeed() < speed);
        WaitFor(() => Info.MonsterKill > 0, 5); // the hen standing by the road flies off
        Assert.Equal(1, Info.MonsterKill);
        Assert.True(Object.FindObjectOfType<RoadMonsterType3>().isFlayAway);
        WaitFor(() => RoleControl.m_pIns.getRoleSpeed() > speed * 2, 5); // the accelerate trick
        Assert.True(AccelerateTrickLogic.m_pIns.BInAccelerateState);
        WaitFor(() => BounceTrickLogic.m_pIns.BInBounceState, 3);
        Run("wait 0.5");
        Assert.True(RoleControl.m_pIns.transform.position.y > 3);
        Assert.Equal(Info.MaxHP, Info.GetHP());
        string exception = Log.FirstOrDefault(l => l.StartsWith("Exception"));
        Assert.True(exception == null, exception);
    }

    [Fact]
    public void TheStartPlaneFliesTheHeroOverTheSkyRoadAndLandsAfterItsDistance()
    {
        StartRun(0, false, 1200, "IBPlane"); // 1000 gold (XML/Items)
        Assert.Equal(200, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Run("wait 1");
        Assert.True(FlyControl.m_pIns.BeInAir);
        Assert.True(RoleControl.m_pIns.transform.position.y >= SceneBuilder4Plane.SkyHeight);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("_Plane") && t.position.y == SceneBuilder4Plane.SkyHeight);
        Assert.True(Bar(ProgressType.BPaperPlane));
        float length = Info.Length;
        WaitFor(() => !FlyControl.m_pIns.BeInAir, 10);
        Assert.True(Info.Length >= length + 250); // the plane's 300 metres, counted from the start
        Run("wait 1");
        Assert.True(RoleControl.m_pIns.transform.position.y < 1);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("_Plane"));
        Assert.False(Bar(ProgressType.BPaperPlane));
    }

    [Fact]
    public void AVipRevivesFreeThenTheDailyQuizRevivesOnARightAnswerThenTheReviveIsSold()
    {
        // a VIP 1 player after the day's refresh: one free revive (CSV/VIP) and one quiz revive, as they are saved
        StartRun(0, true, 0, null, () =>
        {
            LocalInfoLogic.m_pIns.SetInt("CurVipLevel", 1);
            LocalInfoLogic.m_pIns.SetInt("FreeReviveCount", 1);
            LocalInfoLogic.m_pIns.SetInt("ReviveAnswerChance", 1);
        });
        RunUntilDead();
        Assert.Equal("VIP免费复活", Text(Tip + "/FreeReadVideo_TitleTxt"));
        Assert.Equal("1", Text(Tip + "/VipReliveTimes_Text"));
        Run("click " + Tip + "/ReviveBtn", "wait 0.5");
        Assert.False(RoleControl.m_pIns.m_bDead);
        Assert.Equal(0, Singleton<VipRunningData>.Instance.FreeReviveCount);

        RunUntilDead();
        Assert.Equal("答对题目,免费复活！", Text(Tip + "/FreeReadVideo_TitleTxt"));
        Run("click " + Tip + "/ReviveBtn", "wait 0.5");
        Assert.Equal(0, GamePlayerPrefsData.Instance.ReviveAnswerChance);
        PreWarQuesOptionsLogic right = Object.FindObjectsOfType<PreWarQuesOptionsLogic>().First(o => o.thisOptionIsRight);
        Run("click /UI Root/PreAnswerPanel/PreWarAnsPanel/" + right.ThisOption, "wait 2.5");
        Assert.False(RoleControl.m_pIns.m_bDead);

        RunUntilDead();
        Assert.Equal("购买0.1元礼包，免费复活", Text(Tip + "/FreeReadVideo_TitleTxt"));
        Host.Start(); // both used up until the next day
        Run("wait 3");
        Assert.False(Singleton<VipRunningData>.Instance.CanRevive());
        Assert.Equal(0, GamePlayerPrefsData.Instance.ReviveAnswerChance);
    }

    [Fact]
    public void ATapThrowsTheHerosWeaponAheadWhichKnocksTheHenOffBeforeHeReachesIt()
    {
        StartRun();
        Run("swipe right");
        RoadMonsterType3 hen = null;
        WaitFor(() => (hen = Object.FindObjectOfType<RoadMonsterType3>()) != null && hen.transform.position.z < RoleControl.m_pIns.transform.position.z + 25, 10);
        float henZ = hen.transform.position.z;
        Run("tap", "wait 0.4");
        Weapon weapon = Object.FindObjectsOfType<Weapon>().Single();
        Assert.Equal(WeaponType.BigHeadWeapon, weapon.WeaponType); // the first hero's, no suit
        Assert.True(weapon.transform.position.z > RoleControl.m_pIns.transform.position.z + 2);
        WaitFor(() => Info.MonsterKill > 0, 2);
        Assert.True(hen.isFlayAway);
        Assert.True(RoleControl.m_pIns.transform.position.z < henZ - 3);
    }

    [Fact]
    public void ASeesawCarriesTwoPillowsFromTheManagersPoolAndAPillowRunIntoHurtsAndDropsBackToThePool()
    {
        StartRun();
        ObstacleQiaoqiaoban seesaw = Object.FindObjectsOfType<ObstacleQiaoqiaoban>().OrderBy(o => o.transform.position.z).First(); // the first road's middle lane, past a parked car
        BaoZhen[] pillows = seesaw.GetComponentsInChildren<BaoZhen>();
        Assert.Equal(2, pillows.Length);
        Assert.All(pillows, b => Assert.Equal("Qiaoqiaoban", b.tag));
        Run("swipe left");
        DismissDialog();
        WaitFor(() => RoleControl.m_pIns.transform.position.z > 17, 5);
        Run("swipe right");
        WaitFor(() => RoleControl.m_pIns.transform.position.z > 28, 5);
        Run("swipe left", "wait 0.5");
        Assert.Equal(Info.MaxHP - 1, Info.GetHP());
        Assert.False(seesaw.gameObject.activeSelf); // the pillow knocked off takes the seesaw with it
        Assert.All(pillows, b => Assert.True(!b.gameObject.activeSelf && b.transform.parent.name == "zzzObstacleRoot"));
    }

    /// <summary>Runs on as a player: reads a tutorial line, steps aside from what is ahead on the lane, else keeps to the lane of
    /// a boss or chest within reach and throws at it.</summary>
    void Play(float seconds, System.Func<bool> done)
    {
        for (float t = 0; t < seconds && !done(); t += 0.25f)
        {
            Run("wait 0.25");
            string aside = StepAside();
            Transform target = null;
            if (BossLogicManager.m_pIns.CurBossLogic.BStatus == BossLogic.BossStatus.NormalAppear) target = DeathControl.m_pIns.transform;
            else if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CanBeAttack) target = ChestMonsterLogicManager.m_pIns.transform;
            float dx = target == null ? 0 : target.position.x - RoleControl.m_pIns.transform.position.x;
            if (GameObject.Find(Dialog + "/Mask") != null) Run("click " + Dialog + "/Mask", "click " + Dialog + "/Mask"); // a first number's or fruit's tutorial line
            else if (aside != null) Run(aside);
            else if (Mathf.Abs(dx) > 1) Run(dx < 0 ? "swipe left" : "swipe right");
            else if (target != null) Run("tap");
        }
    }

    [Fact]
    public void AfterTheFirstBossTheChestMonsterWaitsAheadWakesAndRunsTheHerosWeaponsHurtItItDropsItsRewardsAndDiesThenTheSecondBossComes()
    {
        ChestMonsterLogic chest = null;
        int gems = 0;
        for (int k = 1; ; k++)
        {
        // a hero upgraded to level 30 (attack 69, CSV/BHSonProperty), past the chest's pause dialog, as they are saved
        StartRun(0, false, 0, null, () => { LocalInfoLogic.m_pIns.SetInt("1HP", 30); LocalInfoLogic.m_pIns.SetInt("EatMonsterPauseTip", 1); }, 0.1f * (k - 1));
        BossLogic boss = BossLogicManager.m_pIns.CurBossLogic;
        chest = ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic;
        Run("swipe left"); // off the middle lane's parked car
        Play(90, () => boss.BStatus == BossLogic.BossStatus.Dismiss);
        Assert.True(Info.Length > boss.AppearDistance); // it came after its 500 m and was killed by throws
        Assert.Equal(BossLogic.BossStatus.Dismiss, boss.BStatus);
        Assert.Equal(3, chest.CurHP); // now the chest's turn: CSV/ChestMonster row 1
        float length = Info.Length;
        Play(30, () => chest.CurState == ChestMonsterState.StartAppear);
        Assert.True(Info.Length - length >= 150); // its distance 150;300 on the road
        Assert.Equal(0, BossLogicManager.m_pIns.Index); // the next boss waits for the chest's end
        float z = chest.transform.position.z;
        Assert.True(z > RoleControl.m_pIns.transform.position.z + 20);
        Run("wait 0.2");
        Assert.Equal(z, chest.transform.position.z); // it waits until the hero is within its 20 m, then wakes and runs
        gems = Info.Gem;
        Play(20, () => chest.CurState == ChestMonsterState.Dead || chest.CurState == ChestMonsterState.Dismiss);
        if (chest.CurState != ChestMonsterState.Dismiss) break;
        Assert.True(k < 4); // a speed or bounce trick on the road can carry the hero off until the chest runs away: another run
        }
        Assert.Equal(ChestMonsterState.Dead, chest.CurState);
        Assert.Equal(gems + 1, Info.Gem); // its death reward Gem;1
        Assert.True(Object.FindObjectsOfType<DropItemAnim>().Length > 0);
        WaitFor(() => BossLogicManager.m_pIns.Index == 1, 3); // then the second boss counts down its way
        Assert.IsType<BaldLogic>(BossLogicManager.m_pIns.CurBossLogic);
        Assert.NotEqual(BossLogic.BossStatus.Dismiss, BossLogicManager.m_pIns.CurBossLogic.BStatus); // a speed trick may already have carried the hero its way
        Assert.NotNull(GameObject.Find("/UI Root/MainPanel/BossView/BossIcon2"));
        Assert.Null(GameObject.Find("/UI Root/MainPanel/BossView/BossIcon1"));
    }
}
