/*
 * Runs the revive popup shown when a run ends. ShowResurrectTipReal chooses which free or paid
 * revive offer to present from tutorial, VIP, quiz and purchase state. It then calls
 * showResurrectRolePanel to pick one hero panel to advertise for unlocking. That choice prefers a
 * hero based on the boss or the run statistics, falls back to a random locked hero, and finally to
 * a random panel with the unlock button hidden. showRoleIndex carries the chosen hero between that
 * selection and Invoke_ResurrectLockCurRole, so the unlock button opens the hero last shown. The
 * buy and give-up buttons forward to PayManager and MainPanelLogic.
 */
using System.Collections.Generic;
using GameLogicNew.ItemLogic;
using UnityEngine;

public class ResurrectTip : MonoBehaviour
{
    /// <summary>
    ///     解锁角色时需要激活此物体
    /// </summary>
    public GameObject Unlock_Button;

    /// <summary>
    ///     红苹果图标上的文字
    /// </summary>
    public UILabel FreeReadVideo_TitleTxt;

    /// <summary>
    ///     红苹果图标
    /// </summary>
    public GameObject FreeVideo_Pic;

    /// <summary>
    ///     棒棒糖图标上的文字
    /// </summary>
    public UILabel fuhuo_TitleTxt;

    /// <summary>
    ///     答题复活叹号图标
    /// </summary>
    public GameObject AnswerGlass_Pic;

    /// <summary>
    ///     首次购买复活奖励
    /// </summary>
    public GameObject FirstBuyReliveaAward;

    /// <summary>
    /// Shown only in rank mode; ShowResurrectTipReal toggles it.
    /// </summary>
    [SerializeField]
    private UILabel rescurrectDescTxt;
    /// <summary>
    /// Remaining-revive count, written by ShowResurrectTipReal and SetReviveCount.
    /// </summary>
    [SerializeField]
    private UILabel rescurrectCountTxt;

    /// <summary>
    ///     所有本局出现过的英雄，包含已解锁佩刷新出来的角色和未解锁的角色
    /// </summary>
    public GameObject[] ResurrectRolePanel;

    /// <summary>
    /// Hidden on every show; only the VIP free-revive branch turns it on and fills in the free
    /// count.
    /// </summary>
    public UILabel VipReliveTimes_Text;

    /// <summary>
    /// Tweens handed to InitPanelData by RegistTween.
    /// </summary>
    [SerializeField]
    private UIPlayTween[] playTweenArr;

    /// <summary>
    ///     弹窗复活价格
    /// </summary>
    public UILabel SuperResurrectTxt;

    /// <summary>
    /// Hero id chosen by showResurrectRolePanel. resurrectRoleShow activates
    /// ResurrectRolePanel[showRoleIndex - 2], so id 2 maps to element 0, and the unlock button
    /// passes the id to UnLockCharacterWin.
    /// </summary>
    public int showRoleIndex = 0;

    public void SetReviveCount(string _str)
    {
        // Overwrites the same label that ShowResurrectTipReal fills with limit minus used revives.
        ExMethod.SetText(rescurrectCountTxt, _str);
    }

    /// <summary>
    ///     注册动画
    /// </summary>
    public void RegistTween()
    {
        for (int i = 0; i < playTweenArr.Length; i++)
        {
            // Null slots are skipped, so unassigned array entries never reach InitPanelData.
            if (playTweenArr[i] != null)
                Singleton<InitPanelData>.Instance.RegistTween(playTweenArr[i]);
        }
    }

    private void Start()
    {
        // Fixed price text for the super revive offer, set once when the component starts.
        ExMethod.SetText(SuperResurrectTxt, "¥4.00可购买");
    }

