/*
 * Prompt that offers to resume a saved tournament. ShowArchivePop builds the round text from a
 * saved turn and opens the popup. The continue and give-up clicks are forwarded to the
 * PKEntrancePanelLogic passed to Init, which must be called before either click.
 */
using UnityEngine;

public class PKArchiveTip : MonoBehaviour 
{
    public TweenScale PKArchivePopTween;
    public UILabel ArchiveTxt;

    PKEntrancePanelLogic pkEntrancePanelLogic;

    public void Init(PKEntrancePanelLogic _pkEntrancePanelLogic)
    {
        pkEntrancePanelLogic = _pkEntrancePanelLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            PKArchivePopTween.PlayForward();
        }
    }

    public void ShowArchivePop(int _turn)
    {
        string str = string.Empty;
        // Turns 1 to 4 map to the numerals four down to one, so turn 1 reads as round four. Any
        // other turn leaves str empty, and the label then shows no round number.
        switch (_turn)
        {
            case 1:
                str = "四";
                break;
            case 2:
                str = "三";
                break;
            case 3:
                str = "二";
                break;
            case 4:
                str = "一";
                break;
        }

        ArchiveTxt.SetText("（已保存的锦标赛进度：第" + str + "轮）");
        // The text is set before Show, so the label is already filled when the tween starts.
        Show(true);
    }

    public void Invoke_ArchivePopContinue()
    {
        pkEntrancePanelLogic.Invoke_ArchivePopContinue();
    }

    public void Invoke_ArchivePopGiveUp()
    {
        pkEntrancePanelLogic.Invoke_ArchivePopGiveUp();
    }
}
