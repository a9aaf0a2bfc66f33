// The character panel (browse, unlock, equip, upgrade), suits, parent-child mode, pre-run items (offline, a returning player).
using UnityEngine;
using Xunit;
using HeroType = GameLogicNew.RoleLogicNew.HeroType;

/// <summary>
/// Plays as a returning player whose gold and candy are set before a restart, then checks hero
/// states, levels and currency through GameRunningData.
/// </summary>
public class HeroTests : GameTest
{
    /// <summary>
    /// Tips ends with a slash so tip names can be appended directly.
    /// </summary>
    const string Panel = "/UI Root/CharacterPanel", Tips = "/UI Root/PopPackage/";

    /// <summary>A returning player (the tutorial over) with this much gold and candy, the game started again.</summary>
    void Start(int gold, int gems)
    {
        // Waits for the first start to settle before writing the tutorial state and currencies.
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        GameRunningData.m_pIns.UpdateGold(gold);
        GameRunningData.m_pIns.UpdateGem(gems);
        // Restarts the game with the values just set.
        Host.Start();
        Run("wait 3");
    }

    /// <summary>Back to the first hero (the panel shows a random one with a random suit to try): the Last button until it hides, the tried suit taken off.</summary>
    void FirstHero()
    {
        while (GameObject.Find(Panel + "/LastRoleBtn") != null) Run("click " + Panel + "/LastRoleBtn");
        // PreviewSuit returns the suit being tried on the first hero. Any suit other than FIRST is
        // clicked again to take it off.
        CLOTH_INDEX_TYPE tried = Singleton<SuitManager>.Instance.PreviewSuit(HeroType.BHSon);
        if (tried != CLOTH_INDEX_TYPE.FIRST) Run("click " + Panel + "/Suit/Suit" + tried.GetSuitIndex());
    }

    /// <summary>The endless mode's character panel: offline, the grand prix button offers the endless mode.</summary>
    void EnterEndless()
    {
        // Offline the grand prix request fails, and the failure tip's first button goes to the
        // endless mode.
        Run("click /UI Root/InitPanel/RankBtn", "wait 0.5", "click " + Tips + "RequestFailEndlessTip(Clone)/Btn1", "wait 0.5");
        FirstHero();
    }

    /// <summary>
    /// Looks the hero up by its HeroType number in the loaded hero map.
    /// </summary>
    HERO_STATE State(int hero) { return GameRunningData.m_pIns.LoadedHeroInfoMap[hero].RoleRunningInfoObj.HeroState; }
    int Level(int hero) { return GameRunningData.m_pIns.GetPropertyAndSkillLevel(hero); }
    /// <summary>
    /// A tip counts as shown while its clone exists under the pop-up root.
    /// </summary>
    bool TipShown(string tip) { return GameObject.Find(Tips + tip + "(Clone)") != null; }

    [Fact]
    public void UnlockAHeroWithGoldEquipItUpgradeItAndKeepItAfterARestart()
    {
        Start(10000, 0);
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5");
        FirstHero();
        // Two steps past the first hero reach the father.
        Run("click " + Panel + "/NextRoleBtn", "click " + Panel + "/NextRoleBtn");
        Assert.Equal("小头爸爸", Text(Panel + "/Hero/Name"));
        Assert.Equal(HERO_STATE.LOCK, State(HeroType.BHFather));
        Assert.Equal("4500", Text(Panel + "/UnlockPanel/Cost")); // 30 chips at 150 gold

        Run("click " + Panel + "/UnlockBtn", "click " + Tips + "BuyNewHeroTip(Clone)/Enough/BuyBtn", "wait 0.5");
        // 10000 minus the 4500 unlock price leaves 5500.
        Assert.Equal(5500, Gold);
        Assert.Equal(HERO_STATE.EQUIP, State(HeroType.BHFather));
        // The newly unlocked hero is equipped and the one it replaces drops to active.
        Assert.Equal(HERO_STATE.ACTIVE, State(HeroType.BHSon));
        Assert.Equal(HeroType.BHFather, GameRunningData.m_pIns.CurHeroType);
        Assert.True(TipShown("UnlockSuccessTip") || TipShown("BuyNewSuitTip")); // when a suit of the hero was being tried, it is offered instead

        Run("click " + Panel + "/UpgradeBtn", "wait 0.5", "click /UI Root/UpgradePanel/Upgrade/UpgradeBtn", "click /UI Root/UpgradePanel/Upgrade/UpgradeBtn");
        // Two paid upgrades take level 1 to level 3.
        Assert.Equal(3, Level(HeroType.BHFather));
        Assert.Equal(4900, Gold); // 200 + 400
        // The next level's cost is shown after the two paid upgrades.
        Assert.Equal("600", Text("/UI Root/UpgradePanel/Upgrade/GoldCost/Txt"));

        // Restarts to check that the hero, its level and the gold survive.
        Host.Start();
        Run("wait 3");
        Assert.Equal(HeroType.BHFather, GameRunningData.m_pIns.CurHeroType);
        Assert.Equal(3, Level(HeroType.BHFather));
        Assert.Equal(4900, Gold);
    }

