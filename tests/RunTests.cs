// The run itself (J5–J11): endless run, death and revive, pause, items, study items, track, sky road.
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>Home → options (tutorial off) → character panel → start → the begin-items panel's start.</summary>
    void StartRun()
    {
        Run("wait 5", "click /UI Root/InitPanel Invoke_OptionsPanel", "click /UI Root/OptionsPanel Invoke_EnableTutorial",
            "click /UI Root/OptionsPanel Invoke_BringInLastPanel", "wait 0.5", "click /UI Root/InitPanel Invoke_CharacterPanel", "wait 0.5");
        if (GameObject.Find("/UI Root/CharacterPanel") != null) Run("click /UI Root/CharacterPanel Invoke_StartGame", "wait 0.5");
        if (GameObject.Find("/UI Root/ItemBeginPanel") == null)
        {
            // TEMP while the character panel is finished elsewhere: what CharacterPanelLogic.Invoke_StartGame does.
            UILogic.m_pIns.RegistPanel(PANEL_NAME.ITEMBEGIN_PANEL, "ItemBeginPanel");
            GameRunningData.m_pIns.RegistItemBegin();
            try { ItemBeginPanelLogic.m_pIns.InitShow(); } catch (System.Exception) { }
            UILogic.m_pIns.BringIn(PANEL_NAME.ITEMBEGIN_PANEL);
        }
        Run("click /UI Root/ItemBeginPanel/StartBtn", "wait 3");
        // TEMP while the story tutorial (LevelTutorialManager) is set up elsewhere: what its dialog's end calls.
        if (GameUIController.m_pIns.m_PauseGame) MainCameraAnimController.m_pIns.StartGameTruly();
    }

    [Fact]
    public void EndlessRun()
    {
        StartRun();
        float z0 = RoleControl.m_pIns.transform.position.z;
        Run("wait 4", "swipe left", "wait 1", "swipe up", "wait 2", "show /UI Root/MainPanel");
        CurStatistics info = RoleRunLogic.m_pIns.CurStatisticsInfo;
        Assert.True(RoleControl.m_pIns.transform.position.z > z0 + 50);
        Assert.Equal(ROW_TYPE.LEFT, RoleControl.m_pIns.CurRowType);
        Assert.True(SceneBuilder.m_pIns.m_RoadNum >= 3);
        Assert.True(SpeedManager.m_pIns.speed > SpeedManager.MIN_SPEED);
        Assert.True(info.Gold > 0);
        Assert.Contains("MainPanel/Coin_Txt: " + info.Gold, Log);
        Assert.Contains("MainPanel/Score_Txt: " + info.Score, Log);
    }
}
