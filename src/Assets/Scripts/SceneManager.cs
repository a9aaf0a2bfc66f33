/*
 * Builds object pools at startup. For each category of prefab it instantiates a fixed number of
 * inactive copies, parks them at m_InitPos under one persistent Root object, and files them in
 * m_GameObjDic by the prefab's tag. GetGameObj takes an instance out of its tag's list, and
 * RecycleGameObject deactivates it, parks it again and puts it back. PreloadObstacle fills the
 * obstacle pools for one road by building instances through SceneBuilder and recycling them
 * straight away. One instance is reached through m_pIns and survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SceneManager : MonoBehaviour {
    
    private GameObject _Root; 
    /// <summary>
    /// Creates the Root parent the first time it is read. The DontDestroyOnLoad call reads m_Root
    /// again, but _Root is already assigned by then, so it gets the new object instead of
    /// recursing. Because Root survives scene loads, every pooled instance parented under it does
    /// too.
    /// </summary>
    private GameObject m_Root
    {
        get
        {
            if (null == _Root)
            {
                _Root = new GameObject("Root");
                DontDestroyOnLoad(m_Root);
            }
            return _Root;
        }
    }    
    /// <summary>
    /// Pooled instances wait at this position, and RecycleGameObject moves returned objects back to
    /// it.
    /// </summary>
    public Vector3 m_InitPos = new Vector3(1000, 1000, 1000);                        //预设放置的坐标

    /// <summary>
    /// Maps a prefab tag to the instances of that prefab that are free to hand out. Most Create
    /// methods use Dictionary.Add, so two prefabs that share a tag make startup throw an
    /// ArgumentException; only CreateRoadOrmental replaces an existing entry.
    /// </summary>
    public Dictionary<string, List<GameObject>> m_GameObjDic = new Dictionary<string, List<GameObject>>();            //保存游戏物体
    public int m_MaxEmptyGameObjNum = 100;                                          //最大的空游戏物体数量
    /// <summary>
    /// Entry i is the number of copies of m_SectionPrefabArray[i]. The other count arrays below
    /// pair with their PrefabInterface list in the same way, and each array's length sets how many
    /// prefabs are read. A count of 0, as at section indexes 7 to 10, still adds an empty list for
    /// that tag if the prefab exists.
    /// </summary>
    public int[] m_MaxSectionNum = new int[]{20, 1, 1, 1, 20, 1, 1, 0, 0, 0, 0, 4, 10};    //最大的Section的数量, 路的部分
    public int[] m_MaxBlockNum = new int[] { 2, 2, 3, 4, 4, 3 };                   //触发类型物件
    public int[] m_MaxStuffNum = new int[] { 6, 6, 6, 6, 6, 6};                      //各种装饰物
    public int[] m_MaxSeaStuffNum = new int[] { 6, 6, 6, 6, 6, 6 }; 
    public int[] m_MaxItemNum = new int[]{2,2,2,2,2};                              //各种道具
    /// <summary>
    /// Gives 168 coins over five prefabs: 72 for the first and 24 for each of the others.
    /// </summary>
    public int[] MaxCoinNum = new int[]{72,24,24, 24, 24};                                    //各种硬币
    public int[] MaxObstacleNum = new int[] { 4, 4, 4, 4, 4, 4 };                  //障碍物品
    public int[] MaxRoadSideMonsterNum = new int[] { 4, 4 };                        //路边怪阵
    public int[] MaxRoadCurveNum = new int[] { 2};                      //路边转角
    public int[] MaxRoadOrmantalNum = new int[] { 2 };                  //路边装饰
    public int[] m_MaxStudyItemNum = new int[] { 2, 2, 2, 2, 2, 2, 2, 2 };  //教学用的道具
    /// <summary>
    /// Set in Awake, so it points at whichever SceneManager woke last.
    /// </summary>
    public static SceneManager m_pIns = null;

    public SceneManager()
    {
        
    }
	/// <summary>
	/// Registers the singleton and keeps this object across scene loads, like the Root that holds
	/// the pools.
	/// </summary>
	void Awake () {

        m_pIns = this;
        DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// Pools are built in Start rather than Awake, so any singleton that another component assigns
    /// in its Awake is already set when the prefab lists are read.
    /// </summary>
    void Start()
    {
        init();
    }

    /// <summary>
    /// Builds every pool once. Order matters for tags: any later Create method that reuses a tag
    /// already added throws, except CreateRoadOrmental, which runs last and overwrites the entry.
    /// </summary>
    private void init()
    {

        CreateEmptyGameObj();
        CreateSection();
        CreateTrigger();
        CreateStuff();
        CreateItem();
        CreateCoin();
        CreateObstacle();
        CreateRoadSideMonster();
        CreateStudyItem();
        CreateRoadOrmental();
    }

    /// <summary>
    /// Empty objects are spawned at the origin, not at m_InitPos, and all of them go under the tag
    /// of PrefabInterface's m_EmptyObj.
    /// </summary>
    private void CreateEmptyGameObj()
    {
        List<GameObject> tEmptyList = new List<GameObject>();
        GameObject tEmptyObj = PrefabInterface.m_pIns.m_EmptyObj;
        // Instantiate copies the active state, so deactivating the prefab first makes each clone
        // start inactive. The prefab is switched back on after the loop, and every Create method
        // repeats this pattern.
        tEmptyObj.SetActive(false);
        for (int i = 0; i < m_MaxEmptyGameObjNum; i++)
        {
            GameObject tGameObj = (GameObject)GameObject.Instantiate(tEmptyObj, Vector3.zero, Quaternion.identity);
            tGameObj.transform.parent = m_Root.transform;
            tEmptyList.Add(tGameObj);
        }

        tEmptyObj.SetActive(true);
        m_GameObjDic.Add(tEmptyObj.tag, tEmptyList);
    }

    /// <summary>
    /// Builds pools for the block prefabs and puts each clone on the Common.ROAD_TRIGGER layer. No
    /// other pool here sets a layer.
    /// </summary>
    private void CreateTrigger()
    {
        for (int i = 0; i < m_MaxBlockNum.Length; i++)
        {
            List<GameObject> tTriggerList = new List<GameObject>();
            GameObject tTriggerObj = PrefabInterface.m_pIns.m_BlockList[i];
            tTriggerObj.SetActive(false);
            for (int j = 0; j < m_MaxBlockNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tTriggerObj, m_InitPos, Quaternion.identity);
                tGameObj.layer = Common.ROAD_TRIGGER;
                tGameObj.transform.parent = m_Root.transform;
                tTriggerList.Add(tGameObj);
            }
            tTriggerObj.SetActive(true);
            m_GameObjDic.Add(tTriggerObj.tag, tTriggerList);
        }
        
    }

    private void CreateObstacle()
    {
        for (int i = 0; i < MaxObstacleNum.Length; i++)
        {
            List<GameObject> tObstacleList = new List<GameObject>();
            GameObject tObstacleObj = PrefabInterface.m_pIns.m_ObstacleLst[i];
            tObstacleObj.SetActive(false);
            for (int j = 0; j < MaxObstacleNum[i]; j++)
            {
                GameObject tGameObj = GameObject.Instantiate(tObstacleObj, m_InitPos, Quaternion.identity) as GameObject;
                tGameObj.transform.parent = m_Root.transform;
                tObstacleList.Add(tGameObj);
            }
            tObstacleObj.SetActive(true);
            m_GameObjDic.Add(tObstacleObj.tag, tObstacleList);
        }
    }

    /// <summary>
    /// Counts the obstacles of each type in the road's list and builds only the first three of each
    /// type through SceneBuilder, with their recorded position, rotation, scale and animation. It
    /// then recycles all of them into the pools. Example: a road that lists type A five times and
    /// type B once creates three A and one B.
    /// </summary>
    public void PreloadObstacle(RoadInfo info)
    {
        Dictionary<ObstacleType, int> obsIDMap = new Dictionary<ObstacleType, int>();
        List<GameObject> preloadObsLst = new List<GameObject>();
        for (int i = 0; i < info.ObstacleInfoLst.Count; ++i)
        {
            if (obsIDMap.ContainsKey(info.ObstacleInfoLst[i].ObstacleType))
            {
                obsIDMap[info.ObstacleInfoLst[i].ObstacleType]++;
            }
            else
            {
                obsIDMap.Add(info.ObstacleInfoLst[i].ObstacleType, 1);
            }

            // The count already includes the current entry, so the first three of a type pass this
            // check; the fourth gets count 4 and is skipped.
            if (obsIDMap[info.ObstacleInfoLst[i].ObstacleType] <= 3)
            {
                GameObject gameObj = SceneBuilder.m_pIns.CreateObstacle(null, info.ObstacleInfoLst[i].ObstacleType, info.ObstacleInfoLst[i].Pos, info.ObstacleInfoLst[i].Rot, info.ObstacleInfoLst[i].Scale, info.ObstacleInfoLst[i].CurAnimType);
                preloadObsLst.Add(gameObj);
            }
            
        }

        for (int i = 0; i < preloadObsLst.Count; ++i)
        {
            // RecycleGameObject deactivates each built obstacle and files it under its tag, which
            // adds it to that obstacle's pool.
            m_pIns.RecycleGameObject(preloadObsLst[i]);
        }
    }

    
    /// <summary>
    /// Unlike the other Create methods, this one replaces an existing tag instead of throwing.
    /// Objects in the earlier list stay under Root but are no longer in the pool.
    /// </summary>
    private void CreateRoadOrmental()
    {
        for (int i = 0; i < MaxRoadOrmantalNum.Length; i++)
        {
            List<GameObject> tTriggerList = new List<GameObject>();
            GameObject tTriggerObj = PrefabInterface.m_pIns.RoadOrnamentalList[i];
            tTriggerObj.SetActive(false);
            for (int j = 0; j < MaxRoadOrmantalNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tTriggerObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tTriggerList.Add(tGameObj);
            }
            tTriggerObj.SetActive(true);
            if (!m_GameObjDic.ContainsKey(tTriggerObj.tag))
            {
                m_GameObjDic.Add(tTriggerObj.tag, tTriggerList);
            }
            else
            {
                m_GameObjDic[tTriggerObj.tag] = tTriggerList;
            }
        }
    }

    /// <summary>
    /// A null prefab slot is skipped and adds no pool.
    /// </summary>
    private void CreateRoadSideMonster()
    {
        for (int i = 0; i < MaxRoadSideMonsterNum.Length; i++)
        {
            List<GameObject> tTriggerList = new List<GameObject>();
            GameObject tTriggerObj = PrefabInterface.m_pIns.m_RoadSideMonsterLst[i];
            if (tTriggerObj == null)
            {
                continue;
            }
            tTriggerObj.SetActive(false);
            for (int j = 0; j < MaxRoadSideMonsterNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tTriggerObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tTriggerList.Add(tGameObj);
            }
            tTriggerObj.SetActive(true);
            m_GameObjDic.Add(tTriggerObj.tag, tTriggerList);
        }
    }
    
    /// <summary>
    /// Fills two groups of pools in turn, from m_StuffList and then m_SeaStuffList. All twelve tags
    /// must differ from each other and from every other pool, because Add is used.
    /// </summary>
    private void CreateStuff()
    {
        for (int i = 0; i < m_MaxStuffNum.Length; i++)
        {
            List<GameObject> tStuffList = new List<GameObject>();
            GameObject tStuffObj = PrefabInterface.m_pIns.m_StuffList[i];
            tStuffObj.SetActive(false);
            for (int j = 0; j < m_MaxStuffNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tStuffObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tStuffList.Add(tGameObj);
            }
            tStuffObj.SetActive(true); 
            m_GameObjDic.Add(tStuffObj.tag, tStuffList);
        }

        for (int i = 0; i < m_MaxSeaStuffNum.Length; i++)
        {
            List<GameObject> tSeaStuffList = new List<GameObject>();
            GameObject tSeaStuffObj = PrefabInterface.m_pIns.m_SeaStuffList[i];
            tSeaStuffObj.SetActive(false);
            for (int j = 0; j < m_MaxSeaStuffNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tSeaStuffObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tSeaStuffList.Add(tGameObj);
            }
            tSeaStuffObj.SetActive(true);
            m_GameObjDic.Add(tSeaStuffObj.tag, tSeaStuffList);
        }
    }




    /// <summary>
    /// The loop index is cast to SceneItemType to look up each item prefab, so entry i of
    /// m_MaxItemNum counts the item whose enum value is i. A null result leaves that item without a
    /// pool.
    /// </summary>
    private void CreateItem()
    {
        for (int i = 0; i < m_MaxItemNum.Length; i++)
        {
            List<GameObject> tStuffList = new List<GameObject>();
            GameObject tStuffObj = PrefabInterface.m_pIns.GetItem((SceneItemType)i);

            if (tStuffObj == null)
            {
                continue;
            }
            tStuffObj.SetActive(false);
            for (int j = 0; j < m_MaxItemNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tStuffObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tStuffList.Add(tGameObj);
            }
            tStuffObj.SetActive(true);
            m_GameObjDic.Add(tStuffObj.tag, tStuffList);
        }
    }

    /// <summary>
    /// Reads the first eight entries of m_StudyItemLst, one for each count in m_MaxStudyItemNum,
    /// and makes two copies of each.
    /// </summary>
    private void CreateStudyItem()
    {
        for (int i = 0; i < m_MaxStudyItemNum.Length; i++)
        {
            List<GameObject> tStuffList = new List<GameObject>();
            GameObject tStuffObj = PrefabInterface.m_pIns.m_StudyItemLst[i];
            tStuffObj.SetActive(false);
            for (int j = 0; j < m_MaxStudyItemNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tStuffObj, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tStuffList.Add(tGameObj);
            }
            tStuffObj.SetActive(true);
            m_GameObjDic.Add(tStuffObj.tag, tStuffList);
        }
    }


    /// <summary>
    /// m_SectionPrefabArray needs at least as many entries as m_MaxSectionNum, which has 13. Null
    /// slots are skipped.
    /// </summary>
    private void CreateSection()
    {
        for (int i = 0; i < m_MaxSectionNum.Length; i++)
        {
            List<GameObject> tPathList = new List<GameObject>();
            if (PrefabInterface.m_pIns.m_SectionPrefabArray[i] == null)
            {
                continue;
            }
            GameObject tSection = PrefabInterface.m_pIns.m_SectionPrefabArray[i];
            tSection.SetActive(false);
            for (int j = 0; j < m_MaxSectionNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tSection, m_InitPos, Quaternion.identity);
                tGameObj.transform.parent = m_Root.transform;
                tPathList.Add(tGameObj);
            }
            tSection.SetActive(true);
            m_GameObjDic.Add(tSection.tag, tPathList);
        }
        
    }

    /// <summary>
    /// Coins keep the prefab's own local rotation when instantiated, while the other pools use the
    /// identity rotation.
    /// </summary>
    private void CreateCoin()
    {
        for (int i = 0; i < MaxCoinNum.Length; i++)
        {
            List<GameObject> tCoinList = new List<GameObject>();
            GameObject tCoinObj = PrefabInterface.m_pIns.m_CoinArray[i];
            tCoinObj.SetActive(false);

            for (int j = 0; j < MaxCoinNum[i]; j++)
            {
                GameObject tGameObj = (GameObject)GameObject.Instantiate(tCoinObj, m_InitPos, tCoinObj.transform.localRotation);
                tGameObj.transform.parent = m_Root.transform;
                tCoinList.Add(tGameObj);
            }
            tCoinObj.SetActive(true);
            m_GameObjDic.Add(tCoinObj.tag, tCoinList);
        }
    }

    /// <summary>
    /// Hands out the first free instance for a tag and removes it from the list, so it can't be
    /// given out twice until it is recycled. The object is still inactive and parked under Root, so
    /// the caller positions and activates it. Returns null for an unknown tag or an empty list, for
    /// example once all 20 copies of the first section are taken.
    /// </summary>
    public GameObject GetGameObj(string gameobjtag)
    {
        if (m_GameObjDic.ContainsKey(gameobjtag) && m_GameObjDic[gameobjtag].Count > 0)
        {
            GameObject tGameObj = m_GameObjDic[gameobjtag][0];
            m_GameObjDic[gameobjtag].RemoveAt(0);
            return tGameObj;

        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Deactivates the instance, moves it back to m_InitPos and reparents it under Root. A tag with
    /// no list yet gets a new one, so objects not built here can be pooled too. The object's
    /// current tag picks the list, so changing an instance's tag while it is in use files it in a
    /// different pool.
    /// </summary>
    public void RecycleGameObject(GameObject gameObj)
    {
        
        gameObj.SetActive(false);
        gameObj.transform.position = m_InitPos;
        gameObj.transform.parent = m_Root.transform;
        if (!m_GameObjDic.ContainsKey(gameObj.tag))
        {
            m_GameObjDic.Add(gameObj.tag, new List<GameObject>());
        }
        m_GameObjDic[gameObj.tag].Add(gameObj);
        
    }

    /// <summary>
    /// Writes one error-level log line per pooled instance, with the tag and then the name,
    /// separated by a tab.
    /// </summary>
    private void LookIntoDic()
    {
        foreach (var item in m_GameObjDic)
        {
            List<GameObject> tlist = item.Value;
            for (int i = 0; i < tlist.Count; i++)
            {
                Debug.LogError(item.Key + " \t" + tlist[i].name);
            }
        }
    }
}
