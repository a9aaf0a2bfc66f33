/*
 * Loads the LevelNPCConfig rows from the CSV resource the first time they are read, then answers
 * per-level questions with linear scans over that list.
 */
using System;
using System.Collections.Generic;

public class LevelNPCConfigManager
{
    IList<LevelNPCConfig> levelNPCConfigLst;

    LevelNPCConfigManager() { }

    public IList<LevelNPCConfig> LevelNPCConfigLst
    {
        get
        {
            if (null == levelNPCConfigLst)
            {
                // The load happens only while the cached list is null. If the load returns null,
                // the next read tries again.
                levelNPCConfigLst = CSVTools.LoadAndAnalyse<LevelNPCConfig>("CSV/LevelNPCConfig");
            }
            return levelNPCConfigLst;
        }
    }

    /// <summary>
    /// Returns the first row whose LevelID matches. It throws when no row matches, so callers that
    /// are unsure should check IsNPCLevel first.
    /// </summary>
    public LevelNPCConfig GetNPCInfoByLevel(int _levelId)
    {
        for (int i = 0; i < LevelNPCConfigLst.Count; i++)
        {
            if (LevelNPCConfigLst[i].LevelID == _levelId)
            {
                return LevelNPCConfigLst[i];
            }
        }
        throw new Exception("Not NPC Level or No NPC Info 4 Level:\t" + _levelId);
    }
    public bool IsNPCLevel(int _levelId)
    {
        for (int i = 0; i < LevelNPCConfigLst.Count; i++)
        {
            if (LevelNPCConfigLst[i].LevelID == _levelId)
            {
                return true;
            }
        }
        return false;
    }
}
