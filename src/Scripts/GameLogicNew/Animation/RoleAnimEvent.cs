/*
 * Turns callbacks on a hero model into game actions. Attack and animation-end events go to
 * RoleControl, or to DeathControl when m_IsDeathModel is set. Face events drive ExpressionLogic,
 * and the weapon-throw and camera-shake events play sounds and effects. While enabled it listens
 * to RoleRunLogic's static Titan-state event, and it keeps the model's renderer list, which
 * SwitchCloth extends. Hero is fetched in Awake, so the weapon-throw handler needs a Hero on the
 * same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleAnimEvent : MonoBehaviour
{
    public bool m_bKilling = false;
    public bool m_bKillingWithWave = false;
    public bool m_IsDeathModel = false;
    public GameObject m_LaserEffect = null;
    public RoleAnimEvent m_RoleAnimEvent = null;
    public GameObject m_HeroModel = null;
    public List<Renderer> m_HeroRenderers = null;
    public Transform HPTipRootTrans = null;
    public Transform m_RolePosObj = null;
    public ExpressionLogic m_ExpressionLogicObj = null;

    #region Member
    private Hero hero;
    #endregion

    /// <summary>
    /// Indexed by the current hero type minus one, so valid types run from 1 to 8; type 3, for
    /// example, gives index 2, "Attack Mum".
    /// </summary>
    private static string[] WeaponSoundName = 
    {
        "Attack Son", "Attack Son",  
        "Attack Mum", "Attack Mianhuatang", 
        "Attack Xiaoming", "Attack Mianhuatang", 
        "Attack Son", "Attack Son"
    };


    private DynamicAnimControl4Hero curAnimDynamic;
    public DynamicAnimControl4Hero CurAnimDynamic
    {
        get
        {
            // Cached after the first successful lookup; if the component is missing, the field
            // stays null and is looked up again on the next access.
            if (null == curAnimDynamic)
            {
                curAnimDynamic = this.GetComponent<DynamicAnimControl4Hero>();
            }
            return curAnimDynamic;
        }

    }

    void Awake()
    {
        hero = gameObject.GetComponent<Hero>();
    }

    public void _event_Attack_Start()
    {
    }

    public void _event_Attack_End()
    {
        m_bKilling = false;
    }

    public void _event_Animation_End()
    {
        if (!m_IsDeathModel)
            RoleControl.m_pIns._event_Animation_End();
        else
            DeathControl.m_pIns._event_Animation_End();

        m_bKillingWithWave = false;
    }

    public void _event_hurt_animation_End()
    {
        if (!m_IsDeathModel)
            RoleControl.m_pIns.PlayRunAnim();
        else
            DeathControl.m_pIns.PlayRunAnim();
    }

    /// <summary>
    /// 沾脸开始
    /// </summary>
    public void _event_lookhead_start()
    {
        if (RoleControl.m_pIns.m_bDash) return;
        m_ExpressionLogicObj.MadeAFace();
    }

    /// <summary>
    /// 沾脸结束
    /// </summary>
    public void _event_lookhead_end()
    {
        if (RoleControl.m_pIns.m_bDash) return;
        m_ExpressionLogicObj.MadeAFaceReset();
    }

    public void _event_weaponaway_start()
    {
        hero.ThrowAwayWeapon();

        RoleControl.m_pIns.HaveWeaponInHand = false;

        int heroType = GameRunningData.m_pIns.CurHeroType;

        SoundController.m_pIns.PlaySoundByName(WeaponSoundName[heroType - 1]);

        // Invoke finds the method by its name string, so renaming continueAttack2 silently stops
        // the follow-up call; the delay is RoleControl's AttackSpace.
        this.Invoke("continueAttack2", RoleControl.m_pIns.AttackSpace);
    }

    private void continueAttack2()
    {
        RoleControl.m_pIns.ContinueAttack2();
    }

    public void _event_ShakeCamera()
    {
        // Does nothing outside the Titan state or while the game is paused.
        if (!RoleRunLogic.m_pIns.BeInTitan || GameUIController.m_pIns.m_PauseGame) return;

        Vector3 v3 = CameraFocus.m_pIns.transform.localRotation.eulerAngles;

        // The sign alternates on each shake: after a negative offset it picks one between 1 and
        // ShakeFactor, otherwise one between -ShakeFactor and -1. Because lastShakeOffset starts
        // at -1, the first shake picks a positive value.
        if (lastShakeOffset < 0.0f)
        {
            lastShakeOffset = UnityEngine.Random.Range(1, Singleton<TitanLogicClient>.Instance.ShakeFactor);
        }
        else
        {
            lastShakeOffset = UnityEngine.Random.Range(-1 * Singleton<TitanLogicClient>.Instance.ShakeFactor, -1);
        }

        CameraFocus.m_pIns.transform.localRotation = Quaternion.Euler(v3.SetZ(lastShakeOffset));

        GameObject eff = PrefabInterface.m_pIns.PlayEffectOneShot(1, RoleControl.m_pIns.transform.position);
        // Setting the parent keeps the effect's world position, so the offset below is added in
        // the role's local space and the effect then moves with the role.
        eff.transform.parent = RoleControl.m_pIns.transform;
        eff.transform.localPosition += new Vector3(0, 0.1f, 0.3f);

        SoundController.m_pIns.PlaySoundByName("Giant");
    }
    private float lastShakeOffset = -1.0f;

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so the static event does not go
        // on calling a disabled component.
        RoleRunLogic.OnTitanStateChange += onTitanStateChangeHandler;
    }

    private void OnDisable()
    {
        RoleRunLogic.OnTitanStateChange -= onTitanStateChangeHandler;
    }

    private void onTitanStateChangeHandler(bool _beInTitanState)
    {
        // Only entering the Titan state is handled; leaving it does nothing here.
        if (_beInTitanState)
        {
            MainPanelLogic.m_pIns.PlayTiTanAnim();
            SoundController.m_pIns.PlaySoundByName("bottle");

            if (null != m_ExpressionLogicObj && !RoleControl.m_pIns.m_bDash)
            {
                m_ExpressionLogicObj.MadeAFaceReset();
            }
        }
    }

    public List<Renderer> GetModelRendererLst()
    {
        // Returns the live list, so renderers that SwitchCloth adds later are visible through the
        // same reference.
        return m_HeroRenderers;
    }

    public void SwitchCloth(HeroSuitManager _heroSuitManager)
    {
        // Each suit root with a child contributes its first child's renderer, taken from
        // SpecialSuit.SuitRender when that child has no Renderer. Duplicates are skipped and
        // nothing is removed, so the list only grows. m_HeroRenderers must not be null.
        List<GameObject> tempList = _heroSuitManager.HeroSuitRoot;

        if (null != tempList)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].transform.childCount > 0)
                {
                    Transform suitTrans = tempList[i].transform.GetChild(0);

                    Renderer suitRender;
                    if (suitTrans.GetComponent<Renderer>() == null)
                    {
                        suitRender = suitTrans.GetComponent<SpecialSuit>().SuitRender;
                    }
                    else
                    {
                        suitRender = suitTrans.GetComponent<Renderer>();
                    }
                    if (!m_HeroRenderers.Contains(suitRender))
                    {
                        m_HeroRenderers.Add(suitRender);
                    }
                }
            }
        }
        if (_heroSuitManager.RoleType == GameLogicNew.RoleLogicNew.HeroType.BHFather)
        {
            m_ExpressionLogicObj.MadeAFaceReset();
        }
    }
}
