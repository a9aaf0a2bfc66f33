/*
 * Holds one lazily created BoxManager, built under a lock with double-checked null tests. Building
 * it loads BoxConfig once. Rnd then draws a reward for a box type from that config.
 */
using System;
using System.Collections.Generic;

public class BoxManager
{
    #region 单例模式
    private static readonly object lockHelper = new object();
    private static BoxManager _pIns = null;
    public static BoxManager m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null) { _pIns = new BoxManager(); }
                }
            }
            return _pIns;
        }
        private set{}
    }
    private BoxManager() { init(); }
    #endregion

    #region 属性成员
    public BoxConfig ConfigInfo { get; protected set; }
    #endregion

    #region 类初始化
    void init()
    {
        ConfigInfo = new BoxConfig();
    } 
    #endregion

    #region 具体功能实现
    /// <summary>
    /// 随机
    /// </summary>
    /// <param name="_boxType"></param>
    /// <returns></returns>
    public KeyValuePair<ChipType, int> Rnd(BoxType _boxType)
    {
        // The int Range excludes its upper bound, so both rolls fall in 0..99. Because RndUnit
        // matches on roll <= total, a first unit with Pro 30 takes rolls 0..30, which is 31 of the
        // 100 values. If the weights sum to 100, no roll goes unmatched.
        return ConfigInfo.RndBox(_boxType, UnityEngine.Random.Range(0, 100), UnityEngine.Random.Range(0, 100));
    }
    #endregion
}
