/*
 * Swaps the hero model shown under this object's transform. Models that were already built are
 * kept as inactive objects in cacheMap, so returning to a role reuses its instance. InitRoleModel
 * picks or creates the model, announces it, reads its RoleAnimEvent references, passes its
 * renderers to SpeedManager and places it at the root's origin. SetHeroRender and SetHeroWing are
 * public and can also run on their own against CurrentModel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class ModelLogic : MonoBehaviour
{
    [HideInInspector]
    public Transform ModelRoot;
    [HideInInspector]
    public GameObject CurrentModel;
    [HideInInspector]
    public Renderer[] CurrentRenderer;
    [HideInInspector]
    public GameObject CurrentLaserEffect;
    [HideInInspector]
    public Transform CurrentRolePosTransform;
    [HideInInspector]
    public RoleAnimEvent CurrentAnimEvent;
    private ExpressionLogic expressionLogicObj;
    [HideInInspector]
    public Transform CurrentHPTipTrans;

    /// <summary>
    /// Keyed by the model name up to the first '(', so an instance named "X(Clone)" is stored under
    /// "X". Lookups use the uppercased role ID, so a cache hit needs an uppercase prefab name.
    /// </summary>
    private IDictionary<string, GameObject> cacheMap = new Dictionary<string, GameObject>();

    /// <summary>
    /// 模型改变事件
    /// </summary>
    public static event Action<GameObject> OnModelChangeEvent;

    private void Awake()
    {
        ModelRoot = transform;
    }

    public void InitRoleModel(string _roleID)
    {
        ModelRoot.localScale = Vector3.one;

        // This test runs before uppercasing, so the prefix check uses the ID as passed. localScale
        // is reset even when the model is unchanged.
        if (CurrentModel != null && CurrentModel.name.StartsWith(_roleID))
        {
            return;
        }

        _roleID = _roleID.ToUpper();

        if (cacheMap.ContainsKey(_roleID))
        {
            //改变当前模型
            if (CurrentModel != null)
            {
                CurrentModel.SetActive(false);
                // The outgoing model is parked in the cache before the wanted one is taken out and
                // its entry removed.
                cacheMap.Add(CurrentModel.name.Split('(')[0],CurrentModel);             
            }
            CurrentModel = cacheMap[_roleID];
            cacheMap.Remove(_roleID);
            CurrentModel.SetActive(true);
        }
        else
        {
            //改变当前模型
            if (CurrentModel != null)
            {
                CurrentModel.SetActive(false);
                cacheMap.Add(CurrentModel.name.Split('(')[0], CurrentModel);                       
            }

            // Not cached: loaded from Resources at Prefabs/Hero/<ID> and instantiated.
            CurrentModel = Instantiate(Resources.Load("Prefabs/Hero/" + _roleID, typeof(GameObject))) as GameObject;
        }
        
       
        
        // Listeners receive the new model before it is parented, positioned or given its
        // renderers.
        if (OnModelChangeEvent != null)
        {
            OnModelChangeEvent(CurrentModel);
        }
        RoleAnimEvent roleAnimEvent = CurrentModel.GetComponent<RoleAnimEvent>();       

        SetHeroRender();

        CurrentAnimEvent = roleAnimEvent.m_RoleAnimEvent;
        CurrentLaserEffect = roleAnimEvent.m_LaserEffect;
        CurrentRolePosTransform = roleAnimEvent.m_RolePosObj;
        CurrentHPTipTrans = roleAnimEvent.HPTipRootTrans;
        RoleControl.m_pIns.m_animation = roleAnimEvent.CurAnimDynamic;

        CurrentModel.transform.parent = ModelRoot;
        CurrentModel.transform.localPosition = new Vector3(0,0,0);
        ModelRoot.transform.localRotation = Quaternion.identity;
        CurrentModel.transform.localRotation = Quaternion.identity;

        // For IronFaceMan previews the face reset is skipped and expressionLogicObj keeps its
        // earlier value.
        if (CharacterPanelLogic.m_pIns.PreSeeRoleType != RoleLogicNew.HeroType.IronFaceMan)
        {
            if ((expressionLogicObj = CurrentModel.GetComponent<ExpressionLogic>()) != null)
            {
                expressionLogicObj.MadeAFaceReset();
            }
        }

        SetHeroWing();
    }

    public void SetHeroRender()
    {
        RoleAnimEvent roleAnimEvent = CurrentModel.GetComponent<RoleAnimEvent>();
        roleAnimEvent.SwitchCloth(CurrentModel.GetComponent<HeroSuitManager>()); ;
        List<Renderer> rendererList = roleAnimEvent.GetModelRendererLst();
        // Each call builds a new array from the renderer list, replacing the previous
        // CurrentRenderer.
        CurrentRenderer = new Renderer[rendererList.Count];
        for (int i = 0; i < rendererList.Count; i++)
        {
            CurrentRenderer[i] = rendererList[i];
        }
        SpeedManager.m_pIns.SetRenderer(CurrentRenderer);
    }

    public void SetHeroWing()
    {
        // The wing shows only when RoleLevelMax returns true for the current hero type.
        if (GameRunningData.m_pIns.RoleLevelMax(GameRunningData.m_pIns.CurHeroType))
        {
            CurrentModel.GetComponent<Hero>().ShowHeroWing();
        }
        else
        {
            CurrentModel.GetComponent<Hero>().HideHeroWing();
        }
    }
    /// <summary>
    /// Resets the face of whichever model's ExpressionLogic was last stored, if there is one.
    /// </summary>
    public void GameStart()
    {
        if (expressionLogicObj != null)
        {
            expressionLogicObj.MadeAFaceReset();
        }
    }
}
