using UnityEngine;

/*
 * 状态抽象基类
 */

public abstract class StateBase
{
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init() { }
    /// <summary>
    /// 重置
    /// </summary>
    public virtual void Reset() { }
}