    [Fact]
    public void TooLittleGoldToUpgradeOpensTheNeedMoreTipAndUpgradeAllIsUnpaid()
    {
        Start(300, 10);
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5");
        FirstHero();
        // The first upgrade costs 200 and leaves 100, so the second click cannot pay.
        Run("click " + Panel + "/UpgradeBtn", "wait 0.5", "click /UI Root/UpgradePanel/Upgrade/UpgradeBtn", "click /UI Root/UpgradePanel/Upgrade/UpgradeBtn");
        Assert.Equal(2, Level(HeroType.BHSon));
        Assert.Equal(100, Gold); // the second level costs 400
        Assert.True(TipShown("NeedMoreCoinCandyTip"));
        Assert.Equal("好可惜，金币不够了……", Text(Tips + "NeedMoreCoinCandyTip(Clone)/text_Tips"));
        Run("click " + Tips + "NeedMoreCoinCandyTip(Clone)/NoBtn");

        Android.GameActivity.Calls.Clear();
        // Upgrade-all goes to billing, which answers unpaid by default, so the level stays at 2.
        Run("click /UI Root/UpgradePanel/Upgrade/OneClickBtn", "wait 0.5");
        Assert.Equal(new[] { "Billing(15)" }, Android.GameActivity.Calls); // PayThreeNet: 15 一键满级
        Assert.Equal(2, Level(HeroType.BHSon));
    }

    [Fact]
    public void OwnedChipsLowerTheUnlockPriceShortGoldIsExchangedCandyBuysTheIronFaceManShortCandyIsUnpaid()
    {
        Start(0, 600);
        // Gives 12 chips of the third hero, so only 18 of its 30 remain to be paid for.
        GameRunningData.m_pIns.CollectionManager.GetItem(StudyItemType.MotherChip, 12);
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5");
        FirstHero();
        // Three steps past the first hero reach the mother.
        for (int i = 0; i < 3; i++) Run("click " + Panel + "/NextRoleBtn");
        Assert.Equal("12", Text(Panel + "/UnlockPanel/ChipNum"));
        Assert.Equal("4500", Text(Panel + "/UnlockPanel/Cost")); // 18 chips left at 250 gold
        Run("click " + Panel + "/UnlockBtn");
        Assert.Equal("金币不足，使用30棒棒糖兑换10000金币", Text(Tips + "BuyNewHeroTip(Clone)/NotEnough/Txt"));
        Run("click " + Tips + "BuyNewHeroTip(Clone)/NotEnough/BuyBtn", "wait 0.5");
        Assert.Equal(HERO_STATE.EQUIP, State(HeroType.BHMother));
        // The candy exchange adds 10000 gold, and the 4500 price is then taken: 0 + 10000 - 4500 =
        // 5500.
        Assert.Equal(5500, Gold);
        // The exchange cost 30 candy: 600 - 30 = 570.
        Assert.Equal(570, Gem);

        Run("click " + Panel + "/NextRoleBtn", "click " + Panel + "/UnlockBtn"); // the candy hero: 40 chips at 6
        Assert.Equal("x240", Text(Tips + "BuyNewHeroTip(Clone)/Price"));
        // 570 candy covers the 240 price, so the Enough variant of the tip is shown.
        Assert.True(GameObject.Find(Tips + "BuyNewHeroTip(Clone)/Enough") != null);

        while (GameObject.Find(Panel + "/NextRoleBtn") != null) Run("click " + Panel + "/NextRoleBtn");
        Run("click " + Panel + "/UnlockBtn");
        Assert.Equal("500", Text(Tips + "UnLockCharacterWin(Clone)/Cost/CostTxt"));
        Run("click " + Tips + "UnLockCharacterWin(Clone)/UnlockBtn", "wait 0.5");
        Assert.Equal(HERO_STATE.EQUIP, State(HeroType.IronFaceMan));
        // 570 - 500 leaves 70 candy.
        Assert.Equal(70, Gem);

        Run("click " + Panel + "/LastRoleBtn", "click " + Panel + "/LastRoleBtn", "click " + Panel + "/UnlockBtn"); // 240 candy
        // 70 candy is short of 240, so the NotEnough variant is shown and its buy button goes to
        // billing.
        Assert.True(GameObject.Find(Tips + "BuyNewHeroTip(Clone)/NotEnough") != null);
        Android.GameActivity.Calls.Clear();
        Run("click " + Tips + "BuyNewHeroTip(Clone)/NotEnough/BuyBtn", "wait 0.5");
        Assert.Equal(new[] { "Billing(17)" }, Android.GameActivity.Calls); // PayThreeNet: 17 250棒棒糖
        // The unpaid billing leaves the hero locked and the candy unchanged.
        Assert.Equal(HERO_STATE.LOCK, State(HeroType.XiaoMing));
        Assert.Equal(70, Gem);
    }

