/*
 * Drives an NPC's movement speed and its dash (rage) look. Outside a dash, Update nudges speed
 * upward each frame and ChangeSpeed keeps it within MIN_SPEED..MAX_SPEED. A dash starts either by
 * time (StartDash) or by distance (HeadBoost): renderBeginDash swaps every model material to a
 * translucent rage texture and backs up the old shader, texture and colour, and Update then runs
 * procNormalDash or procHeadBoostDash until renderEndDash restores the materials and the pre-dash
 * speed. LockSpeed/UnLockSpeed pin speed and freeze ChangeSpeed in between.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCSpeedManager : MonoBehaviour
{
    /// <summary>
    /// Speed gain per second applied through ChangeSpeed; at 0.003/s, climbing from MIN_SPEED 1 to
    /// MAX_SPEED 2 takes about 333 seconds.
    /// </summary>
    public static float m_spDelta = 0.003f;
    private float dashTimer = 0f;

    public Renderer[] m_ModelRendererArray;
    public Texture[] m_RageTexArray;
    /// <summary>
    /// Backup slots filled in flattened order across all renderers' materials, so each must hold at
    /// least the total material count of m_ModelRendererArray.
    /// </summary>
    public Texture[] m_NormalTexArray;
    public Shader[] m_NormalShaderArray;
    public Color[] m_NormalColorArray;
    public GameObject[] m_RageEffectList;
    public float m_DashTime;
    private float m_HeadBoostDis;
    private bool disDashState;

    public static float MIN_SPEED = 1f;
    public static float MAX_SPEED = 2f;
    public static float DASH_SPEED = 1.6f;
    public float speed = MIN_SPEED;
    private static float COLOR_SPEED = 2.5f;

    public PKControl ThisNPCControl;

    private Shader shader;
    private Shader shader2;

    private int dashDistanceFlag = 0;
    private float dashDistance;
    
    private bool lockSpeedFlag = false;
    /// <summary>
    /// One flash direction shared by every material; its sign flips when the green channel hits the
    /// top or bottom of the pulse range.
    /// </summary>
    private float m_colorSpeed = -COLOR_SPEED;

    public float BackSpeed;

    /// <summary>
    /// Speed restored when the dash ends, taken only when a dash begins from a non-dashing state
    /// and capped at MAX_SPEED.
    /// </summary>
    private float dashStartSpeed;
    private float dashEndAddedSpeed;

    void Awake()
    {
        // Requires an NPCRoleAnimEvent on the same GameObject; its hero renderers become the
        // models recoloured during a dash.
        setRenderer(((NPCRoleAnimEvent)(GetComponent(typeof(NPCRoleAnimEvent)))).m_HeroRenderers);
    }

    void Start()
    {
        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = false;
        }
        shader = Shader.Find("Transparent/Diffuse");
        shader2 = Shader.Find("Transparent/Cutout_Cullnone");
    }

    private void setRenderer(System.Collections.Generic.List<Renderer> tRenders)
    {
        m_ModelRendererArray = null;
        m_ModelRendererArray = new Renderer[tRenders.Count];

        for (int i = 0; i < tRenders.Count; i++)
        {
            m_ModelRendererArray[i] = tRenders[i];
        }
    }

    private void clearNormalData()
    {
        for (int i = 0; i < m_NormalTexArray.Length; i++)
        {
            m_NormalTexArray[i] = null;
        }

        for (int i = 0; i < m_NormalShaderArray.Length; i++)
        {
            m_NormalShaderArray[i] = null;
        }
    }

    /// <summary>
    /// Ends any dash, restoring materials if a backup exists, then drops speed to the minimum and
    /// rearms the head-boost distance baseline.
    /// </summary>
    public void Reset()
    {
        dashDistanceFlag = 0;
        SetEnable();
        speed = MIN_SPEED;
    }

    public void SetEnable()
    {
        renderEndDash();
        disDashState = false;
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
        // During a dash the delta is applied a second time while speed is below MAX_SPEED, and no
        // clamping is done, so dash code can push speed past the normal range.
        speed += speedDownEx;
        if (ThisNPCControl.BeInDash)
        {
            if (speed < MAX_SPEED)
            {
                speed += speedDownEx;
            }
            return;
        }
        if (speed < MIN_SPEED)
        {
            speed = MIN_SPEED;
        }
        else if (speed > MAX_SPEED)
        {
            speed = MAX_SPEED;
        }
    }

    void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        // disDashState picks the distance-limited head-boost dash; otherwise the dash is timed by
        // m_DashTime.
        if (ThisNPCControl.BeInDash)
        {
            if (disDashState)//触发式的冲刺
            {
                procHeadBoostDash();
            }
            else
            {
                procNormalDash();
            }
        }

        ChangeSpeed(m_spDelta * Time.deltaTime);
    }

    public void HeadBoost(float distance)
    {
        disDashState = true;
        startDash();
        if (!ThisNPCControl.BeInDash)
        {
            // When already dashing, the earlier dashStartSpeed is kept so chained dashes still
            // return to the original speed.
            dashStartSpeed = speed + dashEndAddedSpeed;
        }
        if (dashStartSpeed > MAX_SPEED)
        {
            dashStartSpeed = MAX_SPEED;
        }
        // Distance is measured from the NPC's travelled length recorded on the first head-boost
        // frame, not from this call.
        m_HeadBoostDis = distance;
        renderBeginDash();
    }

    private void startDash()
    {
        if (ThisNPCControl.BInBounceState)
        {
            ThisNPCControl.CurBounceLogic.StopBounce();
        }

        if (ThisNPCControl.BInAccelerateState)
        {
            ThisNPCControl.CurAccLogic.StopAccelerate();
        }
    }

    /// <summary>
    /// 增加冲刺距离
    /// </summary>
    /// <param name="_deltaDashDis"></param>
    public void AddDashDis(float _deltaDashDis)
    {
        m_HeadBoostDis += _deltaDashDis;
    }

    public void StartDash(float dashTime)
    {
        // A running head-boost dash takes priority, so timed dash requests are ignored until it
        // ends.
        if(disDashState)
        {
            return;
        }
        startDash();
        if (!ThisNPCControl.BeInDash)
        {
            dashStartSpeed = speed + dashEndAddedSpeed;
        }
        if (dashStartSpeed > MAX_SPEED)
        {
            dashStartSpeed = MAX_SPEED;
        }
        m_DashTime = dashTime;
        renderBeginDash();
    }

    public void AddDashTime(float _deltaDashTime)
    {
        m_DashTime += _deltaDashTime;
    }

    private void renderBeginDash()//冲刺渲染开始
    {
        // Already dashing means materials are already swapped; backing up again would store the
        // rage materials as the normal ones.
        if (ThisNPCControl.BeInDash)
        {
            return;
        }
        ThisNPCControl.CurShadow.SetRenderEnable(false);
        backUpBeforeDash();
        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = true;
        }
        ThisNPCControl.BeInDash = true;
    }

    private void backUpBeforeDash()//冲刺前备份数据
    {
        ThisNPCControl.CurRoleTextureLogic.BeforeDash();
        // j indexes the flattened backup slots, while k indexes m_RageTexArray per material slot,
        // so every renderer gets the same rage texture for slot k.
        int j = 0;
        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRender = m_ModelRendererArray[i];
            if (null == tRender)
            {
                continue;
            }
            for (int k = 0; k < tRender.materials.Length; k++)
            {
                m_NormalShaderArray[j] = tRender.materials[k].shader;
                m_NormalTexArray[j] = tRender.materials[k].mainTexture;

                tRender.materials[k].shader = shader;
                tRender.materials[k].mainTexture = m_RageTexArray[k];
                if (tRender.materials[k].HasProperty("_Color"))
                {
                    m_NormalColorArray[j] = tRender.materials[k].color;
                    // Half alpha with white tint gives the translucent rage look; the flashing
                    // later pulses the RGB of this colour.
                    tRender.materials[k].color = new Color(1, 1, 1, 0.5f);
                }
                j++;
            }
        }
    }

    private void restoreAfterDash()
    {
        // Must walk renderers and materials in exactly the order backUpBeforeDash did, or backups
        // land on the wrong materials.
        int j = 0;
        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRender = m_ModelRendererArray[i];
            if (tRender == null)
            {
                continue;
            }
            for (int k = 0; k < tRender.materials.Length; k++)
            {
                tRender.materials[k].shader = m_NormalShaderArray[j];
                tRender.materials[k].mainTexture = m_NormalTexArray[j];
                if (tRender.materials[k].HasProperty("_Color"))
                {
                    tRender.materials[k].color = m_NormalColorArray[j];
                }
                j++;
            }
        }
    }

    private void renderEndDash()
    {
        dashTimer = 0f;
        ThisNPCControl.BeInDash = false;
        ThisNPCControl.CurShadow.SetRenderEnable(true);
        // A null first slot means no backup is held (never dashed, or already restored), so only
        // the flags and shadow are reset and speed is left alone.
        if (m_NormalShaderArray[0] == null)
        {
            return;
        }

        restoreAfterDash();//还原着色器

        speed = dashStartSpeed;
        // Clearing the backup makes a repeated call, such as from Reset, skip the restore.
        clearNormalData();
        SceneBuilder.m_pIns.EnableHelpCollider(false);
    }

    private void procHeadBoostDash()
    {
        // Zero marks the first frame of this head-boost, when the current travelled length becomes
        // the baseline.
        if(0 == dashDistanceFlag)
        {
            dashDistance = PKLogic.m_pIns.CurNPCMap[ThisNPCControl.CurNPCType].CurStatisticsInfo.Length;
        }
        dashDistanceFlag++;
        float curDis = PKLogic.m_pIns.CurNPCMap[ThisNPCControl.CurNPCType].CurStatisticsInfo.Length - dashDistance;
        if (curDis > m_HeadBoostDis)
        {
            dashDistanceFlag = 0;
            renderEndDash();
            disDashState = false;
            return;
        }

        // Example: boost distance 10 and DASH_STOP_DIS_TIP 2 means the last 2 units (curDis above
        // 8) fade out; before that speed grows by 1 per second up to DASH_SPEED.
        if (curDis > m_HeadBoostDis - Common.DASH_STOP_DIS_TIP)
        {
            commonLogic4Dash();
        }
        else if (speed < DASH_SPEED)
        {
            speed += Time.deltaTime;
        }
    }

    private void commonSpeedLogic4Dash()
    {
        if (speed > dashStartSpeed)
        {
            // Slows by 2 per second towards the saved start speed instead of snapping; the rage
            // effects are hidden for the fade-out.
            speed -= 2f * Time.deltaTime;
        }
        for (int i = 0; i < m_RageEffectList.Length; i++)
        {
            m_RageEffectList[i].renderer.enabled = false;
        }
    }

    private void commonRenderLogic4Dash()
    {
        for (int i = 0; i < m_ModelRendererArray.Length; i++)
        {
            Renderer tRender = m_ModelRendererArray[i];
            if (tRender == null)
            {
                continue;
            }
            for (int k = 0; k < tRender.materials.Length; k++)
            {
                Color alpha = tRender.materials[k].color;
                // Green decides the direction for all channels: at 1 moving up it turns down,
                // below 0.3 moving down it turns up, so at 2.5/s one half cycle lasts about 0.28
                // seconds.
                if (alpha.g >= 1 && m_colorSpeed > 0)
                {
                    m_colorSpeed = -m_colorSpeed;
                }
                else if (alpha.g < 0.3f && m_colorSpeed < 0)
                {
                    m_colorSpeed = -m_colorSpeed;
                }
                alpha.r += m_colorSpeed * Time.deltaTime;
                alpha.r = Mathf.Clamp(alpha.r, 0f, 1f);
                alpha.g += m_colorSpeed * Time.deltaTime;
                alpha.g = Mathf.Clamp(alpha.g, 0f, 1f);
                alpha.b += m_colorSpeed * Time.deltaTime;
                alpha.b = Mathf.Clamp(alpha.b, 0f, 1f);

                tRender.materials[k].color = alpha;
            }
        }
    }

    private void commonLogic4Dash()
    {
        commonSpeedLogic4Dash();
        commonRenderLogic4Dash();
    }

    private void procNormalDash()
    {
        dashTimer += Time.deltaTime;
        if (dashTimer > m_DashTime)
        {
            renderEndDash();
        }
        else if (dashTimer > m_DashTime - Common.DASH_STOP_TIP)
        {
            commonLogic4Dash();
            // In a timed dash the closing phase snaps speed straight to the start speed,
            // overriding the gradual slowdown in commonSpeedLogic4Dash.
            speed = dashStartSpeed;
        }
        else if(speed < DASH_SPEED)
        {
            speed += Time.deltaTime;
        }
    }

    public void LockSpeed(float _speed)
    {
        lockSpeedFlag = true;
        // Saves the current speed so UnLockSpeed can return to it; ChangeSpeed does nothing while
        // locked.
        BackSpeed = speed;
        speed = _speed;
    }

    public void UnLockSpeed()
    {
        // Without an active lock there is nothing to restore, so speed is left as it is.
        if (!lockSpeedFlag)
        {
            return;
        }
        lockSpeedFlag = false;
        speed = BackSpeed;
    }
}
