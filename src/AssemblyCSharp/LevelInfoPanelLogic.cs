/*
 * Fills the pre-level info panel each time it is enabled from GameRunningData.LevelConfig. The
 * panel shows the level name, three goal lines, a preview of an unlockable suit and, for each star
 * count, which box type can be won. While enabled, the gold and gem labels follow the currency
 * change events; OnDisable and OnDestroy remove those handlers again. Invoke_StartGame writes the
 * chosen begin items into LevelStatistic, consumes them through LevelIBItemManager, and only then
 * starts the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 关卡说明面板
/// </summary>
public class LevelInfoPanelLogic : BaseWin
{

    /// <summary>
    /// 关卡名称文本
    /// </summary>
    [SerializeField]
    private UILabel levelName;

    /// <summary>
    /// 第一关卡目标文本
    /// </summary>
    [SerializeField]
    private UILabel firstGoalDesc;

    /// <summary>
    /// 第二关卡目标文本
    /// </summary>
    [SerializeField]
    private UILabel secondGoalDesc;

    /// <summary>
    /// 第三关卡目标文本
    /// </summary>
    [SerializeField]
    private UILabel thirdGoalDesc;

    /// <summary>
    /// 装备图像
    /// </summary>
    [SerializeField]
    private UISprite suitSpr;

    /// <summary>
    /// 装备名称文本
    /// </summary>
    [SerializeField]
    private UILabel suitName;

    /// <summary>
    /// 第一的额外道具
    /// </summary>
    [SerializeField]
    private LevelBeginItem firstLevelBeginItem;

    /// <summary>
    /// 第二的额外道具
    /// </summary>
    [SerializeField]
    private LevelBeginItem secondLevelBeginItem;

    /// <summary>
    /// 第三的额外道具
    /// </summary>
    [SerializeField]
    private LevelBeginItem thirdLevelBeginItem;

    /// <summary>
    /// 关卡配置信息
    /// </summary>
    private LevelConfig levelConfig;

    // 关卡金币数
    public UILabel TotalCoinsTxt;
    //关卡钻石数
    public UILabel TotalGemsTxt;

    /// <summary>
    /// 一星可获得宝箱标致
    /// </summary>
    [SerializeField]
    private GameObject[] oneStarAwardIcon;

    /// <summary>
    /// 二星可获得宝箱标致
    /// </summary>
    [SerializeField]
    private GameObject[] twoStarAwardIcon;

    /// <summary>
    /// 三星可获得宝箱标致
    /// </summary>
    [SerializeField]
    private GameObject[] threeStarAwardIcon;

    /// <summary>
    /// 三星可100%获得宝箱
    /// </summary>
    [SerializeField]
    private GameObject hundredPercentGet;

    /// <summary>
    /// 三星有机会获得宝箱
    /// </summary>
    [SerializeField]
    private GameObject haveOpportunityGet;
    
    /// <summary>
    /// Set by Awake to the most recently awakened instance.
    /// </summary>
    public static LevelInfoPanelLogic m_pIns = null;
    
    private void Awake()
    {
        m_pIns = this;
    }
    
    /// <summary>
    /// 返回按钮的回调
    /// </summary>
    public void Invoke_Return ()
    {
        // The back button is ignored while the tutorial runs.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringLastPanelIn();
    }
    
    private void OnEnable()
    {
        // Refreshes the display and labels every time the panel becomes active, so a level change
        // made while it was hidden shows up.
        initShow();
        bindCurStatisticsInfoShow( GameRunningData.m_pIns.CurrencyInfoMap);
    }
    private void OnDisable()
    {
        // Both OnDisable and OnDestroy unsubscribe; removing a handler that is no longer attached
        // leaves a C# event unchanged.
        deBindCurStatisticsInfoShow( GameRunningData.m_pIns.CurrencyInfoMap);
    }
    private void OnDestroy()
    {
        deBindCurStatisticsInfoShow( GameRunningData.m_pIns.CurrencyInfoMap);
    }
    private void initShow()
    {
        levelConfig = GameRunningData.m_pIns.LevelConfig;
        // With no level config, the panel keeps whatever it showed last.
        if ( null == levelConfig)
        {
            return;
        }
        levelName.SetText( levelConfig.LevelName);
        firstGoalDesc.SetText( Singleton<BoxContentManager>.Instance.GetLevelGoalConfig( levelConfig.MajorGoal).GoalDesc.Replace( "X", levelConfig.MajorParam.ToString()));
        // On boss levels the two minor goals are listed in swapped order, MinorGoal2 before
        // MinorGoal1.
        if (ExLevelGoalType.IsBoss(levelConfig.MajorGoal))
        {
            secondGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(levelConfig.MinorGoal2).GoalDesc.Replace("X", levelConfig.MinorParam2.ToString()));
            thirdGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(levelConfig.MinorGoal1).GoalDesc.Replace("X", levelConfig.MinorParam1.ToString()));
        }
        else
        {
            secondGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(levelConfig.MinorGoal1).GoalDesc.Replace("X", levelConfig.MinorParam1.ToString()));
            thirdGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(levelConfig.MinorGoal2).GoalDesc.Replace("X", levelConfig.MinorParam2.ToString()));
        }
        
        ChipType chipType = levelConfig.ClothID;
        // The suit preview is shown only for a level that offers a suit the player has not
        // unlocked yet.
        if ( ( chipType == ChipType.None) || Singleton<SuitManager>.Instance.SuitIsUnlock( chipType))
        {
            suitSpr.gameObject.SetActive( false);
        }
        else
        {
            suitSpr.gameObject.SetActive( true);
            suitName.SetText( Singleton<ClothInfo>.Instance.GetClothInfo( chipType).ClothName);
            // Suits whose role type is 6 or higher use CHARACTER_PANEL, and lower ones use
            // CHARACTER_PANEL_2; the sprite name is "Big_" plus the enum name.
            suitSpr.SetAtlas( Singleton<SuitManager>.Instance.GetRoleTypeBySuitType( chipType) >= 6 ? ATLAS_TYPE.CHARACTER_PANEL : ATLAS_TYPE.CHARACTER_PANEL_2);
            suitSpr.spriteName = "Big_" + chipType;
        }
        // Hides every box icon first, so exactly one icon per star row is lit below.
        resetAllBox();
        LevelRunningInfo curLevelInfo = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey( levelConfig.LevelID);
        LevelRewards firstBox;
        LevelRewards secondBox;
        LevelRewards thirdBox;
        // A level with no running info passes 1 as the first-star flag for all three star counts.
        // Otherwise each star count passes 1 only if IsFirstStarStateGiven is true for it.
        if ( null == curLevelInfo)
        {
            firstBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 1, 1);
            secondBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 2, 1);
            thirdBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 3, 1);
        }
        else
        {
            firstBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 1, curLevelInfo.IsFirstStarStateGiven( 1) ? 1 : 0);
            secondBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 2, curLevelInfo.IsFirstStarStateGiven( 2) ? 1 : 0);
            thirdBox = Singleton<BoxContentManager>.Instance.GetLevelBox( levelConfig.LevelID, 3, curLevelInfo.IsFirstStarStateGiven( 3) ? 1 : 0);
        }
        // The box type indexes each icon array, so the arrays must be ordered by BOX_TYPE value.
        oneStarAwardIcon[(int)firstBox.BoxType].SetActive(true);
        twoStarAwardIcon[(int)secondBox.BoxType].SetActive(true);
        threeStarAwardIcon[(int)thirdBox.BoxType].SetActive(true);
        // A JEWEL box for three stars shows the guaranteed badge; any other type shows the chance
        // badge.
        if (thirdBox.BoxType == BOX_TYPE.JEWEL)
        {
            hundredPercentGet.SetActive(true);
        }
        else
        {
            haveOpportunityGet.SetActive(true);
        }
    }
    
    /// <summary>
    /// 开始游戏按钮回调
    /// </summary>
    public void Invoke_StartGame ()
    {
        // On tutorial level 2 at dialog step 0, the game only starts once the second begin item
        // has been selected.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 0)
        {
            if (! secondLevelBeginItem.UseThisItem)
            {
                return;
            }
        }
        DialogManager.m_pIns.ResetForceClick();
        setCurItemState();
        GameUIController.m_pIns.Invoke_StartLevelGame();
    }
    /// <summary>
    /// 设置当前关卡状态
    /// </summary>
    private void setCurItemState ()
    {
        // Flags are recorded for all three items and only the selected ones are consumed; this has
        // to run before the level starts.
        LevelStatistic.m_pIns.UseExHP = firstLevelBeginItem.UseThisItem;
        LevelStatistic.m_pIns.UseExCoin = secondLevelBeginItem.UseThisItem;
        LevelStatistic.m_pIns.UseExScore = thirdLevelBeginItem.UseThisItem;

        if (firstLevelBeginItem.UseThisItem)
        {
            Singleton<LevelIBItemManager>.Instance.UseItem(LEVEL_IB_ITEM.EX_HP);
        }
        if (secondLevelBeginItem.UseThisItem)
        {
            Singleton<LevelIBItemManager>.Instance.UseItem(LEVEL_IB_ITEM.EX_COIN);
        }
        if (thirdLevelBeginItem.UseThisItem)
        {
            Singleton<LevelIBItemManager>.Instance.UseItem(LEVEL_IB_ITEM.EX_SCORE);
        }
    }
    private void bindCurStatisticsInfoShow (IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        // Writes the current values at once, because the events only report later changes.
        updateCoinTxt( (int)_currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        updateGemTxt((int)_currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += updateCoinTxt;
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += updateGemTxt;
    }
    
    private void updateCoinTxt( int _strValue)
    {
        TotalCoinsTxt.SetText( _strValue);
    }
    private void updateGemTxt(int _strValue)
    {
        TotalGemsTxt.SetText(_strValue);
    }
    
    private void deBindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange -= updateCoinTxt;
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange -= updateGemTxt;
    }

    /// <summary>
    /// 增加金币回调
    /// </summary>
    public void Invoke_AddCoin ()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        // Pushes this panel so the powerups panel can return to it. The powerups panel is opened
        // with only the gold option shown.
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.LEVELINFO_PANEL);
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem( OptionItem.Gold);
    }
    /// <summary>
    /// 增加糖果回调
    /// </summary>
    public void Invoke_AddCandy ()
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.LEVELINFO_PANEL);
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
    }
    
    /// <summary>
    /// 重置所有宝箱的显示
    /// </summary>
    private void resetAllBox ()
    {
        // Uses the first array's length for all three arrays, so they must be the same length.
        for ( int i = 0; i < oneStarAwardIcon.Length; i++)
        {
            oneStarAwardIcon[i].SetActive( false);
            twoStarAwardIcon[i].SetActive( false);
            threeStarAwardIcon[i].SetActive( false);
        }
        hundredPercentGet.SetActive(false);
        haveOpportunityGet.SetActive(false);
    }
}
