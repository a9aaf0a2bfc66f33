/*
 * Base behaviour for pooled effects. Init parents the effect, resets its timers, activates it and
 * plays its optional sound. Update counts lifetime and calls End once DestroyTime passes, or once
 * a delay requested through Destroy has elapsed. End returns the object to PoolManager under the
 * path given to Init and detaches it. An effect enabled without Init initializes itself with no
 * parent and an empty path.
 */
using UnityEngine;

public class FxBase : MonoBehaviour
{
    #region field
    /// <summary>
    /// 内部计时
    /// </summary>
    protected float _timing;

    /// <summary>
    /// 特效资源路径
    /// </summary>
    protected string _path;

    /// <summary>
    /// 销毁用计时
    /// </summary>
    protected float _destroyTiming;

    /// <summary>
    /// 销毁延时
    /// </summary>
    protected float _destroyDelay;

    /// <summary>
    /// 销毁标记
    /// </summary>

    protected bool _destroy;

    public float DestroyTime = 3.0f;
    public AudioClip AudioClip;

    private bool _init;
    #endregion

    #region behaviour
    public virtual void Init(Transform transParent, string path)
    {
        _path = path;

        // Assigning transform.parent keeps the world transform and recomputes local values, so
        // localPosition is reset to zero afterwards to place the effect at the parent's origin.
        if (transParent != null)
        {
            ////更改父坐标下会改变localPosition
            transform.parent = null;
            transform.localScale = Vector3.one;
            transform.parent = transParent;
        }

        transform.localPosition = Vector3.zero;
        // _init must be true before SetActive(true): the OnEnable fired by activation then returns
        // early instead of re-running Init with an empty path.
        _init = true;
        gameObject.SetActive(true);

        _destroyTiming = 0;
        _timing = 0;
        _destroy = false;
        _init = true;

        if (AudioClip != null)
        {
            //play sound            
            SoundController.m_pIns.PlaySound(AudioClip);
        }
    }

    /// <summary>
    /// 自身销毁倒计时
    /// </summary>
    public virtual void Update()
    {
        _timing += Time.deltaTime;
        // With the default 3 seconds, an effect is ended about 3 seconds after Init unless Destroy
        // ends it sooner.
        if (_timing >= DestroyTime)
        {
            End();
        }

        // Example: Destroy(0.5f) called at 1 second ends the effect at about 1.5 seconds.
        if (_destroy)
        {
            _destroyTiming += Time.deltaTime;
            if (_destroyTiming >= _destroyDelay)
            {
                End();
                _destroy = false;
                _destroyTiming = 0f;
            }
        }
    }

    /// <summary>
    /// 特效结束
    /// </summary>
    public virtual void End()
    {
        PoolManager.Instance.ReturnResource(_path, gameObject);
        _destroyTiming = 0;
        transform.parent = null;
        // Resetting _timing restarts the lifetime, so an effect that stays active is ended again
        // after another DestroyTime.
        _timing = 0;
    }

    /// <summary>
    /// 特效持续时间到后注销
    /// </summary>
    public virtual void Destroy(float delay = 0f)
    {
        // A delay of 0 ends the effect on the next Update.
        _destroyDelay = delay;
        _destroyTiming = 0;
        _destroy = true;
    }

    /// <summary>
    /// 特效激活
    /// </summary>
    void OnEnable()
    {
        // Pooled effects initialized through Init skip this; after OnDisable clears _init, a plain
        // re-enable initializes with no parent and an empty path.
        if (_init == true)
        {
            return;
        }
        Init(null, string.Empty);
    }

    void OnDisable()
    {
        _init = false;
    }
    #endregion
}
