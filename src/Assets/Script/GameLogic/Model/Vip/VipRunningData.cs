/*
 * Keeps the player's VIP level, free revive count and free entries for four PK rooms. After
 * construction, each change is saved to LocalInfoLogic under its own key. isInit stops those
 * saves, and the refresh, while the constructor loads stored values. RefreshCurVipInfo refills
 * every counter from the current level's Vip row and raises OnVipEvent. It runs when the level
 * changes and when ServerTimeManager reports a new date, so free counts refill per date.
 */
using UnityEngine;
using System;

public class VipRunningData
{
    private int curVipLevel;
    public int CurVipLevel
    {
        get { return curVipLevel; }
        private set 
        { 
            curVipLevel = value;
            // A level change after construction also refills all free counts from the new level's
            // row.
            if (!isInit)
            {
                LocalInfoLogic.m_pIns.SetInt("CurVipLevel", curVipLevel);
                RefreshCurVipInfo();
            }
        }
    }

    /// <summary>
    /// Static, so subscribers hear about changes from any instance. Each receives the Vip row now
    /// in effect.
    /// </summary>
    public static event Action<Vip> OnVipEvent;

    public bool IsMaxVipLevel
    {
        // True when the level equals VipManager's row count minus one.
        get { return CurVipLevel == Singleton<VipManager>.Instance.GetMaxVipLevel(); }
    }

    /// <summary>
    /// 注： 只能调用 1次
    /// </summary>
    public void UpdateVipLevel()
    {
        // Steps up at most one level per call and never past 3.
        if (CurVipLevel < 3)
            CurVipLevel++;
    }

    private void onDateChangeEventHandler(DateTime _newDate)
    {
        RefreshCurVipInfo();
    }

    public void RefreshCurVipInfo()
    {
        Vip curVip = GetVipInfo();

        // All four rooms receive the same free count from the level's row.
        int newFreePk = curVip.PKFreeCount;
        FreeCountPKRoom4 = newFreePk;
        FreeCountPKRoom3 = newFreePk;
        FreeCountPKRoom2 = newFreePk;
        FreeCountPKRoom1 = newFreePk;
        FreeReviveCount = curVip.ReviveFreeCount;

        // Raised after the counters are set, so handlers see the refilled values.
        if (OnVipEvent != null)
            OnVipEvent(curVip);
    }

    #region  免费复活相关
    private int freeReviveCount;
    public int FreeReviveCount
    {
        get { return freeReviveCount; }
        private set 
        { 
            freeReviveCount = value;
            if (!isInit)
                LocalInfoLogic.m_pIns.SetInt("FreeReviveCount", freeReviveCount);
        }
    }

    public bool CanRevive()
    {
        if (FreeReviveCount > 0)
            return true;
        return false;
    }

    public void FreeRevive()
    {
        // No lower bound here; CanRevive reports whether a free revive remains.
        FreeReviveCount--;
    } 	
	
	#endregion

    #region 免费竞速相关
    private int freeCountPKRoom1;
    public int FreeCountPKRoom1
    {
        get { return freeCountPKRoom1; }
        private set 
        { 
            freeCountPKRoom1 = value;
            if (!isInit)
                LocalInfoLogic.m_pIns.SetInt("FreeCountPKRoom1", freeCountPKRoom1);
        }
    }

    private int freeCountPKRoom2;
    public int FreeCountPKRoom2
    {
        get { return freeCountPKRoom2; }
        private set 
        { 
            freeCountPKRoom2 = value;
            if (!isInit)
                LocalInfoLogic.m_pIns.SetInt("FreeCountPKRoom2", freeCountPKRoom2);
        }
    }

    private int freeCountPKRoom3;
    public int FreeCountPKRoom3
    {
        get { return freeCountPKRoom3; }
        private set 
        { 
            freeCountPKRoom3 = value;
            if (!isInit)
                LocalInfoLogic.m_pIns.SetInt("FreeCountPKRoom3", freeCountPKRoom3);
        }
    }

