using UnityEngine;
using System.Collections.Generic;

public class Level5Tutorial : LevelTutorialBase
{
    public override List<Content> ContentLst
    {
        get
        {
            // Needs at least ten CSV rows.
            if (contentLst == null)
            {
                var preContentLst = CSVTools.LoadAndAnalyse<TutorialDialogContent>("CSV/" + contentFileName);
                contentLst = new List<Content>();
                contentLst.Add(new Content(preContentLst[0], () =>
                    {
                        // TutorialDialogLogicNew skips the IsTutorialEnable check, so these
                        // chained lines always open.
                        TutorialDialogLogicNew(1);
                        SoundPlayerController.m_pIns.PlaySoundByName("BigHead_", "Catch them");
                    }));
                contentLst.Add(new Content(preContentLst[1], () =>
                    {
                        destroyDialog();
                        // The real game start only happens after the dialog is gone.
                        MainCameraAnimController.m_pIns.RealyStartGame();
                    }));
                contentLst.Add(new Content(preContentLst[2], () =>
                    { destroyDialog(); GameUIController.m_pIns.PauseGame(false); }));
                contentLst.Add(new Content(preContentLst[3], () =>
                    { destroyDialog(); GameUIController.m_pIns.PauseGame(false); }));
                contentLst.Add(new Content(preContentLst[4], () =>
                    {
                        DialogManager.m_pIns.ArrowTip(new Vector3(196.4f, 386.0168f, 0), new Vector3(0f, 0f, 0f), "TuturialArrow");
                        TutorialDialogLogicNew(5);
                    }));
                contentLst.Add(new Content(preContentLst[5], () =>
                    {
                        destroyDialog();
                        DialogManager.m_pIns.ResetArrowTip();
                        GameUIController.m_pIns.PauseGame(false);
                    }));
                contentLst.Add(new Content(preContentLst[6], () =>
                    {
                        TutorialDialogLogicNew(7);
                        SoundPlayerController.m_pIns.PlaySoundByName("Mum_", "Love you");
                        Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.FINISH);
                    }));
                contentLst.Add(new Content(preContentLst[7], () =>
                    {
                        TutorialDialogLogicNew(8);
                        SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Be a man");
                    })); 
                contentLst.Add(new Content(preContentLst[8], () =>
                    { destroyDialog(); }));
                contentLst.Add(new Content(preContentLst[9], () =>
                    { destroyDialog(); Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.FINISH); }));
            }
            return contentLst;
        }
    }
}
