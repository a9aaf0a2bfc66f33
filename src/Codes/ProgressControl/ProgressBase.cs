/*
 * Base progress model. Condition is the amount that counts as full, and ProgressValue is the
 * current ratio. Subclasses set that ratio, and OnProgressValueChangeEvent is raised only when it
 * changes.
 */
using UnityEngine;
using System;

/*
 * 
 * 进度条逻辑
 * 需要添加 ProgressItem.cs 挂载于场景进度条节点上
 * 
 */
[Serializable]
public class ProgressBase
{

    public event Action<float> OnProgressValueChangeEvent;

    float progressValue;

    public ProgressBase(float _condition)
    {
        Condition = _condition;
        ProgressValue = 0f;

    }

    public float Condition { get; private set; }
    public float ProgressValue 
    {
        get
        {
            return progressValue;
        }
        protected set
        {
            if (progressValue != value)
            {
                progressValue = value;
                if (OnProgressValueChangeEvent != null)
                {
                    OnProgressValueChangeEvent(value);
                }
            }
        }
    }
   

    public void Reset(float _condition)
    {
        Condition = _condition;
        ProgressValue = 0f;
    }

    /// <summary>
    /// Changes the threshold without recomputing ProgressValue; the new threshold takes effect on
    /// the next update.
    /// </summary>
    public void AddCondition(float _deltaCondition)
    {
        Condition += _deltaCondition;
    }
    /*
     *  是否结束门槛设置 
     */
    public bool IsEnd()
    {
        // Always false here; each subclass declares its own IsEnd, which is reached only through a
        // reference of the subclass type.
        return false;
    }
}
