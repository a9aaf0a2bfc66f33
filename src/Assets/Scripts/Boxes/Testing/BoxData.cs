/*
 * Tracks one reward box in a numbered slot and mirrors it into LocalInfoLogic under "BOX_INDEX_n".
 * A box is either rebuilt from that record or created locked from a level reward. Later changes go
 * through CurState, whose setter saves the whole record and then raises OnStateChangeEvent with
 * the old and new states. RecycleBox wipes the record and hands the object back to BoxRunningInfo.
 */
using System;
using System.Collections.Generic;

public class BoxData
{
    public event Action<BOX_STATE_TYPE, BOX_STATE_TYPE> OnStateChangeEvent;

    private BoxRunningInfo runningInfo;
    private BOX_STATE_TYPE curState;

    public BOX_INDEX_TYPE CurIndex { get; private set; }
    public BOX_TYPE CurBoxType { get; private set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    public IDictionary<ChipType, int> BoxContentMap { get; private set; }
    public IDictionary<ChipType, string> RewardsRangeMap { get; private set; }

    public BOX_STATE_TYPE CurState
    {
        get { return curState; }
        private set
        {
            BOX_STATE_TYPE last = curState;
            curState = value;
            save();
            if (OnStateChangeEvent != null) OnStateChangeEvent(last, curState);
        }
    }

    private string key
    {
        get { return "BOX_INDEX_" + (int)CurIndex; }
    }

    /// <summary>
    /// 从存档中读取该位置的宝箱
    /// </summary>
    public BoxData Init(BoxRunningInfo _runningInfo, int _index)
    {
        runningInfo = _runningInfo;
        CurIndex = (BOX_INDEX_TYPE)_index;
        // Expects a saved record of the form type|state|startTicks|endTicks|content|range. With no
        // record, the split yields one element and reading arr[1] throws.
        string[] arr = LocalInfoLogic.m_pIns.GetString(key, string.Empty).Split('|');
        CurBoxType = arr[0].Convert2EnumType<BOX_TYPE>();
        // Set on the field, not the property, so loading neither rewrites the record nor fires the
        // event.
        curState = arr[1].Convert2EnumType<BOX_STATE_TYPE>();
        StartTime = new DateTime(long.Parse(arr[2]));
        EndTime = new DateTime(long.Parse(arr[3]));
        BoxContentMap = new Dictionary<ChipType, int>();
        RewardsRangeMap = new Dictionary<ChipType, string>();
        foreach (string s in arr[4].Split(';'))
        {
            if (s.Length == 0) continue;
            string[] pair = s.Split(':');
            BoxContentMap.Add(pair[0].Convert2EnumType<ChipType>(), int.Parse(pair[1]));
        }
        foreach (string s in arr[5].Split(';'))
        {
            if (s.Length == 0) continue;
            string[] pair = s.Split(':');
            RewardsRangeMap.Add(pair[0].Convert2EnumType<ChipType>(), pair[1]);
        }
        return this;
    }

    /// <summary>
    /// 关卡奖励的新宝箱放入该位置，内容按关卡进度随机
    /// </summary>
    public BoxData Init(BoxRunningInfo _runningInfo, BOX_INDEX_TYPE _index, BOX_TYPE _boxType, LevelRewards _levelRewards)
    {
        runningInfo = _runningInfo;
        CurIndex = _index;
        CurBoxType = _boxType;
        // The level's LevelID serves as the level progress when choosing the reward row.
        PayBoxRewards rewards = Singleton<BoxContentManager>.Instance.GetOnePayBox(_boxType, _levelRewards.LevelID);
        BoxContentMap = Singleton<BoxContentManager>.Instance.RndPayBoxContent(rewards);
        RewardsRangeMap = Singleton<BoxContentManager>.Instance.GetPayBoxContentRange(rewards);
        StartTime = EndTime = DateTime.MinValue;
        // Assigned last so the save it triggers writes the contents and times set above; MinValue
        // times are stored as 0 ticks.
        CurState = BOX_STATE_TYPE.LOCK;
        return this;
    }

    /// <summary>
    /// 开始解锁计时
    /// </summary>
    public void ClickTick(DateTime _curTime, int _minutes)
    {
        // Times are set first for the same reason: the state change saves them.
        StartTime = _curTime;
        EndTime = _curTime.AddMinutes(_minutes);
        CurState = BOX_STATE_TYPE.TIMING;
    }

    public void TimeOver()
    {
        CurState = BOX_STATE_TYPE.UNLOCK;
    }

    public void RecycleBox()
    {
        LocalInfoLogic.m_pIns.DeleteKey(key);
        // Clearing subscribers stops a recycled object from calling its old listeners.
        OnStateChangeEvent = null;
        runningInfo.RecycleBoxData(this);
    }

    private void save()
    {
        string content = string.Empty;
        foreach (KeyValuePair<ChipType, int> pair in BoxContentMap)
            content += pair.Key + ":" + pair.Value + ";";
        string range = string.Empty;
        foreach (KeyValuePair<ChipType, string> pair in RewardsRangeMap)
            range += pair.Key + ":" + pair.Value + ";";
        // Lists are written as "name:value;" pairs, such as "A:10;B:2;", which the loading Init
        // splits on ';' and then ':'. Range text like "1-3" contains neither sign.
        LocalInfoLogic.m_pIns.SetString(key, CurBoxType + "|" + curState + "|" + StartTime.Ticks + "|" + EndTime.Ticks + "|" + content + "|" + range);
    }
}
