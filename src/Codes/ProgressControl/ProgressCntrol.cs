/*
 * Wraps one time or distance progress model, attaches a matching bar item under ProgressManager
 * and forwards value changes to it. The overload picks the model, and the three-argument one
 * chooses distance. Update must then be called each frame, with the current distance for the
 * distance kind. When the value reaches 1, the event handler calls Finish, which detaches the item
 * and drops the model so later Updates do nothing.
 */
using UnityEngine;
using System;

/*
 * 进度条管理器
 * 
 * 
 * 
 */
[Serializable]
public class ProgressCntrol
{
    public int m_ItemType { get; private set; }
    //用于判断子类实例化为何状态
    bool isTimeProgress;

    ProgressBase progressObj;
    ProgressItem progressItem;

    TimeProgress timeProgress;
    DistanceProgress distanceProgress;

    /*
     *  参数初始化
     */
    public ProgressCntrol(int _itemType, float _condition)
    {
        progressObj = new TimeProgress(_condition);
        timeProgress = (TimeProgress)progressObj;
        isTimeProgress = true;
        commonFunc(_itemType);
    }

    /// <summary>
    /// isTimeProgress stays false here, which routes Update, AddCondition and IsEnd to the distance
    /// model.
    /// </summary>
    public ProgressCntrol(int _itemType, float _condition, float _curLength)
    {
        progressObj = new DistanceProgress(_condition, _curLength);
        distanceProgress = (DistanceProgress)progressObj;
        commonFunc(_itemType);
    }

    void commonFunc(int _itemType)
    {
        m_ItemType = _itemType;

        // Loads the ProgressRoot panel when no manager exists yet; AttachChild below needs
        // ProgressManager.m_pIns to be set afterwards.
        if (null == ProgressManager.m_pIns)
        {
            GameObject progressRoot = UILogic.m_pIns.LoadPanel("ProgressRoot");
            progressRoot.transform.localPosition = new Vector3(-61.21f, -176.69f, 0f);
        }
        //平壳操作 安装到ProgressRoot上
        progressItem = ProgressManager.m_pIns.AttachChild(m_ItemType);
        
        //监听进度条数值变化
        progressObj.OnProgressValueChangeEvent += obj => 
        {
            //UI更新
            if (progressItem != null)
            {
                // The item is null after Finish, so later events do not reach the bar.
                progressItem.SetValue(obj);
            }
            //结束时会卸载
            if (obj >= 1f)
            {
                // Any value of 1 or more ends the bar, including a time model's overshoot such as
                // 1.004.
                Finish();
            }
            return;
        };
    }

    /*
     * 平壳操作 从ProgressRoot上分离
     */
    public void Finish()
    {
        // Runs at most once: it clears progressObj, and this check skips later calls.
        if (progressObj != null)
        {
            progressObj = null;
            progressItem = null;
            ProgressManager.m_pIns.DetachChild(m_ItemType);
        }
	}

    public bool IsFinish()
    {
        return null == progressItem;
    }

    /*
     * 调用更新
     * 对时间 距离进度条统一进行更新
     */
    public void Update(float _value = 0f)
    {
        //根据类型不同更新
        if (progressObj != null)
        {
            if (isTimeProgress)
            {
                timeProgress.CallUpdate();
            }
            else
            {
                // Distance progress is driven by the caller's value; with start 100 and Condition
                // 50, passing 125 gives 0.5.
                distanceProgress.CurValue = _value;
            }
        }
    }

    public void AddCondition(float _deltaCondition)
    {
        // Uses the typed fields, which Finish does not clear, so this and IsEnd still work after
        // Finish.
        if (isTimeProgress)
        {
            timeProgress.AddCondition(_deltaCondition);
        }
        else
        {
            distanceProgress.AddCondition(_deltaCondition);
        }
    }

    /*
     *  外部程序接口可以调用
     */
    public bool IsEnd()
    {
        if (isTimeProgress)
        {
            return timeProgress.IsEnd();
        }
        else
        {
            return distanceProgress.IsEnd();
        }
    }
}