    private int freeCountPKRoom4;
    public int FreeCountPKRoom4
    {
        get { return freeCountPKRoom4; }
        private set 
        { 
            freeCountPKRoom4 = value;
            if (!isInit)
                LocalInfoLogic.m_pIns.SetInt("FreeCountPKRoom4", freeCountPKRoom4);
        }
    }
    public int GetcurRoomCount(int _RoomId)
    {
        // Returns -1 for a room id outside 1 to 4, after logging an error.
        int count = -1;
        switch (_RoomId)
        {
            case 1:
                count = FreeCountPKRoom1;
                break;
            case 2:
                count = FreeCountPKRoom2;
                break;
            case 3:
                count = FreeCountPKRoom3;
                break;
            case 4:
                count = FreeCountPKRoom4;
                break;
            default:
                Debug.LogError("Pk Room Not Found!!");
                break;
        }
        return count;
    }

    /// <summary>
    /// Checks and spends in one call. For example, room 2 with one entry left returns true and
    /// saves 0, and the next call returns false. Unknown room ids return false.
    /// </summary>
    public bool CanEnterPKRoomFree(int _roomIndex)
    {
        switch (_roomIndex)
        {
            case 1:
                if (FreeCountPKRoom1 > 0)
                {
                    FreeCountPKRoom1--;
                    return true;
                }
                break;
            case 2:
                if (FreeCountPKRoom2 > 0)
                {
                    FreeCountPKRoom2--;
                    return true;
                }
                break;
            case 3:
                if (FreeCountPKRoom3 > 0)
                {
                    FreeCountPKRoom3--;
                    return true;
                }
                break;
            case 4:
                if (FreeCountPKRoom4 > 0)
                {
                    FreeCountPKRoom4--;
                    return true;
                }
                break;
        }

        return false;
    }
    #endregion


    /// <summary>
    /// Starts true so that property sets made by the constructor neither save nor refresh.
    /// </summary>
    private bool isInit = true;
    private VipRunningData()
    {
        isInit = true;
        // The level is set first with saving off, so loading it does not refill the counters that
        // are read next.
        CurVipLevel = LocalInfoLogic.m_pIns.GetInt("CurVipLevel", 0);
        for (int i = 0; i < 4; i++)
        {
            FreeReviveCount = LocalInfoLogic.m_pIns.GetInt("FreeReviveCount", 0);
            FreeCountPKRoom1 = LocalInfoLogic.m_pIns.GetInt("FreeCountPKRoom1", 0);
            FreeCountPKRoom2 = LocalInfoLogic.m_pIns.GetInt("FreeCountPKRoom2", 0);
            FreeCountPKRoom3 = LocalInfoLogic.m_pIns.GetInt("FreeCountPKRoom3", 0);
            FreeCountPKRoom4 = LocalInfoLogic.m_pIns.GetInt("FreeCountPKRoom4", 0);
        }
        // From here on, every property set is saved.
        isInit = false;

        // Hooked for the lifetime of the object; refreshing on a new date refills the free counts.
        ServerTimeManager.OnDateChangeEvent += onDateChangeEventHandler;
    }



    /// <summary>
    /// 直接返回当前VIP实例
    /// </summary>
    /// <returns></returns>
    public Vip GetVipInfo()
    {
        return Singleton<VipManager>.Instance.GetVipByLevel(CurVipLevel);
    }

    /// <summary>
    /// 返回相对于当前vip增加/减少 几个实例
    /// </summary>
    /// <param name="_add">增加几个实例 如 1，2 ... -1，-2.....</param>
    /// <returns></returns>
    public Vip GetVipInfo(int _add)
    {
        // At the top level, the current row comes back whatever _add is. Otherwise it is the row
        // at level plus _add. For example, level 1 with _add 1 gives the level 2 row. An offset
        // beyond the rows gives a default Vip.
        if (IsMaxVipLevel)
        {
            return GetVipInfo();
        }
        return Singleton<VipManager>.Instance.GetVipByLevel(CurVipLevel + _add);
    }

    
}
