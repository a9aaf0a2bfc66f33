/*
 * Exit-confirmation tip that toggles its own visibility and forwards yes/no presses to the
 * InitPanelLogic passed to Init, which must be called before either button.
 */
using UnityEngine;

public class GameExitTip : MonoBehaviour
{
    private InitPanelLogic initPanelLogic;

    // 初始化
    public void Init(InitPanelLogic _initPanelLogic)
    {
        this.initPanelLogic = _initPanelLogic;
    }

    // 显示设置
    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    // 调用退出
    public void Invoke_ExitGameTipYes()
    {
        initPanelLogic.Invoke_ExitGameTipYes();
    }

    public void Invoke_ExitGameTipNo()
    {
        initPanelLogic.Invoke_ExitGameTipNo();
    }
}
