/*
 * Drives the in-level pause screen. Showing the panel stops the level countdown, and InitShow
 * fills in the level name, three goal lines, the level's suit and an optional VIP offer from
 * config singletons. The Invoke_ methods are button handlers. Resume restarts the countdown and
 * returns to the main panel. Restart resets the run's controllers and level data before starting
 * the level again. Exit returns to the earlier panel, and buy VIP starts a purchase picked by the
 * current tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//游戏内暂停屏界面
public class LevelPausePanelLogic : BaseWin
{
    [SerializeField]
    UILabel levelName;
    [SerializeField]
    UILabel firstGoalDesc;
    [SerializeField]
    UILabel secondGoalDesc;
    [SerializeField]
    UILabel thirdGoalDesc;
    [SerializeField]
    UISprite suitSpr;
    [SerializeField]
    UILabel suitName;

    [SerializeField]
    UISprite vipSpr;
    [SerializeField]
    UILabel vipDesc;
    [SerializeField]
    GameObject vipRoot;
    /// <summary>
    /// Maps a VIP level to its badge sprite name. updateVIPShow reads it only after hiding the
    /// block for levels above Diamonds.
    /// </summary>
    readonly IDictionary<int, string> ViplevelTagMap = new Dictionary<int, string>()
    {
        {0, "Icon_Gold Vip"},
        {1, "Icon_Platinum Vip"},
        {2, "Icon_Diamonds Vip"},
    };

    /// <summary>
    /// Awake sets this, so it holds the most recently awakened panel.
    /// </summary>
    public static LevelPausePanelLogic m_pIns = null;
    protected void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// Runs each time the panel is shown and stops the countdown that Invoke_BackToGame starts
    /// again. It is skipped when no countdown instance exists.
    /// </summary>
    void OnEnable()
    {
        if (CountDownLogic.m_pIns != null)
        {
            CountDownLogic.m_pIns.CountDownEnd();
        }
    }

    public void Invoke_ExitLevelGame()
    {
        //回到到进入游戏关卡界面前的界面
        //由于在关卡中暂停打开的界面，返回主界面要关闭暂停界面
        UILogic.m_pIns.BringLastPanelIn();

        //退出游戏的时候更新关卡到主界面
        if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic != null)
        {
            // When a chest monster is active, its item is recovered and its control is moved far
            // away, the same as on restart.
            ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.RecoveryChestMonsterItem();
            ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.MoveToFarAway();
        }
    }

    public void Invoke_RestartGame()
    {
        //设置游戏状态为检阅场景
        CameraFocus.GameStartTruly = false;
        // Order matters: the run state is reset and the current level id's data reloaded before
        // the main panel is shown and the level starts again.
        MBSystem.m_pIns.Reset();
        UILogic.m_pIns.HideItemProgress();
        //关闭游戏暂停界面，显示游戏主界面
        BossViewLogic.m_pIns.HideHP();
        RoleRunLogic.m_pIns.Reset();
        RoleControl.m_pIns.Reset();

        MainPanelLogic.m_pIns.surplusNumberInit();
        Singleton<LevelRoadConfigManager>.Instance.InitLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
        Singleton<LevelFinishLogic>.Instance.InitLevelInfo();

        Singleton<ScenStartController>.Instance.Init();

        UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);

        //重置游戏计时
        GameUIController.m_pIns.RestartLevelGame();

        GameUIController.m_pIns.Invoke_StartLevelGame();
        SoundController.m_pIns.PlaySoundByName("Button");

        //退出游戏的时候更新关卡到主界面
        if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic != null)
        {
            ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.RecoveryChestMonsterItem();
            ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.MoveToFarAway();
        }

        Singleton<BounceTrickManager>.Instance.Reset();
    }

    public void Invoke_BackToGame()
    {
        //退出关卡信息
        UILogic.m_pIns.GameStartCloseUI();
        //关闭游戏暂停界面，显示游戏主界面

        this.transform.GetComponentInChildren<TweenScale>().PlayReverse();

        // The main panel comes back while the pause panel's scale tween plays backward.
        UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);

        //游戏计时开始
        CountDownLogic.m_pIns.CountDownStart();

        UILogic.m_pIns.PushPanel(PANEL_NAME.LEVELPAUSE_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void InitShow()
    {
        LevelConfig curLevelConfig = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
        levelName.SetText(curLevelConfig.LevelName);
        // Goal templates use "X" as the parameter placeholder. For example, "Kill X enemies" with
        // MajorParam 5 becomes "Kill 5 enemies".
        firstGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(curLevelConfig.MajorGoal).GoalDesc.Replace("X", curLevelConfig.MajorParam.ToString()));

        // On boss levels the minor goals are swapped: goal 2 goes on the second line and goal 1 on
        // the third.
        if (ExLevelGoalType.IsBoss(curLevelConfig.MajorGoal))
        {
            secondGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(curLevelConfig.MinorGoal2).GoalDesc.Replace("X", curLevelConfig.MinorParam2.ToString()));
            thirdGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(curLevelConfig.MinorGoal1).GoalDesc.Replace("X", curLevelConfig.MinorParam1.ToString()));
        }
        else
        {
            secondGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(curLevelConfig.MinorGoal1).GoalDesc.Replace("X", curLevelConfig.MinorParam1.ToString()));
            thirdGoalDesc.SetText(Singleton<BoxContentManager>.Instance.GetLevelGoalConfig(curLevelConfig.MinorGoal2).GoalDesc.Replace("X", curLevelConfig.MinorParam2.ToString()));
        }

        ChipType suitType = curLevelConfig.ClothID;
        // Levels with no suit hide the sprite and leave suitName unchanged.
        if (suitType == ChipType.None)
        {
            suitSpr.gameObject.SetActive(false);
        }
        else
        {
            suitSpr.gameObject.SetActive(true);
            suitName.SetText(Singleton<ClothInfo>.Instance.GetClothInfo(curLevelConfig.ClothID).ClothName);
            // Role types at or above MeiXian use the UI texture atlas, and the rest use the common
            // atlas. The sprite name is "Big_" plus the suit enum name.
            suitSpr.SetAtlas(Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(suitType) >= GameLogicNew.RoleLogicNew.HeroType.MeiXian ? ATLAS_TYPE.UI_TEXTURE : ATLAS_TYPE.COMMMON);
            suitSpr.spriteName = "Big_" + suitType.ToString();
        }
        updateVIPShow();
    }

    void updateVIPShow()
    {
        // The VIP block is hidden when payment offers are not allowed in this panel.
        if (!Singleton<RoleGiftManager>.Instance.AllowShowPayInPausePanel)
        {
            vipRoot.SetActive(false);
            return;
        }
        int vipLevel = Singleton<VipRunningData>.Instance.CurVipLevel;
        if (vipLevel > (int)VipLevel.Diamonds)
        {
            vipRoot.SetActive(false);
            return;
        }
        vipRoot.SetActive(true);
        vipSpr.spriteName = ViplevelTagMap[vipLevel];
        // The revive count shown is vipLevel + 1, so level 1 displays 2.
        vipDesc.SetText("每天免费复活" + (vipLevel + 1) + "次！");
    }

    public void Invoke_BuyVip()
    {
        // At max VIP nothing is bought and no sound plays.
        if (Singleton<VipRunningData>.Instance.IsMaxVipLevel)
        {
            return;
        }
        // Each tier maps to one purchase item: Gold to Item31, Platinum to Item32 and Diamonds to
        // Item33. Any other level only logs an error.
        switch (Singleton<VipRunningData>.Instance.CurVipLevel)
        {
            case (int)(VipLevel.Gold):
                PayManager.m_pIns.callPluginPurchase(PayType.Item31, null, null);
                break;
            case (int)VipLevel.Platinum:
                PayManager.m_pIns.callPluginPurchase(PayType.Item32, null, null);
                break;
            case (int)VipLevel.Diamonds:
                PayManager.m_pIns.callPluginPurchase(PayType.Item33, null, null);
                break;
            default:
                Debug.LogError("vip Upgrade Error!!!");
                break;
        }
        SoundController.m_pIns.PlaySoundByName("Button");
        updateVIPShow();
    }
}
