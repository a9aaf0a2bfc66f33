/// <summary>
/// Avatar picker window that exposes itself as m_pIns in Awake; confirm returns to the previous
/// panel.
/// </summary>
public class IconSelectPanel : BaseWin
{
    public static IconSelectPanel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }

    public void Invoke_Confirm()
    {
        UILogic.m_pIns.BringLastPanelIn();
    }
}