    [Fact]
    public void BuyAndDressSuitsShortCandyIsUnpaidHowToGetRoutes()
    {
        // 250 candy covers the 100-candy suit once, with 150 left over.
        Start(0, 250);
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5");
        FirstHero();
        Run("click " + Panel + "/Suit/Suit2");
        Assert.Equal("100", Text(Panel + "/Suit/Access/Price"));
        // Routes to the level that gives the suit; that level is not open yet, so a tip appears
        // and the panel stays.
        Run("click " + Panel + "/Suit/Access/GoToGetBtn"); // won in level 2, not open yet
        Assert.True(TipShown("LevelNotGoTip"));
        Run("click " + Tips + "LevelNotGoTip(Clone)/OKBtn");
        Assert.False(TipShown("LevelNotGoTip"));
        Assert.Equal(PANEL_NAME.CHARACTER_PANEL, UILogic.m_pIns.CurPanelName);
        Run("click " + Panel + "/Suit/Access/BuySuitBtn", "click " + Tips + "BuyNewSuitTip(Clone)/BuyBtn", "wait 0.5");
        Assert.Equal(150, Gem);
        Assert.True(Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.SECOND));
        Assert.True(TipShown("GetClothesSuccessPopTip"));
        // Owning the B suit raises the first hero's level cap to 15.
        Assert.Equal(15, RolePropertyManager.m_pIns.GetTrueMaxRoleLevel(HeroType.BHSon)); // a B suit opens 5 more levels
        GameObject model = CharacterManager.m_pIns[0];
        // Both the panel model and the run model wear the new suit's texture.
        Assert.Equal("BHSon_Suit2", model.GetComponent<HeroSuitManager>().HeroBody.renderer.material.mainTexture.name);
        // The head's first child becoming active is also checked.
        Assert.True(model.transform.Find("Head").GetChild(0).gameObject.activeSelf);
        Assert.Equal("BHSon_Suit2", RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>().HeroBody.renderer.material.mainTexture.name);

