/*
 * Boots the game through the shared host and checks the splash, the home panel, the exit prompt,
 * options and saved state. Persistence is tested by changing state, calling Host.Start and booting
 * again, so a value passes only if it survives the restart. BootTests uses the default base
 * constructor and expects device registration to fail; BootWithServerTests passes true and expects
 * it to succeed.
 */
using UnityEngine;
using Xunit;

/// <summary>The boot, panel navigation and the back key, options, saved progress.</summary>
public class BootTests : GameTest
{
    void Boot() { Run("wait 3"); }

    /// <summary>A returning player: the tutorial is over (saved as the options' switch saves it), then the game starts again.</summary>
    void BootReturningPlayer()
    {
        Boot();
        // Turns the tutorial off the way the options switch saves it; the restart then makes the
        // second Boot see a returning player.
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        Host.Start();
        Boot();
    }

    [Fact]
    public void OfflineTheSplashShowsItsLogosThenTheGameStartsToTheInitPanel()
    {
        var drawn = new System.Collections.Generic.HashSet<string>();
        // Samples at most 90 frames of 0.033 s, about three seconds, while the splash is loaded,
        // and unions each frame's drawn names so a logo drawn in any sampled frame counts.
        for (int frame = 0; frame < 90 && Application.loadedLevelName == "splash"; frame++)
        {
            drawn.UnionWith(GUI.Drawn);
            Run("wait 0.033");
        }
        Assert.Contains("logo_company", drawn);
        Assert.Contains("logo_game", drawn);
        Assert.Null(Object.FindObjectOfType<LogoGUI>());
        Boot();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.True(InitPanelLogic.m_pIns.gameObject.activeInHierarchy);
        Assert.False(UserAccount.Instance.IsDeviceRegisted);
        // Without the server, registration fails and is logged, yet no exception appears in the
        // log.
        Assert.Contains(Log, l => l.Contains("Regist Device Fail"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void EscapeOpensTheExitTipNoClosesItYesQuits()
    {
        BootReturningPlayer();
        Run("key Escape", "wait 0.2");
        // The tip is accepted under either name, though the No and Yes clicks use the cloned path.
        Assert.True(GameObject.Find("/UI Root/PopPackage/GameExitTip(Clone)") != null || GameObject.Find("/UI Root/PopPackage/GameExitTip") != null);
        Run("click /UI Root/PopPackage/GameExitTip(Clone)/NoBtn", "wait 0.2");
        Assert.Null(GameObject.Find("/UI Root/PopPackage/GameExitTip(Clone)"));
        Assert.False(Host.Quit);
        Run("key Escape", "wait 0.2", "click /UI Root/PopPackage/GameExitTip(Clone)/YesBtn");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void TheTutorialHidesTheBackAndOptionsButtons()
    {
        Boot();
        Assert.True(Singleton<TutorialControl>.Instance.IsTutorialEnable);
        // While the tutorial runs, the options button is hidden and Escape opens no exit tip.
        Assert.False(InitPanelLogic.m_pIns.SetBtn.activeSelf);
        Run("key Escape", "wait 0.2");
        Assert.Null(GameObject.Find("/UI Root/PopPackage/GameExitTip(Clone)"));
    }

    [Fact]
    public void OptionsSwitchMusicAndSoundAndShowTheVersion()
    {
        BootReturningPlayer();
        Run("click /UI Root/InitPanel/SetBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.OPTIONS_PANEL, UILogic.m_pIns.CurPanelName);
        // One click on each switch turns music and sound off, dropping both volumes to 0.
        Run("click /UI Root/OptionsPanel/MusicBtn", "click /UI Root/OptionsPanel/SoundBtn");
        Assert.False(GameRunningData.m_pIns.GameConfigInfo.MusicState);
        Assert.Equal(0f, AudioManager.m_pIns.m_MusicVolume);
        Assert.Equal(0f, AudioManager.m_pIns.m_SoundVolume);
        Run("click /UI Root/OptionsPanel/AboutBtn");
        Assert.Equal("V1.7", GameObject.Find("/UI Root/OptionsPanel").GetComponent<OptionPanelLogic>().nomalAboutVer_Lal.text);
        Run("click /UI Root/OptionsPanel/ReturnBtn", "wait 0.5");
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);

        Host.Start();
        Boot();
        Assert.False(GameRunningData.m_pIns.GameConfigInfo.MusicState);
        Assert.Equal(0f, AudioManager.m_pIns.m_MusicVolume);
        Assert.True(GameRunningData.m_pIns.GameConfigInfo.SoundState == false);
    }

    [Fact]
    public void CurrencySurvivesQuittingAndStartingAgain()
    {
        Boot();
        GameRunningData.m_pIns.UpdateGold(1234);
        GameRunningData.m_pIns.UpdateGem(7);
        // Quits before restarting, so gold and gem must be read back from storage; the float
        // values are cast to int to compare.
        Run("quit");
        Host.Start();
        Boot();
        Assert.Equal(1234, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        Assert.Equal(7, (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
    }
}

public class BootWithServerTests : GameTest
{
    public BootWithServerTests() : base(true) { }

    [Fact]
    public void WithTheServerTheDeviceRegistersAndTheServerStateArrives()
    {
        WaitFor(() => UserAccount.Instance.IsDeviceRegisted && ServerTimeManager.Instance.TickEnable && Singleton<ActivityItemManager>.Instance.ItemLst.Count > 0, 10);
        Assert.True(UserAccount.Instance.IsDeviceRegisted);
        Assert.False(string.IsNullOrEmpty(UserAccount.Instance.UID));
        Assert.True(ServerTimeManager.Instance.TickEnable);
        // With SERVER_VERSION_CODE unset the server reports 17; VersionGateTests sets 18 to
        // trigger the gate.
        Assert.Equal(17, ServerControl.m_pIns.m_ServerInfo.versionCode);
        Assert.NotEmpty(Singleton<ActivityItemManager>.Instance.ItemLst);
        Assert.Equal(PANEL_NAME.INIT_PANEL, UILogic.m_pIns.CurPanelName);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }
}
