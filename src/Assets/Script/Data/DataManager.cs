using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 管理关卡动态加载的数据.
/// </summary>
public static class DataManager
{
    /// <summary>
    /// 所有关卡索引表。
    /// </summary>
    private static CsvData<RoadIndexData> _roadIndexsTest;

    /// <summary>
    /// 单个关卡索引表。{road id, data}
    /// </summary>
    private static Dictionary<int, CsvData<SingleRoadIndex>> _singleRoadIndex;


    /// <summary>
    /// Obstacle index for all roads. It is filled on the first RoadStuffIndex read and never
    /// cleared here.
    /// </summary>
    private static CsvData<RoadStuffIndexData> _roadStuffIndes;

    /// <summary>
    /// 關卡BOSS数据表 
    /// </summary>
    private static Dictionary<int, LevelBossConfig> _levelBossDatas;

    /// <summary>
    /// Keyed by the Id of each row in CSV/LevelBossSkill.
    /// </summary>
    private static Dictionary<int, LevelBossSkillConfig> _levelBossSkillDatas;

    /// <summary>
    /// Keyed by row Id, not by AIId. Use GetLevelBossAIList to get all rows that share one AIId.
    /// </summary>
    private static Dictionary<int, LevelBossAIConfig> _levelBossAIDatas;

    /// <summary>
    /// 所有关卡
    /// </summary>
    /// <returns><see cref="CsvData"/></returns>
    private static CsvData<RoadIndexData> _roadIndexs = null;
    /// <summary>
    /// Loaded on first read. If the asset is missing, loadResource returns null and the field stays
    /// null, so every later read tries the load again.
    /// </summary>
    public static CsvData<RoadIndexData> RoadIndexs {
        get {
            if (_roadIndexs == null) {
                _roadIndexs = loadResource<RoadIndexData>("RoadData/all_road_id_index");
            }
            return _roadIndexs;
        }
    }

    //测试
    public static CsvData<RoadIndexData> RoadIndexsTest
    {
        get
        {
            if (_roadIndexsTest == null)
            {
                _roadIndexsTest = loadResource<RoadIndexData>("RoadData/all_road_id_index1");
            }
            return _roadIndexsTest;
        }
    }

    /// <summary>
    /// 单个关卡信息。
    /// </summary>
    /// <returns><see cref="CsvData<SingleRoadIndex>"/></returns>
    /// <param name="_roadId">第几关</param>
    public static CsvData<SingleRoadIndex> SingleRoadIndex(int _roadId, bool _forceRefresh = false) {
        CsvData<SingleRoadIndex> roadIndex = null;
        if (_singleRoadIndex == null) {
            _singleRoadIndex = new Dictionary<int, CsvData<SingleRoadIndex>>();
        }

        // 强制刷新
        if (_forceRefresh) {
            // Removing a key that is not cached does nothing, so a forced refresh of an unloaded
            // road just loads it.
            _singleRoadIndex.Remove(_roadId);
        }

        if (_singleRoadIndex.ContainsKey(_roadId)) {
            roadIndex = _singleRoadIndex[_roadId];
        } else {
            // These tables are keyed by "RowName", not "Id". For example, road 3 reads
            // "RoadData/AllRoads/road_3_index".
            roadIndex = loadResource<SingleRoadIndex>("RoadData/AllRoads/road_" + _roadId + "_index", "RowName");
            // A null result is cached as well, so a missing road file is not retried until
            // _forceRefresh is passed.
            _singleRoadIndex.Add(_roadId, roadIndex);
        }

        return roadIndex;
    }

    public static CsvData<RoadStuffIndexData> RoadStuffIndex
    {
        get
        {
            if(_roadStuffIndes == null)
            {
                _roadStuffIndes = loadResource<RoadStuffIndexData>("RoadData/all_road_Stuff_index");
            }
            return _roadStuffIndes;
        }
    }

    /// <summary>
    /// 全局加载时调用.
    /// </summary>
    /// <returns>The resource.</returns>
    /// <param name="_pathName">_path name.</param>
    /// <typeparam name="T"></typeparam>
    public static CsvData<T> loadResource<T>(string _pathName, string _fieldName = "Id") where T : new()
    {
        // An empty or null path and a missing asset both return null rather than throwing.
        if (string.IsNullOrEmpty(_pathName)) return null;
        TextAsset asset = Resources.Load<TextAsset>(_pathName);
        if (asset == null) {
            return null;
        }

        CsvData<T> data = new CsvData<T>(asset.text, _fieldName, _pathName);
        // The text has already been parsed into data before the asset is released.
        Resources.UnloadAsset(asset);
        return data;
    }

    /// <summary>
    /// Refresh之前调用。
    /// </summary>
    public static void SetRoadIndexNull() {
        // Only the all-road table is reset. The test table, the stuff table and the per-road cache
        // keep their loaded data.
        _roadIndexs = null;
    }

    public static Dictionary<int, LevelBossConfig> LevelBossDatas{
        get {
            if(_levelBossDatas == null){
                _levelBossDatas = new Dictionary<int, LevelBossConfig>();
                IList<LevelBossConfig> li = CSVTools.LoadAndAnalyse<LevelBossConfig>("CSV/LevelBoss");
                for(int i = 0;i < li.Count; i++){
                    // A repeated Id in the CSV makes Dictionary.Add throw ArgumentException.
                    _levelBossDatas.Add (li[i].Id, li[i]);
                }
            }
            return _levelBossDatas;
        }
    }

    public static void ClearLevelBossDatas(){
        _levelBossDatas = null;
    }

    public static Dictionary<int, LevelBossSkillConfig> LevelBossSkillDatas{
        get {
            if(_levelBossSkillDatas == null){
                _levelBossSkillDatas = new Dictionary<int, LevelBossSkillConfig>();
                IList<LevelBossSkillConfig> li = CSVTools.LoadAndAnalyse<LevelBossSkillConfig>("CSV/LevelBossSkill");
                for(int i = 0;i < li.Count; i++){
                    _levelBossSkillDatas.Add (li[i].Id, li[i]);
                }
            }
            return _levelBossSkillDatas;
        }
    }

    public static void ClearLevelBossSkillDatas(){
        _levelBossSkillDatas = null;
    }

    public static Dictionary<int, LevelBossAIConfig> LevelBossAIDatas{
        get {
            if(_levelBossAIDatas == null){
                _levelBossAIDatas = new Dictionary<int, LevelBossAIConfig>();
                IList<LevelBossAIConfig> li = CSVTools.LoadAndAnalyse<LevelBossAIConfig>("CSV/LevelBossAI");
                for(int i = 0;i < li.Count; i++){
                    _levelBossAIDatas.Add (li[i].Id, li[i]);
                }
            }
            return _levelBossAIDatas;
        }
    }

    public static void ClearLevelBossAIDatas(){
        _levelBossAIDatas = null;
    }

    /// <summary>
    /// Scans every AI row. It returns an empty list, never null, when no row has this AIId, and it
    /// loads the AI table on first use.
    /// </summary>
    public static List<LevelBossAIConfig> GetLevelBossAIList(int AIId)
    {
        List<LevelBossAIConfig> li = new List<LevelBossAIConfig>();
        foreach(LevelBossAIConfig li_m in LevelBossAIDatas.Values)
        {
            if (li_m.AIId == AIId)
                li.Add(li_m);
        }
        return li;
    }
}
