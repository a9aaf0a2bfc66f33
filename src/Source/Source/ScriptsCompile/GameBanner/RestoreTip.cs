/*
 * Result popup for restoring purchases. It shows a success or failure text, and its OK click hides
 * it again.
 */
using UnityEngine;

public class RestoreTip : MonoBehaviour 
{
    public UILabel Desc;

    public void Show(bool _state, bool _success = false)
    {
        gameObject.SetActive(_state);
        // The text is chosen only when showing. With _success left at its default, the failure
        // text is shown.
        if (_state)
        {
            if (_success)
                Desc.SetText("恢复购买完成");
            else
                Desc.SetText("恢复购买失败");
        }
    }

    public void Invoke_OK()
    {
        Show(false);
    }
}
