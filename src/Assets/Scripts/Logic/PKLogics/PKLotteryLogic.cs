/*
 * Tracks two lottery counters per ticket type for PK wheels: a running total and a daily
 * allowance. Both are persisted through LocalInfoLogic under keys made of the enum name plus
 * "_All" or "_Allowed". Init builds the wheel map from a JSON array and loads both counters from
 * local storage. When the server reports a new date, it resets each wheel's allowance to that
 * wheel's daily maximum, and the same reset runs on the date-change event. Every change raises
 * OnPKAllChangeEvent or OnPKAllowedChangeEvent with the new value so views can update.
 */
using Io;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

public class PKLotteryManager
{
    public static PKLotteryManager Instance { get { return Singleton<PKLotteryManager>.Instance; } }
    public static event System.Action<TICKET_TYPE, int> OnPKAllChangeEvent;
    public static event System.Action<TICKET_TYPE, int> OnPKAllowedChangeEvent;

    /// <summary>
    /// Keyed by each wheel's ticket type; Add throws if the JSON holds two wheels of the same type.
    /// </summary>
    public IDictionary<TICKET_TYPE, Wheel> WheelMap;

    /// <summary>
    /// 抽奖次数，存储在本地，比如转盘次数
    /// </summary>
    IDictionary<TICKET_TYPE, Int> _lotteryMap;
    /// <summary>
    /// 从服务器返回的可使用道具次数，存储在本地
    /// </summary>
    IDictionary<TICKET_TYPE, Int> canLotteryCountMap;

    private PKLotteryManager()
    {
        // Subscribed once, in the singleton's constructor, so the daily reset follows the server
        // date for as long as the manager lives.
        ServerTimeManager.OnDateChange4RefreshEvent += refreshAllowedLotteryCount;
    }

    /// <summary>
    /// 构建初始化抽奖数量
    /// </summary>
    /// <param name="_json"></param>
    public void Init(JsonData _json)
    {
        if (_json == null || _json.Equals((JsonData)string.Empty))
        {
            WheelMap = null;
            // Going through the setter clears the backing map, so the next lotteryMap read reloads
            // both counters from storage.
            lotteryMap = null;
            canLotteryCountMap = null;
        }
        else
        {
            WheelMap = new Dictionary<TICKET_TYPE, Wheel>();
            for (int i = 0; i < _json.Count; i++)
            {
                Wheel wheelInfo = new Wheel(_json[i]);
                WheelMap.Add(wheelInfo.CurTicketType, wheelInfo);
            }

            // Runs before the new-date check so canLotteryCountMap exists when the reset writes
            // into it; it does nothing if the counters are already loaded.
            loadLocalInfo();

            if (Singleton<ServerTimeManager>.Instance.IsNewDate())
            {
                refreshAllowedLC();
            }
        }
    }

    void refreshAllowedLotteryCount(DateTime _newDate)
    {
        refreshAllowedLC();
    }

    void refreshAllowedLC()
    {
        if (WheelMap == null)
        {
            return;
        }

        foreach (KeyValuePair<TICKET_TYPE, Wheel> pair in WheelMap)
        {
            // Only types that have a wheel are reset; ticket types without a wheel keep their
            // stored allowance.
            canLotteryCountMap[pair.Key] = WheelMap[pair.Key].MaxLotteryCountDaily;
            LocalInfoLogic.m_pIns.SetInt(pair.Key.ToString() + "_Allowed", WheelMap[pair.Key].MaxLotteryCountDaily);
            if (OnPKAllowedChangeEvent != null)
            {
                OnPKAllowedChangeEvent(pair.Key, canLotteryCountMap[pair.Key]);
            }
        }
    }

