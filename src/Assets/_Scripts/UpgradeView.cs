/*
 * Fills the hero upgrade panel from the hero record in GameRunningData and from
 * RolePropertyManager. ShowProInfo shows the name, the current level (the HP property level) and
 * the reachable max, including previewed cloth. It then shows either the upgrade cost or the
 * max-level state. It also stores the owned-cloth cap in the static MAXLEVEL, which
 * AchieveMaxLevel compares against, so AchieveMaxLevel reflects a hero only after ShowProInfo has
 * run for that hero. ShowSkillDescTxt fills four skill slots and marks each unlocked when its
 * unlock level is at most the current level.
 */
using UnityEngine;

public class UpgradeView : MonoBehaviour
{

    public UILabel HeroNameTxt;

    public UILabel CurLevelTxt;

    public UILabel MaxLevelTxt;

    public UILabel[] CurrencyTxt;

    public GameObject[] CurrencyRoot;

    public GameObject IsMaxLevel;

    public GameObject GetMaxLevelAward;

    public GameObject yuan;

    public GameObject[] UpLevelBtn;
    /// <summary>
    /// Static, so it is shared by every UpgradeView. It holds 30 until ShowProInfo first overwrites
    /// it.
    /// </summary>
    static int MAXLEVEL = 30;


    public void ShowProInfo(int _heroType)
    {

        NewRoleConfig curSon = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].NewRolePropertyConfigInfoObj;
        GameLogicNew.RoleLogicNew.RoleRunningInfoBase sonInfoBaseObj = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].RoleRunningInfoObj;
        int Curlevel = sonInfoBaseObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP);

        // The displayed cap counts previewed cloth, but MAXLEVEL below counts owned cloth only.
        // For example, the label can read "/30" while MAXLEVEL is 25, and at level 25 the panel
        // still switches to the max-level state.
        int Maxlevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(_heroType);

        MAXLEVEL = RolePropertyManager.m_pIns.GetTrueMaxRoleLevel(_heroType);

        ExMethod.SetText(HeroNameTxt, curSon.Name);
        // The bracketed hex codes and [-] are NGUI label color tags that wrap the "Lv." text and
        // the level number.
        ExMethod.SetText(CurLevelTxt, "[023400]Lv.[-][ff3600]" + Curlevel + "[-]");
        ExMethod.SetText(MaxLevelTxt, "/" + Maxlevel);

        // The cost comes from the current level's row and is read before the max check. That row
        // must exist even at max level, or GetRoleProperty returns null and this line throws.
        CurrencyTypeValuePair[] needCurrency = GameRunningData.m_pIns.GetNeedCurrencyArr(RolePropertyManager.m_pIns.GetRoleProperty(_heroType, Curlevel).UpgradeCurrencyType,RolePropertyManager.m_pIns.GetRoleProperty(_heroType, Curlevel).UpgradeCurrencyNeed);
        if (Curlevel < MAXLEVEL)
        {
            IsMaxLevel.SetActive(false);
            GetMaxLevelAward.SetActive(false);
            yuan.SetActive(true);
            UpLevelBtn[0].SetActive(true);
            UpLevelBtn[1].SetActive(true);
            // Both currency slots are hidden first, so only currencies listed in needCurrency
            // appear. Gold goes to slot 0 and any other currency to slot 1; if several non-gold
            // entries exist, the last one is shown.
            CurrencyRoot[1].SetActive(false);
            CurrencyRoot[0].SetActive(false);
            for (int i = 0; i < needCurrency.Length; i++)
            {
                if (needCurrency[i].CurrencyType == CURRENCY_TYPE.GOLD)
                {
                    ExMethod.SetText(CurrencyTxt[0], needCurrency[i].CurrencyValue);
                    CurrencyRoot[0].SetActive(true);
                }
                else
                {
                    ExMethod.SetText(CurrencyTxt[1], needCurrency[i].CurrencyValue);
                    CurrencyRoot[1].SetActive(true);
                }
            }
        }
        else
        {
            // At or above MAXLEVEL, the cost display is left as it was, and the upgrade buttons
            // are hidden in favour of the max-level marker and award.
            IsMaxLevel.SetActive(true);
            GetMaxLevelAward.SetActive(true);
            yuan.SetActive(false);
            UpLevelBtn[0].SetActive(false);
            UpLevelBtn[1].SetActive(false);
        }

    }

    [SerializeField]
    SkillItem[] skillItems;//角色技能扼要说明

    public void ShowSkillDescTxt(int _heroType)
    {
        GameLogicNew.RoleLogicNew.RoleRunningInfoBase sonInfoBaseObj = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].RoleRunningInfoObj;
        int Curlevel = sonInfoBaseObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP);
        NewRoleSkill curConfig = SkillLogicManager.m_pIns.GetRoleSkill(_heroType);
        // Fills exactly four slots, so skillItems must hold at least four entries. Each slot's
        // unlocked flag is its unlock level compared with the current HP level.
        for (int i = 0; i < 4; i++)
        {
            switch (i)
            {
                case 0:
                    skillItems[i].Init(curConfig.SkillType_1, curConfig.SkillParam_1, curConfig.UnlockLevel_1, curConfig.UnlockLevel_1 <= Curlevel);
                    break;
                case 1:
                    skillItems[i].Init(curConfig.SkillType_2, curConfig.SkillParam_2, curConfig.UnlockLevel_2, curConfig.UnlockLevel_2 <= Curlevel);
                    break;
                case 2:
                    skillItems[i].Init(curConfig.SkillType_3, curConfig.SkillParam_3, curConfig.UnlockLevel_3, curConfig.UnlockLevel_3 <= Curlevel);
                    break;
                case 3:
                    skillItems[i].Init(curConfig.SkillType_4, curConfig.SkillParam_4,curConfig.UnlockLevel_4, curConfig.UnlockLevel_4 <= Curlevel);
                    break;
            }
        }
    }

    public bool AchieveMaxLevel(int _heroType)
    {
        GameLogicNew.RoleLogicNew.RoleRunningInfoBase sonInfoBaseObj = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].RoleRunningInfoObj;
        int Curlevel = sonInfoBaseObj.GetPropertyCurLevel(GameLogicNew.RoleLogicNew.RolePropertyType.HP);
        // Compares against MAXLEVEL as last set by ShowProInfo, which may have been for a
        // different hero if ShowProInfo has not yet run for this one.
        if (Curlevel < MAXLEVEL)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
