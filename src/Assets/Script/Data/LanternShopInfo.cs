using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Row access for the lantern shop table. The constructor is private, so callers go through
/// Singleton&lt;LanternShopInfo&gt;.
/// </summary>
public class LanternShopInfo {

    private IList<LanternShop> _lanternShopInfoLst;

    /// <summary>
    /// The table is loaded from "CSV/LanternShop" on first use and then cached for the object's
    /// life.
    /// </summary>
    private IList<LanternShop> lanternShopInfoLst
    {
        get
        {
            if(_lanternShopInfoLst == null)
            {
                _lanternShopInfoLst = CSVTools.LoadAndAnalyse<LanternShop>("CSV/LanternShop");
            }
            return _lanternShopInfoLst;
        }
    }

    /// <summary>
    /// no-operation
    /// </summary>
    private LanternShopInfo()
    {
    }

    /// <summary>
    /// Returns a new list on every call, so callers can reorder or trim it without touching the
    /// cache. The rows themselves are the cached ones.
    /// </summary>
    public IList<LanternShop> GetLanternShopLst()
    {
        IList<LanternShop> list = new List<LanternShop>();
        for(int i = 0; i < lanternShopInfoLst.Count; i++)
        {
            list.Add(lanternShopInfoLst[i]);
        }
        return list;
    }

    public IList<LanternShop> GetLanternShopClothLst()
    {
        IList<LanternShop> list = new List<LanternShop>();
        for (int i = 0; i < lanternShopInfoLst.Count; i++)
        {
            if (lanternShopInfoLst[i].IsCloth)
            {
                list.Add(lanternShopInfoLst[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 根据礼包的序号获取礼包信息
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public LanternShop GetLanternShopInfo(int _index)
    {
        // Linear scan. The first row with a matching Index wins; returns null when none matches.
        for(int i = 0; i < lanternShopInfoLst.Count; i++)
        {
            if(lanternShopInfoLst[i].Index == _index)
            {
                return lanternShopInfoLst[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获得开启特定套装需要的sp数量
    /// </summary>
    /// <param name="_chip"></param>
    /// <returns></returns>
    public int GetSuitNeedLantern(ChipType _chip)
    {
        // Only the first slot is searched, and the first match wins. Callers must treat -1 as "no
        // such suit".
        for (int i = 0; i < lanternShopInfoLst.Count; i++ )
        {
            if(lanternShopInfoLst[i].GiftContent1 == _chip)//因为prefab没有提供第二个数量，所以套装的关键zaprefab中是GiftContent1
            {
                return lanternShopInfoLst[i].LanternNum;
            }
        }

        return -1;
    }

    /// <summary>
    /// 获得礼包内容的键值对
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public IDictionary<ChipType, int> GetGiftMap(int _index)
    {
        // _index must exist in the table, because the row is read with no null check.
        LanternShop lantern = GetLanternShopInfo(_index);
        IDictionary<ChipType, int> map = new Dictionary<ChipType, int>();

        // Slots set to None are skipped. Dictionary.Add throws if two slots of one row hold the
        // same ChipType.
        if (lantern.GiftContent1 != ChipType.None)
        {
            map.Add(lantern.GiftContent1, lantern.ContentNum1);
        }
        if (lantern.GiftContent2 != ChipType.None)
        {
            map.Add(lantern.GiftContent2, lantern.ContentNum2);
        }
        if (lantern.GiftContent3 != ChipType.None)
        {
            map.Add(lantern.GiftContent3, lantern.ContentNum3);
        }
        return map;
    }
}