    /// <summary>
    /// Reads through this property load the counters on demand, so GetAndSave and
    /// GetPKLotteryNumber work even before Init.
    /// </summary>
    IDictionary<TICKET_TYPE, Int> lotteryMap
    {
        get
        {
            if (_lotteryMap == null)
            {
                loadLocalInfo();
            }
            return _lotteryMap;
        }
        set { _lotteryMap = value; }
    }
    void loadLocalInfo()
    {
        if (_lotteryMap == null)
        {
            _lotteryMap = new Dictionary<TICKET_TYPE, Int>();
            canLotteryCountMap = new Dictionary<TICKET_TYPE, Int>();
            // Every enum value gets an entry, whether or not it has a wheel; missing stored values
            // default to 1 for the total and 5 for the allowance.
            string[] typeNameArry = Enum.GetNames(typeof(TICKET_TYPE));
            for (int i = 0; i < typeNameArry.Length; i++)
            {
                TICKET_TYPE key = typeNameArry[i].Convert2EnumType<TICKET_TYPE>();
                _lotteryMap.Add(key, LocalInfoLogic.m_pIns.GetInt(typeNameArry[i] + "_All", 1));
                canLotteryCountMap.Add(key, LocalInfoLogic.m_pIns.GetInt(typeNameArry[i] + "_Allowed", 5));

                if (OnPKAllowedChangeEvent != null)
                {
                    OnPKAllowedChangeEvent(key, canLotteryCountMap[key]);
                }
                if (OnPKAllChangeEvent != null)
                {
                    OnPKAllChangeEvent(key, _lotteryMap[key]);
                }
            }
        }
    }

    /// <summary>
    /// 获取抽奖后直接存储抽奖数量
    /// </summary>
    /// <param name="_typeName">Ticket type.</param>
    /// <param name="_count">Count.</param>
    public void GetAndSave(string _typeName, int _count = 1)
    {
        GetAndSave(_typeName.Convert2EnumType<TICKET_TYPE>(), _count);
    }

    /// <summary>
    /// 获取抽奖后直接存储抽奖数量
    /// </summary>
    /// <param name="_type">Type.</param>
    /// <param name="_count">Count.</param>
    public void GetAndSave(TICKET_TYPE _type, int _count = 1)
    {
        if (!lotteryMap.ContainsKey(_type))
        {
            return;
        }
        lotteryMap[_type] += _count;
        LocalInfoLogic.m_pIns.SetInt(_type.ToString() + "_All", lotteryMap[_type]);

        if (OnPKAllChangeEvent != null)
        {
            OnPKAllChangeEvent(_type, lotteryMap[_type]);
        }
    }

    /// <summary>
    /// Returns 1 when both the allowance and the total are positive, -1 when only the allowance is
    /// positive, and -2 when the allowance is used up; for example, an allowance of 3 with a total
    /// of 0 gives -1.
    /// </summary>
    public int CanPKLotteryOnce(TICKET_TYPE _type)
    {
        loadLocalInfo();
        if (canLotteryCountMap[_type] > 0 && lotteryMap[_type] > 0)
        {
            return 1;
        }
        if (canLotteryCountMap[_type] > 0)
        {
            return -1;
        }
        return -2;
    }

    public int GetPKLotteryNumber(TICKET_TYPE _type)
    {
        return lotteryMap[_type];
    }

    public int GetPKLotteryRemainNumber(TICKET_TYPE _type)
    {
        loadLocalInfo();
        return canLotteryCountMap[_type];
    }

    /// <summary>
    /// 抽一次奖
    /// </summary>
    /// <param name="_type">Type.</param>
    public void PKLotteryOnce(TICKET_TYPE _type)
    {
        // Decrements both counters without checking them, so callers are expected to gate this
        // with CanPKLotteryOnce; both new values are saved before the events fire.
        loadLocalInfo();
        canLotteryCountMap[_type]--;
        lotteryMap[_type]--;
        LocalInfoLogic.m_pIns.SetInt(_type.ToString() + "_All", lotteryMap[_type]);
        LocalInfoLogic.m_pIns.SetInt(_type.ToString() + "_Allowed", canLotteryCountMap[_type]);
        if (OnPKAllowedChangeEvent != null)
        {
            OnPKAllowedChangeEvent(_type, canLotteryCountMap[_type]);
        }
        if (OnPKAllChangeEvent != null)
        {
            OnPKAllChangeEvent(_type, lotteryMap[_type]);
        }
    }
}
