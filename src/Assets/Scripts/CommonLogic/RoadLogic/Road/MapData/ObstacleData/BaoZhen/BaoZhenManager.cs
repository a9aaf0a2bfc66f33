/*
 * Supplies BaoZhen instances of random types and recycles them. baoZhenLst is a draw list of every
 * BaoZhenType except MAX. The draw methods remove what they pick, and init puts back missing types
 * before each draw. Recycled objects are reset, deactivated and stored per type under a root
 * object created in Awake. GetFromPool reuses them before instantiating a lazily loaded prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抱枕管理器
/// </summary>
public class BaoZhenManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one to do so wins.
    /// </summary>
    public static BaoZhenManager m_pIns = null;
    private Transform _root;
    private BaoZhen baiduBearPrefab;
    private BaoZhen helloKittyPrefab;
    private BaoZhen candyPrefab;
    private BaoZhen pandaPrefab;

    private IList<BaoZhenType> baoZhenLst;

    private IDictionary<BaoZhenType,IList<BaoZhen>> cachePool = new Dictionary<BaoZhenType, IList<BaoZhen>>();

    void Awake()
    {
        m_pIns = this;
        _root = new GameObject("zzzObstacleRoot").transform;
    }

    private Transform root { get { return _root; } }

    public BaoZhen BaiduBearPrefab
    {
        get
        {
            if (baiduBearPrefab == null)
            {
                baiduBearPrefab = Resources.Load<BaoZhen>("Prefabs/BaoZhen/BaiduBear");
            }
            return baiduBearPrefab;
        }
    }

    public BaoZhen HelloKittyPrefab
    {
        get
        {
            if (helloKittyPrefab == null)
            {
                helloKittyPrefab = Resources.Load<BaoZhen>("Prefabs/BaoZhen/HelloKitty");
            }
            return helloKittyPrefab;
        }
    }

    public BaoZhen CandyPrefab
    {
        get
        {
            if (candyPrefab == null)
            {
                candyPrefab = Resources.Load<BaoZhen>("Prefabs/BaoZhen/Candy");
            }
            return candyPrefab;
        }
    }

    public BaoZhen PandaPrefab
    {
        get
        {
            if (pandaPrefab == null)
            {
                pandaPrefab = Resources.Load<BaoZhen>("Prefabs/BaoZhen/Panda");
            }
            return pandaPrefab;
        }
    }

    private void init()
    {
        if (baoZhenLst == null)
        {
            baoZhenLst = new List<BaoZhenType>();
        }

        string[] enumStrs = Enum.GetNames(typeof(BaoZhenType));

        // Refills only when fewer than (names − 1) types are listed, the −1 being MAX. The
        // Contains check keeps a refill free of duplicates.
        if (baoZhenLst.Count < enumStrs.Length-1)
        {
            for (int i = 0; i < enumStrs.Length; i++)
            {
                BaoZhenType bzType = ExMethod.Convert2EnumType<BaoZhenType>(enumStrs[i]);

                if (bzType != BaoZhenType.MAX)
                {
                    if (!baoZhenLst.Contains(bzType))
                    {
                        baoZhenLst.Add(bzType);
                    }       
                }
            }
        }
    }

    /// <summary>
    /// 随机抱枕出图腾四个
    /// </summary>
    /// <returns></returns>
    public Queue<BaoZhen> GetBaoZhen4Tuteng()
    {
        init();
        // Candy is removed so the random loop cannot draw it; it is queued at a fixed place near
        // the end instead.
        baoZhenLst.Remove(BaoZhenType.Candy);

        Queue<BaoZhen> baozhenQue = new Queue<BaoZhen>();
        
        //随机取出抱枕加入队列
        while (baoZhenLst.Count > 1)
        {
            int rnd = UnityEngine.Random.Range(0, baoZhenLst.Count);
            baozhenQue.Enqueue(GetFromPool(baoZhenLst[rnd]));
            baoZhenLst.RemoveAt(rnd);            
        }

        //加两个抱枕
        baozhenQue.Enqueue(GetFromPool(BaoZhenType.Candy));
        baozhenQue.Enqueue(GetFromPool(baoZhenLst[0]));
        baoZhenLst.RemoveAt(0);

        return baozhenQue;
    }

    /// <summary>
    /// 随机出两个不一样的抱枕
    /// </summary>
    /// <returns></returns>
    public KeyValuePair<BaoZhen, BaoZhen> GetFirst2BaoZhen()
    {
        init();

        // Random.Range with int arguments excludes the upper bound, so every index drawn is valid.
        int rnd = UnityEngine.Random.Range(0, baoZhenLst.Count);
        
        BaoZhen left = GetFromPool(baoZhenLst[rnd]);
        // Removing the first pick makes the second one differ from it. The second stays in the
        // list, and the next init restores the first.
        baoZhenLst.RemoveAt(rnd);

        rnd = UnityEngine.Random.Range(0, baoZhenLst.Count);

        BaoZhen right = GetFromPool(baoZhenLst[rnd]);
        
        return new KeyValuePair<BaoZhen, BaoZhen>(left, right);
    }

    /// <summary>
    /// 随机出一个抱枕
    /// </summary>
    /// <returns></returns>
    public BaoZhen Random1BaoZhen()
    {
        init();

        // Nothing is removed, so repeated calls can return the same type.
        int rnd = UnityEngine.Random.Range(0, baoZhenLst.Count);

        return GetFromPool(baoZhenLst[rnd]);
    }

    /// <summary>
    /// 从缓存池获取抱枕，没有则新建
    /// </summary>
    /// <param name="_type">抱枕类型</param>
    /// <returns></returns>
    public BaoZhen GetFromPool(BaoZhenType _type)
    {
        BaoZhen baozhen = null;
        
        // Pooled objects come back inactive and parented under the pool root, with Init run again.
        // New instances come straight from the prefab.
        if (cachePool.ContainsKey(_type) && cachePool[_type] != null && cachePool[_type].Count > 0)
        {
            BaoZhen bz = cachePool[_type][0];
            cachePool[_type].RemoveAt(0);
            bz.Init();
            baozhen = bz;
        }
        else
        {
            if (_type == BaoZhenType.BaiduBear)
            {
                baozhen = Instantiate(BaiduBearPrefab)as BaoZhen;
            }
            else if (_type == BaoZhenType.Candy)
            {
                baozhen = Instantiate(CandyPrefab) as BaoZhen;
            }
            else if (_type == BaoZhenType.HelloKitty)
            {
                baozhen = Instantiate(HelloKittyPrefab) as BaoZhen;
            }
            else
            {
                // Any type other than the three checked above, including MAX, gets the Panda
                // prefab.
                baozhen = Instantiate(PandaPrefab) as BaoZhen;
            }
        }
        
        return baozhen;
    }

    public void CacheRecycle(BaoZhen _obj,bool _hideRoot = true)
    {
        if (null == _obj)
        {
            return;
        }

        // Reset may hide Root. Deactivating the object then runs BaoZhen.OnDisable, which drops
        // its hit handler.
        _obj.Reset(_hideRoot);
        _obj.transform.parent = root;
        _obj.gameObject.SetActive(false);

        // A list is created on the first recycle of a type, or when the stored one is null. Items
        // join at the end, while GetFromPool takes from the front.
        if (!cachePool.ContainsKey(_obj.BZType))
        {
            IList<BaoZhen> baozhenSet = new List<BaoZhen>();
            baozhenSet.Add(_obj);
            cachePool.Add(_obj.BZType,baozhenSet);
        }
        else
        {
            if (cachePool[_obj.BZType] == null)
            {
                cachePool[_obj.BZType] = new List<BaoZhen>();
            }
            cachePool[_obj.BZType].Add(_obj);
        }
    }
}
