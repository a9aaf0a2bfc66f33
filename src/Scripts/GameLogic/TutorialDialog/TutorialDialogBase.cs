/*
 * Holds the shared state for dialog scripts: the current line index, the cached line list and the
 * live bubble object. A first tap finishes revealing the text, and a second tap runs the current
 * line's action.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TutorialDialogBase : MonoBehaviour, IInvokeAction
{
    public int DialogIndex = 0;
    protected List<Content> contentLst;
    public GameObject DialogObj;

    public abstract List<Content> ContentLst
    {
        get;
    }

    protected virtual void destroyDialog()
    {
        if (DialogObj != null)
        {
            Destroy(DialogObj);
            DialogObj = null; 
        }
    }

    public virtual void Invoke_NextAction()
    {
        if (UIDialogShow.m_pIns.ShowOver)
        {
            // The action must not be null here. LevelStory builds null actions, but LevelStoryBase
            // overrides this method.
            ContentLst[DialogIndex].NextAction();
        }
        else
            UIDialogShow.m_pIns.ShowTextAll();
    }
}
