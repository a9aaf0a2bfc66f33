//抽奖界面
public class LotteryPanelLogic : BaseWin
{
    /// <summary>
    /// Both Unity callbacks are empty, so all behaviour comes from BaseWin.
    /// </summary>
    void Start()
    {

    }

    void Update()
    {

    }
}
