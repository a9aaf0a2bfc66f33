/*
 * A singleton registered in Awake. It keeps the hero models built by RoleModel and forwards
 * display calls to the one CharacterBase given through Init. Start caches each model's components
 * in parallel lists, so index i belongs to role type i+1. The public role-based methods take
 * 1-based role types and subtract one. Init must run before any method that uses Character, which
 * includes every show, hide and layout call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;

public class CharacterManager : MonoBehaviour {

    public static CharacterManager m_pIns = null;
    private void Awake()
    {
        m_pIns = this;
    }

    private CharacterBase Character;

    public int CurShowRoleType { get { return curShowRoleType; } private set { curShowRoleType = value; } }
    private int curShowRoleType;

    private List<GameObject> HeroCircleLst = new List<GameObject>();
    private List<GameObject> HeroModelLst = new List<GameObject>();
    private IList<CharacterPanelRolePossAnim> HeroPosAnimLst = new List<CharacterPanelRolePossAnim>();
    private IList<HeroSuitManager> HeroSuitLst = new List<HeroSuitManager>();
    private IList<DynamicAnimControl4Hero> HeroAnimLst = new List<DynamicAnimControl4Hero>();

    void Start()
    {
        // RoleModel's getter builds the models on first access, so this works whichever Awake or
        // Start ran first. Only the references are added to this list.
        HeroModelLst.AddRange(RoleModel.m_pIns.HeroModelLst);

        for (int i = 0; i < HeroModelLst.Count; i++)
        {
            HeroPosAnimLst.Add(HeroModelLst[i].GetComponent<CharacterPanelRolePossAnim>());
            HeroSuitLst.Add(HeroModelLst[i].GetComponent<HeroSuitManager>());
            // Each position animation receives its 1-based role type.
            HeroPosAnimLst[i].Init(i + 1);
            HeroAnimLst.Add(HeroModelLst[i].GetComponent<DynamicAnimControl4Hero>());
        }
    }

    public void Init(CharacterBase _character)
    {
        Character = _character;
    }
	
    /// <summary>
    /// This indexer and GetPosAnim take a 0-based index, unlike the role-type methods below.
    /// </summary>
    public GameObject this[int _index]
    {
        get { return HeroModelLst[_index]; }
    }

    public CharacterPanelRolePossAnim GetPosAnim(int _index)
    {
        return HeroPosAnimLst[_index];
    }

    public int GetHeroCount()
    {
        return HeroModelLst.Count;
    }

    public void ShowCurHeroModel(int _curShowRoleType)
    {
        CurShowRoleType = _curShowRoleType;
        // Every model is deactivated first. ShowModel then reactivates only the chosen one.
        HideAll();
        Character.ShowModel(GameRunningData.m_pIns.LoadedHeroInfoMap[CurShowRoleType], HeroAnimLst[CurShowRoleType - 1],HeroPosAnimLst[CurShowRoleType -1]);
        // Wings show when the role is at maximum level or when the local flag
        // "ThisRoleClickFullLevel" plus the role type equals 1. An unset flag reads as 0.
        if (GameRunningData.m_pIns.RoleLevelMax(CurShowRoleType) || LocalInfoLogic.m_pIns.GetInt("ThisRoleClickFullLevel" + CurShowRoleType,0) == 1)
        {
            ShowHeroWing();
        }
        else
        {
            HideHeroWing();
        }

    }

    public void ShowHeroWing()
    {
        HeroPosAnimLst[CurShowRoleType - 1].ShowWing();
    }

    public void HideHeroWing() {
        HeroPosAnimLst[CurShowRoleType - 1].HideWing();
    }

    public void HideThisHeroWing(int _heroIndex) {
        // Takes a 1-based hero index, like the role-type methods.
        HeroPosAnimLst[_heroIndex-1].HideWing();
    }

    public void ShowFullSee()
    {
        Character.FullSeeHide();
    }

    public void UpdatePreviewSee()
    {
        Character.ShowSkillDescTxt();
    }

    public void ChangeThisSuit(int _role, CLOTH_INDEX_TYPE _index)
    {
        HeroSuitLst[_role - 1].ChangeSuit(_index,false,false);
    }

    public void ChangeOneRoleSuit(int _hero,CLOTH_INDEX_TYPE _index)
    {
        HeroSuitLst[_hero- 1].ChangeSuit(_index, false, false);
    }

    public Transform GetCurRole()
    {
        return Character.RoleModelObj.transform;
    }

    public void HideAll()
    {
        Character.HideModel();

        for (int i = 0; i < HeroModelLst.Count; i++)
        {
            HeroModelLst[i].SetActive(false);
        }
    }
    public void ChangeModel() {
        Character.ChangeModel();
    }

    public void ResetModel() {
        Character.ResetModel();
    }

    public void ShowHeroDetailInfoModel(int _roleType, bool _isMaxLevel, string _decorateInfo) {

        CurShowRoleType = _roleType;
        HideAll();
        Character.ShowModel(GameRunningData.m_pIns.LoadedHeroInfoMap[CurShowRoleType], HeroAnimLst[CurShowRoleType - 1], HeroPosAnimLst[CurShowRoleType - 1]);
        if (_isMaxLevel)
        {
            ShowHeroWing();
        }
        else
        {
            HideHeroWing();
        }

        // The decoration string is a 1-based suit number turned into a single bit. For example,
        // "3" gives 1 << 2 = 4. A non-numeric string makes int.Parse throw before the suit
        // changes.
        CLOTH_INDEX_TYPE _cloth = (CLOTH_INDEX_TYPE)(1 << (int.Parse(_decorateInfo) - 1));
        ChangeOneRoleSuit(CurShowRoleType, _cloth);
    }
}
