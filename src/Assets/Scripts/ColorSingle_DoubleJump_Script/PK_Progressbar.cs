/*
 * Drives the race HUD for a player-versus-NPC run: two progress bars, two face icons, a distance
 * tip and per-side status effects. Callers push positions and statuses through the four Update
 * methods. These store them in the held PKRoleInfo/PKNPCInfo values and raise the static events.
 * While this component is enabled, its own handlers receive those events, turn Z into progress
 * between startPosZ and PKRunningLogic's EndPointDis, decide how the race ends and refresh the
 * tip. PKInit must run before any update, since it captures the start Z and clears the win state;
 * NonePKInit hides the HUD instead.
 */
using UnityEngine;

public class PKProgressbar : MonoBehaviour
{
    /// <summary>
    /// Static events: every enabled instance subscribes in OnEnable, so a raise reaches all of
    /// them.
    /// </summary>
    public static event System.Action<PKNPCInfo> NPCUpdateEvent;
    public static event System.Action<PKRoleInfo> RoleUpdateEvent;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static PKProgressbar m_pIns = null;
    public GameObject ProgressBarRoot;
    public NGUIProgressBar Roleprogress;
    public NGUIProgressBar NPCprogress;

    public UISprite RoleFaceIcon;
    public UISprite NPCFaceIcon;
    private GameObject _settleRoot;
    /// <summary>
    /// Lazily cached camera object from CameraController; the settle effect is parented under it.
    /// </summary>
    private GameObject settletRoot
    {
        get
        {
            if (null == _settleRoot)
            {
                _settleRoot = CameraController.m_pIns.MainCamera.gameObject;
            }
            return _settleRoot;
        }
    }

    public GameObject TipRoot;
    public UISprite TipIconTex;
    public UILabel TipDistanceTxt;

    [SerializeField]
    private float deltaDistance = 50f;
    /// <summary>
    /// Signed Z gap, role minus NPC, from the latest showTip; positive means the role is ahead.
    /// </summary>
    public float DeltaDis;

    /// <summary>
    /// Makes the tip icon sizing in showTip run once per race; PKInit clears it.
    /// </summary>
    private bool hasSetSize;

    /// <summary>
    /// Win sequence: roleWinState latches when the role first reaches the end, winTimer
    /// accumulates, and once it passes winTime winFlag makes the next role update settle the race.
    /// </summary>
    private bool roleWinState;
    private float winTimer;
    [SerializeField]
    private float winTime = 0.2f;
    private bool winFlag;

    /// <summary>
    /// These are structs, so the fields hold their own copies; change them only through the Update
    /// methods so the events fire.
    /// </summary>
    public PKNPCInfo NPCInfo;
    public PKRoleInfo RoleInfo;

    /// <summary>
    /// Role Z captured in PKInit; it is the zero point of both progress bars.
    /// </summary>
    private float startPosZ;

    public bool CouldShowPKHP = true;

    public Animation PKPlayerHurtAnim;

    public Animation PKNPCHurtAnim;

    public GameObject EffectRoot;

    public GameObject PlayerDashEffect;
    public GameObject NPCDashEffect;