        Run("click " + Panel + "/Suit/Suit4", "click " + Panel + "/Suit/Access/BuySuitBtn");
        Assert.Equal("棒棒糖不足，是否花费￥15购买", Text(Tips + "BuyNewSuitTip(Clone)/NotEnough/Txt")); // 50 short: the 100-candy pack
        Android.GameActivity.Calls.Clear();
        Run("click " + Tips + "BuyNewSuitTip(Clone)/BuyBtn", "wait 0.5");
        Assert.Equal(new[] { "Billing(10)" }, Android.GameActivity.Calls); // PayThreeNet: 10 100棒棒糖
        // Unpaid billing leaves the fourth suit locked and the candy at 150.
        Assert.False(Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.FOURTH));
        Assert.Equal(150, Gem);

        Run("click " + Panel + "/Suit/Suit3", "click " + Panel + "/Suit/Access/GoToGetBtn", "wait 0.3"); // from the PK lottery, which is closed offline
        // Offline the PK route fails with its request-failed tip.
        Assert.Equal("PK活动暂未开启，请稍后再试！", Text(Tips + "RequestFailNewTip(Clone)/requestFailTipTxt"));

        // After a restart the bought suit stays unlocked and the suit never bought stays locked.
        Host.Start();
        Run("wait 3");
        Assert.True(Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.SECOND));
        Assert.False(Singleton<SuitManager>.Instance.SuitIsUnlock(HeroType.BHSon, CLOTH_INDEX_TYPE.THIRD));
    }

    [Fact]
    public void TheCharacterPanelBrowsesEveryHeroAndTriesEachOfItsSuits()
    {
        Start(0, 0);
        EnterEndless();
        int heroes = 0;
        // The counter rises after every pass, including the last one where more is false. With 8
        // heroes, 7 passes have a Next button and one final pass does not, which gives 8.
        for (bool more = true; more; heroes++)
        {
            more = GameObject.Find(Panel + "/NextRoleBtn") != null;
            // On the last hero there is no Next button, so the round trip that re-shows the hero
            // in its suit goes Last then Next instead.
            string away = more ? "/NextRoleBtn" : "/LastRoleBtn", back = more ? "/LastRoleBtn" : "/NextRoleBtn";
            for (int suit = 2; suit <= 4; suit++) // tried on, then the hero shown again in it: its appear animation, then its poses a while
                Run("click " + Panel + "/Suit/Suit" + suit, "click " + Panel + away, "click " + Panel + back, suit == 4 ? "wait 8.5" : "wait 0.5");
            // Only moves on while a Next button exists; the final pass just tries the suits.
            if (more) Run("click " + Panel + "/NextRoleBtn", "wait 1.5");
        }
        Assert.Equal(8, heroes); // HeroType BHSon..Panada
        // Any logged exception fails the test, and its text becomes the assertion message.
        string exception = Log.Find(l => l.StartsWith("Exception"));
        Assert.True(exception == null, exception);
    }

    [Fact]
    public void ParentChildModeCanBeLeftFromTheGoal()
    {
        Start(0, 0);
        const string QinZi = "/UI Root/QinZiPanel";
        // Pressing Return from the goal goes back to the rules view instead of leaving the mode.
        Run("click /UI Root/InitPanel/QinZiBtn", "wait 0.5", "click " + QinZi + "/Regulation/StartBtn", "click " + QinZi + "/ReturnBtn");
        Assert.True(GameObject.Find(QinZi + "/Regulation") != null);
        // A second Return, from the rules view, leaves for the home panel.
        Run("click " + QinZi + "/ReturnBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
    }

    /// <summary>One parent-child round: the goal's continue, the first hero, start, the middle lane until dead, no revive, the finish's continue.</summary>
    int QinZiRound()
    {
        Run("click /UI Root/QinZiPanel/Goal/ContinueBtn", "wait 0.5");
        FirstHero();
        Run("click " + Panel + "/StartBtn", "wait 0.5", "click /UI Root/ItemBeginPanel/StartBtn");
        // Waits until the run is no longer paused before counting the time to death.
        WaitFor(() => !GameUIController.m_pIns.m_PauseGame, 5);
        // At most 80 half-second waits, about 40 s, in case the hero never dies.
        for (int i = 0; i < 80 && !RoleControl.m_pIns.m_bDead; i++) Run("wait 0.5");
        // Declining the revive leads to the finish panel.
        Run("wait 1", "click /UI Root/MainPanel/rescurrectRootTrans/ResurrectTip(Clone)/NoBtn", "wait 3");
        Assert.Equal(PANEL_NAME.FINISH_PANEL, UILogic.m_pIns.CurPanelName);
        int result = (int)QinZiLogic.m_pIns.CurrentGameResult;
        // The finish panel shows the round's result as an integer.
        Assert.Equal(result.ToString(), Text("/UI Root/FinishPanel/TotalScoreText"));
        Run("click /UI Root/FinishPanel/QinZiContinueBtn", "wait 0.5");
        return result;
    }

    [Fact]
    public void ParentChildModePlaysBothRoundsComparesTheResultsAndTheWinnerSpinsTheSlot()
    {
        // Waits before writing the preference, then Start restarts the game with it set.
        Run("wait 3");
        LocalInfoLogic.m_pIns.SetInt("ReviveCount4Tutorial", 1); // died before: no tutorial revive
        Start(0, 0);
        Run("click /UI Root/InitPanel/QinZiBtn", "wait 0.5", "click /UI Root/QinZiPanel/Regulation/StartBtn", "wait 0.5");
        Assert.True(QinZiLogic.m_pIns.IsInQinZiMode);
        Assert.Equal(QinZiConfig.GoalDescMap[QinZiLogic.m_pIns.ChildInfo.CurGoal].GoalStr, Text("/UI Root/QinZiPanel/Goal/GoalTxt"));
        Assert.Equal("第一局", Text("/UI Root/QinZiPanel/Goal/GameNumber"));
        // Records whether the child plays the first round, to match results to players later.
        bool childFirst = QinZiLogic.m_pIns.ChildInfo.IsChild;
        int first = QinZiRound();
        Assert.Equal(PANEL_NAME.QINZI_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal("第二局", Text("/UI Root/QinZiPanel/Goal/GameNumber"));
        // In the second round the run shows the first result as the one to beat.
        Assert.Equal(first.ToString(), MainPanelLogic.m_pIns.FormerScore.text); // the run shows the first result to beat
        // Declining the exit question keeps the mode running.
        Run("click /UI Root/QinZiPanel/ReturnBtn", "click " + Tips + "QinZiExitTip(Clone)/NoBtn"); // leaving is asked: no stays
        Assert.True(QinZiLogic.m_pIns.IsInQinZiMode);
        int second = QinZiRound();
        Assert.Equal(PANEL_NAME.QINZIRESULT_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.Equal(first.ToString(), Text("/UI Root/QinZiResultPanel/Former/Result"));
        Assert.Equal(second.ToString(), Text("/UI Root/QinZiResultPanel/Latter/Result"));
        Assert.Equal("大头儿子", Text("/UI Root/QinZiResultPanel/Latter/Role"));
        QinZiLogic.QinZiInfo child = QinZiLogic.m_pIns.ChildInfo, parent = QinZiLogic.m_pIns.ParentInfo;
        // The child's result is the first round's when the child played first, otherwise the
        // second's.
        Assert.Equal(childFirst ? first : second, (int)child.Result);
        // A tie goes to the lower or equal distance: with both results at 100, a child distance of
        // 300 against the parent's 350 means the child wins.
        bool childWin = child.Result == parent.Result ? child.Distance <= parent.Distance : child.Result > parent.Result;
        Assert.Equal(childWin, QinZiLogic.m_pIns.ChildWin);

        Run("click /UI Root/QinZiResultPanel/LotteryBtn", "wait 0.5");
        Assert.Equal(childWin ? "请宝贝抽奖" : "请爸爸妈妈抽奖", QZSlotManager.m_pIns.LotteryResultDesc.text); // it flashes
        Run("click /UI Root/QZLotteryPanel/StartBtn");
        // Waits, within a limit of 10, until the slot has spun and the QinZi panel is back.
        WaitFor(() => UILogic.m_pIns.CurPanelName == PANEL_NAME.QINZI_PANEL, 10);
        Assert.Equal(QZSlotManager.m_pIns.GetResult(), Text("/UI Root/QinZiPanel/Result/LotteryResult"));
        // The first reward line depends on which side won.
        Assert.Equal(childWin ? "★爸爸妈妈帮宝贝买1个玩具★" : "★宝贝周末按时起床1次★", QZSlotManager.m_pIns.rewardListLab[0].text);
        Assert.False(QZSlotManager.m_pIns.gameObject.activeSelf);
        // System.Linq is not imported in this file, so FirstOrDefault is called on Enumerable
        // directly.
        string exception = System.Linq.Enumerable.FirstOrDefault(Log, l => l.StartsWith("Exception"));
        Assert.True(exception == null, exception);
    }

    [Fact]
    public void PreRunItemsAreBoughtWithGoldShortGoldOpensTheNeedMoreTip()
    {
        // 4500 gold covers the three items with 500 left, which is not enough for another plane.
        Start(4500, 0);
        EnterEndless();
        Run("click " + Panel + "/StartBtn", "wait 0.5");
        const string Items = "/UI Root/ItemBeginPanel";
        Run("click " + Items + "/IBPlane", "click " + Items + "/IBMoreHP", "click " + Items + "/IBDash");
        Assert.Equal(500, Gold); // 1000 + 1000 + 2000
        Assert.Equal("1", Text(Items + "/PlaneNum"));
        Assert.Equal("1", Text(Items + "/MoreHPNum"));
        Assert.Equal("1", Text(Items + "/DashNum"));
        // The total-coins label shows the remaining 500.
        Assert.Equal("500", Text(Items + "/TotalCoinsTxt"));

        Run("click " + Items + "/IBPlane");
        // The refused plane leaves both the gold and the plane count unchanged.
        Assert.Equal(500, Gold);
        Assert.Equal("1", Text(Items + "/PlaneNum"));
        Assert.True(TipShown("NeedMoreCoinCandyTip"));

        // a full bag (99) takes no more and keeps the gold
        GameRunningData.m_pIns.UpdateGold(1000);
        // 98 more plus the one already bought makes 99, a full bag.
        ItemClassManager.m_pIns.GetItem(GameLogicNew.ItemLogic.ItemType.IBPlane, 98);
        Run("click " + Items + "/IBPlane");
        // The full bag refuses the purchase, so the 1500 gold stays untouched.
        Assert.Equal(1500, Gold);
    }
}
