/*
 * Still obstacle that stacks four BaoZhen pieces, one per root from under to upper, and plays an
 * animation on ThisRoot once the player is close enough along z. With Anim2, msg_setAnimType fills
 * the stack at once and starts the clip frozen; with Anim1, playAnim fills the stack and plays the
 * clip only at the trigger. Update checks the distance on every unpaused frame, animTriggerState
 * lets the trigger fire once per enable, and disabling returns all four pieces to BaoZhenManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleTuteng : ObstacleStill
{
    [SerializeField]
    Transform underRoot;
    [SerializeField]
    Transform downRoot;
    [SerializeField]
    Transform upRoot;
    [SerializeField]
    Transform upperRoot;

    BaoZhen underBaoZhen;
    BaoZhen downBaoZhen;
    BaoZhen upBaoZhen;
    BaoZhen upperBaoZhen;

    AnimType animType;

    void Awake()
    {
        cacheTag = this.tag;
    }
    string cacheTag = string.Empty;
    /// <summary>
    /// Dequeues in a fixed order (under, down, up, upper), so the queue must hold at least four
    /// pieces or Dequeue throws InvalidOperationException.
    /// </summary>
    void setRoot(Queue<BaoZhen> _baoZhenQueue)
    {
        setRoot(underRoot, ref underBaoZhen, _baoZhenQueue.Dequeue(), new Vector3(9.3f, 9.3f, 10.1f));
        setRoot(downRoot, ref downBaoZhen, _baoZhenQueue.Dequeue(), new Vector3(12.45f, 12.45f, 12.45f));
        setRoot(upRoot, ref upBaoZhen, _baoZhenQueue.Dequeue(), new Vector3(10.56f, 10.56f, 10.56f));
        setRoot(upperRoot, ref upperBaoZhen, _baoZhenQueue.Dequeue(), new Vector3(10.97f, 10.97f, 10.99f));
    }

    /// <summary>
    /// Claims the new piece before recycling the slot's old occupant. It then centres the piece on
    /// the root, turns it 180 degrees about z and applies the slot's scale.
    /// </summary>
    void setRoot(Transform _trans, ref BaoZhen _oriBaoZhen, BaoZhen _baozhen, Vector3 _scale)
    {
        _baozhen.gameObject.tag = cacheTag;
        _baozhen.Root = ThisRoot.transform;
        _baozhen.Obstacle = this;
        recycleBaoZhen(ref _oriBaoZhen);
        _oriBaoZhen = _baozhen;
        _baozhen.transform.parent = _trans;
        _baozhen.transform.localPosition = Vector3.zero;
        _baozhen.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        _baozhen.gameObject.SetActive(true);
        _baozhen.transform.localScale = _scale;
    }

    /// <summary>
    /// The piece is returned only while it still has an Obstacle; the slot is set to null either
    /// way.
    /// </summary>
    void recycleBaoZhen(ref BaoZhen _oriBaoZhen)
    {
        if (_oriBaoZhen != null && _oriBaoZhen.Obstacle != null)
        {
            BaoZhenManager.m_pIns.CacheRecycle(_oriBaoZhen);
        }
        _oriBaoZhen = null;
    }

    void recycleBaoZhenAll()
    {
        recycleBaoZhen(ref underBaoZhen);
        recycleBaoZhen(ref downBaoZhen);
        recycleBaoZhen(ref upBaoZhen);
        recycleBaoZhen(ref upperBaoZhen);
    }

    #region anim

    /// <summary>
    /// 待机动作（随机 1-2 动作)
    /// 动作 1 动作持续 3s 里面3个摆动 当玩家靠近的时候播放（夹臂膀子的动作和两次摆动） 需要manager动态生成 角色（积木）
    /// 动作 2 持续1个s的摆动 当玩家靠近的时候播放（伸展的动作和一次摆动） 需要manager动态生成 角色
    /// 
    /// 
    /// </summary>
    void msg_setAnimType(AnimType _type)
    {
        if (_type == AnimType.Rand)
        {
            // Random.Range(1, 3) on ints gives 1 or 2, which is then cast to AnimType.
            animType = (AnimType)Random.Range(1, 3);
        }
        else
        {
            animType = _type;
        }

        // 分动作生成角色
        // 动作2不能靠近 那样被踢飞穿帮
        if (animType == AnimType.Anim2)
        {
            setRoot(BaoZhenManager.m_pIns.GetBaoZhen4Tuteng());
            ThisRoot.animation.Play(animType.ToString());
            // Speed 0 holds the clip at its start until distanceTrigger sets the speed to 1.
            ThisRoot.animation[animType.ToString()].speed = 0f;
        }
    }

    bool animTriggerState = false;

    [SerializeField]
    bool enableTimeDis = false;
    [SerializeField]
    float anim1ConditionDis = 20f;
    [SerializeField]
    float anim2ConditionDis = 15f;
    [SerializeField]
    float anim1ConditionTimeDis = 2f;
    [SerializeField]
    float anim2ConditionTimeDis = 1.5f;

    void OnEnable()
    {
        // Clearing the flag lets the trigger fire again each time this obstacle is enabled.
        animTriggerState = false;
    }

    void OnDisable()
    {
        recycleBaoZhenAll();
    }

    float zDis = 0f;
    void distanceTrigger()
    {
        if (animTriggerState)
            return;

        // Positive while the obstacle is ahead of the player. For example, with enableTimeDis set,
        // role speed 10 and anim1ConditionTimeDis 2, Anim1 starts once zDis drops below 20.
        zDis = this.transform.position.z - RoleControl.m_pIns.transform.position.z;
        // An animType other than Anim1 or Anim2 matches neither branch, so nothing plays.
        if (enableTimeDis)
        {
            if (animType == AnimType.Anim1 && zDis < anim1ConditionTimeDis * RoleControl.m_pIns.getRoleSpeed())
            {
                playAnim();
            }
            else if (animType == AnimType.Anim2 && zDis < anim2ConditionTimeDis * RoleControl.m_pIns.getRoleSpeed())
            {
                animTriggerState = true;
                ThisRoot.animation[animType.ToString()].speed = 1f;
            }
        }
        else
        {
            if (animType == AnimType.Anim1 && zDis < anim1ConditionDis)
            {
                playAnim();
            }
            else if (animType == AnimType.Anim2 && zDis < anim2ConditionDis)
            {
                animTriggerState = true;
                ThisRoot.animation[animType.ToString()].speed = 1f;
            }
        }
    }

    void playAnim()
    {
        animTriggerState = true;
        setRoot(BaoZhenManager.m_pIns.GetBaoZhen4Tuteng());
        ThisRoot.animation.Play(animType.ToString());
    }

    void Update()
    {
        // Paused frames skip the distance check, so no animation can start while the game is
        // paused.
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }

        distanceTrigger();
    }

    #endregion
}
