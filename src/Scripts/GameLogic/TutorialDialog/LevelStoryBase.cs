/*
 * Base for per-level story dialogs. Lines advance by taps through Invoke_NextAction, and the last
 * line hands control to the game.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LevelStoryBase : TutorialDialogBase, ITriggerStoryDialog
{
    [SerializeField]
    protected string contentFileName = "TutorialLv0";

    public override abstract List<Content> ContentLst
    {
        get;
    }

    public virtual void StoryDialogLogic(int _index = -1)
    {
        if (_index != -1 && _index >= DialogIndex)
            DialogIndex = _index;
        destroyDialog();
        DialogObj = DialogManager.m_pIns.GetDialogPrefab<LevelStoryBase>(ContentLst[DialogIndex], this, false);
    }

    public void Reset()
    {
        DialogIndex = 0;
        destroyDialog();
    }

    /// <summary>
    /// A first tap while the text is still being shown reveals it all. The next tap moves on, or on
    /// the last line closes the bubble, starts the game, unpauses and records the level as played.
    /// </summary>
    public override void Invoke_NextAction()
    {
        if (UIDialogShow.m_pIns.ShowOver)
        {
            if (ContentLst.Count - 1 == DialogIndex)
            {
                destroyDialog();
                MainCameraAnimController.m_pIns.RealyStartGame();
                GameUIController.m_pIns.PauseGame(false);
                Singleton<LevelStoryManager>.Instance.RecordPlay(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
            }
            else
                StoryDialogLogic(DialogIndex + 1);
        }
        else
            UIDialogShow.m_pIns.ShowTextAll();
    }
}