    public GameObject PlayerReviveEffect;
    public GameObject NPCReviveEffect;
    // Use this for initialization
    private void Awake()
    {
        m_pIns = this;
    }
    /// <summary>
    /// Places the tip at its visible spot (94, 90) when the NPC leads, or parks it at y 600 when
    /// the role leads; the test is reversed while RoleRunLogic reports BeInTitan. Example outside
    /// titan mode: role z 1000, NPC z 940 gives DeltaDis 60 ≥ 0, so the tip goes to (94, 90); 60 is
    /// not below 50, so it is shown with "60米" and the HP object is hidden.
    /// </summary>
    private void showTip(PKRoleInfo _roleInfo, PKNPCInfo _NPCInfo)
    {
        DeltaDis = _roleInfo.CurPos.z - _NPCInfo.CurPos.z;

        if (RoleRunLogic.m_pIns.BeInTitan)
        {
            if (DeltaDis > 0)
            {
                TipRoot.transform.localPosition = new Vector3(0, 600f, 0);
            }
            else
            {
                TipRoot.transform.localPosition = new Vector3(94f, 90f, 0);
            }
        }
        else
        {
            if (DeltaDis < 0)
            {
                TipRoot.transform.localPosition = new Vector3(0, 600f, 0);
            }
            else
            {
                TipRoot.transform.localPosition = new Vector3(94f, 90f, 0);
            }
        }

        float absDistance = Mathf.Abs(DeltaDis);
        if (absDistance < deltaDistance)
        {
            TipRoot.SetActive(false);

            // The test uses the signed gap, so within range it is also true whenever the NPC is
            // ahead.
            if (DeltaDis < 10f && CouldShowPKHP)
            {
                NPCViewLogic.m_pIns.ShowHPObj();
            }
        }
        else
        {

            TipRoot.SetActive(true);
            NPCViewLogic.m_pIns.HideHP();
            if (!hasSetSize)
            {
                hasSetSize = true;
                TipIconTex.spriteName = IconTool.GetRoleIconName(_NPCInfo.NPCType);
                TipIconTex.MakePixelPerfect();

                // Halves the pixel-perfect size with a shift, e.g. 120 becomes 60.
                TipIconTex.width = TipIconTex.width >> 1;
                TipIconTex.height = TipIconTex.height >> 1;
            }
            // The cast truncates, so 60.9 shows as 60.
            TipDistanceTxt.SetText((int)absDistance + "米");
        }

    }

    /// <summary>
    /// Sets the role back to Running and hides dash and revive effects for both sides; hideRevive
    /// also turns both face icons white again.
    /// </summary>
    private void resetState()
    {
        RoleInfo.CurStatus = PKStatus.Running;

        hideDrashEff();

        hideRevive();

        hideDrashEff(false);
        hideRevive(false);
    }

    //显示冲刺/死亡特效
    private void showSpecialEffect(bool _isRole = true)
    {
        UISprite icon = NPCFaceIcon;
        PKStatus status = NPCInfo.CurStatus;
        if (_isRole)
        {
            icon = RoleFaceIcon;
            status = RoleInfo.CurStatus;
        }

        hideDrashEff(_isRole);
        hideRevive(_isRole);

        switch (status)
        {
            case PKStatus.Running:
                break;
            case PKStatus.BeAttack:
                playHurtAnim(_isRole);
                break;
            case PKStatus.Dashing:
                showDrashEff(_isRole);
                break;
            case PKStatus.Dead:
                playHurtAnim(_isRole);
                break;
            case PKStatus.RealDead:
                icon.color = Color.gray;
                break;
            case PKStatus.Revive:
                showRevive(_isRole);
                break;
            default:
                Debug.LogError(icon.name + " default");
                break;
        }

        if (status != PKStatus.Running && status != PKStatus.Dashing)
        {
            if (_isRole)
            {
                RoleInfo.CurStatus = PKStatus.Running;
            }
            else
            {
                NPCInfo.CurStatus = PKStatus.Running;
            }
        }
    }

