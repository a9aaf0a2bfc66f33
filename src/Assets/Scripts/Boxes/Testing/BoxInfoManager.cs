/*
 * Gives one shared instance through Singleton<BoxInfoManager> and creates three helpers lazily, on
 * first access. These are the static box config, the runtime box state, and the player level info.
 * The level info reads the config, so touching it also loads the config.
 */
using UnityEngine;

/// <summary>
/// 箱子系统信息管理器
/// </summary>
public class BoxInfoManager
{
    public static BoxInfoManager Instance { get { return Singleton<BoxInfoManager>.Instance; } }
    private BoxInfoManager()
    {

    }

    public BoxConfigInfo BoxConfigInfo
    {
        get {
            if(_boxConfigInfo == null)
            {
                _boxConfigInfo = new BoxConfigInfo();
            }
            return _boxConfigInfo;
        }
    }

    public BoxRunningInfo BoxRunningInfo
    {
        get
        {
            if(_boxRunningInfo == null)
            {
                _boxRunningInfo = new BoxRunningInfo();
            }
            return _boxRunningInfo;
        }
    }

    public PlayerLevelInfo CurPlayerLevelInfo
    {
        get {
            if(_curPlayerLevelInfo == null)
            {
                // The STAR row must exist. Otherwise GetTreatureBox returns null and reading
                // BoxUnlockCost throws.
                _curPlayerLevelInfo = new PlayerLevelInfo(this.BoxConfigInfo.GetTreatureBox(BOX_TYPE.STAR).BoxUnlockCost);
            }
            return _curPlayerLevelInfo;
        }
    }

    private BoxConfigInfo _boxConfigInfo;
    private BoxRunningInfo _boxRunningInfo;
    private PlayerLevelInfo _curPlayerLevelInfo;
}
