/*
 * Loads the level road rows from a CSV once and turns their semicolon lists into integer lists. It
 * then serves road IDs for the current level in turn. InitLevelInfo picks the row for a level and
 * the current series and rewinds both indexes. GetNextRoadId must come after it; it steps through
 * the plain or the plane list and wraps to the start.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡路面配置：RoadIds/PlaneRoadIds为";"分隔的路面ID，ChestMonsterStrs为";"分隔的宝箱怪ID
/// </summary>
public class LevelRoadConfig
{
    public int LevelID { get; set; }
    public int Series { get; set; }
    public string RoadIds { get; set; }
    public string PlaneRoadIds { get; set; }
    public string ChestMonsterStrs { get; set; }

    public IList<int> RoadIdLst;
    public IList<int> PlaneRoadIdLst;
}

public class LevelRoadConfigManager
{
    private IList<LevelRoadConfig> configLst;
    private LevelRoadConfig curConfig;
    private int roadIndex;
    private int planeRoadIndex;

    public int CurLevelId { get; private set; }

    public static LevelRoadConfigManager Instance
    {
        get { return Singleton<LevelRoadConfigManager>.Instance; }
    }

    private LevelRoadConfigManager()
    {
        configLst = CSVTools.LoadAndAnalyse<LevelRoadConfig>("CSV/LevelRoadConfig");
        for (int i = 0; i < configLst.Count; i++)
        {
            configLst[i].RoadIdLst = toIdLst(configLst[i].RoadIds);
            configLst[i].PlaneRoadIdLst = toIdLst(configLst[i].PlaneRoadIds);
            if (configLst[i].ChestMonsterStrs == null) configLst[i].ChestMonsterStrs = string.Empty;
        }
    }

    private static IList<int> toIdLst(string _ids)
    {
        IList<int> ret = new List<int>();
        string[] arr = (_ids ?? string.Empty).Split(';');
        for (int i = 0; i < arr.Length; i++)
        {
            // Empty or blank pieces are dropped, so "3;;5;" gives [3, 5]. Any other text that is
            // not an integer makes int.Parse throw.
            if (arr[i].Trim().Length > 0) ret.Add(int.Parse(arr[i]));
        }
        return ret;
    }

    public LevelRoadConfig GetLevelRoadInfo(int _levelId, int _series)
    {
        LevelRoadConfig ret = null;
        for (int i = 0; i < configLst.Count; i++)
        {
            if (configLst[i].LevelID != _levelId) continue;
            // An exact series match wins. Otherwise the first row with the level ID is used, and
            // null comes back when no row has it.
            if (configLst[i].Series == _series) return configLst[i];
            if (ret == null) ret = configLst[i];
        }
        return ret;
    }

    /// <summary>
    /// 进入关卡，路面从头开始
    /// </summary>
    public void InitLevelInfo(int _levelId)
    {
        CurLevelId = _levelId;
        curConfig = GetLevelRoadInfo(_levelId, GameRunningData.CurLevelSeries);
        roadIndex = 0;
        planeRoadIndex = 0;
    }

    /// <summary>
    /// 下一段路面ID，路面用完后从头循环
    /// </summary>
    public int GetNextRoadId(bool _isPlane)
    {
        if (_isPlane)
        {
            // With three IDs, the indexes go 0, 1, 2, 0. An empty list makes the modulo divide by
            // zero.
            return curConfig.PlaneRoadIdLst[planeRoadIndex++ % curConfig.PlaneRoadIdLst.Count];
        }
        return curConfig.RoadIdLst[roadIndex++ % curConfig.RoadIdLst.Count];
    }
}
