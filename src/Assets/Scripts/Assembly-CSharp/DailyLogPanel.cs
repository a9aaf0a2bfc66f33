/*
 * Drives the weekly daily-login reward window. ShowDailyLog reads the per-weekday claim flags and
 * this week's sign-in count from LocalInfoLogic, masks claimed and missed days, sets the progress
 * bar and mounts an effect on today's slot. Invoke_GetTodayAward records the day through
 * DayilyLoginLogic, grants the weekday reward and opens a popup; a role-chip reward is swapped for
 * its alternate when no linked hero has HeroState UNLOCK. Confirming that popup leads to the VIP
 * daily pack or, at sign-in counts 3, 5 and 7, to a box-opening animation that grants the add-up
 * reward chosen in updateProgressBar. The static m_pIns set in Awake is how DailyLogLogic reaches
 * this panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 每日登陆界面逻辑脚本
public class DailyLogPanel : BaseWin
{
    /// <summary>
    /// Indexed by DayOfWeek value (0 = Sunday), like the LoginDayOfWeek keys; entry i is shown when
    /// that weekday is recorded as claimed. It must have at most seven entries, since it indexes
    /// thisWeekLoginDay.
    /// </summary>
    public GameObject[] HaveGetThisMask;	// 当前周到今天为止，已经领第几天的遮罩
    /// <summary>
    /// Marks days before today in a Monday-first week that were not claimed; updateHaveGetMask
    /// decides which indices are touched.
    /// </summary>
    public GameObject[] NotGetThisMask;		// 当前周到今天为止，确认没领第几天的遮罩
    /// <summary>
    /// Copy of the LoginDayOfWeek0..6 flags, rebuilt by every updateHaveGetMask call; 1 means that
    /// weekday was claimed.
    /// </summary>
    public int[] thisWeekLoginDay;          // 当前周打开记录
    public string m_nCurrentDay = "0"; //当前登录天数
    public string m_sLastLoginDay = "0"; //上次登录天数
    /// <summary>
    /// DayOfWeek value of the login date (0 = Sunday ... 6 = Saturday), refreshed in ShowDailyLog;
    /// it is the key into dayAndCoinMapNew.
    /// </summary>
    private int today = 1;

    /// <summary>
    /// Set in Awake; DailyLogLogic calls the panel through it, so it stays null until this
    /// component has awoken.
    /// </summary>
    public static DailyLogPanel m_pIns = null;

    public UISprite[] pic_DailyIcon;    // 0.当前的图标 1.明天的图标
    public UILabel[] text_DailyNumber;  // 0.当前道具数量 1.次日道具数量
    public GameObject DailyDad;
    public GameObject DailyHaveDad;

    /// <summary>
    /// Seven mount points ordered Monday first: Monday uses index 0 and Sunday uses index 6.
    /// </summary>
    public GameObject[] EffectRoot;             //特效挂载点
    private GameObject EffectObj = null;        //特效

    // 累计登陆奖励
    private static readonly int[] speciallyDay = new int[] { 3, 5, 7 };
    // 固定领奖天数和进度条的映射
    private static readonly Dictionary<int, float> progressValueMap = new Dictionary<int, float>()
    {
        { 1, .06f },
        { 2, .12f },
        { 3, .20f },
        { 4, .42f },
        { 5, .65f },
        { 6, .80f },
        { 7, 1f }
    };

    public GameObject LogAward;
    public TweenScale LogAwardTween;
    public GameObject[] AwardIcon;		// 0.金币 1.跑车 2.火箭 3.碎片 4.棒棒糖
    public GameObject[] AwardToDay; // 0.冲击3 1.冲击5 2.冲击7 3.领取3 4.领取5 5.领取7
    public UILabel AwardNumber;
    public NGUIProgressBar AwardProBar;

    /// <summary>
    /// Add-up rewards keyed by this week's sign-in count, not by weekday; only counts 3, 5 and 7
    /// have an entry. In each entry AwardBefore and AwardAfter share their first number and box
    /// type and differ only in the chip item.
    /// </summary>
    private static readonly IDictionary<int, AddupAwardMap> dayAndAddupAwardMapNew = new Dictionary<int, AddupAwardMap>()
    {
        { 3, new AddupAwardMap( 3, new AddupAward( 10, BoxType.D, new ChipInfo( ChipType.FatherChip, 40 ) ), new AddupAward( 10, BoxType.D, new ChipInfo( ChipType.IBPlane, 1 ) ) ) },
        { 5, new AddupAwardMap( 5, new AddupAward( 20, BoxType.E, new ChipInfo( ChipType.FatherChip, 40 ) ), new AddupAward( 20, BoxType.E, new ChipInfo( ChipType.IBMoreHP, 2 ) ) ) },
        { 7, new AddupAwardMap( 7, new AddupAward( 50, BoxType.F, new ChipInfo( ChipType.FatherChip, 40 ) ), new AddupAward( 50, BoxType.F, new ChipInfo( ChipType.IBDash, 3 ) ) ) }
    };

    /// <summary>
    /// Daily rewards keyed by DayOfWeek value, so key 0 is Sunday and closes the Monday-first week.
    /// Only the Tuesday and Friday entries differ between AwardBefore and AwardAfter; getTodayAward
    /// picks between them.
    /// </summary>
    private static readonly IDictionary<int, DailyAwardMap> dayAndCoinMapNew = new Dictionary<int, DailyAwardMap>()
    {
        { 1, new DailyAwardMap( 1, new ChipInfo(ChipType.Coin, 1000), new ChipInfo(ChipType.Coin, 1000) ) },
        { 2, new DailyAwardMap( 2, new ChipInfo(ChipType.FatherChip, 10), new ChipInfo(ChipType.IBPlane, 2) ) },
        { 3, new DailyAwardMap( 3, new ChipInfo(ChipType.Gem, 5), new ChipInfo(ChipType.Gem, 5) ) },
        { 4, new DailyAwardMap( 4, new ChipInfo(ChipType.Coin, 2000), new ChipInfo(ChipType.Coin, 2000) ) },
        { 5, new DailyAwardMap( 5, new ChipInfo(ChipType.FatherChip, 10), new ChipInfo(ChipType.IBDash, 3) ) },
        { 6, new DailyAwardMap( 6, new ChipInfo(ChipType.Gem, 10), new ChipInfo(ChipType.Gem, 10) ) },
        { 0, new DailyAwardMap( 0, new ChipInfo(ChipType.Coin, 3000), new ChipInfo(ChipType.Coin, 3000) ) }
    };

    /// <summary>
    /// Add-up reward picked by updateProgressBar for counts 3, 5 and 7, and granted by
    /// getAddUpLogAward. It must already be set for the current count before the box opens; any
    /// other count leaves it unchanged.
    /// </summary>
    public AddupAward tAddupAward;

    /// <summary>
    /// True when RoleState(FatherChip) is false; it switches the daily icons and which AwardToDay
    /// markers are shown.
    /// </summary>
    public bool dadHave;

    public GameObject AddUpLogAward;
    public TweenScale AddUpLogAwardTween;
    public GameObject[] AddUpLogAwardIcon;		// 0.金币 1.跑车 2.冲刺跑车

    public GameObject BoxAnimation;
    public GameObject GetItemAnim;
    public UISprite AddRewardItem1;
    public UISprite AddRewardItem2;
    public UISprite AddRewardItem3;
    public UISprite RandomItem;
    public UILabel text_RandtemNumber;
    public UILabel text_RandItemName;
    public UILabel text_addItemNum1;
    public UILabel text_addItemNum2;
    public UILabel text_addItemNum3;

    /// <summary>
    /// Amounts shown under the three box reward sprites: the gem amount, the random box item and
    /// the chip.
    /// </summary>
    int addItemNum1;
    int addItemNum2;
    int addItemNum3;

    //宝箱开启动画中碎片的名称 <ChipType, message>
    public System.Collections.Generic.IDictionary<ChipType, string> ChipTypeMap = new System.Collections.Generic.Dictionary<ChipType, string>()
    {
        {ChipType.Gem, "ICON_A few lollipop"},  {ChipType.Coin, "ICON_Gold"},
        {ChipType.IBDash, "ICON_Pusher"},       {ChipType.IBMoreHP, "ICON_Encourage"},
        {ChipType.IBPlane, "ICON_Start running"},
        {ChipType.SugarChip, "Fragment_Mianhuatang"},  {ChipType.MeiXianChip, "Fragment_Meixian"},
        {ChipType.FatherChip, "Fragment_Dad"},
        {ChipType.IPShield, "ICON_Protection cover"},  {ChipType.IPHealHP, "ICON_Bottle"},
        {ChipType.IPDash, "ICON_Jet rocket"}
    };

    /// <summary>
    /// Label group that getAddUpLogAward shifts horizontally by half of the change in the random
    /// item name's width.
    /// </summary>
    public Transform textItem;

    public GameObject Mask;
    /// <summary>
    /// False from the start of the box animation until PlayGetAnim has run for 4.4 seconds;
    /// Invoke_CloseOpenBox ignores clicks while it is false.
    /// </summary>
    public bool MaskClick = false;

	void Awake ()
	{
        m_pIns = this;
	}


    //显示每日登录界面
    public void ShowDailyLog()
    {
        // The DayOfWeek value DayilyLoginLogic stored when server time arrived; it is read before
        // the masks and rewards that depend on it.
        today = DayilyLoginLogic.m_pInstance.GetDayOfWeek();

        updateHaveGetMask();

        // Sign-ins already counted this week; RecordThisDayLog increments ThisWeekSignNumber.
        int day = LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0);

        dadHave = !RoleState(ChipType.FatherChip);

        updateProgressBar(day);
        RefreshDailyPanel();

        //创建特效
        if (today >= 0 && today < 8)
        {
            // Without the effect factory the method ends here, after the masks, progress bar and
            // icons have already been set.
            if (EffectFactory.m_pInstance == null)
            {
                return;
            }
            EffectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_DAILY);
            // Maps DayOfWeek onto the Monday-first mount list: Sunday (0) goes to slot 6 and
            // Wednesday (3) goes to slot 2.
            if (today == 0)
            {
                EffectObj.transform.parent = EffectRoot[6].transform;    //把特效挂载到对应的节点上（不会表现）
            }
            else
            {
                EffectObj.transform.parent = EffectRoot[today - 1].transform;    //把特效挂载到对应的节点上（不会表现）
            }

            EffectObj.transform.localPosition = new Vector3(0, 0, 0);    //归零
            EffectObj.transform.localScale = new Vector3(1, 1, 1);       //重设缩放
        }
    }

    /// <summary>
    /// Shows DailyDad by default. When dadHave is true it shows DailyHaveDad instead, with the
    /// alternate Tuesday and Friday items at counts X2 and X3, which match the AwardAfter entries
    /// in dayAndCoinMapNew.
    /// </summary>
    private void RefreshDailyPanel()
    {
        DailyDad.SetActive(true);
        DailyHaveDad.SetActive(false);
        if (dadHave)
        {
            pic_DailyIcon[0].spriteName = "ICON_Start running";
            pic_DailyIcon[1].spriteName = "ICON_Pusher";
            text_DailyNumber[0].SetText("X" + 2);
            text_DailyNumber[1].SetText("X" + 3);

            DailyDad.SetActive(false);
            DailyHaveDad.SetActive(true);
        }
    }
    
    /// <summary>
    /// 刷新打卡记录 
    /// </summary>

    private void updateHaveGetMask()
    {
        // Rebuilt from LocalInfoLogic on each call so it reflects the latest RecordThisDayLog.
        thisWeekLoginDay = new int[7] { 0, 0, 0, 0, 0, 0, 0 };

        for (int i = 0; i < thisWeekLoginDay.Length; i++)
        {
            thisWeekLoginDay[i] = LocalInfoLogic.m_pIns.GetInt("LoginDayOfWeek" + (i+0).ToString(), 0);
        }
        
        for (int i = 0; i < HaveGetThisMask.Length; i++)
        {
            if (thisWeekLoginDay[i] == 1)
            {
                HaveGetThisMask[i].SetActive(true);
            }
            else
            {
                HaveGetThisMask[i].SetActive(false);
            }
        }

        int todayIs = DayilyLoginLogic.m_pInstance.GetDayOfWeek();

        // Sunday ends the week, so todayIs becomes 7 and the loop covers Monday through Saturday;
        // index 0 is today and is cleared explicitly.
        if (todayIs == 0)
        {
            NotGetThisMask[0].SetActive(false);
            todayIs = 7;
        }

        // Only days earlier in the Monday-first week are marked. On Wednesday (3) the loop checks
        // indices 1 and 2 and shows a missed mask wherever the flag is 0; today and later days
        // keep whatever state they had.
        for (int i = 1; i < todayIs; i++)
        {
            if (thisWeekLoginDay[i] == 1)
            {
                NotGetThisMask[i].SetActive(false);
            }
            else
            {
                NotGetThisMask[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 领取今日道具 
    /// </summary>
    public void Invoke_GetTodayAward()
    {
        // EffectObj stays null when ShowDailyLog found no EffectFactory.
        if (EffectObj != null)
        {
            Destroy(EffectObj); //关闭特效
        }

        // Recording first sets today's flag and increments ThisWeekSignNumber, so both the
        // progress bar refresh inside getTodayAward and the mask refresh below already include
        // this claim.
        DayilyLoginLogic.m_pInstance.RecordThisDayLog();

        getTodayAward();

        updateHaveGetMask();

        showLogAwardPop();
        SoundController.m_pIns.PlaySoundByName("Button");
    }


    private void getTodayAward()
    {
        // Hides every icon so that only the one for this award is shown.
        for (int i = 0; i < AwardIcon.Length; i++)
        {
            AwardIcon[i].SetActive(false);
        }

        // Keyed by weekday 0..6, and every weekday has an entry.
        DailyAwardMap map = dayAndCoinMapNew.GetValueByKey(today);
        
        ChipType type = map.AwardBefore.CType;
        // A role-chip award falls back to AwardAfter when no hero linked to that chip is unlocked.
        // For example, on Tuesday with no such hero the player gets IBPlane x2 instead of 10
        // FatherChip. Non-role types take AwardBefore, which in the table equals AwardAfter.
        ChipInfo awardInfo = type.IsRoleChip() ?
            (RoleState(type) ? map.AwardBefore : map.AwardAfter ) : map.AwardBefore;
        GameRunningData.m_pIns.AcceptReward(awardInfo);//人物碎片增加
        // The IBPlane and IBDash labels use the fixed counts X2 and X3 from the table rather than
        // awardInfo.CCount.
        if (awardInfo.CType == ChipType.IBPlane)
        {
            AwardIcon[1].SetActive(true);
            AwardNumber.SetText("梦想起航X2");
        }
        else if (awardInfo.CType == ChipType.IBDash)
        {
            AwardIcon[2].SetActive(true);
            AwardNumber.SetText("极限冲刺X3");
        }
        else if (awardInfo.CType == ChipType.Coin)
        {
            AwardIcon[0].SetActive(true);
            AwardNumber.SetText("金币X" + awardInfo.CCount);
        }
        else if (awardInfo.CType == ChipType.Gem )
        {
            AwardIcon[4].SetActive(true);
            AwardNumber.SetText("棒棒糖X" + awardInfo.CCount);
        }
        else if ( awardInfo.CType == ChipType.FatherChip )
        {
            AwardIcon[3].SetActive(true);
            AwardNumber.SetText("小头爸爸碎片X" + awardInfo.CCount);
        }
        else
        {
            Debug.LogError("error with today is:" + today + "\t" + awardInfo.CType);
        }
        SoundController.m_pIns.PlaySoundByName("LevelUp");

        // Re-read after RecordThisDayLog incremented it, so the bar moves to the new count. A step
        // from 2 to 3, for example, shows 0.20 and picks the add-up award for 3.
        int _day = LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0);
        updateProgressBar(_day);
    }

    /// <summary>
    /// Returns true as soon as any hero type mapped to this chip has HeroState UNLOCK, and false
    /// for an empty mapping. The ChipType value is cast to StudyItemType, so the two enums are
    /// treated as sharing numeric values.
    /// </summary>
    public bool RoleState(ChipType _chipType)
    {
        StudyItemType _studyItemType = (StudyItemType)_chipType;
        bool _roleState = false;
        System.Collections.Generic.IList<int> roleTypeList = RolePropertyManager.m_pIns.GetHeroTypeByChipType(_studyItemType);
        for (int i = 0; i < roleTypeList.Count; i++)
        {
            if (GameRunningData.m_pIns.LoadedHeroInfoMap[roleTypeList[i]].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK)
            {
                _roleState = true;
                break;
            }
        }
        return _roleState;
    }

    /// <summary>
    /// 更新进度条 
    /// </summary>
    private void updateProgressBar(int _day)
    {
        //天数奖励
        var aw = dayAndAddupAwardMapNew.GetValueByKey(_day);
        // Only counts 3, 5 and 7 have an add-up award. When its chip counts as a role chip,
        // tAddupAward is chosen here: AwardBefore when RoleState holds, AwardAfter otherwise.
        if (aw != null)
        {
            var type = aw.AwardBefore.ChipObj.CType;
            if (type.IsRoleChip())
            {
                tAddupAward = RoleState(type) ? aw.AwardBefore : aw.AwardAfter;
            }
        }

        // Counts outside 1..7 fall back to 0; for example, 4 sign-ins sets the bar to 0.42.
        AwardProBar.SetValue(progressValueMap.GetValueByKey(_day, 0f));//进度条
        // dadHave selects the 冲击 markers (indices 0..2), otherwise the 领取 markers (3..5). The
        // count picks the next milestone: below 3 gives the 3-day marker, 3 or 4 the 5-day marker,
        // and 5 or more the 7-day marker.
        if (dadHave)
        {
            for (int i = 0; i < AwardToDay.Length; i++)
            {
                AwardToDay[i].SetActive(false);
            }
            if (_day < 3)
            {
                AwardToDay[0].SetActive(true);  //冲击3
            }
            else if (_day < 5)
            {
                AwardToDay[1].SetActive(true);  //冲击5
            }
            else
            {
                AwardToDay[2].SetActive(true);  //冲击7
            }
        }
        else
        {
            for (int i = 0; i < AwardToDay.Length; i++)
            {
                AwardToDay[i].SetActive(false);
            }
            if (_day < 3)
            {
                AwardToDay[3].SetActive(true);  //领取3
            }
            else if (_day < 5)
            {
                AwardToDay[4].SetActive(true);  //领取5
            }
            else
            {
                AwardToDay[5].SetActive(true);  //领取7
            }
        }
    }
    private void showLogAwardPop()
    {
        LogAward.SetActive(true);
        LogAwardTween.PlayForward();
    }

    /// <summary>
    /// VIP players (level above 0) go to the VIP daily pack and skip the add-up step here;
    /// ShowAddUpLogAwardPop is still reachable through DailyLogLogic.PopAddUpLogAward.
    /// </summary>
    public void Invoke_LogAwardOK()
    {
        LogAward.SetActive(false);
        if (Singleton<VipRunningData>.Instance.CurVipLevel > 0)
        {
            PopPackageLogic.m_pIns.ShowDailyGetAwardPanel(true); //vipLevel>0的vip玩家领取每天礼包
        }
        else
        {
            ShowAddUpLogAwardPop();
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Public so that DailyLogLogic.PopAddUpLogAward can reach it. The box is shown only when the
    /// count is exactly 3, 5 or 7; any other count brings in the init panel and unregisters the
    /// daily panel.
    /// </summary>
    public void ShowAddUpLogAwardPop()
    {
        int day = LocalInfoLogic.m_pIns.GetInt("ThisWeekSignNumber", 0);
        if (Array.IndexOf(speciallyDay, day) != -1)
        {
            showAddUpLogAwardPop(day);
        }
        else
        {
            UILogic.m_pIns.BringIn(PANEL_NAME.INIT_PANEL);
            UILogic.m_pIns.UnRegistPanel(PANEL_NAME.DAILYLOG_PANEL);
        }
    }

    /// <summary>
    /// 显示累计领奖界面 
    /// </summary>
    private void showAddUpLogAwardPop(int _day)
    {
        getAddUpLogAward(_day);

        AddUpLogAwardTween.PlayForward();
    }

    /// <summary>
    /// Grants tAddupAward and fills the box animation: item 1 shows the award's gem amount, item 2
    /// the random item returned by AcceptReward, and item 3 the award's chip.
    /// </summary>
    private void getAddUpLogAward(int _day)
    {
        PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
        // Sets a reference text and measures its width, so the later shift of textItem can be
        // computed from the change in width.
        text_RandItemName.SetText("糖果");
        float gemNameLenth = text_RandItemName.localSize.x;
        // Stays true until Invoke_CloseOpenBox clears it.
        Singleton<QuestionLogic>.Instance.BoxAnimPlaying = true;

        MaskClick = false;   //防止iOS端快速点击，跳过开箱动画
        // 累计奖励里面固定会送棒棒糖，这里选一个其他的道具奖励给玩家
        KeyValuePair<ChipType, int> randItem = GameRunningData.m_pIns.AcceptReward(tAddupAward);

        BoxAnimation.SetActive(true);
        Mask.SetActive(false);

        SoundController.m_pIns.PlaySoundByName("OpenBox");

        // The coroutine is started by name, so the string must match the PlayGetAnim method.
        StartCoroutine("PlayGetAnim");
        // The ChipTypeMap indexer throws for any type it has no sprite name for, so every type
        // AcceptReward can return must be listed there.
        AddRewardItem1.spriteName = ChipTypeMap[ChipType.Gem];
        AddRewardItem2.spriteName = ChipTypeMap[randItem.Key];
        AddRewardItem3.spriteName = ChipTypeMap[tAddupAward.ChipObj.CType];
        addItemNum1 = tAddupAward.Gem;
        addItemNum2 = randItem.Value;
        addItemNum3 = tAddupAward.ChipObj.CCount;
        RandomItem.spriteName = ChipTypeMap[randItem.Key];
        // The display name comes from the box config, looked up by this award's box type and then
        // by the random item type.
        text_RandItemName.SetText(BoxManager.m_pIns.ConfigInfo.ConfigInfoMap[tAddupAward.BType].BoxInfoMap[randItem.Key].Name);
        text_RandtemNumber.SetText("x" + addItemNum2);

        // Shifts by half of the width change plus 11. For example, if the reference text measured
        // 24 and the new name measures 40, x becomes (40 - 24) / 2 + 11 = 19.
        textItem.localPosition = new Vector3(((text_RandItemName.localSize.x - gemNameLenth) / 2) + 11, textItem.localPosition.y, textItem.localPosition.z);

        text_addItemNum1.SetText("x" + addItemNum1);
        text_addItemNum2.SetText("x" + addItemNum2);
        text_addItemNum3.SetText("x" + addItemNum3);
    }

    /// <summary>
    /// Timed to the box animation: the item is revealed after 3.2 s, and closing is allowed after a
    /// further 1.2 s.
    /// </summary>
    IEnumerator PlayGetAnim()
    {
        yield return new WaitForSeconds(3.2f);
        RandomItem.MakePixelPerfect();
        GetItemAnim.SetActive(true);

        yield return new WaitForSeconds(1.2f);
        MaskClick = true;//防止iOS端快速点击，跳过开箱动画
        SoundController.m_pIns.StopSound("OpenBox");
    }

    /// <summary>
    /// Does nothing until MaskClick is set. After that it hides the animation and shows the
    /// AddUpLogAward popup, whose OK returns to the previous panel.
    /// </summary>
    public void Invoke_CloseOpenBox()
    {
        if (!MaskClick)
        {
            return;
        }
        GetItemAnim.SetActive(false);
        BoxAnimation.SetActive(false);
        Mask.SetActive(true);
        AddUpLogAward.SetActive(true);
        SoundController.m_pIns.StopSound("OpenBox");
        Singleton<QuestionLogic>.Instance.BoxAnimPlaying = false;
    }

    public void Invoke_AddUpLogAwardOK()
    {
        AddUpLogAward.SetActive(false);
        UILogic.m_pIns.BringLastPanelIn();
        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
