/*
 * Runs the upgrade panel. It shows the current hero's coins, gems, level info, properties and
 * skill text, and it upgrades the hero one step or, through PayManager, all the way at once. Each
 * successful upgrade replaces the level-up effect under the role model and redraws the view.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogicNew.RoleLogicNew;

/// <summary>
/// 角色升级界面：显示当前角色等级、属性与技能，升级一级或一键满级(计费)
/// </summary>
public class UpgradePanelLogic : BaseWin
{
    private static UpgradePanelLogic _pIns = null;
    public static UpgradePanelLogic m_pIns
    {
        get
        {
            if (null == _pIns)
            {
                // _pIns is assigned only in Awake; this getter asks UILogic to register the panel
                // and then returns whatever _pIns holds afterwards.
                UILogic.m_pIns.RegistPanel(PANEL_NAME.UPGRADE_PANEL, "UpgradePanel");
            }
            return _pIns;
        }
        private set
        {
            _pIns = value;
        }
    }

    public UILabel TotalCoinsTxt;
    public UILabel TotalGemsTxt;
    public UpgradeView UpgradeViewObj;
    public PropertyViewManager PropertyViewManagerObj;

    private GameObject levelUpEff;

    void Awake()
    {
        m_pIns = this;
        GameRunningData.m_pIns.RegistUpgrade(this);
    }

    public void BindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        ExMethod.SetText(TotalCoinsTxt, _currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        ExMethod.SetText(TotalGemsTxt, _currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);

        // Shows the current values first, then subscribes. Each call adds another pair of
        // handlers, and none are removed here.
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(TotalCoinsTxt, _currencyValue);
        };
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) =>
        {
            ExMethod.SetText(TotalGemsTxt, _currencyValue);
        };
    }

    public void InitShow()
    {
        show(GameRunningData.m_pIns.CurHeroType);
    }

    private void show(int _heroType)
    {
        UpgradeViewObj.ShowProInfo(_heroType);
        UpgradeViewObj.ShowSkillDescTxt(_heroType);
        PropertyViewManagerObj.ShowProInfo(_heroType);
    }

    /// <summary>
    /// 升一级（货币不足时弹出购买提示）
    /// </summary>
    public void Invoke_Upgrade()
    {
        // A result of -1 from the tutorial blocks the upgrade entirely.
        if (Singleton<UpgradeTutorial>.Instance.TutorialUpgrade() == -1)
        {
            return;
        }
        int heroType = GameRunningData.m_pIns.CurHeroType;
        // The upgrade is requested with RolePropertyType.HP; when it returns false, only the
        // button sound plays here.
        if (GameRunningData.m_pIns.UpgradeHeroSkill(heroType, RolePropertyType.HP))
        {
            showLevelUpEff();
            InitShow();
            CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
            // The max-level notice appears on the upgrade that reaches the top level.
            if (UpgradeViewObj.AchieveMaxLevel(heroType))
            {
                PopPackageLogic.m_pIns.ShowMaxLevel();
            }
        }
        else
        {
            SoundController.m_pIns.PlaySoundByName("Button");
        }
    }

    public void Invoke_UpgradeAllByOneClick()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        PayManager.m_pIns.Invoke_UpgradeAllByOneClick();
    }

    /// <summary>
    /// Redraws for the hero type the caller passes, not for GameRunningData's current hero.
    /// </summary>
    public void UpgradeAllByOneClickSuccess(int _heroType)
    {
        showLevelUpEff();
        show(_heroType);
    }

    public void DestroyLevelUpEff()
    {
        if (levelUpEff != null)
        {
            Destroy(levelUpEff);
            levelUpEff = null;
        }
    }

    public void Invoke_Return()
    {
        Singleton<UpgradeTutorial>.Instance.UpgradePanelReturnTutorial();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    private void showLevelUpEff()
    {
        // Removes any previous effect first, so levelUpEff keeps at most one effect.
        DestroyLevelUpEff();
        levelUpEff = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_ROLELEVELUP, false);
        levelUpEff.transform.parent = RoleModel.m_pIns.UpgradeEffect.transform;
        levelUpEff.transform.localPosition = Vector3.zero;
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }
}
