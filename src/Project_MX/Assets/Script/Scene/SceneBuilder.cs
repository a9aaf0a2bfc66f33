/*
 * Builds the running track one road piece at a time and keeps two pieces live: the one the player
 * is on and the one ahead. CreateFirstRoad places both pieces. Each later MoveToDirection call
 * retires the current piece, promotes the next one into its place, computes the following anchor
 * and builds a new piece there. Road IDs come from one of four sources, always checked in the same
 * order: PK mode, rank mode, level mode, or a random pick by shape and difficulty. BuildRoad
 * assembles a piece from pooled or newly instantiated prefabs under an empty root. Retired roots
 * pass through two lists, so their children go back to SceneManager's pool two moves later.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class SceneBuilder : MonoBehaviour
{
    /// <summary>
    /// Road the player is currently on; MoveToDirection overwrites it from m_NextLeftRoad through
    /// Copy.
    /// </summary>
    public CreateRoadInfo m_CurrentRoad = new CreateRoadInfo();
    /// <summary>
    /// Road built ahead of the current one; CreateNextRoad refills its ID and object after each
    /// move.
    /// </summary>
    public CreateRoadInfo m_NextLeftRoad = new CreateRoadInfo();

    /// <summary>
    /// World anchor of the current road; it takes the value of m_NextLeftRoadPoint on every move.
    /// </summary>
    public Vector3 m_CurrentRoadPoint = Vector3.zero;

    /// <summary>
    /// Anchor for the next road, derived in UpdateNextPoint from the current road's turn vector.
    /// </summary>
    public Vector3 m_NextLeftRoadPoint = Vector3.zero;

    /// <summary>
    /// Two-stage retirement: a retired road root goes into m_LastObjList, moves to m_DestroyObjList
    /// on the next DestroyObj call, and is recycled on the call after that.
    /// </summary>
    private List<GameObject> m_LastObjList = new List<GameObject>();
    private List<GameObject> m_DestroyObjList = new List<GameObject>();
    //当前道路朝向角度
    private float m_CurrentRoadAngle = 0.0f;

    /// <summary>
    /// Remembered so roads built later receive the same SetHelpColliderEnable value as the ones
    /// already live.
    /// </summary>
    private bool m_bEnableHelpCollider = false;

    private const float deltaDistance = 20;


    /// <summary>
    /// Single instance pointer, assigned in Awake; the last SceneBuilder to wake overwrites it.
    /// </summary>
    public static SceneBuilder m_pIns = null;

    /// <summary>
    /// Pending shape for each upcoming road. PK, rank and random modes dequeue one entry per road,
    /// and CalRoadShapeType refills the queue in blocks.
    /// </summary>
    private Queue<RoadShapeType> m_QueueShape = new Queue<RoadShapeType>();
    [HideInInspector]
    public RoadShapeType CurRoadType = RoadShapeType.ROAD_WALL;
    /// <summary>
    /// Countdown of roads left in the current shape block; a refill happens when it drops to zero
    /// or below.
    /// </summary>
    private int m_ShapeNum = 0;
    /// <summary>
    /// Roads passed since the last scene change; reaching RoadNumberToChange triggers the next
    /// change.
    /// </summary>
    private int roadPassedNum = 0;
    private RoadShapeType curRoadType = RoadShapeType.ROAD_WALL;

    public int m_RoadID = 0;

    public int m_RoadNum = 0;

    RoadHardLevel m_HardLevel = RoadHardLevel.ROAD_SIMPLE;
    /// <summary>
    /// Difficulty table keyed by minimum road count; each entry maps a percentile cap to a level,
    /// and getRoadHardLevel picks the largest key not above the road count.
    /// </summary>
    static readonly private IDictionary<int, IDictionary<int, RoadHardLevel>> map = new Dictionary<int, IDictionary<int, RoadHardLevel>>
    {
        {9, new Dictionary<int, RoadHardLevel>{{100, RoadHardLevel.ROAD_NORMAL }}},
        {18, new Dictionary<int, RoadHardLevel>{{50, RoadHardLevel.ROAD_NORMAL }, {100, RoadHardLevel.ROAD_HARD}}},
        {36, new Dictionary<int, RoadHardLevel>{{100, RoadHardLevel.ROAD_HARD}}},
        {48, new Dictionary<int, RoadHardLevel>{{50, RoadHardLevel.ROAD_HARD}, {100, RoadHardLevel.ROAD_VERYHARD}}},
        {72, new Dictionary<int, RoadHardLevel>{{100, RoadHardLevel.ROAD_VERYHARD }}}
    };
    /// <summary>
    /// IDs of road pieces already built since the last CreateFirstRoad; in boss levels a repeated
    /// ID gets the reduced build in BuildRoad.
    /// </summary>
    IList<RoadID> roadIdLst = new List<RoadID>();
    /// <summary>
    /// Relative weights for rnd(); larger numbers are picked more often.
    /// </summary>
    readonly IDictionary<SceneObj_ID, int> proMap = new Dictionary<SceneObj_ID, int>
    {
        {SceneObj_ID.BIRD_1, 2}, 
        {SceneObj_ID.BUILDING_1, 4},
        {SceneObj_ID.BUILDING_2, 10},
        {SceneObj_ID.TREE_LARGE_1, 10},
        {SceneObj_ID.TREE_LARGE_2, 10},
        {SceneObj_ID.TREE_LARGE_3, 10},
        {SceneObj_ID.STONE_SMALL_1, 4}, 
        {SceneObj_ID.STONE_MIDDLE_1, 2},
    };
    /// <summary>
    /// Weight total cached by rnd(); -1 means it has not been summed yet.
    /// </summary>
    int sumPro = -1;

    public SceneBuilder4Plane PlaneSceneBuilder = null;
    public GameObject root = null;

    private GameObject _finishLineObj = null;

    private GameObject middleObj = null;

    /// <summary>
    /// Z positions kept per named attraction; in this class they are only set back to -100 by
    /// resetPosZInfo.
    /// </summary>
    private float lastPosZ4PirateBoart = -100f;
    private float lastPosZ4Carrousel = -100f;
    private float lastPosZ4JumpingCastle = -100f;

    /// <summary>
    /// Length in roads of each shape block; it is static, so all instances share it.
    /// </summary>
    public static int RoadNumberToChange = 7;
    /// <summary>
    /// Indexes cast to RoadShapeType: curSceneTypeIndex is the shape in use and nextSceneTypeIndex
    /// the one last chosen by SceneTools.
    /// </summary>
    private int curSceneTypeIndex = 4;
    public int nextSceneTypeIndex = -1;
    public RoadShapeType FirstRoadType = RoadShapeType.ROAD_SNOW;

    // Use this for initialization
    void Awake()
    {
        // Reset runs here so the shape queue already holds its seed entries before CreateFirstRoad
        // dequeues from it.
        m_pIns = this;
        Reset();
    }
    void Start()
    {

    }

    /// <summary>
    /// Returns the builder to its starting state. Unity's editor also calls a method with this name
    /// when the component is added or reset in the Inspector. Roads already built are not touched
    /// here; ClearAllRoads recycles them first.
    /// </summary>
    void Reset()
    {
        m_CurrentRoadPoint = Vector3.zero;
        m_NextLeftRoadPoint = Vector3.zero;
        m_CurrentRoadAngle = 0.0f;
        m_bEnableHelpCollider = false;
        m_QueueShape = new Queue<RoadShapeType>();
        m_ShapeNum = 0;
        roadPassedNum = 0;
        curRoadType = FirstRoadType;
        m_HardLevel = RoadHardLevel.ROAD_SIMPLE;

        m_RoadID = 0;
        m_RoadNum = 0;

        // Seeds three entries. CreateFirstRoad takes two, and the third is the first one
        // CreateNextRoad dequeues, ahead of the block CalRoadShapeType appends on that same move.
        for (int i3 = 0; i3 < 3; i3++)
        {
            m_QueueShape.Enqueue(FirstRoadType);
        }

        resetPosZInfo();
    }

    string GetRoadID()
    {
        // Pre-increments, so the first root built after Reset is named ROAD1.
        m_RoadID++;
        return "ROAD" + m_RoadID;
    }


    /// <summary>
    /// Builds the first two road pieces: one at m_CurrentRoadPoint and, after UpdateNextPoint, one
    /// at the computed next anchor. The branch order PK, rank, level, random matches
    /// CreateNextRoad, so one run draws every ID from one source. m_RoadNum is bumped before each
    /// pick, so after Reset the two pieces are requested as road 1 and road 2.
    /// </summary>
    public void CreateFirstRoad()
    {
        // Clearing here makes the boss-level repeat check in BuildRoad count only pieces built in
        // this run.
        roadIdLst.Clear();
        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            // PK mode shows the finish line at the distance PKProgressbar reports; the getter
            // creates the object on first use.
            finishLineObj.SetActive(true);
            finishLineObj.transform.localPosition = new Vector3(0, 0, PKProgressbar.m_pIns.GetFinishLinePosZ());
            m_RoadNum++;
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(PKRunningLogic.m_pIns.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));
            m_CurrentRoad.m_ID = info.m_ID;
            m_CurrentRoad.m_Obj = BuildRoad(info.m_ID, m_CurrentRoadPoint, m_CurrentRoadAngle);
            // Must follow the assignment of m_CurrentRoad.m_ID, because UpdateNextPoint looks up
            // the turn vector by that ID.
            UpdateNextPoint();
            m_RoadNum++;
            info = RoadInfoManager.GetSingleton().GetRoadInfo(PKRunningLogic.m_pIns.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(info.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle - 90);
        }
        else if (Singleton<PrixLogic>.Instance.IsInRankModel)
        {
            if (_finishLineObj != null) _finishLineObj.SetActive(false);
            m_RoadNum++;
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(Singleton<RankConfigManager>.Instance.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));
            m_CurrentRoad.m_ID = info.m_ID;
            m_CurrentRoad.m_Obj = BuildRoad(info.m_ID, m_CurrentRoadPoint, m_CurrentRoadAngle);
            UpdateNextPoint();
            m_RoadNum++;
            info = RoadInfoManager.GetSingleton().GetRoadInfo(Singleton<RankConfigManager>.Instance.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(info.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle - 90);
        }
        else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            {
            }
            // Boss levels hide the finish line and other levels show it at the level's FinishDis.
            // When no level config is found, the finish line is left as it was.
            LevelConfig tmpLv = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
            if (tmpLv != null && ExLevelGoalType.IsBoss(tmpLv.MajorGoal))
            {
                if (_finishLineObj != null) _finishLineObj.SetActive(false);
            }
            else
            {
                if (tmpLv != null)
                {
                    finishLineObj.SetActive(true);
                    finishLineObj.transform.localPosition = new Vector3(0, 0, tmpLv.FinishDis);
                }
            }
            m_RoadNum++;
            // Level mode draws IDs from LevelRoadConfigManager in sequence and neither consumes
            // m_QueueShape nor uses m_HardLevel.
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)(Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(false)));
            m_CurrentRoad.m_ID = info.m_ID;
            m_CurrentRoad.m_Obj = BuildRoad(info.m_ID, m_CurrentRoadPoint, m_CurrentRoadAngle);
            UpdateNextPoint();
            m_RoadNum++;
            info = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)(Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(false)));

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(info.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle - 90);
        }
        else
        {
            if (finishLineObj != null) finishLineObj.SetActive(false);
            m_RoadNum++;
            // Endless mode: m_HardLevel is still ROAD_SIMPLE here, because CalRoadHardLevel only
            // runs from CreateNextRoad.
            RoadInfo info = RoadInfoManager.GetSingleton().GetRandomRoad(RoadType.ROAD_LEFT, m_RoadNum, m_QueueShape.Dequeue(), m_HardLevel);
            m_CurrentRoad.m_ID = info.m_ID;
            m_CurrentRoad.m_Obj = BuildRoad(info.m_ID, m_CurrentRoadPoint, m_CurrentRoadAngle);
            UpdateNextPoint();
            m_RoadNum++;
            info = RoadInfoManager.GetSingleton().GetRandomRoad(RoadType.ROAD_LEFT, m_RoadNum, m_QueueShape.Dequeue(), m_HardLevel);

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(info.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle - 90);
        }
    }

    /// <summary>
    /// Lazily loads and instantiates the finish-line prefab once, then returns the cached instance.
    /// The rank and boss branches test _finishLineObj directly instead, so they never create an
    /// instance just to hide it.
    /// </summary>
    GameObject finishLineObj
    {
        get
        {
            if (null == _finishLineObj)
            {
                Object assetObj = Resources.Load("NPC/FinishLinePrefab");
                _finishLineObj = Instantiate(assetObj, Vector3.zero, Quaternion.identity) as GameObject;
                assetObj = null;
                Resources.UnloadAsset(assetObj);
            }
            return _finishLineObj;
        }
    }

    /// <summary>
    /// Snaps the player's Z down to a multiple of 15 and adds 45, three 15-unit steps ahead.
    /// Example: Z 37 gives 37 + 45 - 7 = 75.
    /// </summary>
    float computePlaneRoadPointZ(float _rolePosZ)
    {
        return _rolePosZ + 45 - _rolePosZ % 15;
    }

    /// <summary>
    /// Starts a plane road section ahead of the player and returns the point PlaneSceneBuilder
    /// reports back.
    /// </summary>
    public Vector3 CreatePlaneRoad(float _length = 500.0f)
    {
        Vector3 startPoint = new Vector3(0, 0, computePlaneRoadPointZ(RoleControl.m_pIns.transform.position.z));
        startPoint = PlaneSceneBuilder.CreateFirstRoad(startPoint, _length);
        return startPoint;
    }

    /// <summary>
    /// Same as CreatePlaneRoad but from a fixed Z of -65, for the start of a run.
    /// </summary>
    public Vector3 CreateBeginPlaneRoad(float _length = 500.0f)
    {
        Vector3 startPoint = new Vector3(0, 0, -65);
        startPoint = PlaneSceneBuilder.CreateFirstRoad(startPoint, _length);

        return startPoint;
    }

    /// <summary>
    /// While a boss exists and is not running away, dismissed or dead, endless roads stay at
    /// ROAD_SIMPLE; otherwise difficulty follows the road count.
    /// </summary>
    private void CalRoadHardLevel()
    {
        if (null != BossLogicManager.m_pIns.CurBossLogic &&
            BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.StartRunAway &&
            BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dismiss &&
            BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dead)
        {
            m_HardLevel = RoadHardLevel.ROAD_SIMPLE;
        }
        else
        {
            m_HardLevel = getRoadHardLevel(m_RoadNum);
        }
    }

    /// <summary>
    /// Takes the last table entry whose key is not above _roadNum in enumeration order, then rolls
    /// afresh for each threshold. Example: road 20 selects key 18; a first roll of 0 to 50 gives
    /// ROAD_NORMAL, otherwise the 100 threshold always matches because rolls stop at 99, giving
    /// ROAD_HARD. Below road 9 no key is reached and the result is ROAD_SIMPLE.
    /// </summary>
    private RoadHardLevel getRoadHardLevel(int _roadNum)
    {
        bool BReach = false;
        KeyValuePair<int, IDictionary<int, RoadHardLevel>> mapPair = new KeyValuePair<int, IDictionary<int, RoadHardLevel>>();
        foreach (KeyValuePair<int, IDictionary<int, RoadHardLevel>> kvp in map)
        {
            // Stops at the first key above the road count, so mapPair keeps the previous entry.
            if (_roadNum < kvp.Key)
                break;
            mapPair = kvp;
            BReach = true;
        }

        if (BReach)
        {
            foreach (KeyValuePair<int, RoadHardLevel> kvp in mapPair.Value)
                if (Random.Range(0, 100) <= kvp.Key)
                    return kvp.Value;
        }
        return RoadHardLevel.ROAD_SIMPLE;
    }

    /// <summary>
    /// Builds the piece after the current one at m_NextLeftRoadPoint into m_NextLeftRoad. type is
    /// only used by the random branch, and MoveToDirection has already advanced m_RoadNum.
    /// </summary>
    void CreateNextRoad(RoadType type)
    {

        if (PKRunningLogic.m_pIns.BeInPKModel)
        {
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(PKRunningLogic.m_pIns.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));
            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle);
        }
        else if (Singleton<PrixLogic>.Instance.IsInRankModel)
        {
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(Singleton<RankConfigManager>.Instance.RndRoadID(m_RoadNum, m_QueueShape.Dequeue()));

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle);
        }
        else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            {
            }
            RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)(Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(false)));
            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle);
        }
        else
        {
            // Difficulty is recalculated before every random pick, so a boss appearing or leaving
            // takes effect on the next road.
            CalRoadHardLevel();
            RoadInfo info = RoadInfoManager.GetSingleton().GetRandomRoad(type, m_RoadNum, m_QueueShape.Dequeue(), m_HardLevel);

            m_NextLeftRoad.m_ID = info.m_ID;
            m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID, m_NextLeftRoadPoint, m_CurrentRoadAngle);
        }
    }

    /// <summary>
    /// Rotates this builder's own transform to m_CurrentRoadAngle, uses it to turn the road's local
    /// turn vector into world space, then offsets the current anchor by it. In this class only
    /// Reset assigns m_CurrentRoadAngle, so the rotation is the identity. If the road info is
    /// missing, the previous next point is kept.
    /// </summary>
    void UpdateNextPoint()
    {
        RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(m_CurrentRoad.m_ID);
        if (info == null)
            return;
        Quaternion angle_left = Quaternion.AngleAxis(m_CurrentRoadAngle, Vector3.up);
        transform.localRotation = angle_left;

        Vector3 addV = info.CalLeftTurnVector();
        addV = transform.TransformDirection(addV);
        m_NextLeftRoadPoint = m_CurrentRoadPoint + addV;
    }

    /// <summary>
    /// Queues a road root for delayed recycling; a null info or null object is ignored.
    /// </summary>
    public void AddToLastObjList(CreateRoadInfo info)
    {
        if (info == null || null == info.m_Obj)
            return;
        m_LastObjList.Add(info.m_Obj);
    }

    /// <summary>
    /// Recycles the roots retired two calls ago, then moves the roots retired since the last call
    /// into their place. The delay keeps a road standing for one more move after the player leaves
    /// it. Roots already destroyed compare equal to null and are dropped.
    /// </summary>
    private void DestroyObj()
    {
        for (int i = 0; i < m_DestroyObjList.Count; i++)
        {
            GameObjectList(m_DestroyObjList[i]); //rencyle all sub object on GameObject
        }
        m_DestroyObjList.Clear();

        for (int i = 0; i < m_LastObjList.Count; i++)
        {
            if (null == m_LastObjList[i])
                continue;
            m_DestroyObjList.Add(m_LastObjList[i]);
        }
        m_LastObjList.Clear();
    }

    /// <summary>
    /// Returns each child of a road root to SceneManager's pool and destroys the root. Children are
    /// collected first, because detaching them during the walk would change childCount and shift
    /// GetChild indexes. A child tagged CEmpty is a holder: its children are recycled one by one,
    /// then the holder too. Grandchildren under other children stay attached and go back with their
    /// parent.
    /// </summary>
    void GameObjectList(GameObject gameobj)
    {
        if (gameobj == null)
            return;
        List<GameObject> collector = new List<GameObject>();
        for (int i = 0; i < gameobj.transform.childCount; ++i)
        {
            Transform itemTran = gameobj.transform.GetChild(i);
            if (!itemTran.CompareTag("CEmpty"))
            {
                collector.Add(itemTran.gameObject);
            }
            else
            {
                for (int j = 0; j < itemTran.transform.childCount; ++j)
                {
                    collector.Add(itemTran.GetChild(j).gameObject);
                }
                collector.Add(itemTran.gameObject);
            }
        }
        for (int i = 0; i < collector.Count; ++i)
        {
            GameObject itemObj = collector[i];
            // Detached before recycling so that Destroy on the root below does not take pooled
            // objects with it.
            itemObj.transform.parent = null;
            SceneManager.m_pIns.RecycleGameObject(itemObj);
        }

        Destroy(gameobj);
    }


    /// <summary>
    /// Advances to the next road, and the order matters. The current piece is retired before it is
    /// overwritten. CalRoadShapeType, called through randomNextRoadType, appends shapes before
    /// CreateNextRoad dequeues one. UpdateNextPoint runs after the copy so it measures from the new
    /// current road.
    /// </summary>
    public void MoveToDirection(ROLE_ACTION act)
    {
        m_RoadNum++;
        // On the third road the scene start object is destroyed; only this exact count triggers
        // it.
        if (m_RoadNum == 3)
        {
            Destroy(Singleton<ScenStartController>.Instance.CurSceneStartObj.gameObject);
        }
        DestroyObj();
        AddToLastObjList(m_CurrentRoad);

        RoadType nextType = randomNextRoadType();

        m_CurrentRoadPoint = m_NextLeftRoadPoint;
        m_CurrentRoad.Copy(m_NextLeftRoad);
        UpdateNextPoint();

        CreateNextRoad(nextType);
    }

    /// <summary>
    /// Pooling pattern used throughout: ask SceneManager for an object with the prefab's tag and
    /// instantiate only when none is available. The transform is reset because a pooled object
    /// keeps whatever position, rotation and scale it had.
    /// </summary>
    public GameObject GetEmptyObj()
    {
        GameObject defaultObj = PrefabInterface.m_pIns.m_EmptyObj;
        GameObject obj = SceneManager.m_pIns.GetGameObj(defaultObj.tag);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(PrefabInterface.m_pIns.m_EmptyObj, Vector3.zero, Quaternion.identity);
        }
        obj.SetActive(true);
        obj.transform.position = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    //build a road
    GameObject BuildRoad(RoadID id, Vector3 roadPos, float angle)
    {
        // Builds one road piece from its RoadInfo and returns the root, or null when the ID is
        // unknown. The angle argument is overwritten with 0, so every root gets identity rotation
        // whatever callers pass.
        angle = 0;
        RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(id);
        if (info == null)
        {
            Debug.LogWarning("Build Road Can't Find Road Information  " + (id));
            return null;
        }
        // Parts are placed by world position while root is still at the origin with identity
        // rotation and unit scale, so those positions become local offsets once parented. The root
        // is moved to roadPos only at the end and carries everything with it. The shared root
        // field keeps pointing at the last road built.
        root = GetEmptyObj();
        root.transform.parent = null;

        GameObject subRoot = GetEmptyObj();
        subRoot.transform.parent = root.transform;

        // Running Z along the piece; a gully entry at index i adds a gap before section i.
        // Example: sections of length 10 and 20 with a gully value of 5 at index 1 are placed at Z
        // 0 and 15, ending at 35.
        float secPos = 0;
        GameObject sectionPref = null;
        GameObject curSectionObj = null;

        int i = 0;
        for (i = 0; i < info.m_SectionList.Count; i++)
        {
            if (info.m_GullyInfoMap.ContainsKey(i))
            {
                secPos += info.m_GullyInfoMap[i].Value;
            }

            sectionPref = PrefabInterface.m_pIns.getSceneObject(info.m_SectionList[i].m_type);
            // Sections with no prefab still advance secPos, leaving an empty stretch of their
            // length.
            if (null != sectionPref)
            {
                curSectionObj = SceneManager.m_pIns.GetGameObj(sectionPref.tag);
                if (curSectionObj == null)
                {
                    curSectionObj = (GameObject)Instantiate(sectionPref, Vector3.zero, Quaternion.identity);
                }
                curSectionObj.SetActive(true);
                Transform subTr = curSectionObj.transform;
                subTr.position = Vector3.zero;
                subTr.rotation = Quaternion.identity;
                subTr.localScale = info.m_SectionList[i].m_localScale;
                subTr.parent = subRoot.transform;
                Vector3 subPos = subTr.localPosition;
                subPos.z = secPos;
                subTr.localPosition = subPos;
            }
            secPos += info.m_SectionList[i].m_length;
        }

        // A gully keyed one past the last section is the trailing gap after the final section.
        if (info.m_GullyInfoMap.ContainsKey(i))
        {
            secPos += info.m_GullyInfoMap[i].Value;
        }

        root.name = GetRoadID();
        // In a boss level, a road ID already built in this run gets only triggers, stuff and
        // ornamentals, with the same placement, and is not added to roadIdLst again.
        if (roadIdLst.Contains(id) && Singleton<LevelTargetManager>.Instance.IsInLevelModel &&
            ExLevelGoalType.IsBoss(Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId).MajorGoal))
        {
            _createTrigger(root, info);
            _createStuff(root, info);
            _createRoadOrnamental(root, info);
            Quaternion angle_left = Quaternion.AngleAxis(angle, Vector3.up);
            root.transform.localRotation = angle_left;
            Vector3 startPos = roadPos;
            // Height comes from the road info and replaces the Y of the anchor.
            startPos.y = info.roadHeight;
            startPos.z = roadPos.z;
            root.transform.position = startPos;
        }
        else
        {
            _createCoins(root, info); //金币
            _createTrigger(root, info);
            _createStuff(root, info);

            _createObstacle(root, info);

            _createRoadSideMonster(root, info);

            _createSpecifiedSceneItem(root, info);

            _createSpecifiedStudyItem(root, info);

            _createAccelerateTrick(root, info);

            _createDecelerateTrick(root, info);

            _createBounceTrick(root, info);

            _createMudTrick(root, info);

            _createRoadOrnamental(root, info);

            _createMultiRoad(root, info);

            _createBendRoad(root, info);

            Quaternion angle_left = Quaternion.AngleAxis(angle, Vector3.up);
            root.transform.localRotation = angle_left;
            Vector3 startPos = roadPos;
            startPos.y = info.roadHeight;
            startPos.z = roadPos.z;
            root.transform.position = startPos;

            // Recorded only on a full build; the reduced boss branch depends on the ID already
            // being present.
            roadIdLst.Add(id);
        }
        // Applies the stored help-collider flag to the new road; parts without a handler are
        // skipped.
        root.BroadcastMessage("SetHelpColliderEnable", m_bEnableHelpCollider, SendMessageOptions.DontRequireReceiver);
        return root;
    }

    /// <summary>
    /// Creates one accelerate trick per list entry, configured from TrickConfig by the entry's
    /// Type; a Type missing from AccelerateTrickInfoMap makes the dictionary indexer throw.
    /// </summary>
    private void _createAccelerateTrick(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_AccelerateTrickInfoList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.AccelerateTrickPrefab;
            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            // The collider is re-enabled every time, whether the object came from the pool or was
            // just instantiated.
            obj.GetComponentInChildren<BoxCollider>().enabled = true;
            obj.GetComponent<AccelerateTrick>().Init(TrickConfig.Instance.AccelerateTrickInfoMap[info.m_AccelerateTrickInfoList[i].Type]);
            obj.transform.position = info.m_AccelerateTrickInfoList[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.m_AccelerateTrickInfoList[i].Rot);
            obj.transform.parent = root.transform;
        }
    }

    /// <summary>
    /// Same pattern as the accelerate tricks, using the decelerate prefab and config map.
    /// </summary>
    private void _createDecelerateTrick(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_DecelerateTrickInfoList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.DecelerateTrickPrefab;
            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            obj.GetComponentInChildren<BoxCollider>().enabled = true;
            obj.GetComponent<DecelerateTrick>().Init(TrickConfig.Instance.DecelerateTrickInfoMap[info.m_DecelerateTrickInfoList[i].Type]);
            obj.transform.position = info.m_DecelerateTrickInfoList[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.m_DecelerateTrickInfoList[i].Rot);
            obj.transform.parent = root.transform;
        }
    }

    private void _createBounceTrick(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_BounceTrickInfoList.Count; ++i)
        {
            GameObject prefab = null;
            BounceTrickInfo tmpBounceInfo = info.m_BounceTrickInfoList[i];
            // A negative Speed selects the reverse bounce prefab; zero or positive uses the normal
            // one.
            if (tmpBounceInfo.Speed < 0)
            {
                prefab = PrefabInterface.m_pIns.DeBounceTrickPrefab;
            }
            else
            {
                prefab = PrefabInterface.m_pIns.BounceTrickPrefab;
            }
            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            obj.GetComponentInChildren<BoxCollider>().enabled = true;
            obj.transform.position = info.m_BounceTrickInfoList[i].Pos;
            obj.transform.localEulerAngles = info.m_BounceTrickInfoList[i].Rot;
            obj.transform.parent = root.transform;

            // Init runs after placement and parenting and receives the whole entry rather than a
            // config looked up by type.
            obj.GetComponent<BounceTrick>().Init(tmpBounceInfo);
        }
    }

    /// <summary>
    /// Same pattern as the accelerate tricks, using the mud prefab, MudTrp component and mud config
    /// map.
    /// </summary>
    private void _createMudTrick(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_MudTrickInfoList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.MudTrickPrefab;
            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            obj.GetComponentInChildren<BoxCollider>().enabled = true;
            obj.GetComponent<MudTrp>().Init(TrickConfig.Instance.MudTrickInfoMap[info.m_MudTrickInfoList[i].Type]);
            obj.transform.position = info.m_MudTrickInfoList[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.m_MudTrickInfoList[i].Rot);
            obj.transform.parent = root.transform;
        }
    }

    /// <summary>
    /// Places extra road layers; an entry whose section type has no prefab is logged and skipped.
    /// Scale is applied only when neither X nor Y holds the -99 marker; otherwise the object keeps
    /// its current scale.
    /// </summary>
    private void _createMultiRoad(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.MultiLayerRoadSectionList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.GetMultiRoadSecPrefab(info.MultiLayerRoadSectionList[i].SecType);
            if (null == prefab)
            {
                UnityEngine.Debug.LogError("Prefab MultiRoadSection Is Null!!!");
                continue;
            }

            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (null == obj)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            obj.transform.position = info.MultiLayerRoadSectionList[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.MultiLayerRoadSectionList[i].Rot);
            obj.transform.parent = root.transform;
            if (info.MultiLayerRoadSectionList[i].Scale.x != -99 && info.MultiLayerRoadSectionList[i].Scale.y != -99)
            {
                obj.transform.localScale = info.MultiLayerRoadSectionList[i].Scale;
            }
        }
    }

    /// <summary>
    /// Places bend sections and copies the entry's curve settings onto the first RoadFollowPoint
    /// found in the object, if there is one, before positioning it.
    /// </summary>
    private void _createBendRoad(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.BendRoadSectionList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.GetBendRoadSecPrefab(info.BendRoadSectionList[i].BendType);
            if (null == prefab)
            {
                UnityEngine.Debug.LogError("Prefab BenRoadSection Is Null!!!");
                continue;
            }

            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (null == obj)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }

            obj.SetActive(true);
            RoadFollowPoint roadFollowPoint = obj.GetComponentInChildren<RoadFollowPoint>();
            if (null != roadFollowPoint)
            {
                roadFollowPoint.CriticalValue = info.BendRoadSectionList[i].CriticalValue;
                roadFollowPoint.CurveType = info.BendRoadSectionList[i].CurveType;
                roadFollowPoint.ThenRowType = info.BendRoadSectionList[i].ThenRowType;
                roadFollowPoint.CurFollowType = info.BendRoadSectionList[i].CurFollowType;
            }

            obj.transform.position = info.BendRoadSectionList[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.BendRoadSectionList[i].Rot);
            obj.transform.parent = root.transform;
        }
    }

    /// <summary>
    /// Spawns road-side monsters; Init with the AI type runs before the object is activated.
    /// </summary>
    private void _createRoadSideMonster(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.RoadSideMonsterInfoLst.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.GetRoadSideMonster((int)info.RoadSideMonsterInfoLst[i].RoadSideMonsterType);
            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (null == obj)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.GetComponent<RoadMonsterTypeBase>().Init(info.RoadSideMonsterInfoLst[i].AIType);
            obj.SetActive(true);
            obj.transform.position = info.RoadSideMonsterInfoLst[i].Pos;
            obj.transform.rotation = Quaternion.Euler(info.RoadSideMonsterInfoLst[i].Rot);
            obj.transform.parent = root.transform;
            if (info.RoadSideMonsterInfoLst[i].Scale.x != -99 && info.RoadSideMonsterInfoLst[i].Scale.y != -99)
            {
                obj.transform.localScale = info.RoadSideMonsterInfoLst[i].Scale;
            }
        }
    }

    /// <summary>
    /// Unpacks each ObstacleInfoLst entry into a call to the public CreateObstacle.
    /// </summary>
    public void _createObstacle(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.ObstacleInfoLst.Count; ++i)
        {
            CreateObstacle(root, info.ObstacleInfoLst[i].ObstacleType, info.ObstacleInfoLst[i].Pos, info.ObstacleInfoLst[i].Rot, info.ObstacleInfoLst[i].Scale, info.ObstacleInfoLst[i].CurAnimType);
        }
    }

    /// <summary>
    /// Takes or instantiates an obstacle, aims it at the player's transform when it has an
    /// ObstacleBase, and places it. Rotation and scale are left as they are when X and Y hold -99.
    /// With a null root the obstacle stays unparented at the given world position. Only objects
    /// tagged Qiaoqiaoban or Tuteng receive the animation type.
    /// </summary>
    public GameObject CreateObstacle(GameObject root, ObstacleType obstacleType, Vector3 pos, Vector3 rot, Vector3 scale, AnimType animType)
    {
        GameObject prefab = PrefabInterface.m_pIns.getRoadObstacle(obstacleType);
        GameObject obj = null;
        obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
        }
        ObstacleBase comp = obj.GetComponent<ObstacleBase>();
        if (comp != null)
        {
            comp.SetDestTrans(RoleControl.m_pIns.transform);
        }
        obj.SetActive(true);
        obj.transform.position = pos;
        if (rot.x != -99 && rot.y != -99)
        {
            obj.transform.rotation = Quaternion.Euler(rot);
        }
        if (scale.x != -99 && scale.y != -99)
        {
            obj.transform.localScale = scale;
        }
        if (root != null)
        {
            obj.transform.parent = root.transform;
        }
        if (obj.CompareTag("Qiaoqiaoban") || obj.CompareTag("Tuteng"))
        {
            obj.BroadcastMessage("msg_setAnimType", animType, SendMessageOptions.DontRequireReceiver);
        }

        return obj;
    }

    /// <summary>
    /// Places road-block triggers along the road axis: only m_Depth is used, X and Y are always 0,
    /// and rotation comes from the prefab.
    /// </summary>
    private void _createTrigger(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_RoadBlockList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.getRoadBlock(info.m_RoadBlockList[i].GetBlockID());

            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }
            obj.SetActive(true);
            BoxCollider collider = obj.GetComponentInChildren<BoxCollider>();
            collider.enabled = true;
            obj.transform.position = new Vector3(0, 0, info.m_RoadBlockList[i].m_Depth);
            obj.transform.rotation = prefab.transform.localRotation;
            obj.transform.parent = root.transform;
        }
    }

    /// <summary>
    /// The coin prefab depends on LevelStatistic.UseExCoin, and with no prefab no coins are built.
    /// Each coin group gets its own empty holder, so the group's position, rotation and scale can
    /// be set as one.
    /// </summary>
    private void _createCoins(GameObject root, RoadInfo info)
    {
        GameObject coinprefab = null;

        if (LevelStatistic.m_pIns.UseExCoin)
        {
            coinprefab = PrefabInterface.m_pIns.getCoinPrefab(CoinListLevel.COIN_TWO);
        }
        else
        {
            coinprefab = PrefabInterface.m_pIns.getCoinPrefab(CoinListLevel.COIN_ONE);
        }

        if (null == coinprefab)
            return;

        string coinTag = coinprefab.tag;

        for (int i = 0; i < info.m_CoinList.Count; ++i)
        {
            GameObject coinroot = GetEmptyObj();

            CoinListInfo subinfo = info.m_CoinList[i].m_Info;
            if (subinfo == null)
            {
                continue;
            }
            for (int k = 0; k < subinfo.m_PosList.Count; ++k)
            {
                GameObject cObj = SceneManager.m_pIns.GetGameObj(coinTag);
                if (cObj == null)
                {
                    // Coins are positioned while the holder is still at the origin, so these world
                    // positions act as offsets inside the group.
                    cObj = (GameObject)Instantiate(coinprefab, subinfo.m_PosList[k], coinprefab.transform.localRotation);
                }
                cObj.SetActive(true);
                cObj.transform.position = subinfo.m_PosList[k];
                cObj.transform.rotation = cObj.transform.localRotation;
                cObj.transform.parent = coinroot.transform;
                // Each coin gets a spin offset of 33 degrees times its index; the fourth coin (k =
                // 3) starts at 99.
                float itemAngle = k * 33;
                cObj.SendMessage("SetAngle", itemAngle);
            }
            coinroot.transform.parent = root.transform;
            coinroot.transform.localPosition = info.m_CoinList[i].m_Pos;
            // Raised by a height that depends on the road's shape type.
            coinroot.transform.localPosition += new Vector3(0, Common.GetCoinrootHeight(info.m_shapeType), 0);
            if (info.m_CoinList[i].Rot.x != -99 && info.m_CoinList[i].Rot.y != -99)
            {
                coinroot.transform.localEulerAngles = info.m_CoinList[i].Rot;
            }
            if (info.m_CoinList[i].Scale.x != -99 && info.m_CoinList[i].Scale.y != -99)
            {
                coinroot.transform.localScale = info.m_CoinList[i].Scale;
            }
        }
    }

    /// <summary>
    /// Places one roadside item per entry in m_RoadStuffList; each entry is a section index that
    /// getSectionPos turns into a Z. The first section's type picks the prefab for every entry.
    /// Only pooled objects are used, so an entry is skipped when the pool has none.
    /// </summary>
    private void _createStuff(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.m_RoadStuffList.Count; ++i)
        {
            int posIndex = info.m_RoadStuffList[i];

            GameObject prefab = PrefabInterface.m_pIns.getRoadStuff(info.m_SectionList[0].m_type);
            if (null == prefab)
                continue;

            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (null == obj)
                continue;

            obj.SetActive(true);
            float secPos = info.getSectionPos(posIndex);
            obj.transform.parent = root.transform;

            // Items sit half this length past the section start, 1.4 units in.
            float stuffLength = 2.8f;
            if (prefab.CompareTag("Ornament7"))
            {
                obj.transform.localPosition = new Vector3(0, 0, secPos + stuffLength * 0.5f);
            }
            else
            {
                // Random.Range(0, 2) returns 0 or 1, so each item lands left (X -5) or right (X 5)
                // with equal odds; stumps are turned -30 degrees on the left and 30 on the right.
                if (Random.Range(0, 2) == 1)
                {
                    if (obj.name.StartsWith("Stump"))
                    {
                        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, -30, 0));
                        obj.transform.localPosition = new Vector3(-5, 0, secPos + stuffLength * 0.5f);
                    }
                    else
                    {
                        obj.transform.localRotation = Quaternion.identity;
                        obj.transform.localPosition = new Vector3(-5, 0, secPos + stuffLength * 0.5f);
                    }
                }
                else
                {
                    if (obj.name.StartsWith("Stump"))
                    {
                        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
                        obj.transform.localPosition = new Vector3(5, 0, secPos + stuffLength * 0.5f);
                    }
                    else
                    {
                        obj.transform.localRotation = Quaternion.identity;
                        obj.transform.localPosition = new Vector3(5, 0, secPos + stuffLength * 0.5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Weighted pick from proMap: the roll walks down the entries, losing each weight until it
    /// fits. With the cached total of 51 (the -1 start plus 52), a roll of 5 passes BIRD_1 (5 &gt;
    /// 2, leaving 3) and stops at BUILDING_1 (3 &lt;= 4). BUILDING_1 is also the fallback.
    /// </summary>
    SceneObj_ID rnd()
    {
        if (sumPro == -1)
        {
            foreach (KeyValuePair<SceneObj_ID, int> kvp in proMap)
                sumPro += kvp.Value;
        }
        int random = Random.Range(0, sumPro);
        foreach (KeyValuePair<SceneObj_ID, int> kvp in proMap)
        {
            if (random <= kvp.Value)
                return kvp.Key;
            else
                random -= kvp.Value;
        }
        return SceneObj_ID.BUILDING_1;
    }

    /// <summary>
    /// Puts every attraction Z marker back to -100; called from Reset.
    /// </summary>
    private void resetPosZInfo()
    {
        lastPosZ4PirateBoart = -100f;
        lastPosZ4Carrousel = -100f;
        lastPosZ4JumpingCastle = -100f;
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so this returns levels 0 to 13.
    /// </summary>
    private int getRandomItemLevelNew()
    {
        return Random.Range(0, 14);
    }

    /// <summary>
    /// Spawns at most one random item at the road's first item position, and only when RoleLogic
    /// allows items for the current m_RoadID.
    /// </summary>
    void _createSceneItem(GameObject root, RoadInfo info)
    {
        if (info.m_ItemPosList.Count <= 0 || !RoleLogic.m_pIns.BeCanCreateItem(m_RoadID))
            return;

        int itemLevel = getRandomItemLevelNew();
        GameObject prefab = PrefabInterface.m_pIns.GetItem((SceneItemType)itemLevel);
        if (null == prefab) return;

        GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(prefab, info.m_ItemPosList[0], Quaternion.identity);
        }
        obj.SetActive(true);
        obj.transform.position = info.m_ItemPosList[0];
        obj.transform.rotation = Quaternion.identity;
        obj.transform.parent = root.transform;
    }

	/// <summary>
	/// Index table for study item types whose enum value is 100 or more, used by GetStudyItemIndex.
	/// </summary>
	public static readonly IDictionary<StudyItemType, int> SITypeIndexPairMap = new Dictionary<StudyItemType, int>
	{
		{StudyItemType.APPLE_GOLDEN, 10},
		{StudyItemType.APPLE_GREEN, 11},
		{StudyItemType.APPLE_RED, 12},
		{StudyItemType.BANARA, 13},
		{StudyItemType.PEAR, 14},
		{StudyItemType.CHERRY, 15},
		{StudyItemType.WATERMELON, 16},
		{StudyItemType.WATERMELON_HALF, 17},
		{StudyItemType.PAN, 18},
		
		{StudyItemType.MotherChip, 19},
		{StudyItemType.FatherChip, 20},
		{StudyItemType.XiaoMingChip, 21},
		{StudyItemType.SugarChip, 22},
		{StudyItemType.MeiXianChip, 23},
		{StudyItemType.LANTERN, 24},
		{StudyItemType.YellowStar, 25},
		{StudyItemType.RainbowStar, 26},
	};

    /// <summary>
    /// Enum values below 100 map to the value minus 1, so 5 gives index 4. Larger values are looked
    /// up in SITypeIndexPairMap, and unknown ones give -1, which _createSpecifiedStudyItem treats
    /// as skip.
    /// </summary>
    public static int GetStudyItemIndex(StudyItemType _siType)
    {
        int siNum = (int)_siType;
        if (siNum < 100)
        {
            return siNum -1;
        }

        return ExMethod.GetValueByKey(SITypeIndexPairMap, _siType, -1);
    }

    /// <summary>
    /// Spawns study items by their Rate. A role chip is skipped once the collection holds enough
    /// for every active hero that uses it.
    /// </summary>
    void _createSpecifiedStudyItem(GameObject root, RoadInfo info)
    {
        if (info.m_StudyItemInfoLst.Count <= 0)
            return;

        for (int i = 0; i < info.m_StudyItemInfoLst.Count; i++)
        {
            StudyItemType siType = info.m_StudyItemInfoLst[i].SIType;
            if (siType.IsRoleChip())
            {
                // Sum of ChipCountNeed over the active heroes tied to this chip type.
                int siCount = 0;
                IList<int> lst = RolePropertyManager.m_pIns.GetHeroTypeByChipType(siType);
                for (int j = 0; j < lst.Count; j++)
                {
                    if (GameRunningData.m_pIns.LoadedHeroInfoMap[lst[j]].RoleRunningInfoObj.HeroState == HERO_STATE.ACTIVE)
                        siCount += RolePropertyManager.m_pIns.GetRoleConfig(lst[j]).ChipCountNeed;
                }
                if (GameRunningData.m_pIns.CollectionManager.IsEnough(siType, siCount))
                    continue;
            }

			int index = GetStudyItemIndex(siType);
			if (index == -1)
				continue;
			// The roll is 0 to 99, and the item spawns when the roll is not above Rate: Rate 30
			// spawns on 31 of 100 rolls, and Rate 99 or more always spawns.
			if (Random.Range(0, 100) > info.m_StudyItemInfoLst[i].Rate)
				continue;

			GameObject prefab = PrefabInterface.m_pIns.GetStudyItem(index);
            if (null == prefab) continue;

            // Scale is passed as -99 so the object keeps its current scale.
            CreateReallyObject(prefab, root.transform, info.m_StudyItemInfoLst[i].ItemPos,
                info.m_StudyItemInfoLst[i].Rot, new Vector3(-99f, -99f, -99f));
        }
    }

    /// <summary>
    /// Creates a random fruit as a sibling of _trans at the same local position, always
    /// instantiating a new object rather than using the pool.
    /// </summary>
    public GameObject GenerateFruit(Transform _trans)
    {
        StudyItemType siType = StudyItemTool.RndOneFruit();
        GameObject fruitPrefab = PrefabInterface.m_pIns.GetStudyItem(GetStudyItemIndex(siType));
        GameObject fruitObj = (GameObject)Instantiate(fruitPrefab);
        fruitObj.transform.parent = _trans.parent;
        fruitObj.transform.localPosition = _trans.localPosition;

        return fruitObj;
    }

    int getItemIndex(int _itemType)
    {
        return _itemType;
    }

    /// <summary>
    /// Spawns scene items by Rate; item types of 100 or more are skipped, and the type value itself
    /// is used as the SceneItemType.
    /// </summary>
    void _createSpecifiedSceneItem(GameObject root, RoadInfo info)
    {
        if (info.m_ItemInfoList.Count <= 0)
            return;

        for (int i = 0; i < info.m_ItemInfoList.Count; i++)
        {
            int itemType = info.m_ItemInfoList[i].ItemType;
            if (itemType >= 100)
                continue;

            if (Random.Range(0, 100) > info.m_ItemInfoList[i].Rate)
                continue;

            int itemLev = getItemIndex(itemType);
            GameObject prefab = PrefabInterface.m_pIns.GetItem((SceneItemType)itemLev);
            if (null == prefab) continue;

            CreateReallyObject(prefab, root.transform, info.m_ItemInfoList[i].ItemPos, info.m_ItemInfoList[i].Rot
                , info.m_ItemInfoList[i].Scale);
        }
    }

    /// <summary>
    /// Shared placement helper: takes a pooled object or instantiates one, sets its world position,
    /// then parents it. Rotation and scale are applied as local values only when their X is not
    /// -99.
    /// </summary>
    public GameObject CreateReallyObject(GameObject prefab, Transform root, Vector3 pos, Vector3 rot, Vector3 scale)
    {
        GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
        }

        obj.SetActive(true);
        obj.transform.position = pos;
        obj.transform.parent = root;

        if (rot.x != -99)
        {
            obj.transform.localEulerAngles = rot;
        }
        if (scale.x != -99)
        {
            obj.transform.localScale = scale;
        }
        return obj;
    }

    /// <summary>
    /// Advances the shape queue and always returns ROAD_LEFT.
    /// </summary>
    RoadType randomNextRoadType()
    {
        CalRoadShapeType();
        //random road action
        RoadType act = RoadType.ROAD_LEFT;
        return act;
    }

    /// <summary>
    /// Refills m_QueueShape in blocks of RoadNumberToChange; with 7, on the first move after Reset
    /// m_ShapeNum is -1 and roadPassedNum is 1, so seven more of curRoadType are queued. Seven
    /// moves later m_ShapeNum reaches 0 with roadPassedNum at 8. A scene change then queues one
    /// transition shape plus six of the new shape and resets roadPassedNum. After that, every
    /// seventh move is a scene change.
    /// </summary>
    private void CalRoadShapeType()
    {
        roadPassedNum++;
        m_ShapeNum--;
        if (m_ShapeNum <= 0)
        {
            m_ShapeNum = SceneBuilder.RoadNumberToChange;
            if (roadPassedNum < RoadNumberToChange)
            {
                // In PK and rank modes a ROAD_LOW block is replaced by ROAD_HIGH.
                if (curRoadType == RoadShapeType.ROAD_LOW)
                {
                    if (PKRunningLogic.m_pIns.BeInPKModel || Singleton<PrixLogic>.Instance.IsInRankModel)
                    {
                        curRoadType = RoadShapeType.ROAD_HIGH;
                    }
                }
                // Only these four shapes are refilled in this branch; for any other curRoadType
                // nothing is queued.
                if (curRoadType == RoadShapeType.ROAD_WALL || curRoadType == RoadShapeType.ROAD_HIGH || curRoadType == RoadShapeType.ROAD_SNOW || curRoadType == RoadShapeType.ROAD_LOW)
                {
                    for (int i = 0; i < SceneBuilder.RoadNumberToChange; i++)
                    {
                        m_QueueShape.Enqueue(curRoadType);
                    }
                }
            }
            else
            {
                roadPassedNum = 0;
                nextSceneTypeIndex = SceneTools.m_pIns.RandNextSceneList(curSceneTypeIndex);
                // In PK and rank modes index 3 is replaced by 2.
                if (nextSceneTypeIndex == 3)
                {
                    if (PKRunningLogic.m_pIns.BeInPKModel || Singleton<PrixLogic>.Instance.IsInRankModel)
                    {
                        nextSceneTypeIndex = 2;
                    }
                }
                // The first queued road is the transition between the old and the new shape, and
                // the new shape fills the rest of the block.
                m_QueueShape.Enqueue(((RoadShapeType)curSceneTypeIndex).GetTransType((RoadShapeType)nextSceneTypeIndex));
                RoadShapeType targetShape = (RoadShapeType)nextSceneTypeIndex;
                for (int i = 0; i < SceneBuilder.RoadNumberToChange - 1; i++)
                {
                    m_QueueShape.Enqueue(targetShape);
                }
                curRoadType = targetShape;
                curSceneTypeIndex = nextSceneTypeIndex;
            }
        }
    }

    /// <summary>
    /// Resets scene tracking to FirstRoadType; Reset does not touch these two indexes, so
    /// ClearAllRoads calls both.
    /// </summary>
    public void BuildReset()
    {
        curSceneTypeIndex = (int)FirstRoadType;
        nextSceneTypeIndex = -1;
    }

    /// <summary>
    /// Stores the flag for future roads and pushes it to the two live ones; roads waiting in the
    /// retirement lists are not updated.
    /// </summary>
    public void EnableHelpCollider(bool able)
    {
        m_bEnableHelpCollider = able;
        if (null != m_CurrentRoad.m_Obj)
        {
            m_CurrentRoad.m_Obj.BroadcastMessage("SetHelpColliderEnable", able, SendMessageOptions.DontRequireReceiver);
        }

        if (null != m_NextLeftRoad.m_Obj)
        {
            m_NextLeftRoad.m_Obj.BroadcastMessage("SetHelpColliderEnable", able, SendMessageOptions.DontRequireReceiver);
        }
    }

    public CreateRoadInfo GetCurrentRoad()
    {
        return m_CurrentRoad;
    }

    /// <summary>
    /// Tears the whole track down: recycles the retired and live roads, then resets builder state,
    /// scene indexes and conditions. Recycling comes first because Reset does not touch those lists
    /// or the live road objects.
    /// </summary>
    public void ClearAllRoads()
    {
        callGameObjectList(m_LastObjList);
        m_LastObjList.Clear();
        callGameObjectList(m_DestroyObjList);
        m_DestroyObjList.Clear();
        callGameObjectList(m_CurrentRoad.m_Obj);
        callGameObjectList(m_NextLeftRoad.m_Obj);
        Reset();
        m_pIns.BuildReset();

        ConditionController.m_pIns.ResetAllCondition();
    }

    /// <summary>
    /// Null entries are skipped because their roots may already be destroyed.
    /// </summary>
    void callGameObjectList(List<GameObject> objLst)
    {
        for (int i = 0; i < objLst.Count; i++)
        {
            if (null == objLst[i])
                continue;
            GameObjectList(objLst[i]);
        }
    }

    void callGameObjectList(GameObject obj)
    {
        if (null != obj)
            GameObjectList(obj);
    }

    /// <summary>
    /// Ornamentals are taken from the pool or instantiated, then handed to RoadOrnamentalBase.Init
    /// together with the road root. This method neither positions nor parents them, and objects
    /// without that component are left as they are.
    /// </summary>
    void _createRoadOrnamental(GameObject root, RoadInfo info)
    {
        for (int i = 0; i < info.RoadOrnamentalInfoList.Count; ++i)
        {
            GameObject prefab = PrefabInterface.m_pIns.GetRoadOrnamentalPrefab(info.RoadOrnamentalInfoList[i].RoadOramentalType);
            if (prefab == null)
            {
                continue;
            }

            GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
            if (null == obj)
            {
                obj = (GameObject)Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
            }

            RoadOrnamentalBase roadOrnamental = obj.GetComponent<RoadOrnamentalBase>();
            if (null != roadOrnamental)
            {
                roadOrnamental.Init(info.RoadOrnamentalInfoList[i], root.transform);
            }
        }
    }
}
