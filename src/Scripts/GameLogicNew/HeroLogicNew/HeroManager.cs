/*
 * Keeps one lazily created HeroManager. Its GetHeroInfo maps an integer hero type to a HeroBase
 * subclass, building that object on the first request and returning the cached one after that, so
 * all callers share one object per type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroManager
{
    private HeroManager()
    {
        cacheMap = new Dictionary<int, HeroBase>();
    }

    private static readonly object lockHelper = new object();
    private static HeroManager instance = null;

    public static HeroManager Instance
    {
        get {
            // Double-checked: the test outside the lock skips locking once the instance exists,
            // and the test inside it stops two threads from both creating one.
            if (instance == null)
            {
                lock(lockHelper)
                {
                    if (instance == null)
                    {
                        instance = new HeroManager();
                    }
                }
            }
            return instance;
        }
        private set { }
    } 
    
    /// <summary>
    /// 核心数据管理,需要在这里统一存储角色的缓存数据
    /// </summary>
    private IDictionary<int, HeroBase> cacheMap;

    public HeroBase GetHeroInfo(int _heroType)
    {
        // Only the first request for a type builds an object; later requests skip the whole chain.
        if (!cacheMap.ContainsKey(_heroType))
        {
            if (_heroType == GameLogicNew.RoleLogicNew.HeroType.BHSon)
            {
                cacheMap.Add(_heroType, new BHSon());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.BHFather)
            {
                cacheMap.Add(_heroType, new BHFather());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.BHMother)
            {
                cacheMap.Add(_heroType, new BHMother());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.Sugar)
            {
                cacheMap.Add(_heroType, new Sugar());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.XiaoMing)
            {
                cacheMap.Add(_heroType, new XiaoMing());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.MeiXian)
            {
                cacheMap.Add(_heroType, new MeiXian());
            }
            else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
            {
                cacheMap.Add(_heroType, new IronFaceMan());
            }
			else if (_heroType == GameLogicNew.RoleLogicNew.HeroType.Panada)
			{
				cacheMap.Add(_heroType, new Panada());
			}
            else
            {
                // An unknown type is only logged and nothing is cached, so the lookup below throws
                // KeyNotFoundException.
                Debug.LogError("HeroType Error: " + _heroType);
            }
        }
        // Returns the shared instance, so changes made through it are seen by every later caller
        // asking for that type.
        return cacheMap[_heroType];
    }
}
