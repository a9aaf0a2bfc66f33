/*
 * Holds the player's lottery level and remaining draw count as Int values. The parameterless
 * constructor loads them from LocalInfoLogic keys CurLotteryLevel and CurLotteryCount, defaulting
 * to 1 and 0. Setters raise change events only when the integer value actually changes. Use, Get
 * and Upgrade adjust the values and write them back to storage.
 */
using Io;
using System;
public class LotteryRunningData
{
    public event Action<int> OnLotteryLevelChangeEvent; 
    public event Action<int> OnLotteryCountChangeEvent;

    #region Field
    private Int _lotteryLevel;
    private Int _lotteryCount;
    #endregion

    public LotteryRunningData()
    {
        // No handler can be subscribed yet inside the constructor, so these assignments raise no
        // events.
        this.LotteryLevel = (Int)LocalInfoLogic.m_pIns.GetInt("CurLotteryLevel", 1);
        this.LotteryCount = (Int)LocalInfoLogic.m_pIns.GetInt("CurLotteryCount", 0);
    }

    /// <summary>
    /// Neither reads nor writes storage; values persist only once Use, Get or Upgrade is called.
    /// </summary>
    public LotteryRunningData(int _level, int _count)
    {
        this.LotteryLevel = (Int)_level;
        this.LotteryCount = (Int)_count;
    }

    public Int LotteryLevel 
    {
        get { return _lotteryLevel; }
        private set
        {
            // Comparing as int means setting an equal value neither replaces the field nor fires
            // the event.
            if ((int)_lotteryLevel != (int)value)
            {
                _lotteryLevel = value;
                if (OnLotteryLevelChangeEvent != null)
                {
                    OnLotteryLevelChangeEvent((int)value);
                }
            }
        }
    }
    public Int LotteryCount
    {
        get { return _lotteryCount; }
        private set
        {
            if ((int)_lotteryCount != (int)value)
            {
                _lotteryCount = value;
                if (OnLotteryCountChangeEvent != null)
                {
                    OnLotteryCountChangeEvent((int)value);
                }
            }
        }
    }

    /// <summary>
    /// Refuses, and changes and saves nothing, when too few draws remain: with a count of 2, Use(3)
    /// returns false. Otherwise it subtracts, fires the count event and persists.
    /// </summary>
    public bool Use(int _count = 1)
    {
        if (this.LotteryCount < _count)
        {
            MyDebug.LogError("Lottery Count Not Enough!!");
            return false;
        }
        this.LotteryCount -= _count;
        this.saveCount2Local();
        return true;
    }

    /// <summary>
    /// No upper limit is checked here against MaxCount.
    /// </summary>
    public void Get(int _count = 1)
    {
        this.LotteryCount += _count;
        this.saveCount2Local();
    }

    /// <summary>
    /// The level is incremented through the setter, so the level event fires before the new value
    /// is saved.
    /// </summary>
    public void Upgrade()
    {
        this.LotteryLevel++;
        LocalInfoLogic.m_pIns.SetInt("CurLotteryLevel", (int)this.LotteryLevel);
    }

    private void saveCount2Local()
    {
        LocalInfoLogic.m_pIns.SetInt("CurLotteryCount", (int)this.LotteryCount);
    }
}