    /// <summary>
    ///     解锁角色按钮回调
    /// </summary>
    public void Invoke_ResurrectLockCurRole()
    {
        // While a forced revive is in progress, the unlock button does nothing.
        if (MainPanelLogic.m_pIns.IsForceRevive) return;
        CollectInfoManager.instance.ClickUnlickRoleInGameOver();
        UnLockCharacterWin.m_pInstance.OnEnter(showRoleIndex);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    ///     显示来自复活的复活提示面板
    ///     010
    /// </summary>
    public void ShowResurrectTipReal()
    {
        gameObject.SetActive(true);
        FirstBuyReliveaAward.SetActive(false);
        VipReliveTimes_Text.gameObject.SetActive(false);

        // Reset before the branches so that the flag is true only when the VIP branch below is
        // taken.
        MainPanelLogic.m_pIns.b_mIsVipRelive = false;
        // In rank mode with no revives left, the popup is skipped and the run ends through the
        // no-revive path.
        if (Singleton<PrixLogic>.Instance.IsInRankModel && !Singleton<PrixLogic>.Instance.CanRevive_Rank)
        {
            MainPanelLogic.m_pIns.Invoke_ResurrectNoReturn();
            return;
        }

        //显示复活界面时
        rescurrectDescTxt.gameObject.SetActive(Singleton<PrixLogic>.Instance.IsInRankModel);
        // Remaining revives equal the limit minus those used; for example, a limit of 3 with 1
        // used shows "2".
        ExMethod.SetText(rescurrectCountTxt,
            (Singleton<RankConfigManager>.Instance.LimitReviveCount - Singleton<PrixLogic>.Instance.CurReviveCount)
            .ToString());
        MainPanelLogic.m_pIns.HideAllBuyDialog();
        AnswerGlass_Pic.SetActive(false);
        FreeVideo_Pic.SetActive(false);
        GameUIController.m_pIns.haveShowResurrect = true;
        // Branches are checked in priority order: tutorial, VIP free revive, quiz chance, the
        // unbought special offer package, then the paid revive. Only the first match applies.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable ||
            GameUIController.m_pIns.IsTutorialRevive)
        {
            ExMethod.SetText(FreeReadVideo_TitleTxt, "免费复活");
            fuhuo_TitleTxt.transform.localPosition = Vector3.zero;
            ExMethod.SetText(fuhuo_TitleTxt, "复活");
        }
        else if (Singleton<VipRunningData>.Instance.CanRevive())
        {
            VipReliveTimes_Text.gameObject.SetActive(true);
            MainPanelLogic.m_pIns.b_mIsVipRelive = true;

            ExMethod.SetText(VipReliveTimes_Text, Singleton<VipRunningData>.Instance.FreeReviveCount);
            ExMethod.SetText(FreeReadVideo_TitleTxt, "VIP免费复活");
            fuhuo_TitleTxt.transform.localPosition = Vector3.zero;
            ExMethod.SetText(fuhuo_TitleTxt, "复活");
        }
        else if (GamePlayerPrefsData.Instance.ReviveAnswerChance == 1)
        {
            ExMethod.SetText(FreeReadVideo_TitleTxt, "答对题目,免费复活！");
            AnswerGlass_Pic.SetActive(true);
            fuhuo_TitleTxt.transform.localPosition = Vector3.zero;
            ExMethod.SetText(fuhuo_TitleTxt, "答题复活");
        }
        else if (LocalInfoLogic.m_pIns.GetInt("HaveBuySpecialOfferPackage", 0) == 0)
        {
            ExMethod.SetText(fuhuo_TitleTxt, "复活");
            ExMethod.SetText(FreeReadVideo_TitleTxt, "购买0.1元礼包，免费复活");
        }
        else
        {
            fuhuo_TitleTxt.transform.localPosition = Vector3.zero;
            ExMethod.SetText(fuhuo_TitleTxt, "复活");
            ExMethod.SetText(FreeReadVideo_TitleTxt, "¥2.00可购买");
            // The first-purchase bonus stays visible until FirstBuyRelive is stored as nonzero.
            if (LocalInfoLogic.m_pIns.GetInt("FirstBuyRelive", 0) == 0)
            {
                FirstBuyReliveaAward.SetActive(true);
            }
            else
            {
                FirstBuyReliveaAward.SetActive(false);
            }
        }

        PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.Relive);
        // The unlock button is turned on here; roleAllLock may hide it again while picking the
        // hero.
        Unlock_Button.SetActive(true);
        showResurrectRolePanel();
        MainPanelLogic.m_pIns.Mask.SetActive(true);
    }

    /// <summary>
    ///     刷新解锁按钮状态
    /// </summary>
    public void RefreshLockBtn()
    {
        Unlock_Button.SetActive(false);
    }

    /// <summary>
    ///     显示解锁按钮
    /// </summary>
    private void showResurrectRolePanel()
    {
        // During the tutorial no hero panel is chosen, so the panels keep their previous state.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }

        UILogic.m_pIns.GameEndOpenUI();
        // A boss counts as current while it exists and has not reached Dismiss.
        bool _isCurBoss = BossLogicManager.m_pIns.CurBossLogic != null &&
                          BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dismiss;

        if (_isCurBoss)
        {
            int _maxHeroId = MainPanelLogic.m_pIns.MapInfo.GetMaxKey();
            // Caps the boss data index at the largest MapInfo key, so index 9 with a max key of 6
            // gives 6. RandomOneHero then returns a hero or -1 for none.
            int _maxIndex = BossLogicManager.m_pIns.DataIndex > _maxHeroId
                ? _maxHeroId
                : BossLogicManager.m_pIns.DataIndex; //此次bossID
            showRoleIndex = MainPanelLogic.m_pIns.RandomOneHero(_maxIndex);
            if (showRoleIndex == -1)
            {
                roleAllLock();
            }
            else
            {
                resurrectRoleShow();
            }

            return;
        }

        int _killMonsterCount = RoleRunLogic.m_pIns.CurStatisticsInfo.MonsterKill;
        // Above 25 kills, parity picks the hero: 26 kills suggests IronFaceMan and 27 suggests
        // MeiXian.
        if (_killMonsterCount > 25)
        {
            if ((_killMonsterCount % 2) == 0)
            {
                roleCheckAndShow(GameLogicNew.RoleLogicNew.HeroType.IronFaceMan);
            }
            else
            {
                roleCheckAndShow(GameLogicNew.RoleLogicNew.HeroType.MeiXian);
            }

            return;
        }

        int _score = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
        int _gold = RoleRunLogic.m_pIns.CurStatisticsInfo.Gold;
        // The gold > 0 check guards the integer division. Score 320 with gold 20 gives 16 and
        // picks Sugar; score 300 gives 15 and picks BHFather.
        if (_gold > 0 && _score / _gold > 15)
        {
            roleCheckAndShow(GameLogicNew.RoleLogicNew.HeroType.Sugar);
        }
        else
        {
            roleCheckAndShow(GameLogicNew.RoleLogicNew.HeroType.BHFather);
        }
    }

    /// <summary>
    ///     都不是未解锁的角色
    /// </summary>
    private void roleAllLock()
    {
        Unlock_Button.SetActive(false);
        // Integer Random.Range excludes the max, so this yields 2 to 7, which is panels 0 to 5,
        // with no unlock offered.
        showRoleIndex = Random.Range(2, 8);
        resurrectRoleShow();
    }

    /// <summary>
    ///     继续运行启动监测 显示
    /// </summary>
    /// <param name="_type"></param>
    private void roleCheckAndShow(int _type)
    {
        // When the hero's state is UNLOCK it is shown directly. Otherwise a random LOCK hero is
        // tried, and roleAllLock handles the case where there is none.
        bool _unlock = GameRunningData.m_pIns.LoadedHeroInfoMap[_type].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK;
        if (_unlock)
        {
            showRoleIndex = _type;
            resurrectRoleShow();
        }
        else
        {
            showRoleIndex = otherRandomOneHero();
            if (showRoleIndex == -1)
            {
                roleAllLock();
            }
            else
            {
                resurrectRoleShow();
            }
        }
    }

    /// <summary>
    ///     其他英雄显示
    /// </summary>
    private void resurrectRoleShow()
    {
        // Hides every panel first so that exactly one is visible afterwards.
        for (int i = 0; i < ResurrectRolePanel.Length; i++)
        {
            ResurrectRolePanel[i].SetActive(false);
        }

        ResurrectRolePanel[showRoleIndex - 2].SetActive(true);
    }

    /// <summary>
    ///     随机一个未解锁
    ///     角色
    /// </summary>
    /// <returns></returns>
    private int otherRandomOneHero()
    {
        // Collects every loaded hero in LOCK state and returns one at random, or -1 when the list
        // is empty.
        IList<int> _list = new List<int>();
        foreach (KeyValuePair<int, GameLogicNew.RoleLogicNew.HeroInfoBase> _item in GameRunningData.m_pIns
                .LoadedHeroInfoMap)
        {
            if (_item.Value.RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
            {
                _list.Add(_item.Key);
            }
        }

        if (_list.Count > 0)
        {
            return _list[Random.Range(0, _list.Count)];
        }

        return -1;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    ///     点击复活后直接购买复活，弹窗口，调用此方法
    /// </summary>
    public void Invoke_BuyRevive()
    {
        // Direct revive purchase; payment and its result are handled by PayManager.
        PayManager.m_pIns.Invoke_BuyRevive();
    }

    public void Invoke_BuySuperRevive()
    {
        PayManager.m_pIns.Invoke_BuySuperRevive();
    }

    public void Invoke_ResurrectNoReturn()
    {
        // Gives up the revive and ends the run through MainPanelLogic.
        MainPanelLogic.m_pIns.Invoke_ResurrectNoReturn();
    }
}
