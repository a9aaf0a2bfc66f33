/*
 * Runs the chasing death character along a three-lane road each time CallUpdate is called, and
 * does nothing while the game is paused or m_Freeze is set. Each update first probes ahead in
 * jumpLogic, which either sets a jump speed or fills the lane-switch timer. It then moves the
 * CharacterController forward at the scaled run speed, checks the road turn area, advances
 * callSwitch, applies gravity and eases x toward the lane centre at -2, 0 or 2. Reset and
 * MoveToFarAway park it frozen at Common.ROLE_DEAD_POS, SpawnAtPosition releases it near the hero,
 * and the Play* methods and animation callbacks change m_characterState.
 */
using UnityEngine;

public class DeathControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one DeathAnimEvent and other
    /// callers reach.
    /// </summary>
    public static DeathControl m_pIns;

    /// <summary>
    /// The Play* methods accept a new state only from Running, and Dead makes CallUpdate switch the
    /// controller off.
    /// </summary>
    public CharacterState m_characterState = CharacterState.Running;

    CharacterController m_controller;

    /// <summary>
    /// Result of the last m_controller.Move. IsGrounded reads the Below flag from it, and the value
    /// None lets gravity apply.
    /// </summary>
    CollisionFlags m_collisionFlags;

    /// <summary>
    /// Added to the forward motion each update. jumpLogic raises it, ApplyGravity lowers it, and it
    /// is cleared whenever y is below 1.4.
    /// </summary>
    private float m_verticalSpeed;
    private float m_runAnimationSpeed = 1.2f;
    private float m_animSpeedRatio = 1.0f;  
    private ROLE_ACTION m_nextAction;
    public bool m_bHorizontalMove = true;
    /// <summary>
    /// Units per second before scaling: with a SpeedManager speed of 1.5, getRoleSpeed gives 14 *
    /// 1.5 = 21.
    /// </summary>
    public float m_runSpeed = 14.0f;
    /// <summary>
    /// Horizontal run direction only, taken from the transform at Awake, Reset and spawn. Vertical
    /// motion is added separately each update.
    /// </summary>
    private Vector3 m_moveDirection = Vector3.zero;
    /// <summary>
    /// When true, ReachTurnPoint fires only after a step crosses a turn area, and it works from the
    /// area's centre instead of the raw position.
    /// </summary>
    public bool m_bDash = true;
    /// <summary>
    /// The same value drives falling in ApplyGravity and the jump speed in jumpLogic, so a jump is
    /// sized for the gravity that pulls it down.
    /// </summary>
    private float m_gravity = 30.0f;

    #region 横向移动
    /// <summary>
    /// True while switchRunWay is easing toward another lane. correct() then leaves x alone so the
    /// two moves don't fight.
    /// </summary>
    private bool inSwitchWay = false;
    /// <summary>
    /// Seconds counted by callSwitch. Reaching timeLength (5) starts a lane change, and obstacle
    /// detection sets it straight to timeLength.
    /// </summary>
    private float timeCounter4SwitchWay = 0;
    private static readonly float timeLength = 5f;
    #endregion
    /// <summary>
    /// Cached so OnControllerColliderHit rereads a tag only when the touched object's tag differs
    /// from the previous one.
    /// </summary>
    private string lastTag;

    [SerializeField]
    private bool m_Freeze = true;

    /// <summary>
    /// ReachTurnPoint clears this after handling one turn area, so later calls return false until
    /// it is set true again.
    /// </summary>
    public bool m_HeroSyncDeathTurning = true;
    /// <summary>
    /// 英雄位置到原点的距离小于这个值时， 可以认为是同一点
    /// </summary>
    private float deltaCondition = 0.00001f;

    /// <summary>
    /// Caches the CharacterController before Reset runs, so the character starts parked, frozen and
    /// in the Running state.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        m_moveDirection = this.transform.TransformDirection(Vector3.forward);

        RefreshAnimation();

        Reset();
    }

    /// <summary>
    /// 死神重置
    /// </summary>
    public void Reset()
    {
        // Parks the character and zeroes its rotation. The forward direction is recomputed
        // afterwards, so it matches the reset orientation.
        this.transform.position = Common.ROLE_DEAD_POS;
        this.transform.localRotation = Quaternion.identity;

        this.m_moveDirection = this.transform.TransformDirection(Vector3.forward);

        this.m_bDash = true;

        InitAnim();

        this.m_nextAction = ROLE_ACTION.ACTION_NONE;

        // Returns the character to the middle lane with an empty switch timer, so a respawn waits
        // the full 5 seconds before changing lane.
        CurRunWay = ROW_TYPE.MIDDLE;


        this.timeCounter4SwitchWay = 0f;

        m_Freeze = true;
    }

    /// <summary>
    /// 死神出生时位置设置
    /// </summary>
    /// <param name="trans"></param>
    public void SpawnAtPosition(Transform trans)
    {
        // Unfrozen first so the next CallUpdate moves it. The road's shape type is read for the
        // height correction applied below.
        m_Freeze = false;
        RoadID _id = SceneBuilder.m_pIns.m_CurrentRoad.m_ID;
        RoadInfo _info =   RoadInfoManager.GetSingleton().
            GetRoadInfo(_id);

        // Offset from the hero by 1.5 up and 55 along world z, then x is forced to 0 for the
        // middle lane. For example, a hero at (2, 0, 100) gives (0, 1.5, 155) before the height
        // correction.
        this.transform.position = RoleControl.m_pIns.transform.position + new Vector3(0f, 1.5f, 55f);
        this.transform.position = this.transform.position.SetX(0f);
        this.CurRunWay = ROW_TYPE.MIDDLE;

        // Runs along the given transform's forward, not the world axis.
        this.transform.rotation = trans.rotation;
        this.m_moveDirection = this.transform.forward;
        this.transform.position += new Vector3(0f, Common.CorrectHeight(_info.m_shapeType), 0f);
        this.m_bDash = true;

        InitAnim();

        this.m_nextAction = ROLE_ACTION.ACTION_NONE;
    }

    /// <summary>
    /// 死神远移
    /// </summary>
    public void MoveToFarAway()
    {
        // Frozen so that CallUpdate stops moving it away from the parking spot.
        m_Freeze = true;
        this.transform.position = Common.ROLE_DEAD_POS;
    }


    public void RefreshAnimation()
    {
        // CallUpdate, ActiveController and DeactiveController all use this cached controller, so
        // this must run before any of them.
        m_controller = GetComponent(typeof(CharacterController)) as CharacterController;
    }

    public void InitAnim()
    {
        m_characterState = CharacterState.Running;
    }

    public void CallUpdate()
    {
        // These checks come first, so a paused or frozen character runs no raycasts, timers or
        // movement.
        if (GameUIController.m_pIns.m_PauseGame)
            return;

        if (m_Freeze)
            return;

        // A Dead character keeps its controller and collider off on every call and stays where it
        // stopped.
        if (m_characterState == CharacterState.Dead)
        {
            this.m_controller.collider.enabled = false;
            this.m_controller.enabled = false;
            return;
        }
        #region
        {
            // Runs before the move, so a jump speed it sets takes effect in this same step.
            this.jumpLogic();

            // Position before the move, which ReachTurnPoint needs to tell whether this step
            // crossed a turn area.
            var __saveOriginPosition = this.transform.position;

            // Below y 1.4 any vertical speed is dropped. ApplyGravity below also runs only above
            // 1.4, so 1.4 works as the floor line.
            if (this.transform.position.y < 1.4f)
            {
                m_verticalSpeed = 0.0f;
            }


            // Example: direction (0,0,1), speed 14, vertical 2 and a deltaTime of 0.02 give a move
            // of (0, 0.04, 0.28) this frame.
            var _moveVector = m_moveDirection * this.getRoleSpeed() + new Vector3(0f, m_verticalSpeed, 0f);
            
            _moveVector *= Time.deltaTime;

            m_collisionFlags = m_controller.Move(_moveVector);
            // Runs after Move so it compares the positions before and after this step.
            this.ReachTurnPoint(__saveOriginPosition);

            //横向边界检查
            this.callSwitch();

            // Gravity builds only while the move touched nothing and the body is above the floor
            // line.
            if (m_collisionFlags == CollisionFlags.None)
            {
                if (transform.position.y > 1.4f)
                    ApplyGravity();
            }

            //横向移动矫正
            this.correct();
        }
        #endregion
    }

    public void ActiveController()
    {
        // Reverses DeactiveController and the Dead branch of CallUpdate by re-enabling both the
        // collider and the controller.
        this.m_controller.collider.enabled = true;
        this.m_controller.enabled = true;
    }

    public void DeactiveController()
    {
        this.m_controller.collider.enabled = false;
        this.m_controller.enabled = false;
    }

    /// <summary>
    /// Effective forward speed: the base run speed times the shared SpeedManager multiplier.
    /// </summary>
    public float getRoleSpeed()
    {
        return m_runSpeed * 
            SpeedManager.m_pIns.speed;
    }

    /// <summary>
    /// With m_gravity 30 and a deltaTime of 0.02, vertical speed drops by 0.6 per airborne frame.
    /// Any contact below resets it to 0.
    /// </summary>
    private void ApplyGravity()
    {
        // Apply gravity
        if (IsGrounded())
        {
            // 落到地面上
            m_verticalSpeed = 0.0f;
        }

        else
        {
            m_verticalSpeed -= m_gravity * Time.deltaTime;
        }
    }

    /// <summary>
    /// True only when the last Move reported contact below. Before any Move the flags are None.
    /// </summary>
    public bool IsGrounded()
    {
        return (m_collisionFlags & CollisionFlags.Below) != 0;
    }

    /// <summary>
    /// Eases x toward the centre of CurRunWay: -2 for LEFT, 2 for RIGHT and 0 otherwise. Once
    /// within deltaCondition it snaps exactly.
    /// </summary>
    private void correct()
    {
        // During a lane change switchRunWay owns the x motion.
        if (this.inSwitchWay)
        {
            return;
        }

        if (this.CurRunWay == ROW_TYPE.LEFT)
        {
            if (Mathf.Abs(transform.position.x + 2f) > deltaCondition)
            {
                this.smothMove(-2f);
            }

            else
            {
                transform.position = transform.position.SetX(-2);
            }
        }

        else if (this.CurRunWay == ROW_TYPE.RIGHT)
        {
            if (Mathf.Abs(transform.position.x - 2f) > deltaCondition)
            {
                this.smothMove(2f);
            }

            else
            {
                transform.position = transform.position.SetX(2f);
            }
        }

        else
        {
            if (Mathf.Abs(transform.position.x) > deltaCondition)
            {
                this.smothMove(0f);
            }

            else
            {
                transform.position = transform.position.SetX(0f);
            }
        }
    }


    /// <summary>
    /// Only Reset, SpawnAtPosition and switchRunWay change it, and switchRunWay does so only after
    /// reaching the new lane's centre.
    /// </summary>
    public ROW_TYPE CurRunWay
    {
        get;
        private set;
    }

    /// <summary>
    /// Runs only when grounded. It casts 8 units along world +z and reacts to the first qualifying
    /// hit in the returned array.
    /// </summary>
    private void jumpLogic()
    {
        if (!IsGrounded())
        {
            return;
        }

        var _ray = new Ray(
            new Vector3(
                transform.position.x,
                transform.position.y,
                transform.position.z),
                        new Vector3(0f, 0f, 1f));

        var _hitInfoArray = Physics.RaycastAll(_ray, 8f);

        for (int _i = 0; _i < _hitInfoArray.Length; ++_i)
        {
            var _orginHit = _hitInfoArray[_i];

            // A Tuteng hit fills the switch timer and starts a lane change immediately.
            if (_orginHit.collider.gameObject.CompareTag("Tuteng"))
            {
                this.timeCounter4SwitchWay = timeLength;
                this.callSwitch();
                break;
            }

            var _tag = _orginHit.collider.gameObject.tag;
            // An obstacle is a tag listed in RoleControl.tagHitHpMap that doesn't contain the
            // bridge string.
            if (!_tag.Contains(CommonStr.Instance.BridgeStr) && RoleControl.tagHitHpMap.ContainsKey(_tag))
            {
                var _height = _orginHit.collider.bounds.size.y;
                // Obstacles taller than 3.5 are dodged by changing lane. Lower ones are jumped
                // with a speed computed for 0.3 above their height, so a 2-unit box aims for 2.3.
                if (_height > 3.5f)
                {
                    this.timeCounter4SwitchWay = timeLength;
                    //换道逻辑
                    this.callSwitch();
                }
                else
                {
                    this.m_verticalSpeed = Common.CalculateJumpVerticalSpeed(
                        _height + .3f, this.m_gravity
                    );
                    //播放Jump动画
                    BossLogicManager.m_pIns.CurBossLogic.SwitchAnimPlay("Jump");
                }
                // Stops at the first handled obstacle, so each frame gives at most one jump or one
                // switch.
                break;
            }
        }
    }

    //计时器判断是否应该改变横向
    private void callSwitch()
    {
        // Until 5 seconds have built up the timer only counts. After that, each call runs one
        // switchRunWay step until arrival resets the timer.
        if (this.timeCounter4SwitchWay >= timeLength)
        {
            this.switchRunWay();
        }
        else
        {
            timeCounter4SwitchWay += Time.deltaTime;
        }
    }

    /// <summary>
    /// Direction for leaving the middle lane: 1 goes left and any other value goes right. It is
    /// re-rolled to 0 or 1 whenever the character arrives back in the middle.
    /// </summary>
    private int Pro = 1;
    /// <summary>
    /// Runs one step of a lane change. From the middle it heads left or right according to Pro, and
    /// from either side it heads back to the middle.
    /// </summary>
    private void switchRunWay(int _pro = -1)
    {
        var _conditionX = 0.1f;

        if (this.CurRunWay == ROW_TYPE.MIDDLE)
        {
            // The default -1 keeps the stored Pro. Any other argument replaces it.
            if (_pro != -1)
            {
                Pro = _pro;
            }

            if (Pro == 1)
            {
                // When canSlider reports the side blocked, this step is skipped. The timer stays
                // full, so the attempt repeats on the next call.
                if (!this.canSlider(new Vector3(-1, 0, 0)))
                {
                    return;
                }
                // 中左间
                if (transform.position.x > -2f && Mathf.Abs(transform.position.x + 2f) > _conditionX)
                {
                    // Still more than 0.1 from -2, for example at x = -1.5. It eases closer and
                    // keeps inSwitchWay set so correct() stays out.
                    this.inSwitchWay = true;
                    this.smothMove(-2f);
                }
                else
                {
                    // Arrived, for example at x = -1.95. The lane becomes LEFT, x snaps to -2 and
                    // the timer restarts.
                    this.inSwitchWay = false;
                    this.CurRunWay = ROW_TYPE.LEFT;
                    this.timeCounter4SwitchWay = 0;
                    transform.position = transform.position.SetX(-2f);
                }
            }
            else
            {
                if (!this.canSlider(new Vector3(1, 0, 0)))
                {
                    return;
                }
                // 中右间
                if (transform.position.x < 2f && Mathf.Abs(transform.position.x - 2f) > _conditionX)
                {
                    this.inSwitchWay = true;
                    this.smothMove(2f);
                }
                else
                {
                    this.inSwitchWay = false;
                    this.CurRunWay = ROW_TYPE.RIGHT;
                    this.timeCounter4SwitchWay = 0;
                    transform.position = transform.position.SetX(2f);
                }

            }
            // The middle lane is fully handled above. The remaining branches bring a side lane
            // back to the middle.
            return;
        }

        if (this.CurRunWay == ROW_TYPE.LEFT)
        {
            if (!this.canSlider(new Vector3(1, 0, 0)))
            {
                return;
            }
            // 左中间
            if (transform.position.x < 0f && Mathf.Abs(transform.position.x) > _conditionX)
            {
                this.inSwitchWay = true;
                this.smothMove(0);
            }
            else
            {
                this.inSwitchWay = false;
                this.CurRunWay = ROW_TYPE.MIDDLE;
                this.timeCounter4SwitchWay = 0;
                transform.position = transform.position.SetX(0f);
                
                // Re-rolled on arrival, so the next departure from the middle picks a random side.
                Pro = UnityEngine.Random.Range(0, 2);
            }
        }
        else
        {
            if (!this.canSlider(new Vector3(-1, 0, 0)))
            {
                return;
            }
            // 右中间
            if (transform.position.x > 0f && Mathf.Abs(this.transform.position.x - 0f) > _conditionX)
            {
                this.inSwitchWay = true;
                this.smothMove(0);
            }
            else
            {
                this.inSwitchWay = false;
                this.CurRunWay = ROW_TYPE.MIDDLE;
                this.timeCounter4SwitchWay = 0;
                transform.position = transform.position.SetX(0f);
                
                Pro = UnityEngine.Random.Range(0, 2);
            }

        }
    }

    /// <summary>
    /// Moves x by deltaTime * 5 of the remaining distance while keeping y and z. At a deltaTime of
    /// 0.02 that is 10% per frame, so it approaches the target without reaching it exactly.
    /// </summary>
    private void smothMove(float _x)
    {
        const float jsk = 5.0f;

        var _dest3 = new Vector3(_x,
                                 transform.position.y,
                                 transform.position.z);
        transform.position = Vector3.Lerp(transform.position, _dest3, Time.deltaTime * jsk);
    }

    /// <summary>
    /// Returns false when any collider within 2 units along _direction has a tag for which
    /// RoleControl.CanSlider returns true.
    /// </summary>
    private bool canSlider(Vector3 _direction)
    {
        bool _flag = true;
        Ray _ray = new Ray(this.transform.position, _direction);
        RaycastHit[] _hitinfos = Physics.RaycastAll(_ray, 2f);
        for (int _i = 0; _i < _hitinfos.Length; _i++)
        {
            if (RoleControl.m_pIns.CanSlider(_hitinfos[_i].collider.gameObject.tag))
            {
                _flag = false;
                break;
            }
        }
        return _flag;
    }
    /// <summary>
    /// Works in the current road's local space and returns false if there is no scene builder, road
    /// info or pending turn.
    /// </summary>
    private bool ReachTurnPoint(Vector3 lastPos)
    {
        if (null == SceneBuilder.m_pIns)
        {
            return false;
        }

        if (!m_HeroSyncDeathTurning)
        {
            return false;
        }

        var _roadTransform = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
        var _deathPos = _roadTransform.InverseTransformPoint(this.gameObject.transform.position);
        var _lastDeathPos = _roadTransform.InverseTransformPoint(lastPos);

        var _info = RoadInfoManager.GetSingleton().
            GetRoadInfo(SceneBuilder.m_pIns.m_CurrentRoad.m_ID);

        if (null == _info)
        {
            return false;
        }

        // With m_bDash set, the step must cross the turn area, and the area centre then stands in
        // for the position.
        if (m_bDash)
        {
            if (_info.BPassTurnArea(_lastDeathPos, _deathPos))
            {
                _deathPos = _info.GetTurnAreaCenter(_deathPos);
            }
            else
            {
                return false;
            }
        }

        if (!_info.BInTurnArea(_deathPos)) return false;

        // Only here is the transform moved, to the point as adjusted by LargeThanTurnMax.
        if (m_bDash && _info.LargeThanTurnMax(ref _deathPos))
        {
            this.transform.position = _roadTransform.TransformPoint(_deathPos);
        }

        // The single success path. It disarms further turn handling and returns true.
        m_HeroSyncDeathTurning = false;
        return true;
    }

    void EnableLastCommand()
    {
    }

    /// <summary>
    /// Reached through DeathAnimEvent. A Jumping state is kept, and any other state returns to
    /// Running.
    /// </summary>
    public void _event_Animation_End()
    {
        if (m_characterState == CharacterState.Jumping)
        {
            return;
        }

        m_characterState = CharacterState.Running;

        this.PlayRunAnim();
        this.EnableLastCommand();
    }

    //受伤后执行受伤动画并不影响接下来的动画逻辑
    public void PlayHurtAnim()
    {
        if (m_characterState != CharacterState.Running)
            return;
        if (m_Freeze) return;

        if (m_characterState == CharacterState.Attacking)
        {
            m_characterState = CharacterState.Running;
        }
    }

    /// <summary>
    /// Accepted only from Running and while not frozen. Once Dead, CallUpdate switches the
    /// controller off.
    /// </summary>
    public void PlayDeadAnim()
    {
        if (m_characterState != CharacterState.Running)
            return;
        if (m_Freeze) return;

        m_characterState = CharacterState.Dead;
    }

    public void PlayInjureAnim ()
    {
        if (m_characterState != CharacterState.Running)
            return;
        if (m_Freeze) return;

        // Injuring lasts until an animation-end callback, PlayRunAnim, Reset or a respawn sets
        // Running again.
        m_characterState = CharacterState.Injuring;
    }

    public void PlayRunAnim()
    {
        // Jumping is never overwritten here. Every other state becomes Running.
        if (m_characterState == CharacterState.Jumping)
        {
            return;
        }

        this.InitAnim();
    }

    public CharacterState getCharacterState()
    {
        return this.m_characterState;
    }


    public void SetAnimSpeedRation(float ratio)
    {
        this.m_animSpeedRatio = ratio;
    }

    /// <summary>
    /// Called for contacts made during Move. Trap triggers, boss weapons and bounce, accelerate or
    /// decelerate tricks are ignored by physics from then on, so the character passes through them.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit clder)
    {
        // A weapon contact switches the controller and its collider off and back on within the
        // same call.
        if (clder.gameObject.CompareTag(CommonStr.Instance.WeaponStr))
        {
            DeactiveController();
            ActiveController();
        }

        // Uses the cached tag while the touched object matches it, and reads and caches a new tag
        // only when it differs.
        var _tag = this.lastTag;
        if(lastTag == null || !clder.gameObject.CompareTag(lastTag))
        {
            _tag = clder.gameObject.tag;
            this.lastTag = _tag;
        }

        if (_tag.StartsWith("TriggerEnter"))
        {
            // 普通陷坑处理
            Physics.IgnoreCollision(clder.collider, collider);
        } 
        else if (clder.gameObject.CompareTag(CommonStr.Instance.BossWeaponStr))
        {
            //hero cannt transform by BossWeapon
            Physics.IgnoreCollision(clder.collider, collider);
        }
        else if (
            _tag.StartsWith(CommonStr.Instance.BounceTrickStr) ||
            _tag.StartsWith(CommonStr.Instance.AccelerateTrickStr) ||
            _tag.StartsWith(CommonStr.Instance.DecelerateTrickStr))
        {
            Physics.IgnoreCollision(clder.collider, collider);
        }
    }
}
