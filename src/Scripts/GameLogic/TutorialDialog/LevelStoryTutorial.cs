using UnityEngine;
using System.Collections.Generic;

public class LevelStoryTutorial : LevelTutorialBase
{
    public override List<Content> ContentLst
    {
        get
        {
            if (contentLst == null)
            {
                var preContentLst = CSVTools.LoadAndAnalyse<TutorialDialogContent>("CSV/" + contentFileName);
                contentLst = new List<Content>();
                contentLst.Add(new Content(preContentLst[0], () => 
                    {
                        TutorialDialogLogic(1);
                        SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Waiting");
                    }));
                contentLst.Add(new Content(preContentLst[1], () => 
                    {
                        TutorialDialogLogic(2);
                        SoundPlayerController.m_pIns.PlaySoundByName("Mum_", "Game Over");
                    }));
                contentLst.Add(new Content(preContentLst[2], () => 
                    {
                        destroyDialog();
                        Singleton<LevelTargetManager>.Instance.IsInLevelModel = true;
                        // Level 1 is fixed for this tutorial.
                        int levelId = 1;
                        // Level info is set up before the first road type is read from the level
                        // data and before the level starts.
                        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo(levelId);
                        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
                        SceneBuilder.m_pIns.FirstRoadType = Singleton<BoxContentManager>.Instance.GetLevelInfo(levelId).InitSceneType;
                        GameUIController.m_pIns.Invoke_StartLevelGame();
                        CharacterManager.m_pIns.HideAll();
                        MainPanelLogic.m_pIns.InitShow();
                        UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);
                        // The main panel is brought in first, and then the init panel is pushed.
                        UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
                    }));
                contentLst.Add(new Content(preContentLst[3], () => 
                    {
                        TutorialDialogLogic(4);
                        SoundPlayerController.m_pIns.PlaySoundByName("BigHead_", "Grand Prix");
                    }));
                contentLst.Add(new Content(preContentLst[4], () => 
                    {
                        TutorialDialogLogic(5);
                        SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Chase");
                    }));
                contentLst.Add(new Content(preContentLst[5], () => 
                    {
                        MainCameraAnimController.m_pIns.StartGameTruly();
                        destroyDialog();
                        RoleRunLogic.m_pIns.PlayHeroSound("Appear2");
                        // The chain continues in the Level1Tutorial component that
                        // LevelTutorialManager maps to LV_1.
                        TutorialManager.m_pIns.SwitchTutorial(TUTORIAL_STAGE.LV_1).StartTutorial();
                    }));
            }
            return contentLst;
        }
    }
}
