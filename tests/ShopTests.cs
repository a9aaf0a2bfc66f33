/*
 * UI tests drive the game with the Run command script of clicks, waits, typing and shows, then
 * check gold, candy (Gem), item levels, lanterns and which pop-ups exist. Each offline ShopTests
 * fact starts on the character panel: the constructor turns the tutorial off before Host.Start and
 * then presses start. Paid makes billing succeed only for the commands it wraps; outside it a
 * purchase records a Billing call in GameActivity.Calls and grants nothing. The online classes
 * pass true to the base constructor, and RoleGiftTests fixes the server clock while that
 * constructor runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Powerups shop, in-app purchases through the billing stand-in, pop-up packages, lantern shop (offline, a returning player).
public class ShopTests : GameTest
{
    public ShopTests()
    {
        Run("wait 3");
        // The flag is changed after the first wait and before Host.Start, so the game starts up
        // already treating the player as past the tutorial.
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false); // a returning player: the first-run tutorial locks the shop
        Host.Start();
        Run("wait 3", "click /UI Root/InitPanel/StartBtn", "wait 1");
    }

    int Lanterns { get { return (int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount; } }
    int Level(int item) { return ItemClassManager.m_pIns.GetCurLevel(item); }
    /// <summary>
    /// Pop-ups are instantiated clones under PopPackage, hence the "(Clone)" suffix;
    /// GameObject.Find skips inactive objects, so this is false whether the tip was destroyed or
    /// only hidden.
    /// </summary>
    bool TipShown(string tip) { return GameObject.Find("/UI Root/PopPackage/" + tip + "(Clone)") != null; }
    void Paid(params string[] commands)
    {
        // Resetting in finally keeps a failing command from leaving billing paid for the later
        // steps of the fact.
        Android.GameActivity.BillingPaid = true;
        try { Run(commands); }
        finally { Android.GameActivity.BillingPaid = false; }
    }

    [Fact]
    public void ShopUpgradesItemsExchangesCandyAndSellsPayBoxes()
    {
        // Starts with 600 gold and 100 candy; the magnet's level 1 to 2 upgrade costs 500, leaving
        // the 100 gold that cannot pay for the dash.
        GameRunningData.m_pIns.UpdateGold(600);
        GameRunningData.m_pIns.UpdateGem(100);
        int magnet = Level(GameLogicNew.ItemLogic.ItemType.ICPMagnet), dash = Level(GameLogicNew.ItemLogic.ItemType.ICPDash);
        Run("click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click /UI Root/PowerupsPanel/CardProp");
        Run("click /UI Root/PowerupsPanel/TabProp/ICPMagnet/UpgradeBtn", "click /UI Root/PowerupsPanel/TabProp/ICPDash/UpgradeBtn");
        Assert.Equal(magnet + 1, Level(GameLogicNew.ItemLogic.ItemType.ICPMagnet));
        Assert.Equal(dash, Level(GameLogicNew.ItemLogic.ItemType.ICPDash)); // 100 gold left: not enough, the exchange tip offers 30 candy for 10000
        Assert.Equal(100, Gold);
        // Worked numbers: 100 + 10000 = 10100 gold and 100 - 30 = 70 candy.
        Run("click /UI Root/PopPackage/NeedMoreCoinCandyTip(Clone)/GemExCoinBtn");
        Assert.Equal(10100, Gold);
        Assert.Equal(70, Gem);
        Assert.False(TipShown("NeedMoreCoinCandyTip"));

        // This exchange trades 60 candy for 25000 gold: 10100 + 25000 = 35100 and 70 - 60 = 10.
        Run("click /UI Root/PowerupsPanel/CardGold", "click /UI Root/PowerupsPanel/TabGold/Exchange1", "show /UI Root/PopPackage/ExchangeCoinSuccessTip(Clone)");
        Assert.Equal(35100, Gold);
        Assert.Equal(10, Gem);
        Assert.Contains("ExchangeCoinSuccessTip(Clone)/coinNumTxt: 金币X25000", Log);

        Android.GameActivity.Calls.Clear();
        // Calls is cleared first so the check below sees only the billing request made by this
        // purchase.
        Run("click /UI Root/PowerupsPanel/CardPackage", "click /UI Root/PowerupsPanel/TabPackage/GoldBox", "click /UI Root/PopPackage/CheckPayBoxTip(Clone)/BuyBtn");
        Assert.Contains("Billing(10)", Android.GameActivity.Calls); // 60 candy a gold box: short by 50, the 100-candy pack is offered
        Assert.Equal(10, Gem);
        Assert.Equal(PANEL_NAME.POWERUPS_PANEL, UILogic.m_pIns.CurPanelName);

        // UpdateGem adds, so candy becomes 10 + 50 = 60, exactly one gold box.
        GameRunningData.m_pIns.UpdateGem(50);
        Run("click /UI Root/PowerupsPanel/TabPackage/GoldBox", "click /UI Root/PopPackage/CheckPayBoxTip(Clone)/BuyBtn", "wait 1");
        Assert.Equal(PANEL_NAME.OPENBOX_PANEL, UILogic.m_pIns.CurPanelName);
        // Only bounds are checked because the box's contents add gold and may add a little candy
        // on top of the 0 left after paying.
        Assert.True(Gold > 35100);
        Assert.InRange(Gem, 0, 10);
    }

    [Fact]
    public void EachPropUpgradesForItsPriceLevelByLevelToItsTop()
    {
        // XML/Items: level 1 to 2 costs 500 gold, 2 to 3 1500; box fever, jump, plane, heal and lottery have two levels
        var props = new[] { ("IBPlane", 3), ("IBDash", 3), ("ICPBoxFever", 2), ("ICPMagnet", 3), ("ICPDash", 3), ("ICPJump", 2), ("ICPPlane", 2), ("ICPHealHP", 2), ("ICPLottery", 2) };
        // Exactly the full cost: four three-level props at 500 + 1500 each make 8000, and five
        // two-level props at 500 each make 2500, so 10500 in all.
        GameRunningData.m_pIns.UpdateGold(10500);
        int start = Gold;
        Run("click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click /UI Root/PowerupsPanel/CardProp");
        foreach (var (name, top) in props)
        {
            int type = GameLogicNew.ItemLogic.ItemType.GetTypeByName(name);
            string row = "/UI Root/PowerupsPanel/TabProp/" + name;
            // Every prop must start at level 1; each click raises one level until the top from the
            // list is reached.
            for (int level = 1; level < top; level++)
            {
                int gold = Gold;
                Assert.Equal(level, Level(type));
                Run("click " + row + "/UpgradeBtn");
                Assert.Equal(level + 1, Level(type));
                Assert.Equal(gold - (level == 1 ? 500 : 1500), Gold);
            }
            // at the top: no button or price, the full-level mark instead
            Assert.True(!Shown(row + "/UpgradeBtn") && !Shown(row + "/Currency") && Shown(row + "/FullLevel"));
        }
        Assert.Equal(start - 10500, Gold);
        // Any logged line starting with "Exception" fails the fact, even though every level check
        // passed.
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void CandyPurchaseIsUnpaidThenPaidGrantsDoubleFirstCandy()
    {
        Run("click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click /UI Root/PowerupsPanel/CardCandy");
        Android.GameActivity.Calls.Clear();
        // Without Paid the request still goes out as Billing(9), but no candy arrives.
        Run("click /UI Root/PowerupsPanel/TabCandy/BuyCandy1");
        Assert.Contains("Billing(9)", Android.GameActivity.Calls);
        Assert.Equal(0, Gem);

        Paid("click /UI Root/PowerupsPanel/TabCandy/BuyCandy2", "show /UI Root/PopPackage/SuccessPayTip(Clone)");
        Assert.Equal(200, Gem); // 100 candy, doubled on the first candy purchase
        Assert.Contains("SuccessPayTip(Clone)/SuccessIntroduce: 棒棒糖X200", Log);
        // FirstBuyGem is set to 1 by the first candy purchase and is what ends the doubling.
        Assert.Equal(1, LocalInfoLogic.m_pIns.GetInt("FirstBuyGem", 0));
        Run("click /UI Root/PopPackage/SuccessPayTip(Clone)/CloseBtn");
        Paid("click /UI Root/PowerupsPanel/TabCandy/BuyCandy1");
        // The second purchase is not doubled: 200 + 20 = 220, so this pack holds 20 candy.
        Assert.Equal(220, Gem);
    }

    [Fact]
    public void PackagesOpenCloseAndSellTheirGoods()
    {
        Run("click /UI Root/CharacterPanel/summerPackageObj");
        Assert.True(TipShown("SummerPackageTip"));
        Run("click /UI Root/PopPackage/SummerPackageTip(Clone)/CloseBtn");
        Assert.False(TipShown("SummerPackageTip"));

        // Unpaid, the super package grants nothing and shows no tip.
        Run("click /UI Root/CharacterPanel/PowerupsBtn", "wait 1", "click /UI Root/PowerupsPanel/CardPackage", "click /UI Root/PowerupsPanel/TabPackage/SuperBtn");
        Assert.Equal(0, Gold);
        Assert.False(TipShown("SuperPackageTip"));
        int shields = ItemClassManager.m_pIns.GetItemSurplusNumber(GameLogicNew.ItemLogic.ItemType.IPShield);
        // A paid super package gives 45000 gold, 80 candy and three shields, and its tip shows the
        // Bought mark.
        Paid("click /UI Root/PowerupsPanel/TabPackage/SuperBtn");
        Assert.Equal(45000, Gold);
        Assert.Equal(80, Gem);
        Assert.Equal(shields + 3, ItemClassManager.m_pIns.GetItemSurplusNumber(GameLogicNew.ItemLogic.ItemType.IPShield));
        Assert.NotNull(GameObject.Find("/UI Root/PopPackage/SuperPackageTip(Clone)/Bought"));
        Run("click /UI Root/PopPackage/SuperPackageTip(Clone)/CloseBtn");
        Assert.False(TipShown("SuperPackageTip"));

        Paid("click /UI Root/PowerupsPanel/TabPackage/AllHeroBtn");
        Assert.True(PopPackageLogic.m_pIns.SuccessBuyAllHeroPop.activeSelf);
        // The all-heroes package activates even the locked heroes and stores SuperRoleFlag as the
        // string "true".
        Assert.Equal(HERO_STATE.ACTIVE, GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.BHMother].RoleRunningInfoObj.HeroState);
        Assert.Equal("true", LocalInfoLogic.m_pIns.GetString("SuperRoleFlag", ""));
    }

    [Fact]
    public void LanternShopExchangesGiftsOnceAndSuits()
    {
        // 260 lanterns is too few for the 300-lantern suit but enough for the gifts below.
        GameRunningData.m_pIns.AcceptReward(ChipType.Lantern, 260);
        // Sugar's third suit is got in the lantern shop: its "go to get" opens the shop.
        string step = "NextRoleBtn"; // the panel may open on a locked hero past her: then back
        // At most 16 steps; when NextRoleBtn is gone at the end of the list, the walk turns back
        // through LastRoleBtn until Sugar is the browsed hero.
        for (int i = 0; i < 16 && CharacterPanelLogic.m_pIns.PreSeeRoleType != (int)GameLogicNew.RoleLogicNew.HeroType.Sugar; i++)
        {
            if (GameObject.Find("/UI Root/CharacterPanel/" + step) == null) step = "LastRoleBtn";
            Run("click /UI Root/CharacterPanel/" + step);
        }
        Run("click /UI Root/CharacterPanel/Suit/Suit3", "click /UI Root/CharacterPanel/Suit/Access/GoToGetBtn", "wait 1", "click /UI Root/LanternShopPanel/TabClothes/Suit6/ExchangeBtn");
        Assert.True(TipShown("ExchangeFailTip")); // the suit costs 300
        // A failed exchange takes no lanterns.
        Assert.Equal(260, Lanterns);

        Run("click /UI Root/PopPackage/ExchangeFailTip(Clone)/CloseBtn", "click /UI Root/LanternShopPanel/CardGifts", "click /UI Root/LanternShopPanel/TabGifts/Gift5/ExchangeBtn");
        // Gift 5 costs 200 lanterns (260 - 200 = 60) and grants 10000 gold and 50 candy.
        Assert.Equal(60, Lanterns);
        Assert.Equal(10000, Gold);
        Assert.Equal(50, Gem);
        Assert.True(TipShown("ExchangeAwardSuccessTip"));
        Assert.Null(GameObject.Find("/UI Root/LanternShopPanel/TabGifts/Gift5")); // once only
        Run("click /UI Root/PopPackage/ExchangeAwardSuccessTip(Clone)/CloseBtn", "click /UI Root/LanternShopPanel/TabGifts/Gift1/ExchangeBtn");
        // Gift 1 adds 5000 gold and costs 50 lanterns, which leaves 10.
        Assert.Equal(15000, Gold);

        GameRunningData.m_pIns.AcceptReward(ChipType.Lantern, 300);
        Run("click /UI Root/LanternShopPanel/CardClothes", "click /UI Root/LanternShopPanel/TabClothes/Suit6/ExchangeBtn");
        // Worked numbers: 10 + 300 - 300 = 10 after the suit.
        Assert.Equal(10, Lanterns);
        Assert.True(Singleton<SuitManager>.Instance.SuitIsUnlock(ChipType.SuagrCloth_A));
        Assert.Null(GameObject.Find("/UI Root/LanternShopPanel/TabClothes/Suit6"));
    }
}

// Redeem codes checked by the server stand-in.
public class ShopTestsOnline : GameTest
{
    /// <summary>
    /// The base constructor is passed true for the online setup; the wait lets start-up finish
    /// before each fact sets its own state.
    /// </summary>
    public ShopTestsOnline() : base(true) { Run("wait 3"); }


    /// <summary>The options panel's redeem button, the code typed into the tip's field, submit.</summary>
    void Redeem(string code)
    {
        // The code is typed into the CDK field of the redeem tip before it is submitted.
        Run("click /UI Root/OptionsPanel/redeemBtn", "click /UI Root/PopPackage/RedeemGiftTip(Clone)/CDK", "type " + code, "click /UI Root/PopPackage/RedeemGiftTip(Clone)/SubmitBtn");
    }

    [Fact]
    public void RedeemCodeGrantsItsAwardOnceThenFails()
    {
        // Redeeming needs an account UID, so the fact waits up to 3 for the UID to become
        // non-empty before starting the game.
        WaitFor(() => UserAccount.Instance.UID != "", 3);
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false); // a returning player
        Host.Start();
        Run("wait 3");
        PastTheTutorialTakingTodaysAward();
        int gold = Gold, gems = Gem;
        Run("click /UI Root/InitPanel/SetBtn", "wait 0.5");
        Redeem("runner2015");
        // The tip closes once the server answers, so its closing marks the end of the request,
        // with up to 9 to wait.
        WaitFor(() => !PopPackageLogic.m_pIns.redeemGiftTipObj.gameObject.activeSelf, 9);
        // The code grants 2000 gold and 20 candy.
        Assert.True(PopPackageLogic.m_pIns.redeemGiftSuccessTipObj.gameObject.activeSelf);
        Assert.Equal(gold + 2000, Gold);
        Assert.Equal(gems + 20, Gem);

        Assert.False(PopPackageLogic.m_pIns.RedeemFailedPanel.activeSelf);
        Redeem("runner2015");
        WaitFor(() => !PopPackageLogic.m_pIns.redeemGiftTipObj.gameObject.activeSelf, 9);
        // A code already used shows the failure panel and not the network-failure panel, and it
        // grants nothing more.
        Assert.True(PopPackageLogic.m_pIns.RedeemFailedPanel.activeSelf);
        Assert.False(PopPackageLogic.m_pIns.RedeemNetFailedPanel.activeSelf);
        Assert.Equal(gold + 2000, Gold);
        Run("click /UI Root/PopPackage/RedeemFailedPanel/CloseBtn");
        Assert.False(PopPackageLogic.m_pIns.RedeemFailedPanel.activeSelf);
    }
}

/// <summary>At noon, when the server puts the role gifts on sale: the character panel offers the browsed locked hero's package.</summary>
public class RoleGiftTests : GameTest
{
    /// <summary>
    /// Returns true only so that it can be called from a field initializer.
    /// </summary>
    static bool Clock(string time) { System.Environment.SetEnvironmentVariable("SERVER_TIME", time); return true; }
    /// <summary>
    /// Field initializers run before the base constructor, so SERVER_TIME is already set while
    /// GameTest(true) starts the online game.
    /// </summary>
    readonly bool m_Clock = Clock("2026-12-10 12:30:00");
    /// <summary>
    /// The constructor body runs after the base constructor, so the variable is cleared only once
    /// the clock has been read at start-up.
    /// </summary>
    public RoleGiftTests() : base(true) { System.Environment.SetEnvironmentVariable("SERVER_TIME", null); }

    [Fact]
    public void AtNoonALockedHerosPackageOpensFromTheCharacterPanel()
    {
        Run("wait 3");
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Host.Start();
        Run("wait 3");
        PastTheTutorialTakingTodaysAward();
        // Waits up to 5 for the role gifts to be enabled at the noon server time.
        WaitFor(() => Singleton<RoleGiftManager>.Instance.EnableGodGift, 5);
        // the summer package comes first, once; the next visit offers the role gifts
        Run("click /UI Root/InitPanel/StartBtn", "wait 0.5", "click /UI Root/CharacterPanel/ReturnBtn", "wait 0.5", "click /UI Root/InitPanel/StartBtn", "wait 0.5");
        while (GameObject.Find("/UI Root/CharacterPanel/LastRoleBtn") != null) Run("click /UI Root/CharacterPanel/LastRoleBtn");
        // From the first hero in the list, two steps forward reach the locked hero whose package
        // is offered.
        Run("click /UI Root/CharacterPanel/NextRoleBtn", "click /UI Root/CharacterPanel/NextRoleBtn");
        // The summer package was already shown on the first visit, so the panel now offers the
        // role gift instead.
        Assert.Null(GameObject.Find("/UI Root/CharacterPanel/summerPackageObj"));
        Run("click /UI Root/CharacterPanel/mrRightPackageObj");
        Assert.NotNull(GameObject.Find("/UI Root/PopPackage/MrRightPackageTip(Clone)"));
        Run("click /UI Root/PopPackage/MrRightPackageTip(Clone)/CloseBtn");
        Assert.Null(GameObject.Find("/UI Root/PopPackage/MrRightPackageTip(Clone)"));
    }
}
