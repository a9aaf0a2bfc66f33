/*
 * Counts one kind of consumable prop, keeping the count encoded in memory. After each use or gain
 * it saves the count under the prop type's name through LocalInfoLogic and notifies
 * OnPropNumChange.
 */
using Random = UnityEngine.Random;
using System;
using UnityEngine;
public class PropBase
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without checking for subscribers.
    /// </summary>
    public Action<int> OnPropNumChange = delegate(int a)
    {
        // do nothing  
    };
    public PropBase(PROP_TYPE _propType, int _propNum = 0)
    {
        PropType = _propType;
        // The starting count goes through the encoding setter but is not saved; saving happens
        // only in UseProp and GetProp.
        m_PropNum = _propNum;

        
    }

    public PROP_TYPE PropType { get; private set; }

    private int _PropNum;
    public int m_PropNum
    {
        get {
            return _PropNum.IntDecry();
        }
        private set
        {
            _PropNum = value.IntEncry();
        }
    }
	public virtual bool UseProp()
    {
        if (m_PropNum > 0)
        {
            --m_PropNum;
            LocalInfoLogic.m_pIns.SetInt(PropType.ToString(), m_PropNum );
            OnPropNumChange(m_PropNum);
            return true;
        }
        else
        {
            Debug.LogError("Prop Num None!!");
            return false;
        }
    }

    public virtual bool GetProp(int _delta = 1)
    {
        var tDelta = m_PropNum + _delta;

        if (tDelta <= int.MaxValue)
        {
            m_PropNum = tDelta;
            LocalInfoLogic.m_pIns.SetInt(PropType.ToString(), m_PropNum);
            OnPropNumChange(m_PropNum);
            return true;
        }
        else
        {
            Debug.LogError("Prop Num Max!!");
            return false;
        }
    }

}
