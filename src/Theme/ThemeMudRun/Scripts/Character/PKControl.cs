/*
 * Drives one computer-controlled rival that races the player. Each frame, Update passes the global
 * pause flag to CallUpdate. CallUpdate moves the CharacterController forward by RunSpeed times the
 * speed manager's factor plus VerticalSpeed, then runs lane changes, lane-following AI, attack and
 * warning timers, and progress reporting. Update also runs side routines: an off-road simulation
 * that rolls for pickups and HP drift while no ground is below, a timed dash roll, a stuck nudge,
 * a lightning countdown, and the grow and shrink steps of the titan state. The routines share
 * fields rather than return values, so switchFlag and inSwitchWay tie switchRunWay, updateSwitch
 * and correct together. One of the Init overloads has to run before Start, because Start reads
 * CurSkill, and Init also stores the backups that Reset and Reset4Level rebuild from.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PK模式下NPC控制脚本
/// </summary>
public class PKControl : MonoBehaviour
{
    /// <summary>
    /// 该角色是否被遮挡
    /// </summary>
    public bool BeCovered = false;

    /// <summary>
    /// 单次冲刺判定的时间周期
    /// </summary>
	private float dashCountTime = 1f;

    /// <summary>
    /// Seconds the look-back timer must reach before NPCLookBack fires again; it is static, so
    /// every instance uses the same value.
    /// </summary>
    private readonly static float lookBackCD = 5f;

    /// <summary>
    /// 冲刺概率
    /// </summary>
    private System.Collections.Generic.IDictionary<float, int> dashSimulateConfigInfoMap = new System.Collections.Generic.Dictionary<float, int>()
    {
        {31,0},
        {50,100}
    };

    /// <summary>
    /// Accumulates frame time for simulateDashUpdate and goes back to zero after each roll and in
    /// both reset paths.
    /// </summary>
    private float dashCountTimer = 0f;

    /// <summary>
    /// 是否在路面
    /// </summary>
    private bool bInRoadTogger = true;

    /// <summary>
    /// hp的参数
    /// </summary>
    [SerializeField]
    private float hpParam = 120;

    /// <summary>
    /// Fraction of the backed-up full HP that simulateNPCHP will not go below; with full HP 100 the
    /// floor is 20.
    /// </summary>
    [SerializeField]
    private float lowerLimitHPParam = 0.2f;

    /// <summary>
    /// Fraction of full HP that caps the simulated HP; at 1 the off-road roll can at most bring the
    /// NPC back to full.
    /// </summary>
    [SerializeField]
    private float upperLimitHPParam = 1f;

    /// <summary>
    /// Seconds spent off the road in the current off-road stretch, increased by the BInRoadTogger
    /// setter on each frame with no ground below.
    /// </summary>
    private float hpTimer = 0f;

    /// <summary>
    /// HP recorded the moment the NPC leaves the road; simulateNPCHP starts from this value when it
    /// lands again.
    /// </summary>
    private int hpWhenOutRoad = 0;

    /// <summary>
    /// 收集物品统计计时器
    /// </summary>
    private float numTimer = 0f;
    /// <summary>
    /// Per-theme pickup timers for simulateUpdate; only the one that matches the current theme ID
    /// advances, and both resets clear all of them.
    /// </summary>
    private float fruitTimer = 0f;
    private float coinTimer = 0f;
    private float monsterTimer = 0f;
 
    /// <summary>
    /// 当前速度控制器
    /// </summary>
    public NPCSpeedManager CurSpeedManager;

    /// <summary>
    /// 角色控制器
    /// </summary>
    public CharacterController Controller;

    /// <summary>
    /// 碰撞状态
    /// </summary>
    public CollisionFlags CollisionFlag;

    /// <summary>
    /// 动画播放控制器
    /// </summary>
    public DynamicAnimControl4Hero Anim;

    /// <summary>
    /// 角色状态信息
    /// </summary>
    public NPCHero CurHeroInfo;

    /// <summary>
    /// 当前加速和减速道具脚本
    /// </summary>
    public NPCAccelerateTrickLogic CurAccLogic;

    /// <summary>
    /// 跳板道具脚本
    /// </summary>
    public NPCBounceTrickLogic CurBounceLogic;

    /// <summary>
    /// 动画事件响应类
    /// </summary>
    public NPCRoleAnimEvent CurAnimEvent;

    /// <summary>
    /// 材质切换相关
    /// </summary>
    public RoleTexture CurRoleTexture;
    /// <summary>
    /// Created in Awake with this controller; a lightning hit calls SwitchTexture on it and init
    /// calls its Reset.
    /// </summary>
    public NPCSwitchRoleTextureLogic CurRoleTextureLogic;

    /// <summary>
    /// 角色阴影
    /// </summary>
    public NPCShadow CurShadow;

    /// <summary>
    /// 角色属性
    /// </summary>
    public NPCProperty CurPropety;

    /// <summary>
    /// 跑道速度
    /// </summary>
    public float RunSpeed = 14f;

    /// <summary>
    /// 询问切换的时间间隔
    /// </summary>
    public float TimeLength4Switch = 5f;

    /// <summary>
    /// 切换概率
    /// </summary>
    public int SwitchPro = 35;

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AttackCD = 1.5f;

    /// <summary>
    /// 重力加速度
    /// </summary>
    public float Gravity = 30f;

    /// <summary>
    /// 角色生命值
    /// </summary>
    public GameObject HPRoot;

    /// <summary>
    /// 跑步动画速度
    /// </summary>
    private float runAnimSpeed = 1f;

    /// <summary>
    /// 跳动动画速度
    /// </summary>
    private float jumpAnimSpeed = 1f;

    /// <summary>
    /// 攻击动画速度
    /// </summary>
    private float attackAnimSpeed = 1.8f;

    /// <summary>
    /// 被攻击动画速度
    /// </summary>
    private float beAttackAnimSpeed = 1f;

    /// <summary>
    /// 死亡动画速度
    /// </summary>
    private float dieAnimSpeed = 1f;

    private PKNPCType curNPCType = PKNPCType.Role1;
    /// <summary>
    /// Setting the type also writes it into CurHeroInfo, so Awake must have filled CurHeroInfo
    /// before Init assigns this.
    /// </summary>
    public PKNPCType CurNPCType
    {
        get { return curNPCType; }
        set
        {
            curNPCType = value;
            CurHeroInfo.CurNPCType = value;
        }
    }

    /// <summary>
    /// 当前上升重力加速度
    /// </summary>
    public float VerticalSpeed;

    /// <summary>
    /// 当前角色状态，跳起、已经是否正在攻击
    /// </summary>
    public CharacterState CurCharacterState = CharacterState.Running;

    /// <summary>
    /// 当前正在使用或预备使用的角色技能
    /// </summary>
    public NPCSkillBase CurSkill;

    /// <summary>
    /// 记录参数
    /// </summary>
    public NPCAI CurNPCAIBak;
    /// <summary>
    /// Backups stored by backUp during Init; Reset and Reset4Level rebuild state from them, and
    /// CurPropetyBak.NPCHP is the full-HP value used for healing caps, HP bar ratios, revive and
    /// the off-road HP roll.
    /// </summary>
    public NPCSetting CurSettingBak = new NPCSetting(SkillType.None);
    public NPCProperty CurPropetyBak = new NPCProperty(5, 35, 20, 14f, 0.002f, 5, 4, new System.Collections.Generic.KeyValuePair<float, int>(0.5f, 30), new System.Collections.Generic.KeyValuePair<float, int>(0.5f, 30), new System.Collections.Generic.KeyValuePair<float, int>(0.5f, 30), new System.Collections.Generic.KeyValuePair<float, int>(0.5f, 30));

    /// <summary>
    /// 加速
    /// </summary>
    private float m_fAccelerationTime;
    /// <summary>
    /// CallUpdate adds frame time to m_fTimer; on the first frame it exceeds m_fAccelerationTime
    /// while m_bChangeSpeed is set, RunSpeed is reloaded from CurPropety.NPCRunSpeed and the flag
    /// clears, so that happens once per AccelerationReset.
    /// </summary>
    private float m_fTimer = 0;
    private bool m_bChangeSpeed = false;

    /// <summary>
    /// False until the first unpaused CallUpdate after CameraFocus.GameStartTruly. That frame
    /// starts the run animation, shows the HP bar and raises this NPC's two level targets.
    /// </summary>
    private bool beginRun = false;

    /// <summary>
    /// Guards PlayStartPaperAnim so the NPC is attached to the paper plane only once per reset.
    /// </summary>
    private bool startAnimPlay = false;

    /// <summary>
    /// 开场动画播放速度
    /// </summary>
    private float jokeAnimationSpeed = 1f;

    /// <summary>
    /// 击败角色目标映射
    /// </summary>
    private System.Collections.Generic.IDictionary<PKNPCType, LEVEL_GOAL_TYPE> npcDefeatGoalMap = new System.Collections.Generic.Dictionary<PKNPCType, LEVEL_GOAL_TYPE>()
    {
        {PKNPCType.Role1, LEVEL_GOAL_TYPE.DEFEAT_NPC_SON },
        {PKNPCType.Role2, LEVEL_GOAL_TYPE.DEFEAT_NPC_DAD},
        {PKNPCType.Role3, LEVEL_GOAL_TYPE.DEFEAT_NPC_MUM },
        {PKNPCType.Role4, LEVEL_GOAL_TYPE.DEFEAT_NPC_XIAOMING },
        {PKNPCType.Role5, LEVEL_GOAL_TYPE.DEFEAT_NPC_SUGAR },
        {PKNPCType.Role6, LEVEL_GOAL_TYPE.DEFEAT_NPC_MEIXIAN },
        {PKNPCType.Role7, LEVEL_GOAL_TYPE.DEFEAT_NPC_IRONMAN },
        {PKNPCType.Role8, LEVEL_GOAL_TYPE.DEFEAT_NPC_PANDA }
    };

    /// <summary>
    /// 超越角色目标映射
    /// </summary>
    private System.Collections.Generic.IDictionary<PKNPCType, LEVEL_GOAL_TYPE> npcGoalMap = new System.Collections.Generic.Dictionary<PKNPCType, LEVEL_GOAL_TYPE>()
    {
        {PKNPCType.Role1, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_SON },
        {PKNPCType.Role2, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_DAD },
        {PKNPCType.Role3, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_MUM },
        {PKNPCType.Role4, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_XIAOMING },
        {PKNPCType.Role5, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_SUGAR },
        {PKNPCType.Role6, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_MEIXIAN },
        {PKNPCType.Role7, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_IRONMAN },
        {PKNPCType.Role8, LEVEL_GOAL_TYPE.REACH_DEST_BEFORE_NPC_PANDA }
    };

    /// <summary>
    /// 过一小段的时间确认是否碰到本该碰到的物体条件
    /// </summary>
    private float deltaCondition = 0.00001f;

    /// <summary>
    /// 攻击方式
    /// </summary>
    private bool isAttack1 = true;
    //我方和npc方拉开的距离
    private float deltaDis
    {
        // In level mode this is the player's z minus this NPC's z, so it is positive when the
        // player leads: a player at 120 and an NPC at 100 give 20. Outside level mode the value
        // comes from PKProgressbar.
        get
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return PKProgressbar.m_pIns.DeltaDis;
            }
            return RoleControl.m_pIns.transform.position.z - base.transform.position.z;
        }
    }

    /// <summary>
    /// True while a lane change is being eased in. correct and aiLogic do nothing during that time,
    /// and switching to the run animation clears it.
    /// </summary>
    private bool inSwitchWay = false;//是否处于切换状态

    /// <summary>
    /// 攻击cd计时器
    /// </summary>
    private float attackCDTimer = 0f;

    /// <summary>
    /// 小惊吓计时器
    /// </summary>
    private float lookBackTimer = 0f;

    /// <summary>
    /// 死亡标志
    /// </summary>
    private bool beDead = false;

    /// <summary>
    /// 切换道路计时器
    /// </summary>
    private float timeCounter4SwitchWay = 0.0f;

    /// <summary>
    /// Upper bound of the z gap inside which aiFunc will change lanes; init overwrites it with the
    /// AI set's FarDis.
    /// </summary>
    private float farDis = 45f; //超过以后开始加速

    //距离主角以此为边界，如果不在范围内就加速减速
    private float nearDis = 0f;

    //多长事件看已否要重新要追踪
    private float time4Follow = 0.8f;

    /// <summary>
    /// aiLogic counts this up to time4Follow. It resets only when aiFunc actually starts a lane
    /// change, so after the wait aiFunc runs on every non-switching frame until its conditions are
    /// met.
    /// </summary>
    private float timeCounter4Follow = 0f;

    /// <summary>
    /// 当前在哪条道
    /// </summary>
    public ROW_TYPE CurRunWay = ROW_TYPE.MIDDLE;

    /// <summary>
    /// 上一次的换道参数
    /// </summary>
    private int Pro = 1;

    /// <summary>
    /// Set by switchRunWay and read every frame by updateSwitch. It is not cleared when the move
    /// ends, so updateSwitch keeps snapping x to the lane on later frames until the next
    /// switchRunWay.
    /// </summary>
    private int switchFlag = 0;//0：没有切换  1：从中切左  2：从中切右  3：从左切中  4：从右切中

    /// <summary>
    /// 插值系数
    /// </summary>
    private float tFactor = 0.1f;

    /// <summary>
    /// 上一次被碰撞的Tag
    /// </summary>
    private string lastTag =null;

    #region Bounce
    /// <summary>
    /// Default minimum jump height for Jump; ActiveJumpItem replaces it and RestoreJump puts it
    /// back.
    /// </summary>
    private static readonly float normalJumpHeight = 2.5f;
    /// <summary>
    /// Set by ActiveJump; on the next Jump call, bounceHieght becomes an upward VerticalSpeed and
    /// both fields clear.
    /// </summary>
    private bool bounceFlag = false;//弹起

    private float bounceHieght = 0.0f;//弹起高度

    /// <summary>
    /// Jump clears an obstacle to at least this height plus 0.3.
    /// </summary>
    private float m_jumpHeight = normalJumpHeight;
    #endregion

    /// <summary>
    /// 鞋道具
    /// </summary>
    public bool IsJumpShoeTime = false;

    /// <summary>
    /// 是否处于冲刺状态
    /// </summary>
    public bool BeInDash = false;

    /// <summary>
    /// 是否处于弹起状态
    /// </summary>
    public bool BInBounceState = false;

    /// <summary>
    /// 是否处于加速状态
    /// </summary>
    public bool BInAccelerateState = false;

    /// <summary>
    /// 道具逻辑管理器
    /// </summary>
    private NPCItemModuleManager itemModuleManager = new NPCItemModuleManager();

    /// <summary>
    /// 角色卡住逻辑相关
    /// </summary>
    private float lastPosZ = 0f;
    /// <summary>
    /// checkRoleIsStuck samples z progress once every checkTime seconds, using currentTime as its
    /// clock and lastPosZ as the previous sample.
    /// </summary>
    private float checkTime = 0.1f;
    
    private float currentTime = 0f;

    /// <summary>
    /// 穿过逻辑
    /// </summary>
    [SerializeField]
    private float passFactorRadius = 0.35f;
    [SerializeField]
    private float passFactorHeight = 2.8f;
    /// <summary>
    /// Controller shape captured in Start; initPassLogic and passCheck restore it whenever the
    /// larger pass shape is not in use.
    /// </summary>
    private float oriRadius;
    private float oriHeight;

    /// <summary>
    /// 护盾效果
    /// </summary>
    private GameObject shieldEffect;

    /// <summary>
    /// 是否处于护盾状态
    /// </summary>
    private bool beInShield = false;
    /// <summary>
    /// Setting true creates the shield effect once and re-attaches it to this NPC, 0.7 up. Setting
    /// false destroys the effect. BeAttack and the lightning setter spend the shield by setting
    /// this false instead of applying their effect.
    /// </summary>
    public bool BeInShield
    {
        get { return beInShield; }
        set
        {
            beInShield = value;
            if (beInShield)
            {
                if (null == shieldEffect)
                {
                    shieldEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SHIELD, Vector3.zero, Quaternion.identity, false);
                }
                shieldEffect.transform.parent = this.transform;
                shieldEffect.transform.localPosition = new Vector3(0, 0.7f, 0);
            }
            else
            {
                if (null != shieldEffect)
                {
                    Destroy(shieldEffect);
                }
            }
        }
    }

    /// <summary>
    /// 巨人逻辑
    /// </summary>
    private TitanRunningData titanRunningData = Singleton<TitanRunningData>.Instance;
    /// <summary>
    /// While set, the BeInTitan setter skips the shrink animation and restores scale, radius and
    /// run-animation speed at once through resetTitaning; init raises it only around its own
    /// BeInTitan = false.
    /// </summary>
    private bool isResetTitan = false;
    private bool beInTitan = false;
    /// <summary>
    /// Raised with the new value before the field changes, and only when the value really differs.
    /// </summary>
    public event System.Action<bool> OnTitanStateChange;
    /// <summary>
    /// Turning titan on captures the original scale and radius only if no grow or shrink is
    /// running, so re-entering during a shrink keeps the pre-titan values; it then sets BeTitaning
    /// so titaning grows the NPC frame by frame. Turning it off sets BeDeTitaning and plays
    /// PostTitan unless a shrink is already running. Without ActiveRunAnimDelta the run-animation
    /// speed changes here at once; with it, titaning and deTitaning change it.
    /// </summary>
    public bool BeInTitan
    {
        get { return beInTitan; }
        set
        {
            if (beInTitan != value)
            {
                if (OnTitanStateChange != null)
                {
                    OnTitanStateChange(value);
                }
                beInTitan = value;
                if (isResetTitan)
                {
                    resetTitaning();
                    return;
                }
                if (beInTitan)
                {
                    //加入变大动画
                    if (!BeDeTitaning && !BeTitaning)
                    {
                        oriScale = this.transform.localScale;
                        radiusBak = Controller.radius;
                    }
                    if (!titanRunningData.ActiveRunAnimDelta)
                    {
                        oriRunAnimSpeed = runAnimSpeed;
                        runAnimSpeed = titanRunningData.RunSpeedInTitan;
                        playRunAnim();
                    }
                    BeDeTitaning = false;
                    BeTitaning = true;
                }
                else
                {
                    //加入变小动画
                    if(!titanRunningData.ActiveRunAnimDelta)
                    {
                        runAnimSpeed = oriRunAnimSpeed;
                        playRunAnim();
                    }
                    if (!BeDeTitaning)
                    {
                        SoundController.m_pIns.PlaySoundByName("PostTitan");
                    }
                    BeTitaning = false;
                    BeDeTitaning = true;
                }
            }
        }
    }

    private Vector3 oriScale = Vector3.one;
    private float radiusBak = 0.2f;
    private float oriRunAnimSpeed = 1f;
    /// <summary>
    /// Phase flags of the size animation. The setter always sets one and clears the other, and
    /// titaning, deTitaning or resetTitan clear them when the phase ends.
    /// </summary>
    public bool BeTitaning = false;
    public bool BeDeTitaning = false;

    /// <summary>
    /// While growing, each unpaused frame adds TitaningRate times deltaTime to every scale axis
    /// until the x ratio to oriScale reaches TitanRate. It then snaps to exactly oriScale times
    /// TitanRate and sets the controller radius to 0.12. Example: scale 1, TitanRate 2 and
    /// TitaningRate 4 at 60 frames per second grow about 0.067 per frame and finish in about 15
    /// frames.
    /// </summary>
    private void titaning(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        if (!BeTitaning)
        {
            return;
        }
        if (this.transform.localScale.x / oriScale.x >= titanRunningData.TitanRate)
        {
            this.transform.localScale = oriScale * titanRunningData.TitanRate;
            Controller.radius = 0.12f;
            BeTitaning = false;
            if (titanRunningData.ActiveRunAnimDelta)
            {
                oriRunAnimSpeed = runAnimSpeed;
                runAnimSpeed = titanRunningData.RunSpeedInTitan;
                playRunAnim();
            }
        }
        else
        {
            this.transform.localScale += Vector3.one * Time.deltaTime * titanRunningData.TitaningRate;
            if (titanRunningData.ActiveRunAnimDelta)
            {
                if (runAnimSpeed >= titanRunningData.RunSpeedInTitan)
                {
                    runAnimSpeed -= Time.deltaTime * titanRunningData.RunAnimDeltaSpeed;
                }
            }
        }
    }
    /// <summary>
    /// Reverse of titaning: shrinks by TitaningRate per second until the x ratio drops to 1.2 or
    /// less, then snaps straight to oriScale and radiusBak, so the last step goes from about 1.2
    /// times to 1 times in one frame.
    /// </summary>
    private void deTitaning(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        if (!BeDeTitaning)
        {
            return;
        }
        if (this.transform.localScale.x / oriScale.x <= 1.2f)
        {
            this.transform.localScale = oriScale;
            BeDeTitaning = false;
            Controller.radius = radiusBak;
            if (titanRunningData.ActiveRunAnimDelta)
            {
                runAnimSpeed = oriRunAnimSpeed;
                playRunAnim();
            }
        }
        else
        {
            this.transform.localScale -= Vector3.one * Time.deltaTime * titanRunningData.TitaningRate;
            if (titanRunningData.ActiveRunAnimDelta)
            {
                if (runAnimSpeed <= oriRunAnimSpeed)
                {
                    runAnimSpeed += Time.deltaTime * titanRunningData.RunAnimDeltaSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Instant restore for when the titan state is cancelled rather than animated out.
    /// </summary>
    private void resetTitaning()
    {
        this.transform.localScale = oriScale;
        Controller.radius = radiusBak;
        runAnimSpeed = oriRunAnimSpeed;
    }

    /// <summary>
    /// 雷电逻辑
    /// </summary>
    private bool beInLightning = false;
    /// <summary>
    /// Turning lightning on is refused in titan or dash state, and a shield absorbs it by being
    /// removed; in those cases the field stays false. Otherwise it shows the head effect, swaps the
    /// texture, deals the same z-based damage as an obstacle without the shield check, and
    /// schedules postLightn after the LightnDown clip's length. Because the setter acts only on a
    /// change, a further strike does nothing until something sets this back to false.
    /// </summary>
    public bool BeInLightning
    {
        get { return beInLightning; }
        set
        {
            if (beInLightning != value)
            {
                if (value)
                {
                    if (BeInTitan)
                    {
                        return;
                    }
                    if (BeInDash)
                    {
                        return;
                    }
                    if (BeInShield)
                    {
                        BeInShield = false;
                        return;
                    }
                    showLightningEffect();
                    SoundController.m_pIns.PlaySoundByName("LightnDown");
                    CurRoleTextureLogic.SwitchTexture();
                    beAttack(computeHitHP(CommonStr.Instance.CarStr), true);
                    Invoke("postLightn", SoundController.m_pIns.GetSoundClipByName("LightnDown").length);
                }
                else
                {
                    resetLightningEffect();
                    resetLightningEffectAfter();
                    CancelInvoke("postLightn");
                }
                beInLightning = value;
            }
        }
    }
    /// <summary>
    /// Each lightning effect is created once from EffectFactory and reused: its show method
    /// re-attaches and activates it, and its reset method detaches it to the scene root and
    /// deactivates it.
    /// </summary>
    private GameObject lightningEffectBefore;
    private GameObject lightningEffect;
    private GameObject lightningEffectAfter;
    /// <summary>
    /// Scheduled and cancelled by name through Invoke and CancelInvoke, so the method name must
    /// stay as it is.
    /// </summary>
    void postLightn()
    {
        showLightningEffectAfter();
        SoundController.m_pIns.PlaySoundByName("Vertigo");
    }
    private void resetLightningEffectBefore()
    {
        if (null != lightningEffectBefore)
        {
            lightningEffectBefore.transform.parent = null;
            lightningEffectBefore.SetActive(false);
        }
    }
    private void showLightningEffectBefore()
    {
        if (null == lightningEffectBefore)
        {
            lightningEffectBefore = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTBEFORE, false);
        }
        lightningEffectBefore.SetActive(true);
        lightningEffectBefore.transform.parent = this.transform ;
        // Placed 0.25 above the HP tip root's local position.
        lightningEffectBefore.transform.localPosition = CurAnimEvent.HPTipRootTrans.localPosition + new Vector3(0f, 0.25f, 0f);
    }
    private void resetLightningEffect()
    {
        if (null != this.lightningEffect)
        {
            lightningEffect.transform.parent = null;
            lightningEffect.SetActive(false);
        }
    }
    private void showLightningEffect()
    {
        if (null == this.lightningEffect)
        {
            lightningEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTONHEAD, false);
        }
        lightningEffect.SetActive(true);
        lightningEffect.transform.parent = this.transform;
        lightningEffect.transform.localPosition = new Vector3(0, 1.75f, -0.24f);
    }
    private void resetLightningEffectAfter()
    {
        if (null != lightningEffectAfter)
        {
            lightningEffectAfter.transform.parent = null;
            lightningEffectAfter.SetActive(false);
        }
    }
    private void showLightningEffectAfter()
    {
        if (null == lightningEffectAfter)
        {
            lightningEffectAfter = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LIGHTAFTER, false);
        }
        lightningEffectAfter.SetActive(true);
        lightningEffectAfter.transform.parent = this.transform;
        lightningEffectAfter.transform.localPosition = new Vector3(0, 1.2f, -0.24f);
    }

    /// <summary>
    /// Armed by PreLightning; lightningCount then waits RoleRunLogic.LightningTime seconds before
    /// striking.
    /// </summary>
    private bool enableLightning = false;
    private float lightningTimer = 0f;

    /// <summary>
    /// Ignored in titan state. Calling it again while armed only re-shows the warning effect and
    /// does not restart lightningTimer.
    /// </summary>
    public void PreLightning()
    {
        if (BeInTitan)
        {
            return;
        }
        enableLightning = true;
        showLightningEffectBefore();
    }

    /// <summary>
    /// While armed, adds frame time and requests the PreLightning sound on every frame until
    /// LightningTime is reached. On that frame it sets BeInLightning, which the dash or shield
    /// rules can still refuse, then disarms, stops the sound and hides the warning effect.
    /// </summary>
    private void lightningCount(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        if (!enableLightning)
        {
            return;
        }
        if (lightningTimer < RoleRunLogic.LightningTime)//急速跑3s
        {
            lightningTimer += Time.deltaTime;
            SoundController.m_pIns.PlaySoundByName("PreLightning");
        }
        else
        {
            lightningTimer = 0f;
            BeInLightning = true;
            enableLightning = false;
            SoundController.m_pIns.StopSound("PreLightning");
            resetLightningEffectBefore();
        }
    }

    /// <summary>
    /// 被NPC攻击预警
    /// </summary>
    private GameObject attackWarning;

    private bool beInBeattack = false;
    /// <summary>
    /// With a positive AttackCD, true loads the warning prefab from Resources the first time, keeps
    /// it without a parent and positions it; false hides it. With AttackCD at zero or below the
    /// warning is only ever hidden.
    /// </summary>
    public bool BeInBeattack
    {
        get { return beInBeattack; }
        set
        {
            beInBeattack = value;
            if (AttackCD > 0f)
            {
                if (beInBeattack)
                {
                    if (null == attackWarning)
                    {
                        GameObject _warning = Resources.Load<GameObject>("Prefabs/PKWarning");
                        attackWarning = (GameObject)GameObject.Instantiate(_warning, Vector3.zero, _warning.transform.localRotation);
                        attackWarning.transform.parent = null;
                    }
                    attackWarning.SetActive(true);
                    UpdatePKWarningPos(CurRunWay);
                }
                else
                {
                    if (null != attackWarning)
                    {
                        attackWarning.SetActive(false);
                    }
                }
            }
            else
            {
                if (null != attackWarning)
                {
                    attackWarning.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Places the warning over the given lane at x -2, 0 or 2, where any lane other than LEFT or
    /// MIDDLE counts as right. It sits 0.9 high and 1.4 behind the player's z; the warning has no
    /// parent, so its local position is its world position.
    /// </summary>
    public void UpdatePKWarningPos(ROW_TYPE _curRunWay)
    {
        if (null == attackWarning)
        {
            return;
        }
        float xC = 0;
        if (_curRunWay == ROW_TYPE.LEFT)
        {
            xC = -2f;
        }
        else if (_curRunWay == ROW_TYPE.MIDDLE)
        {
            xC = 0;
        }
        else
        {
            xC = 2f;
        }
        attackWarning.transform.localPosition = new Vector3(xC, 0.9f, RoleRunLogic.m_pIns.transform.position.z - 1.4f);
    }

    /// <summary>
    /// Replaces the gap-to-probability table and the roll period used by simulateDashUpdate.
    /// </summary>
    public void InitDashInfo(System.Collections.Generic.IDictionary<float, int> _dashMap, float _dashTime)
    {
        dashCountTime = _dashTime;
        dashSimulateConfigInfoMap = _dashMap;
    }

    /// <summary>
    /// 模拟冲刺
    /// </summary>
    private void simulateDashUpdate(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        if (BeInDash)
        {
            return;
        }
        // No rolls while deltaDis is negative, which in level mode means the NPC is ahead of the
        // player.
        if (deltaDis < 0f)
        {
            return;
        }
        dashCountTimer += Time.deltaTime;
        if (dashCountTimer >= dashCountTime)
        {
            // Takes the probability from the first entry met while enumerating whose key is at
            // least the gap; if the gap is beyond every key, the chance is 100 percent. With the
            // default table, a gap of 40 qualifies only for key 50 and gets 100, and a gap of 60
            // matches no key and also gets 100.
            int _prob = -1;
            foreach (System.Collections.Generic.KeyValuePair<float, int> _pair in dashSimulateConfigInfoMap)
            {
                if (deltaDis <= _pair.Key)
                {
                    _prob = _pair.Value;
                    break;
                }
            }
            if (_prob == -1)
            {
                _prob = 100;
            }
            // Integer Random.Range excludes its upper bound and returns 0 to 99, so a probability
            // of 100 always passes and 0 never does.
            if (UnityEngine.Random.Range(0, 100) < _prob)
            {
                AddItem(GameLogicNew.ItemLogic.ItemType.ICPDash);
            }
            dashCountTimer = 0f;
        }
    }

    /// <summary>
    /// simulateUpdate writes this on every unpaused frame from its downward raycast. Leaving the
    /// road starts hpTimer and records HP; each later off-road frame adds frame time; landing
    /// replaces HP with simulateNPCHP's roll and clears the timer. Staying on the road changes
    /// nothing.
    /// </summary>
    public bool BInRoadTogger
    {
        get { return bInRoadTogger; }
        private set
        {
            if (bInRoadTogger && !value)
            {
                //离开路面
                hpTimer += Time.deltaTime;
                hpWhenOutRoad = CurPropety.NPCHP;
                bInRoadTogger = value;
            }
            else if (!bInRoadTogger && value)
            {
                //回到路面
                CurPropety.NPCHP = simulateNPCHP(hpWhenOutRoad, hpTimer, CurPropetyBak.NPCHP);
                hpTimer = 0f;
                hpWhenOutRoad = 0;
                bInRoadTogger = value;
            }
            else if (!bInRoadTogger)
            {
                hpTimer += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// 模拟离开路面期间的hp变化
    /// </summary>
    private int simulateNPCHP(int _hpBefore, float _dismissTime, int _initHP)
    {
        // The allowed swing is off-road seconds divided by hpParam, times full HP, truncated.
        // Example: 30 seconds, hpParam 120 and full HP 100 give 25; starting from 60 the range is
        // 35 to 85, clamped to the floor and ceiling, and the result is a uniform integer from
        // that range with both ends included.
        int _delta = (int)(_dismissTime / hpParam * _initHP);
        int _min = _hpBefore - _delta;
        int _limit = (int)(lowerLimitHPParam * _initHP);
        if (_min <= _limit)
        {
            _min = _limit;
        }
        int _max = _hpBefore + _delta;
        _limit = (int)(upperLimitHPParam * _initHP);
        if (_max >= _limit)
        {
            _max = _limit;
        }
        return UnityEngine.Random.Range(_min, _max + 1);
    }

    /// <summary>
    /// 离开路面时模拟收集物品
    /// </summary>
    private void simulateUpdate(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        // Casts 10 units straight down from the NPC; any collider hit within that distance counts
        // as being on the road.
        Ray ray = new Ray(transform.position, new Vector3(0, -1, 0));
        RaycastHit hit;
        BInRoadTogger = Physics.Raycast(ray, out hit, 10f);
        if (BInRoadTogger)
        {
            return;
        }

        // Runs only while off the road. Every Key seconds of the current theme's factor it makes
        // one roll, which succeeds when the 0 to 99 result is at or below Value, so a Value of 30
        // succeeds 31 times in 100. Themes 4 and 3 grant a random study item with its buff, theme
        // 2 adds a coin, theme 5 adds a monster kill, and other theme IDs do nothing.
        if (PKRunningLogic.m_pIns.ThemeID == 4)
        {
            numTimer += Time.deltaTime;
            if (numTimer >= CurPropety.NumFactor.Key)
            {
                if (UnityEngine.Random.Range(0, 100) <= CurPropety.NumFactor.Value)
                {
                    StudyItemType _itemType = StudyItemTool.RndOneNumer();
                    StudyItemBase _itemInfo = SIInfoManager.m_pIns.GetStudyItemConfigInfo(_itemType);
                    PKLogic.m_pIns.SI4NPCManager.GiveNPCBuff(PKLogic.m_pIns.CurNPCMap[CurNPCType], _itemInfo.BuffInfo);
                    PKLogic.m_pIns.CurNPCMap[CurNPCType].CurCollectionInfo.CollectItem(_itemType, 1);
                }
                numTimer = 0f;
            }
        }
        else if (PKRunningLogic.m_pIns.ThemeID == 3)
        {
            fruitTimer += Time.deltaTime;
            if (fruitTimer >= CurPropety.FruitFactor.Key)
            {
                if (UnityEngine.Random.Range(0, 100) <= CurPropety.FruitFactor.Value)
                {
                    StudyItemType _itemType = StudyItemTool.RndOneFruit();
                    StudyItemBase _itemInfo = SIInfoManager.m_pIns.GetStudyItemConfigInfo(_itemType);
                    PKLogic.m_pIns.SI4NPCManager.GiveNPCBuff(PKLogic.m_pIns.CurNPCMap[CurNPCType], _itemInfo.BuffInfo);
                    PKLogic.m_pIns.CurNPCMap[CurNPCType].CurCollectionInfo.CollectItem(_itemType, 1);
                }
                fruitTimer = 0f;
            }
        }
        else if (PKRunningLogic.m_pIns.ThemeID == 2)
        {
            coinTimer += Time.deltaTime;
            if (coinTimer >= CurPropety.CoinFactor.Key)
            {
                if (UnityEngine.Random.Range(0, 100) <= CurPropety.CoinFactor.Value)
                {
                    PKLogic.m_pIns.CurNPCMap[CurNPCType].CurStatisticsInfo.Gold++;
                }
                coinTimer = 0f;
            }
        }
        else if (PKRunningLogic.m_pIns.ThemeID == 5)
        {
            monsterTimer += Time.deltaTime;
            if (monsterTimer >= CurPropety.MonsterFactor.Key)
            {
                if (UnityEngine.Random.Range(0, 100) <= CurPropety.MonsterFactor.Value)
                {
                    PKLogic.m_pIns.CurNPCMap[CurNPCType].CurStatisticsInfo.MonsterKill++;
                }
                monsterTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Full reset for level mode. It cancels titan and lightning visuals, rebuilds state through
    /// the three-argument init from the backups, resets trick logic, speed manager, items and every
    /// simulation timer, and clears the death flags here and on RoleControl. CurNPCAIBak must have
    /// been set, which only the five-argument Init does, because init reads its fields.
    /// </summary>
    public void Reset4Level()
    {
        resetTitan();

        CollisionFlag = CollisionFlags.None;
        this.VerticalSpeed = 0f;
        CurCharacterState = CharacterState.Running;

        playRunAnim();

        bounceFlag = false;
        bounceHieght = 0.0f;
        init(CurSettingBak, CurPropetyBak, CurNPCAIBak);
        CurAccLogic.Reset();
        CurBounceLogic.Reset();
        CurSpeedManager.Reset();

        timeCounter4SwitchWay = 0.0f;
        attackCDTimer = 0f;

        beDead = false;
        RoleControl.m_pIns.NPCIsDead = false;

        ResetItemManager();

        numTimer = 0f;
        fruitTimer = 0f;
        coinTimer = 0f;
        monsterTimer = 0f;
        dashCountTimer = 0f;
        // Writes the field directly and bypasses the BInRoadTogger setter, so no HP roll happens.
        bInRoadTogger = true;
        hpTimer = 0f;
        hpWhenOutRoad = 0;
        beginRun = false;

        // Runs after init because it reads the CurSkill that init has just loaded.
        initPassLogic();
        NPCViewLogic.m_pIns.HideHP();

        if (enableLightning)
        {
            enableLightning = false;
            lightningTimer = 0f;
            SoundController.m_pIns.StopSound("PreLightning");
            resetLightningEffectBefore();
        }

        startAnimPlay = false;
    }

    private void backUp(NPCSetting _setting, NPCProperty _property, NPCAI _ai)
    {
        CurSettingBak = _setting;
        CurPropetyBak = _property;
        CurNPCAIBak = _ai;
    }

    /// <summary>
    /// Level-mode entry point with an explicit AI set. Awake must have run first, because init uses
    /// CurRoleTextureLogic and the CurNPCType setter writes into CurHeroInfo.
    /// </summary>
    public void Init(PKNPCType _npcType, NPCSetting _setting, NPCProperty _property, NPCAI _ai, ROW_TYPE _rowType)
    {
        init(_setting, _property, _ai);
        backUp(_setting, _property, _ai);
        CurNPCType = _npcType;
        CurCharacterState = CharacterState.Running;
        playRunAnim();
        bounceFlag = false;
        bounceHieght = 0.0f;
        
        CurRunWay = _rowType;

        if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            MainPanelLogic.m_pIns.SetLevelNpcIcon((int)CurNPCType);
        }
    }

    /// <summary>
    /// Loads speed, lane-change, attack and follow timings from the AI set and the skill from the
    /// setting. It writes the static NPCSpeedManager.m_spDelta, which every NPC shares, and clears
    /// the shield, titan, lightning and warning states. Titan is cleared with isResetTitan raised,
    /// so the NPC snaps back to normal size instead of animating.
    /// </summary>
    private void init(NPCSetting _setting, NPCProperty _property, NPCAI _ai)
    {
        AccelerationReset();

        RunSpeed = _property.NPCRunSpeed;
        NPCAI _npcAI = _ai;
        TimeLength4Switch = _npcAI.SwitchCD;
        SwitchPro = _npcAI.SwitchPro;
        AttackCD = _npcAI.AtkCD;
        farDis = _npcAI.FarDis;
        time4Follow = _npcAI.FollowCD;
        CurSkill = null;
        CurSkill = NPCSkillLogicManager.m_pIns.GetSkill(_setting.CurSkillType);
        CurPropety = _property;

        NPCSpeedManager.m_spDelta = _property.NPCDeltaSpeed;

        BeInShield = false;

        if (BeInTitan)
        {
            isResetTitan = true;
            BeInTitan = false;
            isResetTitan = false;
        }

        enableLightning = false;
        lightningTimer = 0f;
        BeInLightning = false;

        BeInBeattack = false;

        CurRoleTextureLogic.Reset();
    }


    /// <summary>
    /// Variant that stores no AI backup. Its init looks the AI set up by the property's AILevel in
    /// PKLogic's config, and this overload also has LevelFinishLogic initialise its level info.
    /// Reset rebuilds through the matching two-argument init.
    /// </summary>
    public void Init(PKNPCType _npcType, NPCSetting _setting, NPCProperty _property, ROW_TYPE _rowType)
    {
        init(_setting, _property);
        backUp(_setting, _property);
        CurNPCType = _npcType;
        CurCharacterState = CharacterState.Running;
        playRunAnim();
        bounceFlag = false;
        bounceHieght = 0.0f;
        
        CurRunWay = _rowType;
        
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();
    }

    private void init(NPCSetting _setting, NPCProperty _property)
    {
        AccelerationReset();

        RunSpeed = _property.NPCRunSpeed;
        //从_AI等级找到上述配置取值
        NPCAI _npcAI = PKLogic.m_pIns.NPCConfigInfo.AIMap[_property.AILevel];
        TimeLength4Switch = _npcAI.SwitchCD;
        SwitchPro = _npcAI.SwitchPro;
        AttackCD = _npcAI.AtkCD;
        farDis = _npcAI.FarDis;
        time4Follow = _npcAI.FollowCD;
        CurSkill = null;
        CurSkill = NPCSkillLogicManager.m_pIns.GetSkill(_setting.CurSkillType);
        CurPropety = _property;

        NPCSpeedManager.m_spDelta = _property.NPCDeltaSpeed;

        BeInShield = false;

        if (BeInTitan)
        {
            isResetTitan = true;
            BeInTitan = false;
            isResetTitan = false;
        }
        
        enableLightning = false;
        lightningTimer = 0f;
        BeInLightning = false;

        BeInBeattack = false;

        CurRoleTextureLogic.Reset();
    }

    private void backUp(NPCSetting _setting, NPCProperty _property)
    {
        CurSettingBak = _setting;
        CurPropetyBak = _property;
    }

    /// <summary>
    /// Same sequence as Reset4Level, but it rebuilds through the two-argument init, which reads the
    /// AI set from PKLogic's config instead of CurNPCAIBak.
    /// </summary>
    public void Reset()
    {
        resetTitan();

        CollisionFlag = CollisionFlags.None;
        this.VerticalSpeed = 0f;
        CurCharacterState = CharacterState.Running;

        playRunAnim();

        bounceFlag = false;
        bounceHieght = 0.0f;
        init(CurSettingBak, CurPropetyBak);
        CurAccLogic.Reset();
        CurBounceLogic.Reset();
        CurSpeedManager.Reset();

        timeCounter4SwitchWay = 0.0f;
        attackCDTimer = 0f;

        beDead = false;
        RoleControl.m_pIns.NPCIsDead = false;

        ResetItemManager();

        numTimer = 0f;
        fruitTimer = 0f;
        coinTimer = 0f;
        monsterTimer = 0f;
        dashCountTimer = 0f;
        bInRoadTogger = true;
        hpTimer = 0f;
        hpWhenOutRoad = 0;
        beginRun = false;

        initPassLogic();
        NPCViewLogic.m_pIns.HideHP();

        if (enableLightning)
        {
            enableLightning = false;
            lightningTimer = 0f;
            SoundController.m_pIns.StopSound("PreLightning");
            resetLightningEffectBefore();
        }

        startAnimPlay = false;
    }

    /// <summary>
    /// Only undoes a grow or shrink in progress and hides the three lightning effects; init clears
    /// BeInTitan itself afterwards.
    /// </summary>
    private void resetTitan()
    {
        //巨人状态
        if (BeTitaning)
        {
            BeTitaning = false;
            resetTitaning();
        }
        if (BeDeTitaning)
        {
            BeDeTitaning = false;
            resetTitaning();
        }
        resetLightningEffectBefore();
        resetLightningEffect();
        resetLightningEffectAfter();
    }

    /// <summary>
    /// Captures the controller's authored height and radius before initPassLogic may replace them.
    /// </summary>
    void Start()
    {
        oriHeight = Controller.height;
        oriRadius = Controller.radius;
        initPassLogic();
    }

    /// <summary>
    /// Collects sibling components and gives each of them a reference back to this controller.
    /// CurShadow is not fetched here, so it has to be assigned before Awake runs.
    /// </summary>
    void Awake()
    {
        //获得控制器
        Controller = (CharacterController)GetComponent(typeof(CharacterController));
        //获得速度管理器
        CurSpeedManager = (NPCSpeedManager)GetComponent(typeof(NPCSpeedManager));
        if (null == Anim)
        {
            Anim = GetComponent<DynamicAnimControl4Hero>();
        }
        CurHeroInfo = GetComponent<NPCHero>();

        CollisionFlag = CollisionFlags.None;

        CurAccLogic = (NPCAccelerateTrickLogic)GetComponent(typeof(NPCAccelerateTrickLogic));
        CurBounceLogic = (NPCBounceTrickLogic)GetComponent(typeof(NPCBounceTrickLogic));
        CurAnimEvent = (NPCRoleAnimEvent)GetComponent(typeof(NPCRoleAnimEvent));
        CurRoleTexture = (RoleTexture)GetComponent(typeof(RoleTexture));

        CurShadow.CurCtrl = this;
        CurSpeedManager.ThisNPCControl = this;
        CurAccLogic.CurCtrl = this;
        CurBounceLogic.CurCtrl = this;

        CurRoleTextureLogic = new NPCSwitchRoleTextureLogic(this);
    }

    /// <summary>
    /// Passes the global pause flag to every routine, and each of them returns at once while
    /// paused, which freezes all timers. The off-road and dash simulations start only after
    /// CameraFocus.GameStartTruly, and the stuck check also stops once the level is won.
    /// </summary>
    void Update()
    {
        CallUpdate(GameUIController.m_pIns.m_PauseGame);
        itemLogicUpdate(GameUIController.m_pIns.m_PauseGame);
        if (CameraFocus.GameStartTruly)
        {
            simulateUpdate(GameUIController.m_pIns.m_PauseGame);
            simulateDashUpdate(GameUIController.m_pIns.m_PauseGame);
        }
        checkRoleIsStuck(GameUIController.m_pIns.m_PauseGame || Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN);
        lightningCount(GameUIController.m_pIns.m_PauseGame);
        titaning(GameUIController.m_pIns.m_PauseGame);
        deTitaning(GameUIController.m_pIns.m_PauseGame);
    }

    /// <summary>
    /// The SkillNew skill keeps the controller in the larger pass shape; other skills get the shape
    /// captured in Start.
    /// </summary>
    private void initPassLogic()
    {
        if (CurSkill.CurSkillType.Equals(SkillType.SkillNew))
        {
            Controller.height = passFactorHeight;
            Controller.radius = passFactorRadius;
        }
        else
        {
            Controller.height = oriHeight;
            Controller.radius = oriRadius;
        }
    }

    /// <summary>
    /// Called on every frame from CallUpdate. A pending bounce sets VerticalSpeed even in mid-air.
    /// Otherwise, only when grounded, a 5-unit forward ray decides what to do: a Tuteng tag forces
    /// a lane-change roll, and bridge, car or flower-car obstacles cause either a forced roll or a
    /// jump.
    /// </summary>
    public void Jump()
    {
        if (BeInTitan)
        {
            return;
        }
        //反弹
        if (bounceFlag)
        {
            VerticalSpeed = Common.CalculateJumpVerticalSpeed(bounceHieght, Gravity);
            bounceFlag = false;
            bounceHieght = 0.0f;
        }

        if (!IsGrounded())
        {
            return;
        }

        Ray ray = new Ray(transform.position, new Vector3(0, 0, 1));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 5.0f))
        {
            if (hit.collider.gameObject.CompareTag("Tuteng"))
            {
                // Filling the counter makes callSwitch roll at once instead of waiting out the
                // interval; the roll still succeeds only SwitchPro + 1 times in 100.
                timeCounter4SwitchWay = TimeLength4Switch;
                callSwitch();
            }
            else
            {
                //常规路面 含香蕉 联合收割机等非绿色区域

                string tag = hit.collider.gameObject.tag;
                if ((RoleControl.tagHitHpMap.ContainsKey(tag) && tag.Contains(CommonStr.Instance.BridgeStr)) || tag.StartsWith(CommonStr.Instance.CarStr) || tag.StartsWith(CommonStr.Instance.FlowerCarStr))
                {
                    Bounds _renderBound = hit.collider.bounds;
                    float _colliderHeight = _renderBound.size.y;//障碍物高度

                    // Obstacles taller than 3.5 are not jumped; the NPC rolls for a lane change
                    // instead.
                    if (_colliderHeight > 3.5f)
                    {
                        timeCounter4SwitchWay = TimeLength4Switch;
                        callSwitch();
                    }
                    else
                    {
                        // The jump reaches at least m_jumpHeight plus 0.3: with the normal 2.5, a
                        // 1.2-high obstacle gives a 2.8 jump and a 3.0-high one gives 3.3.
                        if (m_jumpHeight > _colliderHeight)
                        {
                            _colliderHeight = m_jumpHeight;
                        }
                        VerticalSpeed = Common.CalculateJumpVerticalSpeed(_colliderHeight + 0.3f, Gravity);
                        SwitchAnimPlay("Jump");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 重力跳跃
    /// </summary>
    void applyGravity()
    {
        // A grounded NPC's vertical speed resets to zero; in the air it loses Gravity per second,
        // 0.5 per frame with the default 30 at 60 frames per second.
        this.VerticalSpeed = IsGrounded() ? 0 : VerticalSpeed - Gravity * Time.deltaTime;
    }

    /// <summary>
    /// Arms the two-second check in CallUpdate that reloads RunSpeed from the property.
    /// </summary>
    private void AccelerationReset()
    {
        m_fAccelerationTime = 2;
        m_fTimer = 0;
        RunSpeed = 22;
        m_bChangeSpeed = true;
    }

    /// <summary>
    /// Before the race, attaches the NPC to the player's paper plane at a fixed offset, turned -90
    /// degrees, marks it as being in the right lane, and schedules playIdle by name after 3.1
    /// seconds to detach it.
    /// </summary>
    public void PlayStartPaperAnim()
    {
        if (!startAnimPlay)
        {

            transform.parent = RoleControl.m_pIns.PaperPlaneObj.transform;
            transform.localPosition = new Vector3(1.6f, 1.8f, 0.6f);
            transform.localEulerAngles = new Vector3(0, -90f, 0);

            startAnimPlay = true;

            CurRunWay = ROW_TYPE.RIGHT;

            Invoke("playIdle", 3.1f);
        }
    }

    /// <summary>
    /// Detaches the NPC and zeroes its rotation; with no parent this is the world rotation, so it
    /// faces +z again.
    /// </summary>
    private void playIdle()
    {
        transform.parent = null;
        transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Called on every paused frame while the main panel shows and the game has not truly started,
    /// so CrossFade is issued again each frame; Role3 uses its own idle clip.
    /// </summary>
    private void playAnimBeforeStart()
    {
        string baseAnimName = "Joke1";
        if (CurNPCType == PKNPCType.Role3)
        {
            baseAnimName = "Joke3";
        }
        Anim[baseAnimName].speed = jokeAnimationSpeed;
        Anim[baseAnimName].wrapMode = WrapMode.Loop;
        Anim.CrossFade(baseAnimName);
        PlayStartPaperAnim();
    }

    /// <summary>
    /// Main per-frame step. It does nothing once the level is won. While paused, only the pre-start
    /// idle may play. While this NPC or the player is dead, it only drops the attack warning.
    /// </summary>
    public void CallUpdate(bool _pause = false)
    {
        ///结算状态
        if (Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN)
        {
            return;
        }
        if (_pause)
        {
            if (UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL && !CameraFocus.GameStartTruly)
            {
                playAnimBeforeStart();
            }
            return;
        }
        //死亡
        if (beDead || RoleControl.m_pIns.m_bDead)
        {
            if (BeInBeattack)
            {
                BeInBeattack = false;
            }
            return;
        }

        if (!beginRun && CameraFocus.GameStartTruly)
        {
            beginRun = true;
            playRunAnim();
            NPCViewLogic.m_pIns.ShowHP(1f);

            LevelStatistic.m_pIns.UpdateCurLevelTarget(npcDefeatGoalMap[CurNPCType], 1);
            LevelStatistic.m_pIns.UpdateCurLevelTarget(npcGoalMap[CurNPCType], 1);
        }

        //加速
        m_fTimer += Time.deltaTime;
        if (m_fTimer > m_fAccelerationTime && m_bChangeSpeed)
        {
            RunSpeed = CurPropety.NPCRunSpeed;
            m_bChangeSpeed = false;
        }

        //检查是否有起跳指令
        Jump();

        // Below y 0 any vertical speed is cancelled before the move.
        if (transform.position.y < 0)
        {
            VerticalSpeed = 0;
        }

        //设置移动的距离
        Vector3 forward = transform.forward;
        // Forward distance scales RunSpeed by the speed manager's factor: RunSpeed 14, factor 1.2
        // and VerticalSpeed 0 at 60 frames per second move 0.28 units this frame.
        Vector3 moveDistance = forward * RunSpeed * CurSpeedManager.speed + new Vector3(0, VerticalSpeed, 0);
        moveDistance *= Time.deltaTime;
        //控制角色移动
        CollisionFlag = Controller.Move(moveDistance);
        Vector3 moveY0 = moveDistance;
        moveY0.y = 0;

        //记录NPC距离
        PKLogic.m_pIns.CurNPCMap[CurNPCType].CurStatisticsInfo.Length = RoleRunLogic.m_pIns.CurStatisticsInfo.Length + (transform.position.z - RoleControl.m_pIns.transform.position.z) * 1.05f;
        // The timed lane-change roll runs every frame; Jump may already have filled its counter.
        callSwitch();
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            PKProgressbar.m_pIns.UpdateNPCPos(transform.position);

            if (BeInDash)
            {
                PKProgressbar.m_pIns.UpdateNPCState(PKStatus.Dashing);
            }

            if (PKProgressbar.m_pIns.NPCInfo.CurStatus == PKStatus.Dashing && !BeInDash)//Running
            {
                PKProgressbar.m_pIns.UpdateNPCState(PKStatus.Running);
            }
        }
        else
        {
            MainPanelLogic.m_pIns.UpdateNPCProgressBar(transform.position.z);
        }
		
        // Gravity applies only while the last Move touched nothing and the NPC is above y 0;
        // touching anything keeps VerticalSpeed unchanged for this frame.
        if (CollisionFlag == CollisionFlags.None)
        {
            if (transform.position.y > 0)
            {
                applyGravity();
            }
        }

        // updateSwitch first advances an active lane change, aiLogic may then start one, and
        // correct pulls x back to the lane centre only when no change is active.
        updateSwitch();
        aiLogic();
        correct();

        // An attack fires once attackCDTimer reaches AttackCD, and Attack resets the timer; an
        // AttackCD of zero or less disables attacking.
        if (AttackCD > 0)
        {
            if (attackCDTimer >= AttackCD)
            {
                Attack();
            }
            else
            {
                attackCDTimer += Time.deltaTime;
            }
        }

        // The look-back check runs every lookBackCD seconds while deltaDis is between -50 and -1,
        // which in level mode means the NPC is 1 to 50 units ahead.
        float _deltaDis = deltaDis;
        if (_deltaDis < -1f && _deltaDis > -50f)
        {
            if (lookBackTimer >= lookBackCD)
            {
                NPCLookBack();
            }
            else
            {
                lookBackTimer += Time.deltaTime;
            }
        }

        // A deltaDis strictly between 3 and 100 keeps the attack warning shown and follows the
        // lane each frame; outside that range it is hidden.
        if (_deltaDis > 3 && _deltaDis < 100f)
        {
            //进入屏蔽攻击区域
            if (!BeInBeattack)
            {
                BeInBeattack = true;
            }
            else
            {
                UpdatePKWarningPos(CurRunWay);
            }
        }
        else
        {
            if (BeInBeattack)
            {
                BeInBeattack = false;
            }
        }

        // The HP bar is placed from the NPC's z distance to the camera and the world position of
        // HPRoot.
        float theDis = transform.position.z - CameraController.m_pIns.transform.position.z;
        NPCViewLogic.m_pIns.UpdateNPCHP(theDis, HPRoot.transform.position);
    }

    /// <summary>
    /// Outside lane changes, eases x toward -2, 0 or 2 for LEFT, MIDDLE or RIGHT, and snaps exactly
    /// once within deltaCondition.
    /// </summary>
    private void correct()
    {
        if (inSwitchWay)
        {
            return;
        }

        if (CurRunWay == ROW_TYPE.LEFT)
        {
            if (Mathf.Abs(transform.position.x + 2f) > deltaCondition)
            {
                smothMove(-2f);
            }
            else
            {
                transform.position = transform.position.SetX(-2f);
            }
        }
        else if (CurRunWay == ROW_TYPE.RIGHT)//右边
        {
            if (Mathf.Abs(transform.position.x - 2f) > deltaCondition)
            {
                smothMove(2f);
            }
            else
            {
                transform.position = transform.position.SetX(2f);
            }
        }
        else//中间
        {
            if (Mathf.Abs(transform.position.x) > deltaCondition)
            {
                smothMove(0f);
            }
            else
            {
                transform.position = transform.position.SetX(0f);
            }
        }
    }

    /// <summary>
    /// NPC 攻击
    /// </summary>
    public void Attack()
    {
        // No attack in titan state, and the cooldown timer is not reset in that case.
        if (BeInTitan)
        {
            return;
        }
        // Restarts the cooldown before playing the animation and having CurHeroInfo hit with
        // NPCAtk.
        attackCDTimer = 0f;
        SwitchAnimPlay("Attack");

        //攻击
        CurHeroInfo.Attack(CurPropety.NPCAtk, isAttack1);
    }

    /// <summary>
    /// Needs an NPCLookBack component on the same object; the timer restarts first.
    /// </summary>
    private void NPCLookBack()
    {
        lookBackTimer = 0;
        gameObject.GetComponent<NPCLookBack>().LookBack(CurNPCType);
    }

    /// <summary>
    /// 向左换道
    /// </summary>
    public void SlideLeft()
    {
        switchRunWay(1);
    }
    /// <summary>
    /// 向右换道
    /// </summary>
    public void SlideRight()
    {
        switchRunWay(0);
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    public void BeAttack(int _hitPoint)
    {
        // External damage entry: titan state ignores it, and a shield absorbs one hit and is used
        // up.
        if (BeInTitan)
        {
            return;
        }
        if (BeInShield)
        {
            BeInShield = false;
            return;
        }
        beAttack(_hitPoint);
    }

    /// <summary>
    /// 被玩家攻击
    /// </summary>
    private void beAttack(int _hitPoint, bool _isLight = false)
    {
        // Plays the hurt reaction and lowers HP; a hit at least equal to the remaining HP sets it
        // to zero. A Revive skill whose UseReviveSkill returns true stops here. Otherwise the NPC
        // is marked dead here and on RoleControl, the death clip plays, the match is settled for
        // this NPC type, and the game enters the NPC-death ending.
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            PKProgressbar.m_pIns.UpdateNPCState(PKStatus.BeAttack);
        }
        else
        {
            MainPanelLogic.m_pIns.LevelProgressHurtAnim(false, _isLight);
        }
        SwitchAnimPlay("BeAttack");

        //hp成立
        if (CurPropety.NPCHP > _hitPoint)
        {
            CurPropety.NPCHP -= _hitPoint;
            // The bar ratio uses the backed-up full HP, so 45 of 60 shows 0.75.
            NPCViewLogic.m_pIns.ShowHP((float)CurPropety.NPCHP / (float)CurPropetyBak.NPCHP);
        }
        else
        {
            CurPropety.NPCHP = 0;
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                PKProgressbar.m_pIns.UpdateNPCState(PKStatus.Dead);
            }

            if (CurSkill.CurSkillType.Equals(SkillType.Revive) && ((NPCSkillRevive)CurSkill).UseReviveSkill(this))
            {
                return;
            }

            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                PKProgressbar.m_pIns.UpdateNPCState(PKStatus.RealDead);
            }
            LevelStatistic.m_pIns.StopTimingBeat();

            beDead = true;
            RoleControl.m_pIns.NPCIsDead = true;
            SwitchAnimPlay("Dead");

            PKLogic.m_pIns.Accounts(CurNPCType);

            GameUIController.m_pIns.EnterDeath(DEATH_TYPE.BURN, PKEND_TYPE.NPCDeath);
            Singleton<LevelFinishLogic>.Instance.RoleNPCDeadLogic(false);
        }
    }

    /// <summary>
    /// 补HP
    /// </summary>
    /// <param name="_deltaHP"></param>
    public void HealHP(int _deltaHP)
    {
        // Caps HP at the backed-up full value: 50 of 60 healed by 20 ends at 60.
        if (CurPropety.NPCHP + _deltaHP > CurPropetyBak.NPCHP)
        {
            CurPropety.NPCHP = CurPropetyBak.NPCHP;
        }
        else
        {
            CurPropety.NPCHP += _deltaHP;
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    /// <param name="_rate"></param>
    public void Revive(float _rate)
    {
        // Sets HP to a truncated fraction of full HP, so rate 0.5 with full 75 gives 37. It then
        // puts the NPC in the middle lane at x 0 and clears motion, tricks, timers, shield, titan
        // and lightning.
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            PKProgressbar.m_pIns.UpdateNPCState(PKStatus.Revive);
        }

        CurPropety.NPCHP = (int)(CurPropetyBak.NPCHP * _rate);
        transform.position = transform.position.SetX(0);

        CurRunWay = ROW_TYPE.MIDDLE;

        CollisionFlag = CollisionFlags.None;
        this.VerticalSpeed = 0f;
        CurCharacterState = CharacterState.Running;

        bounceFlag = false;
        bounceHieght = 0.0f;
        CurAccLogic.Reset();
        CurBounceLogic.Reset();

        timeCounter4SwitchWay = 0.0f;
        attackCDTimer = 0f;

        BeInShield = false;
        BeInTitan = false;
        BeInLightning = false;

        if (enableLightning)
        {
            enableLightning = false;
            lightningTimer = 0f;
            SoundController.m_pIns.StopSound("PreLightning");
            resetLightningEffectBefore();
        }
    }

    /// <summary>
    /// 判断是否在地面
    /// </summary>
    /// <returns></returns>
    public bool IsGrounded()
    {
        // Reads the flags from the last Controller.Move. Jump runs before the move in CallUpdate,
        // so from there it sees the previous frame's contact.
        return (CollisionFlag & CollisionFlags.CollidedBelow) != 0;
    }

    /// <summary>
    /// 随机判断是否可以触发换跑道
    /// </summary>
    private void callSwitch()
    {
        // Rolls once every TimeLength4Switch seconds; a 0 to 99 result at or below SwitchPro
        // starts a lane change, so 35 succeeds 36 times in 100.
        if (timeCounter4SwitchWay >= TimeLength4Switch)
        {
            if (UnityEngine.Random.Range(0, 100) <= SwitchPro)
            {
                switchRunWay();
            }
            timeCounter4SwitchWay = 0f;
        }
        else
        {
            timeCounter4SwitchWay += Time.deltaTime;
        }
    }

    private void aiLogic()
    {
        if (!inSwitchWay)
        {
            if (timeCounter4Follow <= time4Follow)
            {
                timeCounter4Follow += Time.deltaTime;
            }
            else
            {
                aiFunc();
            }
        }
    }

    /// <summary>
    /// In the same lane as the player, when the NPC is ahead by more than nearDis and less than
    /// farDis, it changes lane using the stored Pro. In a different lane, when the player is ahead
    /// within that window, it heads toward the player's lane, with 0 for right and 1 for left; from
    /// an outer lane it always heads to the middle.
    /// </summary>
    private void aiFunc()
    {
        if (CurRunWay == RoleControl.m_pIns.CurRowType) //与玩家同道
        {
            float processRow = transform.position.z - RoleControl.m_pIns.transform.position.z;
            if (processRow > nearDis && processRow < farDis)
            {
                switchRunWay();
                timeCounter4Follow = 0f;
            }
        }
        else //不同道
        {
            float processRow = RoleControl.m_pIns.transform.position.z - transform.position.z;
            if (processRow > nearDis && processRow < farDis)
            {
                //如果玩家在右跑道
                if (RoleControl.m_pIns.CurRowType == ROW_TYPE.RIGHT)
                {
                    switchRunWay(0);
                }
                //如果玩家在左跑道
                else if (RoleControl.m_pIns.CurRowType == ROW_TYPE.LEFT)
                {
                    switchRunWay(1);
                }
                //否则在中间跑道
                else
                {
                    switchRunWay();
                }
                timeCounter4Follow = 0f;
            }
        }
    }

    /// <summary>
    /// Carries out the move chosen by switchRunWay: flags 1 and 2 ease x to -2 or 2, flags 3 and 4
    /// ease x to 0, and each finishes with a snap and a CurRunWay update.
    /// </summary>
    private void updateSwitch()
    {
        if (switchFlag == 1)
        {
            commonSwitchSide(transform.position.x > -2f, -2f, ROW_TYPE.LEFT);
        }
        if (switchFlag == 2)
        {
            commonSwitchSide(transform.position.x < 2f, 2f, ROW_TYPE.RIGHT);
        }
        if (switchFlag == 3)
        {
            commonSwitchMiddle(transform.position.x < 0, tFactor);
        }
        if (switchFlag == 4)
        {
            commonSwitchMiddle(transform.position.x > 0, tFactor);
        }
    }

    /// <summary>
    /// From the middle lane, an explicit code is stored in Pro and reused by later calls that pass
    /// none; 1 tries left and 0 tries right, each only if canSlider allows it. From the left lane
    /// it tries to move right to the middle, and from the right lane it tries to move left. If
    /// blocked, switchFlag stays 0 and nothing moves; the roll counter is reset either way.
    /// </summary>
    private void switchRunWay(int _pro = -1)
    {
        switchFlag = 0;
        if (CurRunWay == ROW_TYPE.MIDDLE)
        {
            if (_pro != -1)
            {
                Pro = _pro;
            }
            if (Pro == 1 && canSlider(new Vector3(-1, 0, 0)))
            {
                switchFlag = 1; 
            }
            else if (Pro == 0 && canSlider(new Vector3(1, 0, 0)))
            {
                switchFlag = 2; 
            }
        }
        else if (CurRunWay == ROW_TYPE.LEFT)
        {
            if(canSlider(new Vector3(1,0,0)))
            {
                switchFlag = 3;
            }
        }
        else if (CurRunWay == ROW_TYPE.RIGHT)
        {
            if(canSlider(new Vector3(-1,0,0)))
            {
                switchFlag = 4;
            }
        }
        timeCounter4SwitchWay = 0;
    }

    /// <summary>
    /// Keeps easing while still on the starting side and more than _factor from the centre, then
    /// snaps to 0, sets MIDDLE and picks the next side at random; Range(0, 2) yields 0 or 1.
    /// </summary>
    private void commonSwitchMiddle(bool _state, float _factor)
    {
        if (_state && Mathf.Abs(transform.position.x) > _factor)
        {
            inSwitchWay = true;
            smothMove(0);
        }
        else
        {
            inSwitchWay = false;
            CurRunWay = ROW_TYPE.MIDDLE;
            transform.position = transform.position.SetX(0);
            Pro = UnityEngine.Random.Range(0, 2);
        }
    }

    /// <summary>
    /// Keeps easing while short of the target and more than tFactor away, then snaps to the target
    /// x and commits the lane.
    /// </summary>
    private void commonSwitchSide(bool _state, float _condition, ROW_TYPE _rowType)
    {
        float factor = tFactor;
        if (_state && Mathf.Abs(transform.position.x - _condition) > factor)
        {
            inSwitchWay = true;
            smothMove(_condition);
        }
        else
        {
            inSwitchWay = false;
            CurRunWay = _rowType;
            transform.position = transform.position.SetX(_condition);
        }
    }

    /// <summary>
    /// Moves deltaTime times 5 of the remaining x gap each frame, about 8 percent at 60 frames per
    /// second. The approach slows near the target, which is why the callers snap once within a
    /// threshold.
    /// </summary>
    private void smothMove(float _x)
    {
        float factor = 5f;
        Vector3 targetVec = new Vector3(_x, transform.position.y, transform.position.z);
        transform.position = Vector3.Lerp(transform.position, targetVec, Time.deltaTime * factor);
    }

    /// <summary>
    /// Casts 2 units sideways and returns false exactly when something is hit within that distance
    /// and RoleControl.CanSlider returns true for its tag.
    /// </summary>
    private bool canSlider(Vector3 _direction)
    {
        Ray ray = new Ray(transform.position, _direction);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2.0f))
        {
            if (RoleControl.m_pIns.CanSlider(hit.collider.gameObject.tag))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Damage is 10 plus 5 for each full 1000 units of absolute z, capped at 1000: z 2500 gives 2
    /// times 5 plus 10, which is 20.
    /// </summary>
    private int computeHitHP(string _tag)
    {
        float z = Mathf.Abs(transform.position.z);
        int _hpHit = (int)z / 1000 * 5 + 10;
        if (_hpHit > 1000)
        {
            _hpHit = 1000;
        }
        return _hpHit;
    }

    /// <summary>
    /// 碰撞回调
    /// </summary>
    /// <param name="clder"></param>
    void OnControllerColliderHit(ControllerColliderHit clder)
    {
        // Caches the last tag so the object's tag is read again only when the hit object no longer
        // matches it.
        string theTag = lastTag;
        if (lastTag == null || !clder.gameObject.CompareTag(lastTag))
        {
            theTag = clder.gameObject.tag;
            lastTag = theTag;
        }

        // In titan state, obstacles are hidden with a hit effect and no other check runs.
        if (BeInTitan)
        {
            if (RoleControl.tagHitHpMap.ContainsKey(theTag) || theTag.StartsWith(CommonStr.Instance.CarStr) ||
                theTag.StartsWith(CommonStr.Instance.FlowerCarStr))
            {
                //销毁
                ExMethod.HideWholeGameobject(clder.gameObject);
                RoleControl.m_pIns.CreateHitEffect(transform);
            }
            return;
        }

        //路线障碍
        if ((RoleControl.tagHitHpMap.ContainsKey(theTag) && !theTag.Contains(CommonStr.Instance.BridgeStr)) || theTag.StartsWith(CommonStr.Instance.CarStr) ||
            theTag.StartsWith(CommonStr.Instance.FlowerCarStr))
        {
            //冲刺
            if (BeInDash)
            {
                // While dashing, collision between this controller and that obstacle is switched
                // off and stays off until re-enabled, instead of doing damage.
                Physics.IgnoreCollision(Controller.collider, clder.collider);
                return;
            }
            
            //道具逻辑
            RoadHelpCollider _theHelpCollider = (RoadHelpCollider)(clder.collider.gameObject.GetComponent(typeof(RoadHelpCollider)));
            // Damage applies only to obstacles that carry RoadHelpCollider, and each one hurts
            // once because its hit flag is then set; passCheck can let a SkillNew NPC through
            // instead.
            if (_theHelpCollider != null)
            {
                if (passCheck())
                {
                    return;
                }
                if (!_theHelpCollider.GetBeHit())
                {
                    _theHelpCollider.SetBeHit(true);
                    int _hpHit = computeHitHP(theTag);
                    BeAttack(_hpHit);
                }
            }
        }
        else if (clder.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
        {
            //冲刺
            if (BeInDash)
            {
                Physics.IgnoreCollision(Controller.collider, clder.collider);
                return;
            }
            // Touching the player cancels the player's accelerate and bounce effects, then changes
            // the player's run speed by 2 for 0.3 seconds. The player speeds up if at or ahead of
            // the NPC in z and slows down if behind, unless the player is in titan state.
            AccelerateTrickLogic.m_pIns.RestoreSpeed();
            BounceTrickLogic.m_pIns.RestoreSpeed();
            if (clder.gameObject.transform.position.z >= transform.position.z)
            {
                if (!RoleRunLogic.m_pIns.BeInTitan)
                {
                    RoleControl.m_pIns.m_runSpeed += 2;
                    StartCoroutine(delayTest(-2));
                }
            }
            else
            {
                if (!RoleRunLogic.m_pIns.BeInTitan)
                {
                    RoleControl.m_pIns.m_runSpeed -= 2;
                    StartCoroutine(delayTest(2));
                }
            }
        }
    }

    /// <summary>
    /// Reverses the speed change after 0.3 seconds, cancelling trick speeds again first.
    /// </summary>
    IEnumerator delayTest(float _delta)
    {
        yield return new WaitForSeconds(0.3f);
        AccelerateTrickLogic.m_pIns.RestoreSpeed();
        BounceTrickLogic.m_pIns.RestoreSpeed();
        RoleControl.m_pIns.m_runSpeed += _delta;
    }

    /// <summary>
    /// Maps logical names to clips and sets their speed and wrap mode; unknown names do nothing.
    /// One-shot clips schedule playRunAnim by name after the clip length divided by speed, so a
    /// 1.2-second attack at speed 1.8 returns to running after about 0.67 seconds. Run also clears
    /// inSwitchWay and sets the Running state.
    /// </summary>
    public void SwitchAnimPlay(string _animName)
    {
        if (_animName.Equals("Run"))
        {
            _animName = "run";
            Anim[_animName].speed = runAnimSpeed;
            Anim[_animName].wrapMode = WrapMode.Loop;

            Anim.CrossFade(_animName);
            CurCharacterState = CharacterState.Running;
            inSwitchWay = false;
        }
        else if (_animName.Equals("BeAttack"))
        {
            _animName = "hurt";
            Anim[_animName].speed = beAttackAnimSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;

            Anim.CrossFade(_animName);

            Invoke("playRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);
        }
        else if (_animName.Equals("Attack"))
        {
            isAttack1 = (UnityEngine.Random.Range(1, 3) == 1) ? true : false;

            if (isAttack1)
            {
                _animName = "attack1";
            }
            else
            {
                _animName = "attack1";
            }

            Anim[_animName].speed = attackAnimSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;

            Anim.CrossFade(_animName);

            Invoke("playRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);

            CurCharacterState = CharacterState.Attacking;
        }
        else if (_animName.Equals("Jump"))
        {
            // Role1 uses its own jump clip.
            _animName = CurNPCType == PKNPCType.Role1 ? "jump1" : "jump";
            Anim[_animName].speed = jumpAnimSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;

            Anim.CrossFade(_animName);

            Invoke("playRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);

            CurCharacterState = CharacterState.Jumping;
        }
        else if (_animName.Equals("Dead"))
        {
            Anim[_animName].speed = dieAnimSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;

            Anim.CrossFade(_animName);
        }
    }

    /// <summary>
    /// Scheduled by name from SwitchAnimPlay through Invoke, so the name must stay as it is.
    /// </summary>
    private void playRunAnim()
    {
        SwitchAnimPlay("Run");
    }

    /// <summary>
    /// 碰撞响应
    /// </summary>
    /// <param name="clder"></param>
    void OnTriggerEnter(Collider clder)
    {
        //巨人状态
        if (BeInTitan)
        {
            // In titan state, trick pads are deactivated with a hit effect instead of taking
            // effect; other triggers fall through to the road-trigger checks.
            string _tagName = clder.tag;
            if (_tagName.StartsWith("Bounce") || _tagName.StartsWith("DeBounce")
                || _tagName.StartsWith("Decelerate")
                || _tagName.StartsWith("Accelerate")
                || _tagName.StartsWith("MudTrick"))
            {
                clder.gameObject.SetActive(false);
                //销毁
                RoleControl.m_pIns.CreateHitEffect(this.transform);
                return;
            }
        }
        
        // Only colliders on the road trigger layer are handled; a slow-action tag hands the finish
        // to LevelFinishLogic.
        if (clder.gameObject.layer == Common.ROAD_TRIGGER)
        {
            if (clder.gameObject.CompareTag(CommonStr.Instance.SlowActionStr))
            {
                Singleton<LevelFinishLogic>.Instance.FinishTriggerLogic(false);
            }

            //##反弹跳板
            if (clder.gameObject.CompareTag(CommonStr.Instance.BounceTrickStr))
            {
                // The BounceTrick is looked for on the trigger first, then on its parent.
                BounceTrick _bounceTrick = clder.transform.GetComponent<BounceTrick>();
                if (_bounceTrick == null && clder.transform.parent != null)
                {
                    _bounceTrick = clder.transform.parent.GetComponent<BounceTrick>();
                }
                CurBounceLogic.StartBounce(_bounceTrick);
                Animation _animation = clder.gameObject.GetComponentInChildren<Animation>();
                if (_animation != null)
                {
                    _animation.Play();
                }
            }

            //##DeBounceTrick
            if (clder.gameObject.CompareTag(CommonStr.Instance.DeBounceTrickStr))
            {
                // Returns after starting the bounce, so the accelerate and decelerate checks are
                // skipped for this collider.
                BounceTrick _bounceTrick = clder.transform.GetComponent<BounceTrick>();
                CurBounceLogic.StartBounce(_bounceTrick);
                Animation _animation = clder.gameObject.GetComponentInChildren<Animation>();
                _animation.Play();
                return;
            }

            //AccelerateTrickJump
            if (clder.gameObject.CompareTag(CommonStr.Instance.AccelerateTrickStr))
            {
                AccelerateTrick _accelerateTrick = clder.transform.GetComponent<AccelerateTrick>();
                CurAccLogic.StartAccelerate(_accelerateTrick);
                SoundController.m_pIns.PlaySoundByName("Sprint");
            }

            //DecelerateTrick
            if (clder.gameObject.CompareTag(CommonStr.Instance.DecelerateTrickStr))
            {
                DecelerateTrick _decelerateTrick = clder.transform.GetComponent<DecelerateTrick>();
                CurAccLogic.StartDecelerate(_decelerateTrick);
                SoundController.m_pIns.PlaySoundByName("Sprint");
            }
        }
    }

    /// <summary>
    /// 计算跳跃高度
    /// </summary>
    /// <param name="_height"></param>
    /// <returns></returns>
    public float GetTimeLength(float _height)
    {
        // Stores the height for the next Jump and returns launch speed divided by Gravity, which
        // is the time a body launched at that speed needs to stop rising under that gravity.
        bounceHieght = _height;
        return Common.CalculateJumpVerticalSpeed(_height, Gravity) / Gravity;
    }

    /// <summary>
    /// 进入反弹Trick
    /// </summary>
    public void ActiveJump()
    {
        // Pairs with GetTimeLength; Jump uses the flag up on its next call.
        bounceFlag = true;
    }

    /// <summary>
    /// 鞋子
    /// </summary>
    /// <param name="_jumpHeight"></param>
    public void ActiveJumpItem(float _jumpHeight)
    {
        // Raises the minimum jump height that Jump uses until RestoreJump is called.
        m_jumpHeight = _jumpHeight;
        IsJumpShoeTime = true;
    }

    public void RestoreJump()
    {
        IsJumpShoeTime = false;
        m_jumpHeight = normalJumpHeight;
    }

    public void AddItem(int _type)
    {
        // Item effects run inside itemModuleManager at this NPC's ItemLevel; simulateDashUpdate
        // adds dashes through this method.
        itemModuleManager.AddItem(_type, CurPropety.ItemLevel, this);
    }

    /// <summary>
    /// 启动吸磁铁
    /// </summary>
    public void SetEnableSorbCoin(bool _able)
    {
        itemModuleManager.SorbCoin = _able;
    }

    /// <summary>
    /// 是否走吸磁铁状态
    /// </summary>
    /// <returns></returns>
    public bool BeSorbCoin()
    {
        return itemModuleManager.SorbCoin;
    }

    /// <summary>
    /// Ends every active item; both reset paths call it.
    /// </summary>
    public void ResetItemManager()
    {
        itemModuleManager.EndAllItem();
    }


    /// <summary>
    /// 道具管理器的逻辑刷新
    /// </summary>
    /// <param name="_pause"></param>
    private void itemLogicUpdate(bool _pause)
    {
        if (_pause)
        {
            return;
        }

        itemModuleManager.Update();
    }

    /// <summary>
    /// Every 0.1 seconds compares local z with the last sample. A gain from 0 up to just under 0.1,
    /// under about 1 unit per second, counts as stuck and lifts the NPC 1.5 units; moving backwards
    /// does not count.
    /// </summary>
    private void checkRoleIsStuck(bool _pause)
    {
        if (_pause)
        {
            return;
        }
        if (RoleControl.m_pIns.m_bDead)
        {
            return;
        }

        currentTime += Time.deltaTime;
        if (currentTime >= checkTime)
        {
            float _deltaPos = transform.localPosition.z - lastPosZ;
            if ( _deltaPos >= 0 && _deltaPos < 0.1f)
            {
                Vector3 lp = transform.localPosition;
                lp.y += 1.5f;
                transform.localPosition = lp;
            }
            lastPosZ = transform.localPosition.z;
            currentTime = 0f;
        }
    }

    /// <summary>
    /// Applies to SkillNew only. If the controller still has the pass shape, it switches to the
    /// captured normal shape, schedules delayRestore in 0.1 seconds and reports the hit as passed.
    /// Otherwise it restores the pass shape and lets the hit count.
    /// </summary>
    private bool passCheck()
    {
        if (!(CurSkill.CurSkillType.Equals(SkillType.SkillNew)))
        {
            return false;
        }

        if (Mathf.Approximately(Controller.radius, passFactorRadius))
        {
            Controller.height = oriHeight;
            Controller.radius = oriRadius;
            Invoke("delayRestore", 0.1f);
            return true;
        }

        Controller.height = passFactorHeight;
        Controller.radius = passFactorRadius;
        return false;
    }

    /// <summary>
    /// If the pass shape has not been restored in the meantime, uses the SkillNew skill on this NPC
    /// and puts the pass shape back.
    /// </summary>
    private void delayRestore()
    {
        if (!Mathf.Approximately(Controller.radius, passFactorRadius))
        {
            ((NPCSkillNew)CurSkill).UseSkill(this);

            Controller.height = passFactorHeight;
            Controller.radius = passFactorRadius;
        }
    }
}
