/*
 * Base for tutorial dialog scripts. TutorialDialogLogic shows a line only while the tutorial is
 * enabled, by delegating to TutorialDialogLogicNew, which always shows it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class LevelTutorialBase : TutorialDialogBase, ITriggerTutorialDialog
{
    [SerializeField]
    protected string contentFileName = "TutorialLv0";

    public override abstract List<Content> ContentLst
    {
        get;
    }

    public virtual bool TutorialDialogLogic(int _index)
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            TutorialDialogLogicNew(_index);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Sets the index, closes the current bubble and builds the new one, with the text revealed
    /// letter by letter and bound to this object.
    /// </summary>
    public virtual void TutorialDialogLogicNew(int _index)
    {
        DialogIndex = _index;
        destroyDialog();        
        DialogObj = DialogManager.m_pIns.GetDialogPrefab<LevelTutorialBase>(ContentLst[DialogIndex], this, true);
    }

    /// <summary>
    /// Unlike LevelStoryBase.Reset, this leaves DialogIndex unchanged.
    /// </summary>
    public void Reset()
    {
        destroyDialog();
    }
}
