/*
 * Tracks the state of a rank-mode run. GameStart_Rank switches rank mode on, resets the revive
 * counter, and swaps SceneBuilder.RoadNumberToChange for the rank config value. It keeps the old
 * value so GameFinish_Rank can put it back. Every counter change is broadcast through
 * OnReviveCountChangeEvent, and CanRevive_Rank compares the counter with the configured revive
 * limit.
 */
using System;
using UnityEngine;

public class PrixLogic
{
    public static PrixLogic Instance { get { return Singleton<PrixLogic>.Instance; } }
    public static event Action<int> OnReviveCountChangeEvent;

    private int curReviveCount;

    /// <summary>
    /// Holds the saved SceneBuilder value while rank mode is on; -1 means no value is saved.
    /// </summary>
    private int roadNum2Change = -1;

    private PrixLogic() { }

    public bool IsInRankModel
    {
        get;
        private set;
    }

    public bool IsInEndlessModel
    {
        get;
        set;
    }

    public int CurReviveCount
    {
        get
        {
            return curReviveCount;
        }
        private set
        {
            curReviveCount = value;
            // Because the event fires from the setter, the reset to 0 at game start also notifies
            // listeners.
            if (OnReviveCountChangeEvent != null)
            {
                OnReviveCountChangeEvent(curReviveCount);
            }
        }
    }


    /// <summary>
    /// 开始排位游戏
    /// </summary>
    public void GameStart_Rank()
    {
        setRoadNum2Change();
        IsInRankModel = true;
        CurReviveCount = 0;
    }

    /// <summary>
    /// 结束排位游戏
    /// </summary>
    public void GameFinish_Rank()
    {
        restoreRoadNum2Change();
        IsInRankModel = false;
    }

    /// <summary>
    /// 当前是否可复活
    /// </summary>
    public bool CanRevive_Rank
    {
        // Example: with a limit of 2, revives are allowed at counts 0 and 1 and refused from count
        // 2 on.
        get { return CurReviveCount < Singleton<RankConfigManager>.Instance.LimitReviveCount; }
    }

    /// <summary>
    /// 减少复活机会
    /// </summary>
    public void Revive()
    {
        // Going through the property rather than the field is what raises
        // OnReviveCountChangeEvent.
        ++CurReviveCount;
    }

    private void setRoadNum2Change()
    {
        // Restoring first means a second start without a finish saves the original road number,
        // not the rank value left from the first start.
        restoreRoadNum2Change();

        roadNum2Change = SceneBuilder.RoadNumberToChange;
        SceneBuilder.RoadNumberToChange = Singleton<RankConfigManager>.Instance.RoadNumberToChange;
    }

    private void restoreRoadNum2Change()
    {
        // The -1 check makes a finish without a matching start leave SceneBuilder untouched.
        if (roadNum2Change != -1)
        {
            SceneBuilder.RoadNumberToChange = roadNum2Change;
            roadNum2Change = -1;
        }
    }
}
