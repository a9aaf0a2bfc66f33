using UnityEngine;
/// <summary>
/// 面板基类：UILogic 按 PANEL_NAME 收集各面板并控制显示
/// </summary>
public class BaseWin : MonoBehaviour
{
}
