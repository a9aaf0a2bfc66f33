using UnityEngine;
using System.Collections.Generic;

public class Level2Tutorial : LevelTutorialBase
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
                        DialogManager.m_pIns.ForceClick(new Vector3(30, 440, 0f), "FingerAnim");
                    }));
                contentLst.Add(new Content(preContentLst[1], () =>
                    {
                        destroyDialog();
                        // Sets the static flag that TutorialAttack reads. No prompt is shown here.
                        TutorialAttack.AtkTutorialFlag = true;
                    }));
                contentLst.Add(new Content(preContentLst[2], () =>
                {
                    TutorialDialogLogic(3);
                    SoundPlayerController.m_pIns.PlaySoundByName("MeiXian_", "Prop");
                }));
                contentLst.Add(new Content(preContentLst[3], () =>
                { destroyDialog(); GameUIController.m_pIns.PauseGame(false); }));
                contentLst.Add(new Content(preContentLst[4], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ForceClick(new Vector3(-170, 985, 0f), "FingerAnim");
                    // This arrow is rotated -146 degrees about z, unlike the unrotated arrows in
                    // the other scripts.
                    DialogManager.m_pIns.ArrowTip(new Vector3(-119, 825, 0f), new Vector3(0f, 0f, -146f), "TuturialArrow");
                }));
                contentLst.Add(new Content(preContentLst[5], () => 
                {
                    destroyDialog();
                    DialogManager.m_pIns.ForceClick(new Vector3(150, 580, 0f), "FingerAnim");
                }));
                contentLst.Add(new Content(preContentLst[6], () => 
                {
                    destroyDialog();
                    // The powerups panel's scroll bar is locked through BanScrollBar before the
                    // prompt points into that panel.
                    PowerupsPanelLogic.m_pIns.BanScrollBar();
                    DialogManager.m_pIns.ForceClick(new Vector3(160, 845, 0f), "FingerAnim"); 
                }));
                contentLst.Add(new Content(preContentLst[7], () =>
                    {
                        destroyDialog();
                        DialogManager.m_pIns.ForceClick(new Vector3(30, 260, 0f), "FingerAnim");
                    }));                
            }

            return contentLst;
        }
    }
}
