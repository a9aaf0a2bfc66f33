/*
 * Accumulates elapsed time toward a Condition threshold for the boss HUD phase timers. CountEnd is
 * true while the counter runs: StartCount and ResumeCount set it, and Update, PauseCount and
 * StopCount clear it.
 */
using UnityEngine;

[System.Serializable]
public class Counter
{
    public Counter(float _condition = 0.0f)
    {
        Condition = _condition;
        CounterObj = 0.0f;
    }

    [SerializeField]
    private float condition;
    public float Condition
    {
        get
        {
            return condition;
        }
        private set
        {
            condition = value;
        }
    }


    [SerializeField]
    private float counterObj;
    public float CounterObj
    {
        get
        {
            return counterObj;
        }
        set
        {
            counterObj = value;
        }
    }

    public bool CountEnd
    {
        get;
        private set;
    }

    public void StartCount()
    {
        CountEnd = true;
    }

    public void StopCount()
    {
        CounterObj = 0.0f;
        CountEnd = false;
    }

    public void PauseCount()
    {
        CountEnd = false;
    }

    public void ResumeCount()
    {
        CountEnd = true;
    }

    /// <summary>
    /// With Condition 2 and steps of 0.5, it is still running at 2.0 and stops at 2.5, because only
    /// a total above the condition ends it.
    /// </summary>
    public void Update(float _delta)
    {
        if (!CountEnd)
            return;

        CounterObj += _delta;

        if (CounterObj > Condition)
        {
            CountEnd = false;
        }
    }

    /// <summary>
    /// Leaves CountEnd unchanged, so StartCount is still needed to run again.
    /// </summary>
    public void Reset(float _condition)
    {
        Condition = _condition;
        CounterObj = 0.0f;
    }
}
