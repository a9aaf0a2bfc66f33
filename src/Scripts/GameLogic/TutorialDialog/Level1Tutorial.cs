using UnityEngine;
using System.Collections.Generic;

public class Level1Tutorial : LevelTutorialBase
{

    public override List<Content> ContentLst
    {
        get
        {
            if (contentLst == null)
            {
                // The CSV must hold at least six rows. The list is built once and cached in
                // contentLst.
                var preContentLst = CSVTools.LoadAndAnalyse<TutorialDialogContent>("CSV/" + contentFileName);
                contentLst = new List<Content>();
                contentLst.Add(new Content(preContentLst[0], () => 
                {
                    // The arrow is shown before the chain step, because TutorialDialogLogic may
                    // return false and show nothing.
                    DialogManager.m_pIns.ArrowTip(new Vector3(-65.49377f, 423.0072f, 0), new Vector3(0f, 0f, 0f), "TuturialArrow");
                    TutorialDialogLogic(1); 
                    SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "Goal detail");
                }));
                contentLst.Add(new Content(preContentLst[1], () => 
                {
                    DialogManager.m_pIns.ArrowTip(new Vector3(61.50818f, 378, 0), new Vector3(0f, 0f, 0f), "TuturialArrow");
                    TutorialDialogLogic(2);
                    SoundPlayerController.m_pIns.PlaySoundByName("Dad_", "3Stars goal");
                }));
                contentLst.Add(new Content(preContentLst[2], () =>
                {
                    destroyDialog();
                    DialogManager.m_pIns.ResetArrowTip();
                    GameUIController.m_pIns.PauseGame(false);
                }));
                contentLst.Add(new Content(preContentLst[3], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ForceClick(new Vector3(120, 295, 0f), "FingerAnim");                    
                }));
                contentLst.Add(new Content(preContentLst[4], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ForceClick(new Vector3(-140, 270, 0f), "FingerAnim");                    
                }));
                contentLst.Add(new Content(preContentLst[5], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ForceClick(new Vector3(120, 445, 0f), "FingerAnim");                    
                }));
            }
            return contentLst;
        }
    }

    /// <summary>
    /// Outside stage LV_1 this returns false and shows nothing. Inside it, the base check on
    /// IsTutorialEnable still applies.
    /// </summary>
    public override bool TutorialDialogLogic(int _index = -1)
    {
        if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
            return base.TutorialDialogLogic(_index);
        else
            return false;
    }
}
