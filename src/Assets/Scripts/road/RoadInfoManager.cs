/*
 * Keeps every RoadInfo by ID in a singleton created on first use. Init builds one RoadInfo per row
 * of the road index table and computes its lengths. Placement data for a road is parsed only on
 * the first GetRoadInfo for that ID; IsInitFinished then stops it being parsed again. The random
 * pickers filter the map by type, difficulty and shape. Init must run first, because every lookup
 * indexes m_RoadMap directly.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RoadInfoManager
{
    private Dictionary<RoadID, RoadInfo> m_RoadMap;           //路面数据
    /// <summary>
    /// Scratch lists reused by the two random pickers. They are cleared after each successful pick
    /// and are empty whenever no road matched.
    /// </summary>
    private System.Collections.Generic.List<RoadID> list = new System.Collections.Generic.List<RoadID>();
    private System.Collections.Generic.List<RoadID> planeList = new System.Collections.Generic.List<RoadID>();
    
    private RoadInfoManager()
    {
        m_RoadMap = new Dictionary<RoadID, RoadInfo>();
    }
    
    private static RoadInfoManager m_pInstance = null;
    public static RoadInfoManager GetSingleton()
    {
        if (m_pInstance == null)
        {
            m_pInstance = new RoadInfoManager();
        }
        return m_pInstance;
    }

    private void AddRoad(RoadInfo info, RoadID id_right, RoadID id_both)
    {
        info.CalRoadLength();
        m_RoadMap.Add(info.m_ID, info);
    }

    /// <summary>
    /// CalRoadLength runs before the road is stored, so length and turn data are ready for lookups.
    /// Dictionary.Add throws on a duplicate road ID, so calling Init twice throws too.
    /// </summary>
    private void AddRoad(RoadInfo info)
    {
        info.CalRoadLength();
        m_RoadMap.Add(info.m_ID, info);
    }
      

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an ID that Init did not load.
    /// </summary>
    public RoadInfo GetRoadInfo( RoadID id)
    {
        RoadInfo info = checkDetailRoadInfo(id);
        return info;
    }

    /// <summary>
    /// Each row of the road's table is sorted by the prefix of RowName, tested in the order below.
    /// Rows with no known prefix are ignored. ID2 is cast to the enum of each category, and Others
    /// carries extra per-category data parsed as integers or floats.
    /// </summary>
    private RoadInfo checkDetailRoadInfo(RoadID _roadID)
    {
        RoadInfo _roadInfo = m_RoadMap[_roadID];
        if (!_roadInfo.IsInitFinished)
        {
            CsvData<SingleRoadIndex> _singleRoadIndexData = DataManager.SingleRoadIndex((int)_roadID, false);
            for (int i = 0; i < _singleRoadIndexData.Objects.Count; i++)
            {
                SingleRoadIndex _singleRoadIndex = _singleRoadIndexData.Objects[i];
                if (_singleRoadIndex.RowName.StartsWith("CoinGroup"))
                {
                    _roadInfo.m_CoinList.Add(new CoinListPosInfo((CoinListID)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Obstacle"))
                {
                    // Only ID2 values 21 and 22 also read an animation type from Others.
                    if (_singleRoadIndex.ID2 == 22 || _singleRoadIndex.ID2 == 21)
                    {
                        _roadInfo.ObstacleInfoLst.Add(new ObstacleInfo((ObstacleType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale, (AnimType)int.Parse(_singleRoadIndex.Others)));
                    }
                    else
                    {
                        _roadInfo.ObstacleInfoLst.Add(new ObstacleInfo((ObstacleType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                    }
                }
                else if (_singleRoadIndex.RowName.StartsWith("Monster"))
                {
                    _roadInfo.RoadSideMonsterInfoLst.Add(new RoadSideMonsterInfo((RoadSideMonsterType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale, (MonsterAIType)(int.Parse(_singleRoadIndex.Others))));
                }
                else if (_singleRoadIndex.RowName.StartsWith("StudyItem"))
                {
                    _roadInfo.m_StudyItemInfoLst.Add(new CreateInfo4SI(_singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale, (StudyItemType)_singleRoadIndex.ID2, int.Parse(_singleRoadIndex.Others)));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Item"))
                {
                    _roadInfo.m_ItemInfoList.Add(new ItemCreateInfo(_singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale, _singleRoadIndex.ID2, int.Parse(_singleRoadIndex.Others)));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Accelerate"))
                {
                    _roadInfo.m_AccelerateTrickInfoList.Add(new AccelerateTrickInfo((AccelerateType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Bounce"))
                {
                    // The forward speed always comes from TrickConfig for this bounce type, and
                    // the config lookup throws if the type is missing.
                    float _forwardSpeed = TrickConfig.Instance.BounceTrickInfoMap[(BounceType)_singleRoadIndex.ID2].SpeedFactor;

                    // Others fields, in order: z speed, y height, row type, arrow flag, effect
                    // type and arrow type. For example, "0;3.5" takes z speed from config, y
                    // height 3.5, row OLD, arrow on, Normal effect and Old arrow.
                    string[] _others = _singleRoadIndex.Others.Split(';');
                    float _zSpeed = 0;
                    if (_others != null && _others.Length > 1)
                    {
                        _zSpeed = float.Parse(_others[0], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // A missing or zero z speed falls back to the configured value. The y height
                    // below follows the same rule.
                    if (_zSpeed == 0)
                    {
                        _zSpeed = TrickConfig.Instance.BounceTrickInfoMap[(BounceType)_singleRoadIndex.ID2].ZSpeed;
                    }

                    float _yHeight = 0;
                    if (_others != null && _others.Length > 1)
                    {
                        _yHeight = float.Parse(_others[1], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (_yHeight == 0)
                    {
                        _yHeight = TrickConfig.Instance.BounceTrickInfoMap[(BounceType)_singleRoadIndex.ID2].YHeight;
                    }

                    ROW_TYPE _bounceRowType = ROW_TYPE.OLD;
                    if (_others != null && _others.Length > 2)
                    {
                        _bounceRowType = (ROW_TYPE)(int.Parse(_others[2]));
                    }

                    bool _addArrow = true;
                    if (_others != null && _others.Length > 3)
                    {
                        // Any value other than 1 turns the arrow off.
                        _addArrow = int.Parse(_others[3]) == 1 ? true : false;
                    }

                    BounceEffectType _effectType = BounceEffectType.Normal;
                    if (_others != null && _others.Length > 4)
                    {
                        _effectType = (BounceEffectType)(int.Parse(_others[4]));
                    }

                    BounceArrowType _arrowType = BounceArrowType.Old;
                    if (_others != null && _others.Length > 5)
                    {
                        _arrowType = (BounceArrowType)(int.Parse(_others[5]));
                    }

                    _roadInfo.m_BounceTrickInfoList.Add(new BounceTrickInfo((BounceType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale, _forwardSpeed, _zSpeed, _yHeight, _bounceRowType, _addArrow, _effectType, _arrowType));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Mud"))
                {
                    _roadInfo.m_MudTrickInfoList.Add(new MudTrickInfo((MudTrpType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Decelerate"))
                {
                    _roadInfo.m_DecelerateTrickInfoList.Add(new DecelerateTrickInfo((DecelerateType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("BlockList"))
                {
                    // Blocks use the PX and PY columns instead of Pos, and every block is tagged
                    // WALL.
                    _roadInfo.m_RoadBlockList.Add(new RoadBlock((BlockID)_singleRoadIndex.ID2, _singleRoadIndex.PX, _singleRoadIndex.PY, SectionShapeType.WALL));
                }
                else if (_singleRoadIndex.RowName.StartsWith("Ornament"))
                {
                    _roadInfo.RoadOrnamentalInfoList.Add(new RoadOrnamentalInfo((RoadOramentalType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("MultiRoadSection"))
                {
                    _roadInfo.MultiLayerRoadSectionList.Add(new MultiLayerRoadSection((SectionType)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale));
                }
                else if (_singleRoadIndex.RowName.StartsWith("BendRoadSection"))
                {
                    _roadInfo.BendRoadSectionList.Add(new BendRoadSection((BEND_TYPE)_singleRoadIndex.ID2, _singleRoadIndex.Pos, _singleRoadIndex.Rot, _singleRoadIndex.Scale,_singleRoadIndex.Others));
                }
            }
            // Scans the whole RoadStuffIndex table for rows with this road's ID. Each
            // comma-separated number is appended, so several matching rows are concatenated.
            for (int i = 0; i < DataManager.RoadStuffIndex.Objects.Count; i++)
            {
                RoadStuffIndexData _roadStuffIndexData = DataManager.RoadStuffIndex.Objects[i];
                if (_roadStuffIndexData.Id == (int)_roadID)
                {
                    string[] _roadStuffIds = _roadStuffIndexData.roadStuff.Split(',');
                    for (int j = 0; j < _roadStuffIds.Length; j++)
                    {
                        _roadInfo.m_RoadStuffList.Add(int.Parse(_roadStuffIds[j]));
                    }
                }
            }
            // Set only after every row has been parsed, so a parse exception leaves the road
            // marked as not loaded.
            _roadInfo.IsInitFinished = true;

            m_RoadMap[_roadID] = _roadInfo;
        }
        return _roadInfo;
    }
    
    /// <summary>
    /// Road IDs of 3000 or more are never chosen here. The road is picked uniformly from the
    /// matches, because Random.Range with ints excludes the upper bound. The entry is returned
    /// straight from the map without loading placement data, and null is returned with an error log
    /// when nothing matches.
    /// </summary>
    public RoadInfo GetRandomRoad(RoadType type, int roadNum,RoadShapeType shape, RoadHardLevel hard)
    {
        foreach (KeyValuePair<RoadID, RoadInfo> pair in m_RoadMap)
        {
            if ((int)pair.Key >= 3000)
            {
                continue;
            }
            if (pair.Value.m_type == type && pair.Value.m_hardLevel == hard && pair.Value.m_shapeType == shape)
            {
                list.Add(pair.Key);
            }
        }
        if (list.Count == 0)
        {
            Debug.LogError("Can't found road   " + shape + "   " + hard);
            return null;
        }
        int indx = UnityEngine.Random.Range(0,list.Count);
        RoadID m_id = list[indx];
        list.Clear();
    
        return m_RoadMap[m_id];
    }

    /// <summary>
    /// Works like GetRandomRoad, but with the shape fixed to plane and without the 3000 ID cutoff.
    /// </summary>
    public RoadInfo GetRandomRoad4Plane(RoadType type, int roadNum, RoadHardLevel hard)
    {
        foreach (KeyValuePair<RoadID, RoadInfo> pair in m_RoadMap)
        {
            if (pair.Value.m_type == type && pair.Value.m_hardLevel == hard
                && pair.Value.m_shapeType == RoadShapeType.ROAD_PLANE)//平地
            {
                planeList.Add(pair.Key);
            }
        }
        if (planeList.Count == 0)
        {
            Debug.LogError("Can't found road      " + hard);
            return null;
        }
        int indx = UnityEngine.Random.Range(0, planeList.Count);
        RoadID m_id = planeList[indx];
        planeList.Clear();

        return m_RoadMap[m_id];
    }

    
    public void Init()
    {
        initRoadInfoFromXML();
    }

    private void initRoadInfoFromXML()
    {
        for (int i = 0; i < DataManager.RoadIndexs.Objects.Count; i++)
        {
            RoadIndexData _roadIndexData = DataManager.RoadIndexs.Objects[i];
            AddRoad(new RoadInfo(_roadIndexData));
        }
    }
}
