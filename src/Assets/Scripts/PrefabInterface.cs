/*
 * A scene MonoBehaviour that holds prefab references assigned in the Inspector and hands them out
 * by enum value or index. It registers itself in the static m_pIns on Awake. Some prefabs come
 * from Resources instead: the trick prefabs load on first access, and obstacle, ornament and bend
 * prefabs are found through resource paths read from two-column CSV text assets. Those paths are
 * parsed once into config dictionaries, and each loaded prefab is cached in a per-type map. Start
 * preloads every bend prefab listed in its config and then asks Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so that a list of these shows in the Inspector. Each entry pairs an item type with
/// its prefab.
/// </summary>
[System.Serializable]
public class ItemDict{
	public SceneItemType SceneItemType;
	public GameObject SceneItemPrefab;
}

public class PrefabInterface : MonoBehaviour 
{
    public GameObject m_EmptyObj;
    public GameObject[] m_MonsterArray;
	public GameObject[] m_OrnamentArray;
	public GameObject[] m_OrnamentHighArray;

	public GameObject[] m_OrnamentLowArray;

	public GameObject[] m_OrnamentSnowArray;

 
	public GameObject[] m_CoinArray;
 

	public GameObject[] m_AnimCoinArray;
 

	public GameObject[] m_SectionPrefabArray;	
	public GameObject[] m_EffectList;
	public GameObject[] m_BlockList;
	public GameObject[] m_StuffList;
	public GameObject[] m_SeaStuffList;

	/// <summary>
	/// GetItem searches this list in order, so if a type appears twice, its first entry wins.
	/// </summary>
	public List<ItemDict> Items;

	public GameObject[] m_JewelArray;
 
	public GameObject[] m_Vista;

	public GameObject[] m_ObstacleLst;
	public GameObject[] m_RoadSideMonsterLst;

	public GameObject[] m_WeaponLst;

	public GameObject[] m_StudyItemLst;

	public GameObject[] RoadOrnamentalList;
    
    
    /// <summary>
    /// Has no bounds check; an index outside m_Vista throws.
    /// </summary>
    public GameObject GetVistaPrefab(int index){
		return m_Vista [index];
	}

	public GameObject GetJewelPrefab(int index){
		return m_JewelArray [index];
	}



	private GameObject bounceTrickPrefab;
	/// <summary>
	/// Loaded from Resources on first access and cached afterwards. If the load returns null, the
	/// next access tries again. The other trick properties below work the same way.
	/// </summary>
	public GameObject BounceTrickPrefab { get {
			if (bounceTrickPrefab == null) {
				bounceTrickPrefab = Resources.Load<GameObject> ("Prefabs/Tricks/Bounce");
			}
			return bounceTrickPrefab;
		}
	}

	private GameObject deBounceTrickPrefab;
	public GameObject DeBounceTrickPrefab { get {
			if (deBounceTrickPrefab == null) {
				deBounceTrickPrefab = Resources.Load<GameObject> ("Prefabs/Tricks/DeBounce");
			}
			return deBounceTrickPrefab;
		}
	}

	private GameObject accelerateTrickPrefab;
	public GameObject AccelerateTrickPrefab { get {
			if (accelerateTrickPrefab == null) {
				accelerateTrickPrefab = Resources.Load<GameObject> ("Prefabs/Tricks/Accelerate");
			}
			return accelerateTrickPrefab;
		}
	}

	private GameObject decelerateTrickPrefab;
	public GameObject DecelerateTrickPrefab { get {
			if (decelerateTrickPrefab == null) {
				decelerateTrickPrefab = Resources.Load<GameObject> ("Prefabs/Tricks/Decelerate");
			}
			return decelerateTrickPrefab;
		}
	}

	private GameObject mudTrickPrefab;
	public GameObject MudTrickPrefab { get {
			if (mudTrickPrefab == null) {
				mudTrickPrefab = Resources.Load<GameObject> ("Prefabs/Tricks/Mud");
			}
			return mudTrickPrefab;
		}
	}

    /// <summary>
    /// Set in Awake and null before it runs. If several instances exist, the last one to wake is
    /// kept.
    /// </summary>
    public static PrefabInterface m_pIns = null;
    IDictionary<RoadOramentalType, string> ornamentConfig;
    /// <summary>
    /// Parsed from its CSV on first access and kept for the object's lifetime.
    /// </summary>
    public IDictionary<RoadOramentalType, string> OrnamentConfig{
		get{ 
			if(ornamentConfig == null)
			{
				ornamentConfig = LoadConfigInfo<RoadOramentalType>("CSV/OrnamentPath");
			}
			return ornamentConfig;
		}
	}

	IDictionary<ObstacleType, string> obstacleConfig;
	public IDictionary<ObstacleType, string> ObstacleConfig{
		get{ 
			if(obstacleConfig == null)
			{
				obstacleConfig = LoadConfigInfo<ObstacleType>("CSV/ObstaclePath");
			}
			return obstacleConfig;
		}
	}

	IDictionary<BEND_TYPE, string> bendConfig;
	public IDictionary<BEND_TYPE, string> BendConfig{
		get{ 
			if(bendConfig == null)
			{
				bendConfig = LoadConfigInfo<BEND_TYPE>("CSV/BendPath");
			}
			return bendConfig;
		}
	}

    /// <summary>
    /// Splits on '\r' and '\n' separately, so CRLF text produces empty rows, which are skipped. Any
    /// row without exactly two comma-separated fields is skipped: "A,B" maps key A to path B, while
    /// "A,B,C" is ignored. A key that repeats makes Dictionary.Add throw. The text asset is
    /// unloaded after parsing, since only the dictionary is kept.
    /// </summary>
    public IDictionary<T, string> LoadConfigInfo<T>(string _path) where T : struct
    {
        IDictionary<T, string> instance = new Dictionary<T, string>();
		TextAsset data = Resources.Load<TextAsset>(_path);
        string[] rows = data.text.Split(new char[] { '\r', '\n' });
        foreach (string row in rows)
        {
            if (string.IsNullOrEmpty(row)) continue;

            string[] config = row.Split(new char[] { ',' });
            if (config.Length != 2)
            {
                continue;
            }
            instance.Add(config[0].Convert2EnumType<T>(), config[1]);
        }
		Resources.UnloadAsset (data);
        return instance;
    }

	/// <summary>
	/// Indexed by the values of SectionTypeRoadMap.
	/// </summary>
	[SerializeField]
	List<GameObject> multiRoadPrefabLst;

	[SerializeField]
	List<GameObject> bendRoadPrefabLst;

	/// <summary>
	/// Caches of loaded prefabs by type. Once a type is added, later calls never reload it, even if
	/// the stored prefab is null.
	/// </summary>
	IDictionary<ObstacleType, GameObject> obstacleMap = new Dictionary<ObstacleType, GameObject>();
	IDictionary<RoadOramentalType, GameObject> ornamentMap = new Dictionary<RoadOramentalType, GameObject>();
	IDictionary<BEND_TYPE, GameObject> bendMap = new Dictionary<BEND_TYPE, GameObject>();

    /// <summary>
    /// Maps each section type to a slot in multiRoadPrefabLst and m_SectionPrefabArray, and many
    /// types share a slot: every HIGH type uses 1, while SNOW_COMPLETE uses 3 and the other SNOW
    /// types use 7. Slots run up to 17. GetMultiRoadSecPrefab needs 18 list entries to serve every
    /// mapped type, whereas getSceneObject falls back to the last array element.
    /// </summary>
    static readonly Dictionary<SectionType, int> SectionTypeRoadMap = new Dictionary<SectionType, int>()
    {
        {SectionType.SECTION_NORMAL_COMPLETE,0},
        {SectionType.SECTION_NORMAL_LINK,0},
        {SectionType.SECTION_NORMAL_LEFT_TURNING,0},
        {SectionType.SECTION_NORMAL_RIGHT_TURNING,0},
        {SectionType.SECTION_NORMAL_BOTH_TURNING,6},
        {SectionType.SECTION_NORMAL_LEFT_BROKEN,6},
        {SectionType.SECTION_NORMAL_RIGHT_BROKEN,6},
        {SectionType.SECTION_NORMAL_LEFT_ONEBROKEN,6},
        {SectionType.SECTION_NORMAL_MID_ONEBROKEN,6},
        {SectionType.SECTION_NORMAL_RIGHT_ONEBROKEN,6},
        {SectionType.SECTION_NORMAL_LEFT_TWOBROKEN,6},
        {SectionType.SECTION_NORMAL_MID_TWOBROKEN,6},
        {SectionType.SECTION_NORMAL_RIGHT_TWOBROKEN,6},
        {SectionType.SECTION_NORMAL_ALLCOMPLETE,6},
        //低——
        {SectionType.SECTION_LOW_COMPLETE,2},
        {SectionType.SECTION_LOW_LEFT_TURNING,2},
        {SectionType.SECTION_LOW_RIGHT_TURNING,2},
        {SectionType.SECTION_LOW_BOTH_TURNING,2},
        {SectionType.SECTION_LOW_LINK,2},
        {SectionType.SECTION_LOW_SLOPE,2},
        //平面
        {SectionType.SECTION_PLANE,4},
        //过渡—
        {SectionType.SECTION_TRANS_1,5},
        //高——
        {SectionType.SECTION_HIGH_LEFT_ONEBROKEN,1},
        {SectionType.SECTION_HIGH_RIGHT_ONEBROKEN,1},
        {SectionType.SECTION_HIGH_LEFT_TWOBROKEN,1},
        {SectionType.SECTION_HIGH_MID_TWOBROKEN,1},
        {SectionType.SECTION_HIGH_RIGHT_TWOBROKEN,1},
        {SectionType.SECTION_HIGH_MID_ONEBROKEN,1},
        {SectionType.SECTION_HIGH_ALLCOMPLETE,1},
        {SectionType.SECTION_HIGH_COMPLETE,1},
        {SectionType.SECTION_HIGH_LEFT_TURNING,1},             
        {SectionType.SECTION_HIGH_RIGHT_TURNING,1},
        {SectionType.SECTION_HIGH_BOTH_TURNING,1},             
        {SectionType.SECTION_HIGH_LINK,1},           
        {SectionType.SECTION_HIGH_SLOPE,1},   
        //雪地——
        {SectionType.SECTION_SNOW_COMPLETE,3},
        {SectionType.SECTION_SNOW_LEFT_ONEBROKEN,7},
        {SectionType.SECTION_SNOW_RIGHT_ONEBROKEN,7},
        {SectionType.SECTION_SNOW_LEFT_TWOBROKEN,7},
        {SectionType.SECTION_SNOW_MID_TWOBROKEN,7},
        {SectionType.SECTION_SNOW_RIGHT_TWOBROKEN,7},
        {SectionType.SECTION_SNOW_MID_ONEBROKEN,7},
        {SectionType.SECTION_SNOW_ALLCOMPLETE,7},

		//飞行路段-科学院
		{SectionType.SECTION_NORMAL_FLY_ALLCOMPLETE, 8},
		{SectionType.SECTION_NORMAL_FLY_COMPLETE, 9},
		{SectionType.SECTION_NORMAL_FLY_LEFT, 10},
		{SectionType.SECTION_NORMAL_FLY_MID, 11},
		{SectionType.SECTION_NORMAL_MID_TRANSECTION, 12},
		{SectionType.SECTION_NORMAL_MID_TRANSECTIONXUEJING, 13},
		//飞行路段-雪地
		{SectionType.SECTION_SNOW_FLY_LEFT, 14},
		{SectionType.SECTION_SNOW_FLY_MID, 15},
		{SectionType.SECTION_SNOW_FLY_TWO, 16},
		{SectionType.SECTION_SNOW_FLY_ALL, 17},
    };

    /// <summary>
    /// Road-side monster indices 9 and 10 are replaced by a random pick from their arrays, so a
    /// request for 9 returns monster 2, 3 or 7.
    /// </summary>
    static readonly Dictionary<int, int[]> randomMonsterMap = new Dictionary<int, int[]>()
    {
        {9,new int[]{2,3,7}},
        {10,new int[]{4,6}}
    };

    /// <summary>
    /// 获取路障
    /// </summary>
    /// <param name="_obstacleType"></param>
    /// <returns></returns>
    public GameObject getRoadObstacle(ObstacleType _obstacleType)
    {		
		// The first request for a type loads its prefab through ObstacleConfig, which throws if
		// the CSV has no row for that type. It caches the prefab and adds the prefab's tag to
		// RoleControl.tagHitHpMap with value 10, unless the tag is already there. Later requests
		// come straight from obstacleMap.
		if(!obstacleMap.ContainsKey(_obstacleType))
		{
			GameObject _obstacle = Resources.Load<GameObject>(ObstacleConfig[_obstacleType]);
			obstacleMap.Add(_obstacleType, _obstacle);
			if(!RoleControl.tagHitHpMap.ContainsKey(_obstacle.tag))
			{
				RoleControl.tagHitHpMap.Add(_obstacle.tag, 10);
			}
		}

		return obstacleMap[_obstacleType];
    }

    /// <summary>
    /// 获取路道具（起点、终点、轮胎、补充能量）
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject getRoadBlock(BlockID id)
    {
		int index = (int)id;
		// The enum value is used as the index, and anything outside m_BlockList returns null.
		if (index < 0 || index >= m_BlockList.Length)
				return null;
		return m_BlockList [index];
    }

    //! 获取路装饰物品
    /*!
    \param sectionType 传入路段参数
    \return 返回所需要加载的路段装饰物品预制体数组
    */
    public GameObject getRoadStuff(SectionType sectionType)
    {	  
		int listSum;
		int fullType = (int)sectionType;
		// The section type's numeric value picks the list: 1–7 draw from m_StuffList, 8–13 from
		// m_SeaStuffList, 31 returns null, and any other value draws from m_StuffList. The int
		// overload of Random.Range excludes its maximum, so every element can come up.
		if (fullType >= 1 && fullType <= 7) {
			listSum = Random.Range (0, m_StuffList.Length);
			return m_StuffList [listSum];
		} else if (fullType >= 8 && fullType <= 13) {
			listSum = Random.Range (0, m_SeaStuffList.Length);
			return m_SeaStuffList [listSum];
		} else if (fullType == 31) {
			return null;
		}
		listSum = Random.Range (0, m_StuffList.Length);
		return m_StuffList [listSum];
   }


    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GameObject GetItem(SceneItemType type)
    {
        foreach (var item in Items)
        {
            if (item.SceneItemType == type)
            {
                return item.SceneItemPrefab;
            }
        }

        return null;
    }

	/// <summary>
	/// 获取学习道具（科学院使用）
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public GameObject GetStudyItem(int index){
		return m_StudyItemLst [index];
	}

    /// <summary>
    /// 获取道路两侧的怪物
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject GetRoadSideMonster(int index)
    {
        if (randomMonsterMap.ContainsKey(index))
        {
            int[] arr = randomMonsterMap.GetValueByKey<int, int[]>(index, null);
            // A new System.Random is made for each call, and rd.Next(arr.Length) picks a position
            // in the candidate array.
            System.Random rd = new System.Random();
            int r = arr[rd.Next(arr.Length)];
            return m_RoadSideMonsterLst[r];
        }
        else 
            return m_RoadSideMonsterLst[index];
    }

    /// <summary>
    /// 获取武器（待统一）
    /// </summary>
    /// <param name="_roleWeaponType"></param>
    /// <returns></returns>
    public GameObject getWeapon(WeaponType _roleWeaponType)
    {		 
		// Enum value 1 maps to element 0, so a value of 3 reads index 2. Values past the end of
		// m_WeaponLst return null.
		int index = (int)_roleWeaponType - 1 ;
		if (index >= m_WeaponLst.Length)
			return null;
		return m_WeaponLst [index];	
    }  

    /// <summary>
    /// 获取路装饰物品
    /// </summary>
    /// <param name="roadOramentalType"></param>
	public GameObject GetRoadOrnamentalPrefab(RoadOramentalType roadOramentalType)
    {
		// Loads the prefab at the CSV path on the first request for a type, then serves it from
		// ornamentMap.
		if(!ornamentMap.ContainsKey(roadOramentalType))
		{
			ornamentMap.Add(roadOramentalType, Resources.Load<GameObject>(OrnamentConfig[roadOramentalType]));
		}
        return ornamentMap[roadOramentalType];
    }
		
	/// <summary>
	/// 获取多路段预制体
	/// </summary>
	/// <param name="_secType"></param>
	/// <returns></returns>
	public GameObject GetMultiRoadSecPrefab(SectionType _secType)
	{
        // Section types with no entry in SectionTypeRoadMap return null.
        if (SectionTypeRoadMap.ContainsKey(_secType))
        {   
            return multiRoadPrefabLst[SectionTypeRoadMap[_secType]];
        }
        return null;
	}

	/// <summary>
	/// 获取弯曲路段预制体
	/// </summary>
	/// <param name="_bendType"></param>
	/// <returns></returns>
	public GameObject GetBendRoadSecPrefab(BEND_TYPE _bendType)
	{
		// Start has already filled this cache for every type in BendConfig, so later calls usually
		// skip the load.
		if(!bendMap.ContainsKey(_bendType))
		{
			bendMap.Add(_bendType, Resources.Load<GameObject>(BendConfig[_bendType]));
		}
		return bendMap[_bendType];
	}

    /// <summary>
    /// 播放粒子特效
    /// </summary>
    /// <param name="index"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public GameObject PlayEffectOneShot(int index, Vector3 pos)
    {
        // Spawns the effect at pos with no rotation. The caller gets the new object, and nothing
        // here destroys it.
        GameObject obj = (GameObject)Instantiate(m_EffectList[index], pos, Quaternion.identity);
        return obj;
    }
		
    void Awake()
    {
        // Awake runs before any Start, so other objects can reach this instance through m_pIns
        // from their own Start.
        m_pIns = this;
    }


    /// <summary>
    /// 获取场景对象预设物
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GameObject getSceneObject(SectionType type)
    {
        if (SectionTypeRoadMap.ContainsKey(type))
		{
			// A slot past the end of m_SectionPrefabArray falls back to the last element: with 5
			// elements, a SNOW broken type (slot 7) returns element 4.
			if(m_SectionPrefabArray.Length <= SectionTypeRoadMap[type])
			{
				return m_SectionPrefabArray[m_SectionPrefabArray.Length - 1];
			}
			return m_SectionPrefabArray[SectionTypeRoadMap[type]];
		}
        // Types missing from the map are logged as errors and return null.
        Debug.LogError("can't find type: " + type.ToString() + " in getSceneObject");
        return null;		
    }

    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="inLevel"></param>
    /// <returns></returns>
    public GameObject getCoinPrefab(CoinListLevel inLevel)
    {
        // CoinListLevel value 1 maps to element 0.
        return m_CoinArray[(int)inLevel - 1];
    }

	/// <summary>
	/// Loads every bend prefab up front so that later GetBendRoadSecPrefab calls find them in
	/// bendMap. UnloadUnusedAssets then frees unreferenced assets, while the prefabs held in
	/// bendMap stay referenced.
	/// </summary>
	void Start()
	{
		//提前加载所有的Bend预制体
		foreach (var item in BendConfig) {
			GetBendRoadSecPrefab (item.Key);
		}
		Resources.UnloadUnusedAssets ();
	}

 }
