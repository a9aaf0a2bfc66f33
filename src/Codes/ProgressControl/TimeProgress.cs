/*
 * Holds two progress models. TimeProgress fills from game time until it passes Condition and then
 * stops. DistanceProgress measures the distance covered since a recorded start against Condition.
 */
using UnityEngine;
using System;

/*
 * 每经过Condition个游戏时间  满1
 */
[Serializable]
public class TimeProgress : ProgressBase
{
    float timeCounter;
    /// <summary>
    /// True while the timer is still counting; once time is up it becomes false and IsEnd reports
    /// true.
    /// </summary>
    bool countEnd;
    public TimeProgress(float _conditionTime)
        : base(_conditionTime)
    {
        timeCounter = 0f;
        countEnd = true;
    }

    public void CallUpdate()
    {
        // No time is added while the game is paused.
        if (!GameUIController.m_pIns.m_PauseGame)
        {
            if (countEnd)
            {
                timeCounter += Time.deltaTime;
                // With Condition 5, after 5.02 seconds this gives 1.004; Condition must be
                // positive for the ratio to be meaningful.
                ProgressValue = timeCounter / Condition;

                // Past 1, the value is set back to 0 and counting stops until Reset is called.
                if (ProgressValue > 1f)
                {
                    timeCounter = 0f;
                    ProgressValue = 0f;
                    countEnd = false;
                }
            }
        }

    }

    public void Reset(float _condition)
    {
        base.Reset(_condition);
        timeCounter = 0f;
        countEnd = true;
    }

    public void AddCondition(float _deltaCondition)
    {
        base.AddCondition(_deltaCondition);
    }

    public bool IsEnd()
    {
        return !countEnd;
    }
}

[Serializable]
public class DistanceProgress : ProgressBase
{
    public DistanceProgress(float _condition, float _recordDis)
        : base(_condition)
    {
        RecordDistance = _recordDis;
        CurValue = _recordDis;
    }
    public float RecordDistance { get; private set; }

    float curValue;
    public float CurValue
    {
        get { return curValue; }
        set
        {
            curValue = value;
            // With RecordDistance 100 and Condition 50, CurValue 125 gives 0.5 and 150 gives 1,
            // which makes IsEnd true.
            ProgressValue = (curValue - RecordDistance) / Condition;
        }
    }

    public void Reset(float _condition, float _recordDis)
    {
        // The base Reset zeros ProgressValue before the new start is set.
        Reset(_condition);
        RecordDistance = _recordDis;
        CurValue = _recordDis;
    }

    public void AddCondition(float _deltaCondition)
    {
        base.AddCondition(_deltaCondition);
    }

    public bool IsEnd()
    {
        return ProgressValue >= 1f;
    }
}
