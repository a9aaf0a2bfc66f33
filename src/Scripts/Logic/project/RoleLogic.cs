/*
 * SlowDown turns a start speed and a stopping distance into a speed for each frame that falls at a
 * constant rate until the distance is covered. RoleLogic is a scene-wide singleton that passes the
 * role's actions (hits, death, fever, items, attack animation) on to RoleRunLogic's instance.
 * LogicInfoInit has to run before the other members because it fills the transform, the animation
 * event and the attack index.
 */
using UnityEngine;

/// <summary>
/// 黑洞减速，加速
/// </summary>
public class SlowDown
{
    private float slowRate;
    private float initSpeed;
    private float disLength;
    private float timeCount;
    private float sumDis;

    public SlowDown(float _disLength, float _initSpeed)
    {
        Init(_disLength, _initSpeed);
    }

    public void Init(float _disLength, float _initSpeed)
    {
        disLength = _disLength;
        initSpeed = _initSpeed;
        // The constant deceleration comes from v² = 2·a·d, so speed reaches zero as the distance
        // reaches disLength. For example, disLength 10 and initSpeed 10 give slowRate 5, which
        // stops the role after 2 s.
        slowRate = _initSpeed * _initSpeed / 2.0f / _disLength;
        timeCount = 0.0f;
        sumDis = 0.0f;
    }

    public float Update()
    {
        // Speed is worked out from the elapsed time rather than reduced step by step. Once the
        // summed distance reaches disLength or the speed falls to zero, every call returns 0 until
        // Init is called again.
        float newSpeed = initSpeed - timeCount * slowRate;
        if (sumDis >= disLength || newSpeed <= 0.0f)
        {
            newSpeed = 0.0f;
            return newSpeed;
        }

        // This frame's distance uses the speed from before timeCount advances, so the next call
        // sees the later time.
        float newDis = Time.deltaTime * newSpeed;
        sumDis += newDis;
        timeCount += Time.deltaTime;

        return newSpeed;
    }
}


public class RoleLogic : MonoBehaviour
{
    public static RoleLogic m_pIns = null;
    private int m_Attack;

    [HideInInspector]
    public Transform m_CurrentRolePosTransform;

    [HideInInspector]
    public RoleAnimEvent m_CurrentAnimEvent;

    void Awake()
    {
        // The last instance to wake becomes the static instance that other classes reach through
        // m_pIns.
        m_pIns = this;
    }

    public void LogicInfoInit()
    {
        // RoleRunLogic fills both fields through ref and returns the attack index that
        // GetAttackAnim later passes back. RoleLookBack reads m_CurrentAnimEvent, so this call
        // must come first.
        m_Attack = RoleRunLogic.m_pIns.LogicInfoInit(ref m_CurrentRolePosTransform,
                                                    ref m_CurrentAnimEvent);
    }

    public void SetFeverValue(int num)
    {
        RoleRunLogic.m_pIns.CurStatisticsInfo.SetFever(num);
    }

    public void BeAttack(DEATH_TYPE inDeathType,int _hitHP = 1)
    {
        RoleRunLogic.m_pIns.BeAttack(inDeathType, _hitHP);
    }

    public void EnterDeath()
    {
        RoleRunLogic.m_pIns.EnterDeath();
    }

    public string GetAttackAnim()
    {
        return RoleRunLogic.m_pIns.GetAttackAnimName(m_Attack);
    }

    public void AddItem(int type)
    {
        RoleRunLogic.m_pIns.AddItem(type);
    }

    public bool BeCanCreateItem(int roadID)
    {
        return RoleRunLogic.m_pIns.BeCanCreateItem(roadID);
    }
}
