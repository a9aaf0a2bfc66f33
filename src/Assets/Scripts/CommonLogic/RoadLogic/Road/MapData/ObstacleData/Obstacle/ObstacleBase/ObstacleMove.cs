/*
 * An obstacle that slides toward negative z once its target comes within TriggerMoveLength. It
 * moves only while visible and while the game is not paused. Subclasses add behaviour through
 * MoveLogic.
 */
using UnityEngine;

/// <summary>
/// 移动障碍物
/// </summary>
public abstract class ObstacleMove : ObstacleBase
{
    public float TriggerMoveLength;
    public float MoveRate;
    /// <summary>
    /// -1 marks the value as unset: DefaultMoveRate keeps only the first value assigned, so
    /// InitDefault captures MoveRate once.
    /// </summary>
    private float _defaultMoveRate = -1;
    public float DefaultMoveRate {
        get
        {
            return _defaultMoveRate;
        }
        set
        {
            if(_defaultMoveRate == -1)
            {
                _defaultMoveRate = value;
            }else { }
        }
    }
    public bool MoveFlag;
    public Transform DestTrans;
    private Vector3 _defaultEulerAngle;
    private bool _setDefaultEulerAngle = false;

    protected bool activeState = true;

    public void DetectDistance(Vector3 _dest)
    {
        // This latches: once set, MoveFlag stays true until OnEnable clears it, even if the target
        // moves away.
        if (!MoveFlag && Vector3.Distance(transform.position, _dest) <= TriggerMoveLength)
        {
            MoveFlag = true;
        }
    }

    public void Update()
    {
        if (!activeState)
        {
            return;
        }

        if(GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }

        if (DestTrans != null)
        {
            DetectDistance(DestTrans.position);
        }

        if (MoveFlag)
        {
           Move();
           MoveLogic();
        }
       
    }

    public override void SetDestTrans(Transform _trans)
    {
        DestTrans = _trans;
    }

    public virtual void OnEnable()
    {
        MoveFlag = false;
    }

    public virtual void Move()
    {
        // Example: with MoveRate 12 and a 0.02 s frame, the obstacle moves 0.24 units along −z.
        transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z-MoveRate*Time.deltaTime);
    }

    public virtual void MoveLogic() { }

    public virtual void OnBecameInvisible()
    {
        activeState = false;
        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    public virtual void OnBecameVisible()
    {
        activeState = true; 
        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// The first call stores the current local rotation, and later calls restore it. The default
    /// rate is also recorded only once.
    /// </summary>
    public virtual void InitDefault()
    {
        DefaultMoveRate = MoveRate;
        if(!_setDefaultEulerAngle)
        {
            _defaultEulerAngle = transform.localEulerAngles;
            _setDefaultEulerAngle = true;
        }
        transform.localEulerAngles = _defaultEulerAngle;
    }
}