    /// <summary>
    /// Progress = (z − start) / (end − start); with start 0, end 2250 and z 1125 it is 0.5. The
    /// settle branch is tested first, so progress at or above restoreMotionProgress settles at
    /// once. Otherwise reaching 1 starts the win sequence: look-back and win sound happen once,
    /// then winTimer grows by Time.deltaTime on each role update. Once it reaches winTime, winFlag
    /// makes the next role update settle. The timer only advances when a role event fires, i.e.
    /// when position or status changes.
    /// </summary>
    private void roleStateChangeHandler(PKRoleInfo _roleInfo)
    {
        float roleProgressValue = (_roleInfo.CurPos.z - startPosZ) / (PKRunningLogic.m_pIns.EndPointDis - startPosZ);
        Roleprogress.SetValue(roleProgressValue);

        if (roleProgressValue >= restoreMotionProgress || winFlag)
        {
            winFlag = false; //置位
            GameUIController.m_pIns.EnterDeath(DEATH_TYPE.MONSTER, PKEND_TYPE.PlayerReachEnd);
            SoundController.m_pIns.PlaySoundByName("LevelUp");

            GameObject settleEffObj = null;
            settleEffObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE);
            settleEffObj.transform.parent = settletRoot.transform;
            settleEffObj.transform.localPosition = new Vector3(0, 0, 1);
            // The settle effect removes itself after one second.
            Destroy(settleEffObj, 1f);
        }
        else if (roleProgressValue >= 1f || roleWinState)
        {
            if (!roleWinState)
            {
                RoleLookBack.m_pIns.LookBack();
                SoundController.m_pIns.PlaySoundByName("PK_Win");
                roleWinState = true;
            }

            if (winTimer >= winTime)
            {
                winFlag = true;//恢复动作播放
                winTimer = 0;
            }
            else
            {
                winTimer += Time.deltaTime;
            }
        }

