/*
 * Loads the VIP level rows and the per-level reward rows from two CSV resources once, in the
 * private constructor used through Singleton<VipManager>. It then answers lookups by level with
 * linear scans.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VipManager
{
    private IList<Vip> vipLst;
    private IList<VipItems> vipItemsLst;

    private VipManager()
    {
        vipLst = CSVTools.LoadAndAnalyse<Vip>("CSV/VIP");
        vipItemsLst = CSVTools.LoadAndAnalyse<VipItems>("CSV/VIP_Items");
    }

    /// <summary>
    /// 通过vip等级获取vip相关信息  
    /// </summary>
    /// <param name="_level"></param>
    /// <returns> vip等级 与所得结果做差获得 特定数量 VIP的相关信息 </returns>
    public Vip GetVipByLevel(int _level)
    {
        for (int i = 0; i < vipLst.Count; i++)
        {
            if (vipLst[i].CurVipLevel == _level)
                return vipLst[i];
        }

        // An unknown level gives a fresh default Vip rather than null.
        return new Vip();
    }

    /// <summary>
    /// 获取最大vip level
    /// </summary>
    /// <returns></returns>
    public int GetMaxVipLevel()
    {
        // Treats the row count as levels 0 upward, one row each. For example, four rows make 3 the
        // highest level.
        return vipLst.Count - 1;
    }

    public IDictionary<ChipType, int> GetVipAward(Vip _vip)
    {
        IDictionary<ChipType, int> ret = new Dictionary<ChipType, int>();

        for (int i = 0; i < vipItemsLst.Count; i++)
        {
            if (vipItemsLst[i].Index == _vip.CurVipLevel)
            {
                // Dictionary.Add throws if one level lists the same ItemType twice.
                ret.Add(vipItemsLst[i].ItemType, vipItemsLst[i].ItemCount);
            }
        }

        return ret;
    }
}
