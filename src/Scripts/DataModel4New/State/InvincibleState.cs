/*
 * Timed invincibility flag: ActiveState turns it on, and a controller must call CallUpdate every
 * frame, which adds Time.deltaTime until the counter reaches TimeCondition and then Reset turns
 * the flag off and zeroes the counter. Each real change of the flag goes first to the
 * OnStateChange delegate, then to OnStateChangeEvent subscribers.
 */
using System;
using UnityEngine;

/// <summary>
/// 无敌状态
/// </summary>
public class InvincibleState : StateBase
{
    /// <summary>
    /// 设置当前状态
    /// </summary>
    public Action<bool> OnStateChange = obj => { };

    bool isStateActive = false;
    float timeCounter = 0f;

    public InvincibleState(float _timeCondition)
    {
        TimeCondition = _timeCondition;
    }

    //方便其他类注册事件履行职责
    public event Action<bool> OnStateChangeEvent;

    /// <summary>
    /// 获取该状态是否激活
    /// </summary>
    public bool IsStateActive
    {
        get { return isStateActive; }

        private set
        {
            // Setting the same value again raises nothing, so calling ActiveState while already
            // active neither fires listeners nor restarts the timer.
            if (isStateActive != value)
            {
                isStateActive = value;
                OnStateChange(isStateActive);
                if (OnStateChangeEvent != null)
                {
                    OnStateChangeEvent(isStateActive);
                }
            }
        }
    }

    /// <summary>
    /// 激活该状态
    /// </summary>
    public void ActiveState()
    {
        IsStateActive = true;
    }

    /// <summary>
    /// 状态持续条件
    /// </summary>
    public float TimeCondition { get; private set; }

    /// <summary>
    /// 将由控制器来调用本方法
    /// </summary>
    public void CallUpdate()
    {
        if (IsStateActive)
        {
            if (timeCounter >= TimeCondition)
            {
                Reset();
            }
            else
            {
                timeCounter += Time.deltaTime;
            }
        }
    }

    public override void Init()
    {
        IsStateActive = false;
        timeCounter = 0f;
    }

    public override void Reset()
    {
        Init();
    }
}