        showTip(RoleInfo, NPCInfo);
    }

    private void npcStateChangeHandler(PKNPCInfo _NPCInfo)
    {
        float npcProgressValue = (_NPCInfo.CurPos.z - startPosZ) / (PKRunningLogic.m_pIns.EndPointDis - startPosZ);
        NPCprogress.SetValue(npcProgressValue);

        // An NPC finish ends the race only if the role has not already reached the end.
        if (npcProgressValue >= 1f && !roleWinState)
        {
            GameUIController.m_pIns.EnterDeath(DEATH_TYPE.MONSTER, PKEND_TYPE.NPCReachEnd);
        }

        showTip(RoleInfo, NPCInfo);
    }

    public float GetFinishLinePosZ()
    {
        return PKRunningLogic.m_pIns.EndPointDis;
    }

    /// <summary>
    /// Copies both structs, takes the role's current Z as the start and resets the tip and win
    /// state. Face icon widths are 80% of the size stored for that icon, e.g. 100 → 80. Both icon
    /// names must be keys of RankItemInfo.roleIconSizeMap.
    /// </summary>
    public void PKInit(PKNPCInfo _npcInfo, PKRoleInfo _roleInfo)
    {
        ProgressBarRoot.SetActive(true);
        NPCInfo = _npcInfo;
        RoleInfo = _roleInfo;
        startPosZ = RoleInfo.CurPos.z;

        string icon = IconTool.GetRoleIconName(_roleInfo.RoleType);
        RoleFaceIcon.spriteName = icon;
        RoleFaceIcon.width = (int)((float)RankItemInfo.roleIconSizeMap[icon].x * 0.8f);

        string icon1 = IconTool.GetRoleIconName(_npcInfo.NPCType);
        NPCFaceIcon.spriteName = icon1;
        NPCFaceIcon.width = (int)((float)RankItemInfo.roleIconSizeMap[icon1].x * 0.8f);

        hasSetSize = false;
        TipRoot.SetActive(false);
        DeltaDis = 0;
        roleWinState = false;
        winTimer = 0;
        winFlag = false;
        resetState();
    }

    public void UpdateNPCPos(Vector3 _npcPos)
    {
        // Unchanged positions are ignored, so no event fires for them.
        if (NPCInfo.CurPos != _npcPos)
        {
            NPCInfo.CurPos = _npcPos;
            if (NPCUpdateEvent != null)
            {
                NPCUpdateEvent(NPCInfo);
            }
        }
    }

    public void UpdateNPCState(PKStatus _npcState)
    {
        // showSpecialEffect runs before the event and may already have set the status back to
        // Running, so listeners then see Running, not the one-shot status.
        if (NPCInfo.CurStatus != _npcState)
        {
            NPCInfo.CurStatus = _npcState;
            showSpecialEffect(false);
            if (NPCUpdateEvent != null)
            {
                NPCUpdateEvent(NPCInfo);
            }
        }
    }

    public void UpdateRolePos(Vector3 _rolePos)
    {
        if (RoleInfo.CurPos != _rolePos)
        {
            RoleInfo.CurPos = _rolePos;
            if (RoleUpdateEvent != null)
            {
                RoleUpdateEvent(RoleInfo);
            }
        }
    }

    public void UpdateRoleState(PKStatus _state)
    {
        if (RoleInfo.CurStatus != _state)
        {
            RoleInfo.CurStatus = _state;
            showSpecialEffect();
            if (RoleUpdateEvent != null)
            {
                RoleUpdateEvent(RoleInfo);
            }
        }
    }

    /// <summary>
    /// Zeroes both bars and restores icon colours, undoing the gray set for RealDead.
    /// </summary>
    public void ResetProgress()
    {
        Roleprogress.SetValue(0f);
        NPCprogress.SetValue(0f);

        RoleFaceIcon.color = Color.white;
        NPCFaceIcon.color = Color.white;
    }

    /// <summary>
    /// Subscriptions follow the enabled state; while disabled, updates still change the stored info
    /// but the bars and tip do not refresh.
    /// </summary>
    void OnEnable()
    {
        RoleUpdateEvent += roleStateChangeHandler;
        NPCUpdateEvent += npcStateChangeHandler;
    }

    void OnDisable()
    {
        RoleUpdateEvent -= roleStateChangeHandler;
        NPCUpdateEvent -= npcStateChangeHandler;
    }

    [SerializeField]
    private float restoreMotionProgress = 1.004f;

    public void NonePKInit()
    {
        ProgressBarRoot.SetActive(false);
        TipRoot.SetActive(false);
    }

    private void playHurtAnim(bool _isPlayer = true)
    {
        if (_isPlayer)
        {
            PKPlayerHurtAnim.Play("PKHurtAnim");
        }
        else
        {
            PKNPCHurtAnim.Play("PKHurtAnim");
        }
    }

    private void showDrashEff(bool _isPlayer = true)
    {
        if (_isPlayer)
        {
            PlayerDashEffect.SetActive(true);
        }
        else
        {
            NPCDashEffect.SetActive(true);
        }
    }

    private void hideDrashEff(bool _isRole = true)
    {
        if (_isRole)
        {
            PlayerDashEffect.SetActive(false);
        }
        else
        {
            NPCDashEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns the HP effect under EffectRoot at a fixed spot, upper row for the player and lower
    /// for the NPC, and destroys it after one second.
    /// </summary>
    private void playHPEff(bool _isPlayer = true)
    {
        GameObject hpObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PKHP, new Vector3(0, 0, 0), Quaternion.identity);
        hpObj.transform.parent = EffectRoot.transform;
        if (_isPlayer)
        {
            hpObj.transform.localPosition = new Vector3(-161, 38, 0);
        }
        else
        {
            hpObj.transform.localPosition = new Vector3(-161, -42.8f, 0f);
        }

        Destroy(hpObj, 1f);
    }

    private void showRevive(bool _isPlayer = true)
    {
        if (_isPlayer)
        {
            PlayerReviveEffect.SetActive(true);
        }
        else
        {
            NPCReviveEffect.SetActive(true);
        }
    }

    /// <summary>
    /// Besides hiding the revive effect, resets that side's face icon to white.
    /// </summary>
    private void hideRevive(bool _isPlayer = true)
    {
        if (_isPlayer)
        {
            PlayerReviveEffect.SetActive(false);
            RoleFaceIcon.color = Color.white;
        }
        else
        {
            NPCReviveEffect.SetActive(false);
            NPCFaceIcon.color = Color.white;
        }
    }
}
