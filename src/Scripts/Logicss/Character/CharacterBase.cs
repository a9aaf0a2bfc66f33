/*
 * Drives the character panel for one hero at a time. ShowModel first hides the previously shown
 * model and takes the given model as RoleModelObj. It then fills the name, state, level, HP hearts
 * and skill text, and plays an appearance clip chosen from the hero's previewed suit. CurRoleType,
 * set in ShowModel, keys every lookup in ShowSkillDescTxt. ChangeModel and ResetModel scale and
 * move that same model between the upgrade layout and the character layout, so they expect
 * ShowModel to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;
using UnityEngine;

//all role character base info
//include infor content and transform
public class CharacterBase : MonoBehaviour
{
    [HideInInspector] public GameObject RoleModelObj;
	public GameObject ActiveCharacter;
	public GameObject UnlockCharacter;
	public GameObject EquipCharacter;
	public UILabel HeroNameTxt;
	public UILabel HeroSkillDes;
	public UILabel HeroUnlockDes;
	public UILabel HeroCurLevel;
	public UILabel HeroUnlockGoldText;
	public UILabel HeroUnlockGemText;
	/// <summary>
	/// Only ShowModel assigns this. The value -1 from the backing field means no hero has been
	/// shown yet.
	/// </summary>
	public int CurRoleType { private set
        {
            if (curRoleType != value)
            {
                curRoleType = value;
            }
        } get { return curRoleType; } }
	private int curRoleType = -1;

    private IDictionary<int, GameObject> cacheMap = new Dictionary<int, GameObject>();//fist is roletype, second is spawnObj

    /// <summary>
    /// Pairs a role type with a suit index. It is used as a dictionary key, and the struct's
    /// default value equality compares both fields.
    /// </summary>
    private struct roleSuit
    {
        public int RoleType, SuitNum;
        public roleSuit(int _r, int _s) {
            RoleType = _r;
            SuitNum = _s;
        }
    }
    /// <summary>
    /// Maps a role and previewed suit to an appearance clip number. Pairs not listed fall back to 1
    /// in getRoleSuit2Appear. For example, role 3 with suit 2 gives 2, which plays "Appear2".
    /// </summary>
    private static readonly IDictionary<roleSuit, int> roleSuitSpecialAppear = new Dictionary<roleSuit, int>
    {
        { new roleSuit(1, 2), 2},
        { new roleSuit(3, 2), 2},
        { new roleSuit(4, 2), 2},
        { new roleSuit(5, 2), 2},
        { new roleSuit(8, 2), 2}
    };

    [SerializeField] private UISprite[] hpHeartSpr;
    [SerializeField] private Transform hpRootTran;
    /// <summary>
    /// Sets the local position of the heart row, keyed by maximum HP from 4 to 9. Any other maximum
    /// leaves the row where it is.
    /// </summary>
    private static readonly IDictionary<int, Vector3> hPNumPosMap = new Dictionary<int, Vector3>
    {
        {4, new Vector3(29.9f, 4.1f, 0f)},
        {5, new Vector3(17.12f, 4.1f, 0f)},
        {6, new Vector3(4.68f, 4.1f, 0f)},
        {7, new Vector3(-9.9f, 4.1f, 0f)},
        {8, new Vector3(-23.3f, 4.1f, 0f)},
        {9, new Vector3(-36.32f, 4.1f, 0f)},
    };

    /// <summary>
    /// These are the model positions for the character layout (used by ResetModel) and the upgrade
    /// layout (used by ChangeModel).
    /// </summary>
    private static readonly Vector3 characterPanelpos = new Vector3(0.21f, -0.85f, 0), upgradePanelPos = new Vector3(1.28f, 1.2f, 0);

    public virtual void ShowModel(HeroInfoBase _heroInfo, DynamicAnimControl4Hero _heroModel, CharacterPanelRolePossAnim _posAnim)
    {
        // Hides the old model before RoleModelObj is replaced, otherwise it would stay visible
        // with no reference left to hide it.
        hideRoleModel();
        RoleModelObj = _heroModel.gameObject;
        HeroNameTxt.SetText(_heroInfo.NewRolePropertyConfigInfoObj.Name);
        // Must be set before ShowSkillDescTxt runs, because that method reads CurRoleType for
        // every lookup.
        CurRoleType = _heroInfo.ThisRoleType;

        showRoleStats(_heroInfo);//check status
        ShowSkillDescTxt();

        RoleModelObj.SetActive(true);
        DynamicAnimControl4Hero anim = _heroModel;
        // Index 1 plays "Appear", and any index above 1 appends the number. For example, 2 plays
        // "Appear2". Index 0 plays no clip.
        int suitIndex = getRoleSuit2Appear(CurRoleType);
        switch (suitIndex)
        {
            case 0:
                break;
            case 1:
                anim.Play("Appear");
                break;
            default:
                anim.Play("Appear" + suitIndex);
                break;
        }

        // The position animation is optional, so a null skips only the pose step.
        if(_posAnim!=null)
        {
            _posAnim.AppearPoss();
        }
    }

    private int getRoleSuit2Appear(int _role) {
        // The suit comes from SuitManager's PreviewSuitIndex for this role, and is combined with
        // the role to look up the table.
        int curSuitIndex = Singleton<SuitManager>.Instance.PreviewSuitIndex(_role);
        if (roleSuitSpecialAppear.ContainsKey(new roleSuit(_role, curSuitIndex)))
            return roleSuitSpecialAppear[new roleSuit(_role, curSuitIndex)];
        else return 1;
    }

    private void showRoleStats(HeroInfoBase _heroInfo)
    {
		// All three state panels are hidden first so exactly one is active afterwards. Any state
		// other than the three listed shows the unlock panel without setting its price.
		ActiveCharacter.SetActive(false);
		UnlockCharacter.SetActive(false);
		EquipCharacter.SetActive(false);
        switch (_heroInfo.RoleRunningInfoObj.HeroState)
        {
		case HERO_STATE.UNLOCK:
			UnlockCharacter.SetActive(true);
			changeHeroUnlockMoney(_heroInfo.NewRolePropertyConfigInfoObj.UnlockCondition, _heroInfo.NewRolePropertyConfigInfoObj.UnlockNum);
			break;

		case HERO_STATE.EQUIP:
			EquipCharacter.SetActive(true);
			break;

		case HERO_STATE.ACTIVE:
			ActiveCharacter.SetActive(true);
			break;

		default:
			UnlockCharacter.SetActive(true);
			break;
		}
    }

    private void changeHeroUnlockMoney(ChipType _canditon, int _num)
    {
		// Both labels are reset to 0 so the currency that is not used reads 0. Coin goes to the
		// gold label, and every other ChipType goes to the gem label.
		HeroUnlockGoldText.SetText(0);
		HeroUnlockGemText.SetText(0);
		if (_canditon.Equals(ChipType.Coin))
		{
			HeroUnlockGoldText.SetText(_num);
		}
		else
		{
			HeroUnlockGemText.SetText(_num);
		}
    }

    private void hideRoleModel()
    {
        if(RoleModelObj != null)
        {
            RoleModelObj.SetActive(false);
        }
    }

    public virtual void HideModel()
    {
        hideRoleModel();
    }

	public void ShowSkillDescTxt()
	{
        // CurRoleType must be a key in LoadedHeroInfoMap, otherwise the indexer throws.
        RoleRunningInfoBase _runningInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[CurRoleType].RoleRunningInfoObj;
        int curLevel = _runningInfo.GetPropertyCurLevel(RolePropertyType.HP);
        // The bracket markup colours the current level. For example, level 5 of 10 renders as
        // "Lv:[ffff00]5[-]/10".
        HeroCurLevel.SetText("Lv:[ffff00]"+ curLevel + "[-]/" + RolePropertyManager.m_pIns.GetCurMaxRoleLevel(CurRoleType));

        int maxLevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(CurRoleType);
        float curHp = RolePropertyManager.m_pIns.GetHeroPropertyLevelMap(CurRoleType)[RolePropertyType.HP];
        float maxHp = RolePropertyManager.m_pIns.GetHeroPropertyLevelMapByLevel(CurRoleType, maxLevel)[RolePropertyType.HP];
        // A heart is active when its index is below maxHp, and it is filled when its index is
        // below curHp. For example, with curHp 4 and maxHp 6, hearts 0–3 are filled, 4–5 are
        // empty, and any beyond 5 are hidden.
        for (int i = 0; i < hpHeartSpr.Length; i++)
        {
            hpHeartSpr[i].gameObject.SetActive(i < maxHp);
            hpHeartSpr[i].spriteName = (i < curHp) ? "Icon_Blood1" : "Icon_Blood2";
        }
        // The cast truncates, so a maximum of 6.5 uses the entry for 6.
        if (hPNumPosMap.ContainsKey((int) maxHp))
            hpRootTran.localPosition = hPNumPosMap[(int)maxHp];

        HeroSkillDes.SetText(SkillLogicManager.m_pIns.GetRoleSkill(CurRoleType).SkillIntroduce);
	}

    public void ChangeModel()
    {
        // RoleModel creates the models at scales between 3.2 and 4. Because of the greater-than-3
        // check, a second ChangeModel call does not shrink the model again. Roles 1, 4, 5 and 8
        // use 0.7 and the others use 0.6. For example, a model at scale 3.4 for role 2 becomes
        // 2.04.
        if (RoleModelObj.transform.localScale.x > 3) {
            int curRole = CharacterPanelLogic.m_pIns.PreSeeRoleType;
            if (curRole == 1 || curRole == 4 || curRole == 5 || curRole == 8)
                RoleModelObj.transform.localScale = RoleModelObj.transform.localScale * 0.7f;
            else
                RoleModelObj.transform.localScale = RoleModelObj.transform.localScale * 0.6f;
            RoleModelObj.GetComponent<HeroSuitManager>().SetUpgradeScale();
        }
        RoleModelObj.transform.localPosition = upgradePanelPos;
        RoleModelObj.transform.localRotation = Quaternion.identity;
    }

    public void ResetModel()
    {
        // The division runs without any check, so each call enlarges the model. It only restores
        // the original size after a matching ChangeModel call for the same PreSeeRoleType.
        int curRole = CharacterPanelLogic.m_pIns.PreSeeRoleType;
        if (curRole == 1 || curRole == 4 || curRole == 5 || curRole == 8)
            RoleModelObj.transform.localScale = RoleModelObj.transform.localScale / 0.7f;
        else
            RoleModelObj.transform.localScale = RoleModelObj.transform.localScale / 0.6f;

        RoleModelObj.transform.localPosition = characterPanelpos;
        RoleModelObj.transform.localRotation = Quaternion.identity;
        RoleModelObj.GetComponent<HeroSuitManager>().ResetCharacterScale();
    }

    public void FullSeeHide()
    {
        // Replaces the skill and level labels with fixed full-level preview text. ShowSkillDescTxt
        // restores the live values.
        HeroSkillDes.SetText("满级预览");
        HeroCurLevel.SetText("LV:30");
    }
}
