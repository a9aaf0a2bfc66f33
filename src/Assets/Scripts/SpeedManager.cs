/*
 * Controls the runner's forward speed and its dash, which ends either after a time or after a
 * distance. Each frame, Update raises speed slowly through ChangeSpeed. While RoleControl reports
 * a dash, Update runs either the head-boost path (bounded by distance) or the timed path.
 * StartDash and HeadBoost record the speed to return to, and RenderBeginDash swaps the hero's
 * materials to rage versions. RenderEndDash restores those materials from arrays filled in the
 * same renderer and material order. LockSpeed pins speed and blocks ChangeSpeed until UnLockSpeed
 * puts the saved value back.
 */
using UnityEngine;

public class SpeedManager : MonoBehaviour {

    public static SpeedManager m_pIns;
    public static float REVIVE_TEST_SPEED = 1.5f;
    public static float REVIVE_REDUCE_SPEED = 0.3f;
    /// <summary>
    /// At 0.002 per second, the climb from MIN_SPEED 1 to MAX_SPEED 2 without a dash takes 500
    /// seconds of enabled, non-tutorial play.
    /// </summary>
    public static float m_spDelta = 0.002f;        //每秒上升的速度
    public static float MIN_SPEED = 1f;
    public static float MAX_SPEED = 2f;
    public static float DASH_SPEED = 3f;
    private static float COLOR_SPEED = 2.5f;        //在冲刺状态下，每一秒变量
    public float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
        }
    }
    private float dashTimer = 0f;
    private float dashStartSpeed;
    private float dashEndAddedSpeed;
    public float _speed = MIN_SPEED;
    /// <summary>
    /// Starts negative, so the first end-of-dash pulse darkens the materials before brightening
    /// them.
    /// </summary>
    private float m_colorSpeed = -COLOR_SPEED;
    /// <summary>
    /// Set through SetRenderer before any dash. backUpBeforeDash, restoreAfterDash and
    /// commonRenderLogic4Dash all walk it.
    /// </summary>
    private Renderer[] m_ModelRendererArray;                               //主角所有形象的Render
    public Texture[] m_RageTexArray;                                      //愤怒材质
    [HideInInspector]
    public Texture[] m_NormalTexArray;                                     //普通的材质
    [HideInInspector]
    public Shader[] m_NormalShaderArray;
    public Color[] m_NormalColorArray;
    public GameObject[] m_RageEffectList;
    private bool m_bEnable = false;                                         //控制速度的变量
    public float m_DashTime;                                             //冲刺的时间
    private float m_HeadBoostDis;
    private bool m_bEnableHeadBoost = false;
	// Use this for initialization
    private void Awake()
    {
        // Static handle other scripts use to reach this component. The most recent instance to run
        // Awake wins.
        m_pIns = this;
    }

    public void Pause(bool bPause)
    {
        m_bEnable = !bPause;

    }

	void Start () 
    {
	    
        for (int i = 0;i < m_RageEffectList.Length;i++)
        {
            // Rage effects stay hidden until RenderBeginDash turns them on.
            m_RageEffectList[i].renderer.enabled = false;
        }

        // The first shader is applied to every material during a dash.
        shader = Shader.Find("Transparent/Diffuse");
        shader2 = Shader.Find("Transparent/Cutout_Cullnone");
	}

    public void SetRenderer(Renderer[] tRenders)
    {
        m_ModelRendererArray = null;
        // Copies the elements into a new array, so the caller can later reuse or change its own
        // array without affecting this one.
        m_ModelRendererArray = new Renderer[tRenders.Length];
        for (int i = 0; i < tRenders.Length; i++)
        {
            m_ModelRendererArray[i] = tRenders[i];
        }
    }

    /// <summary>
    /// 为换装备准备（因为进场景的时候可能会存储一些冲刺的数据，没必要修改什么，换装备置各种为空）
    /// </summary>
    private void ClearNormalData()
    {
        // Empties the backups so that RenderEndDash's check on m_NormalShaderArray[0] sees no
        // pending restore.
        for (int i = 0; i < m_NormalTexArray.Length;i++ )
        {
            m_NormalTexArray[i] = null;
        }

        for (int i = 0; i < m_NormalShaderArray.Length; i++)
        {
            m_NormalShaderArray[i] = null;
        }
    }

    public void Reset(bool able)
    {
        dashDistanceFlag = 0;
        dashState = 0;
        // SetEnable also ends any dash and restores the materials before speed drops back to
        // MIN_SPEED.
        SetEnable(able);
        speed = MIN_SPEED;
        AccelerateTrickLogic.m_pIns.Reset();
        BounceTrickLogic.m_pIns.Reset();
    }

    public void SetEnable(bool able)
    {
        m_bEnable = able;
        RenderEndDash();
        m_bEnableHeadBoost = false;
        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = false;
        }
    }
    public void ChangeSpeed(float speedDownEx)
    {
        if (lockSpeedFlag)
        {
            return;
        }
        // The delta is applied once unconditionally. During a dash it is applied a second time
        // while speed is under MAX_SPEED, and no clamping happens, so dash-ramp speeds above
        // MAX_SPEED are kept.
        speed += speedDownEx;
        if (RoleControl.m_pIns.m_bDash)
        {
            if (speed < MAX_SPEED)
            {
                speed += speedDownEx;

                if (speed >= MAX_SPEED)
                {
                    Debug.Log("Reach Max Speed");
                }
            }
        }
        else
        {
            // Outside a dash, speed is clamped into [MIN_SPEED, MAX_SPEED], which also pulls a
            // leftover dash speed down to 2.
            if (speed < MIN_SPEED)
            {
                speed = MIN_SPEED;
            }
            else if (speed > MAX_SPEED)
            {
                speed = MAX_SPEED;
            }

        }
    }

    void Update()
    {
        if (!m_bEnable)
        {
            return;
        }

        // Head boost takes priority over the timed dash. Common.Debug disables both paths, so
        // m_bDash is never cleared here.
        if (RoleControl.m_pIns.m_bDash && !Common.Debug)
        {
            if (m_bEnableHeadBoost)
            {
                ProcHeadBoostDash();
            }
            else
            {
                ProcNormalDash();
            }

        }
        // Tutorial mode still processes dashes but skips the gradual speed increase.
        if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        ChangeSpeed(m_spDelta * Time.deltaTime);
    }

    private void dashStateLogic()
    {
        // A positive state kills the role with a BLOCK death once the dash ends. A negative one
        // turns off coin sorbing. Zero does nothing.
        if (dashState > 0)
        {
            dashState = 0;
            RoleControl.m_pIns.EnterRealDeath(DEATH_TYPE.BLOCK);
        }
        else if (dashState < 0)
        {
            RoleRunLogic.m_pIns.SetEnableSorbCoin(false);
        }
    }

    public void HeadBoost(float distance, int _dashState = 0)
    {

        startDash();
        // dashStartSpeed is captured only when not already dashing, so a chained dash still
        // returns to the speed from before the first one, capped at MAX_SPEED.
        if (!RoleControl.m_pIns.m_bDash)
        {
            dashStartSpeed = speed + dashEndAddedSpeed;
        }
        if (dashStartSpeed > MAX_SPEED)
        {
            dashStartSpeed = MAX_SPEED;
        }
        // Replaces, rather than adds to, any remaining boost distance. Use AddDashDis to extend it
        // instead.
        m_HeadBoostDis = distance;
        m_bEnableHeadBoost = true;
        RenderBeginDash();

        CameraFocus.m_pIns.StartShakeFollow(2f);
        dashState = _dashState;
    }

    private void startDash()
    {
        if (RoleControl.m_pIns.BeInBounceState)
        {
            BounceTrickLogic.m_pIns.StopBounce();
        }

        if (RoleControl.m_pIns.BInAccelerateState)
        {
            AccelerateTrickLogic.m_pIns.StopAccelerate();
        }
    }

    public void AddDashDis(float _deltaDashDis)
    {
        m_HeadBoostDis += _deltaDashDis;
    }

    public void StartDash(float dashTime, int _dashState = 0)
    {
        // A running head boost ignores timed dashes entirely.
        if (m_bEnableHeadBoost)
        {
            return;
        }

        startDash();
        if (!RoleControl.m_pIns.m_bDash)
        {
            dashStartSpeed = speed + dashEndAddedSpeed;
        }
        if (dashStartSpeed > MAX_SPEED)
        {
            dashStartSpeed = MAX_SPEED;
        }
        m_DashTime = dashTime;
        RenderBeginDash();

        CameraFocus.m_pIns.StartShakeFollow(2f);
        dashState = _dashState;
    }

    public void AddDashTime(float _deltaDashTime)
    {
        m_DashTime += _deltaDashTime;
    }

    Shader shader;
    Shader shader2;
    int dashState;
    public void RenderBeginDash()
    {
        // Returning early while dashing keeps a second dash from overwriting the saved normal
        // materials with rage ones.
        if (RoleControl.m_pIns.m_bDash)
        {
            return;
        }
        Shadow.m_pIns.SetRenderEnable(false);
        backUpBeforeDash();
        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = true;
        }
        // Set after backUpBeforeDash so the backup happens only once per dash.
        RoleControl.m_pIns.m_bDash = true;
        RoleControl.m_pIns._event_Animation_End();
        RoleControl.m_pIns.SetAnimSpeedRation(1.25f);
        RoleControl.m_pIns.PlayRunAnim();
        SceneBuilder.m_pIns.EnableHelpCollider(true);
    }
    //冲刺之前处理一下现有主角内容
    private void backUpBeforeDash()
    {
        SwitchRoleTextureLogic.m_pIns.BeforeDash();

        // dirtyCount is a flat index across all materials of all renderers. The backup arrays must
        // hold at least that many slots, and restoreAfterDash must walk the same renderers in the
        // same order.
        int dirtyCount = 0;
        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRenderer = m_ModelRendererArray[i];

            if (null == tRenderer)
            {
                continue;
            }
            for (int j = 0; j < tRenderer.materials.Length; j++)
            {
                m_NormalShaderArray[dirtyCount] = tRenderer.materials[j].shader;
                m_NormalTexArray[dirtyCount] = tRenderer.materials[j].mainTexture;

                tRenderer.materials[j].shader = shader;
                // The rage texture is picked by material index within each renderer, not by
                // dirtyCount.
                tRenderer.materials[j].mainTexture = m_RageTexArray[j];
                if (tRenderer.materials[j].HasProperty("_Color"))
                {
                    // Colors are saved and replaced only for materials with _Color. The
                    // replacement is white at half alpha.
                    m_NormalColorArray[dirtyCount] = tRenderer.materials[j].color;
                    tRenderer.materials[j].color = new Color(1, 1, 1, 0.5f);
                }

                dirtyCount++;
            }
        }
    }
    //冲刺结束，恢复主角材质
    private void restoreAfterDash()
    {
        int dirtyCount = 0;

        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRenderer = m_ModelRendererArray[i];
            if (tRenderer == null)
            {
                continue;
            }
            for (int j = 0; j < tRenderer.materials.Length; j++)
            {
                tRenderer.materials[j].shader = m_NormalShaderArray[dirtyCount];
                tRenderer.materials[j].mainTexture = m_NormalTexArray[dirtyCount];

                if (tRenderer.materials[j].HasProperty("_Color"))
                {
                    tRenderer.materials[j].color = m_NormalColorArray[dirtyCount];
                }

                dirtyCount++;
            }
        }
    }
    public void RenderEndDash()
    {
        // Clears the timer and the dash flag even when there is no backup to restore.
        dashTimer = 0;
        RoleControl.m_pIns.m_bDash = false;
        Shadow.m_pIns.SetRenderEnable(true);
        // An empty first slot means no dash backup exists, so speed, materials and the help
        // collider are left untouched.
        if (null == m_NormalShaderArray[0])
        {
            return;
        }
        restoreAfterDash();
        speed = dashStartSpeed;
        ClearNormalData();
        SceneBuilder.m_pIns.EnableHelpCollider(false);
    }

    int dashDistanceFlag = 0;
    float dashDistance;


    private void ProcHeadBoostDash()
    {
        // The first frame of a boost records the distance already run, and later frames measure
        // from it. Resetting the flag to 0 lets the next boost start fresh.
        if (dashDistanceFlag == 0)
        {
            dashDistance = RoleRunLogic.m_pIns.CurStatisticsInfo.Length;
        }

        dashDistanceFlag++;

        float passDis = RoleRunLogic.m_pIns.CurStatisticsInfo.Length - dashDistance;

        if (passDis > m_HeadBoostDis)
        {
            dashDistanceFlag = 0;
            RenderEndDash();
            m_bEnableHeadBoost = false;
            dashStateLogic();
        }
        else if (passDis > m_HeadBoostDis - Common.DASH_STOP_DIS_TIP)
        {
            commonLogic4Dash();
        }
        else
        {
            if (speed < DASH_SPEED)
            {
                // Speed ramps 1 per second. From 2 it reaches DASH_SPEED 3 after one second and
                // may overshoot by one frame's delta.
                speed += Time.deltaTime;
            }
        }
    }

    void commonSpeedLogic4Dash()
    {
        if (speed > dashStartSpeed)
        {
            // Eases back at 2 per second. From 3 toward a start speed of 2, this takes half a
            // second.
            speed -= 2f * Time.deltaTime;
        }

        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = false;
        }

        RoleControl.m_pIns.SetAnimSpeedRation(1f);

    }
    //公共操作为了Logic的复用（一般用于最后所差的2s左右的时间）
    void commonRenderLogic4Dash()
    {
        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRenderer = m_ModelRendererArray[i];
            if (tRenderer == null)
            {
                continue;
            }
            for (int j = 0; j < tRenderer.materials.Length; j++)
            {
                Color tColor = tRenderer.materials[j].color;

                // Green decides the direction for all three channels. At 2.5 per second, going
                // from 1 down to 0.3 takes about 0.28 seconds before the pulse reverses.
                if (tColor.g >= 1f && m_colorSpeed > 0)
                {
                    m_colorSpeed = -m_colorSpeed;
                }
                else if (tColor.g < 0.3f && m_colorSpeed < 0)
                {
                    m_colorSpeed = -m_colorSpeed;
                }
                tColor.r += m_colorSpeed * Time.deltaTime;
                tColor.r = Mathf.Clamp(tColor.r, 0, 1.0f);
                tColor.g += m_colorSpeed * Time.deltaTime;
                tColor.g = Mathf.Clamp(tColor.g, 0, 1.0f);
                tColor.b += m_colorSpeed * Time.deltaTime;
                tColor.b = Mathf.Clamp(tColor.b, 0, 1.0f);
                tRenderer.materials[j].color = tColor;
            }
        }
    }
    void commonLogic4Dash()
    {
        commonSpeedLogic4Dash();
        commonRenderLogic4Dash();
    }

    private void ProcNormalDash()
    {
        dashTimer += Time.deltaTime;
        if (dashTimer > m_DashTime)
        {
            RenderEndDash();
            dashStateLogic();
        }
        else if (dashTimer > m_DashTime - Common.DASH_STOP_TIP)
        {
            commonLogic4Dash();
            // In the timed dash, this overrides the easing just applied, so speed snaps straight
            // to dashStartSpeed during the closing window.
            speed = dashStartSpeed;
        }
        else
        {
            if (speed < DASH_SPEED)
            {
                speed += Time.deltaTime;
            }
        }
    }

    public float BackSpeed;

    bool lockSpeedFlag = false;

    public void LockSpeed(float _speed)
    {
        lockSpeedFlag = true;

        // Saves whatever speed is current, so a second LockSpeed before UnLockSpeed saves the
        // first locked value.
        BackSpeed = speed;
        speed = _speed;
    }

    public void UnLockSpeed()
    {
        // Without a matching lock, speed is left as it is.
        if (lockSpeedFlag == false)
        {
            return;
        }

        lockSpeedFlag = false;
        speed = BackSpeed;
    }
}
