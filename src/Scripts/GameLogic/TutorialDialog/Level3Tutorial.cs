/*
 * Builds the three-line level-three tutorial script. The first two lines close the bubble, clear
 * both hints and unpause the game. The third line moves tutorial progress to LV_5 and sets
 * UpgradeTutorial's IsForceUseItem flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level3Tutorial : LevelTutorialBase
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
                    destroyDialog();
                    DialogManager.m_pIns.ResetForceClick();
                    DialogManager.m_pIns.ResetArrowTip();
                    GameUIController.m_pIns.PauseGame(false);
                }));
                contentLst.Add(new Content(preContentLst[1], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ResetForceClick();
                    DialogManager.m_pIns.ResetArrowTip();
                    GameUIController.m_pIns.PauseGame(false);
                }));
                contentLst.Add(new Content(preContentLst[2], () =>
                {
                    destroyDialog(); 
                    // After this, LevelTutorialManager maps the LV_5 stage to the level-five
                    // tutorial.
                    Singleton<TutorialControl>.Instance.SwitchTutorialProgress(TUTORIAL_STAGE.LV_5);
                    Singleton<UpgradeTutorial>.Instance.IsForceUseItem = true;
                }));
            }

            return contentLst;
        }
    }
}
