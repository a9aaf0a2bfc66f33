/// <summary>
/// PK进度：当前模式、回合与主题，存于本地，下次进入PK可继续
/// </summary>
public class PKProgressInfo
{
    private int curTurnID;
    private int curModelID;
    private int curThemeID;

    /// <summary>
    /// 回合变化后需重新随机主题
    /// </summary>
    public bool TurnIDChange;

    public PKProgressInfo(int _turnID, int _modelID, int _themeID)
    {
        curTurnID = _turnID;
        curModelID = _modelID;
        curThemeID = _themeID;
    }

    public int CurTurnID
    {
        get { return curTurnID; }
        set
        {
            // TurnIDChange is raised only on a real change and nothing here clears it; the value
            // is stored under PKCurTurnID even when unchanged.
            if (curTurnID != value)
            {
                TurnIDChange = true;
            }
            curTurnID = value;
            LocalInfoLogic.m_pIns.SetInt("PKCurTurnID", value);
        }
    }

    public int CurModelID
    {
        get { return curModelID; }
        set
        {
            curModelID = value;
            LocalInfoLogic.m_pIns.SetInt("PKCurModelID", value);
        }
    }

    public int CurThemeID
    {
        get { return curThemeID; }
        set
        {
            curThemeID = value;
            LocalInfoLogic.m_pIns.SetInt("PKCurThemeID", value);
        }
    }

    /// <summary>
    /// 加载上次PK进度
    /// </summary>
    public void LoadLocalArchive()
    {
        // Each key falls back to the field's current value, so with no saved key the constructor's
        // value stays; the fields are set directly, so TurnIDChange is not raised and nothing is
        // written back.
        curTurnID = LocalInfoLogic.m_pIns.GetInt("PKCurTurnID", curTurnID);
        curModelID = LocalInfoLogic.m_pIns.GetInt("PKCurModelID", curModelID);
        curThemeID = LocalInfoLogic.m_pIns.GetInt("PKCurThemeID", curThemeID);
    }

    /// <summary>
    /// 本次锦标赛结束，清除进度
    /// </summary>
    public void SetFinish()
    {
        // -1 marks no progress; the fields are set directly and the keys deleted, so a later
        // LoadLocalArchive keeps -1 and TurnIDChange is left as it was.
        curTurnID = -1;
        curModelID = -1;
        curThemeID = -1;
        LocalInfoLogic.m_pIns.DeleteKey("PKCurTurnID");
        LocalInfoLogic.m_pIns.DeleteKey("PKCurModelID");
        LocalInfoLogic.m_pIns.DeleteKey("PKCurThemeID");
    }
}
