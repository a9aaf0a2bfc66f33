/*
 * Drives the ranking screen. It builds one row for each configured rival plus one for the player,
 * shows the best role's model and, when the player's rank has risen, animates the player's row
 * past the rows it overtook and then shows the rank-up reward. EnterRankPanel is the entry point:
 * it swaps rows in itemList so list order follows the new rank, sets LastRank to BestRank, and
 * schedules rankAnim2, updateRankIcon and showRankRiseAward with delayed Invoke. showMode saves
 * the model's scale and the previous PreSeeRoleType, and ResetModelAbout restores them when the
 * panel is left through Invoke_Return or Invoke_RestartBtn.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPanelLogic : BaseWin
{
    /// <summary>
    /// Not set in the Inspector: Awake takes these from the finish panel, so RankRiseChange and
    /// EnterRankReset change that panel's label and button.
    /// </summary>
    [HideInInspector]
    public UILabel NextButtonTxt;
    [HideInInspector]
    public GameObject ReturnBtn;

    public RankItemInfo RankItem;
    public GameObject ItemRoot;
    /// <summary>
    /// Rows in rank order, so index i holds rank i+1. The list is built on first read by
    /// initItemList.
    /// </summary>
    private List<RankItemInfo> _itemList;
    private List<RankItemInfo> itemList
    {
        get
        {
            if (_itemList == null)
            {
                initItemList();
            }
            return _itemList;
        }
        set { _itemList = value; }
    }


    public UISprite ScorePic;
    public UILabel ScoreTxt;

    public GameObject StartAgainBtn;
    
    public GameObject AnimRoot1;
    public GameObject AnimRoot2;
    public Animation RankAnim;

    public GameObject BoostAnimObj;

    private List<GameObject> _roleModelLst;
    /// <summary>
    /// The list is new but holds the shared hero GameObjects, so SetActive and transform changes
    /// here affect those models everywhere.
    /// </summary>
    private List<GameObject> roleModelLst
    {
        get
        {
            if (_roleModelLst == null)
            {
                _roleModelLst = new List<GameObject>();
                _roleModelLst.AddRange(RoleModel.m_pIns.HeroModelLst);
            }
            return _roleModelLst;
        }
    }

    /// <summary>
    /// showMode saves the shown model's scale here, and ResetModelAbout puts it back.
    /// </summary>
    private Vector3 formerModelOri = new Vector3(0, 0, 0);

    /// <summary>
    /// roleOri is the PreSeeRoleType from before this panel opened. curShowRoleNum is the
    /// zero-based index of the displayed model.
    /// </summary>
    private int roleOri; 
    private int curShowRoleNum; 

    private static RankPanelLogic _pIns = null;
    /// <summary>
    /// If Awake has not yet stored an instance, this asks UILogic to register the rank panel and
    /// then returns whatever _pIns holds. Only Awake assigns it.
    /// </summary>
    public static RankPanelLogic m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.RANK_PANEL, "RankPanel");
            }
            return _pIns;
        }
        private set { _pIns = value; }
    }

    void Awake()
    {
        m_pIns = this;

        // When the panel's position tween finishes, the popup package UI is refreshed under
        // ItemRoot.
        GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(() =>
        {
            PopPackageLogic.m_pIns.CallBack_RefreshUI(ItemRoot);
        }));
        this.NextButtonTxt = FinishPanelLogic.m_pIns.GetRestartGameTxt();
        this.ReturnBtn = FinishPanelLogic.m_pIns.GetReturnBtn().gameObject;
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Example with 3 config entries and BestRank 2: i=0 uses config[0], i=1 is the player, i=2
    /// uses config[1] and i=3 uses config[2], giving 4 rows.
    /// </summary>
    void initItemList()
    {
        _itemList = new List<RankItemInfo>();
        int playerItemInex = 0;
        for (int i = 0; i < RankInfo.RankConfigLst.Count + 1; i++)
        {
            RankItemInfo item = null;
            item = Instantiate(RankItem, Vector3.zero, Quaternion.identity) as RankItemInfo;
            // BestRank is 1-based. Once the player's row is placed, playerItemInex becomes 1, so
            // later rows read the config entry one index back.
            if (RankLogic.m_pIns.BestRank - 1 == i)
            {
                item.InitItemDec("Icon_Num" + (i + 1), "Head_Son", "你", GameRunningData.m_pIns.SingleStatisticsInfo.Score, true);
                playerItemInex = 1;
            }
            else
            {
                item.InitItemDec("Icon_Num" + (i + 1), RankInfo.RankConfigLst[i - playerItemInex].IconName, RankInfo.RankConfigLst[i - playerItemInex].Name, RankInfo.RankConfigLst[i - playerItemInex].Score, false);
            }
            item.ResizeRankIcon(i);
            item.transform.parent = ItemRoot.transform;
            // The rows step down 60 units each: y is 40, -20, -80, and so on.
            item.transform.localPosition = new Vector3(0, 40 - 60 * i, 0);
            item.transform.localScale = Vector3.one;
            _itemList.Add(item);
        }
    }

    public void RankRiseChange()
    {
        NextButtonTxt.SetText("继续");
        ReturnBtn.SetActive(false);
    }
    public void EnterRankReset()
    {
        // Clears the forced-view flag so EnterRankPanel does not reset the buttons again on the
        // next entry.
        RankLogic.m_pIns.ForceSeeRank = false;
        NextButtonTxt.SetText("重新开始");
        ReturnBtn.SetActive(true);
    }

    public void UpdatePlayerScore()
    {
        // LastRank is 1-based, so the player's row sits at LastRank-1.
        itemList[RankLogic.m_pIns.LastRank - 1].SetScore(GameRunningData.m_pIns.SingleStatisticsInfo.Score);
    }


    public void EnterRankPanel(bool _charaEnter)
    {
        if (RankLogic.m_pIns.ForceSeeRank)
        {
            EnterRankReset();
        }
        if (_charaEnter)
        {
            ScorePic.spriteName = "Text_High";
            ScoreTxt.SetText(GameRunningData.m_pIns.SingleStatisticsInfo.Score);
            StartAgainBtn.SetActive(false);
        }
        else
        {
            ScorePic.spriteName = "Text_Results";
            ScoreTxt.SetText(RoleRunLogic.m_pIns.CurStatisticsInfo.Score);
            StartAgainBtn.SetActive(true);
        }
        showMode();
        string headIconName = IconTool.GetRoleIconName(RankLogic.m_pIns.BestRole, string.Empty);
        // Read before the swap below, while the player's row is still at LastRank-1.
        itemList[RankLogic.m_pIns.LastRank - 1].UpdateIcon(headIconName);

        if (RankLogic.m_pIns.LastRank != RankLogic.m_pIns.BestRank)
        {
            // changeRankAnim and awardShow read LastRank and the old row order, so they must run
            // before the swap and before LastRank is overwritten.
            changeRankAnim();
            awardShow();
            RankItemInfo tempItem = new RankItemInfo();
            // This bubbles the player's row up. With LastRank 5 and BestRank 2, it swaps 4↔3, then
            // 3↔2, then 2↔1, so the player lands at index 1 and the overtaken rows move down to
            // indices 2 to 4.
            for (int i = RankLogic.m_pIns.LastRank - 1; i > RankLogic.m_pIns.BestRank - 1; i--)
            {
                tempItem = itemList[i];
                itemList[i] = itemList[i - 1];
                itemList[i - 1] = tempItem;
            }
            RankLogic.m_pIns.AcceptRankRiseAward();
            // Once LastRank equals BestRank, a later entry skips this block and does not replay
            // the rise.
            RankLogic.m_pIns.LastRank = RankLogic.m_pIns.BestRank;
            // The rows are renumbered and the boost row shown one second in, and the reward three
            // seconds in.
            Invoke("rankAnim2", 1f);
            Invoke("updateRankIcon", 1f);
            Invoke("showRankRiseAward", 3f);
        }
    }


    void changeRankAnim()//调整节点父子关系
    {
        int animStep = 0;
        // The player's row goes under AnimRoot2 and each overtaken row under AnimRoot1. animStep
        // counts those rows and picks the clip, so LastRank 5 and BestRank 2 play "RankAnim3".
        itemList[RankLogic.m_pIns.LastRank - 1].transform.parent = AnimRoot2.transform;
        for (int i = RankLogic.m_pIns.LastRank - 1; i > RankLogic.m_pIns.BestRank - 1; i--)
        {
            itemList[i - 1].transform.parent = AnimRoot1.transform;
            animStep++;
        }
        SoundController.m_pIns.PlaySoundByName("Add");
		string _animName = "RankAnim" + animStep;
        RankAnim.Play(_animName);
    }
    void rankAnim2()//改自身名次
    {
        string _str = IconTool.GetRoleIconName(RankLogic.m_pIns.BestRole, string.Empty);
        RankItemInfo _item = BoostAnimObj.GetComponent<RankItemInfo>();
        _item.InitItemDec("Icon_Num" + RankLogic.m_pIns.BestRank, _str, "你", GameRunningData.m_pIns.SingleStatisticsInfo.Score, false);
        // Placed over the row now stored at BestRank-1, which is the player's row after the swap.
        BoostAnimObj.transform.localPosition = itemList[RankLogic.m_pIns.BestRank - 1].transform.localPosition;
        BoostAnimObj.SetActive(true);
        BoostAnimObj.GetComponent<Animation>().Play();
    }
    void updateRankIcon()
    {
        // Numbers each row by its new list index and moves it back under ItemRoot, undoing the
        // reparenting from changeRankAnim.
        for (int i = 0; i < RankInfo.RankConfigLst.Count + 1; i++)
        {
            itemList[i].UpdateRankIcon("Icon_Num" + (i + 1), i);
            itemList[i].transform.parent = ItemRoot.transform;
        }
    }

    void showMode()
    {
        CameraController.m_pIns.MainPanelRoleResetCamera();
        CameraController.m_pIns.CharacterPanelRoleSetCamera();

        for (int i = 0; i < roleModelLst.Count; i++)
        {
            roleModelLst[i].SetActive(false);
        }
        // BestRole is 1-based, and the model list is 0-based.
        curShowRoleNum = RankLogic.m_pIns.BestRole - 1;
        // The previous value is kept so ResetModelAbout can restore it.
        roleOri = CharacterPanelLogic.m_pIns.PreSeeRoleType;
        CharacterPanelLogic.m_pIns.PreSeeRoleType = RankLogic.m_pIns.BestRole;
        roleModelLst[curShowRoleNum].SetActive(true);
        formerModelOri = roleModelLst[curShowRoleNum].transform.localScale;

        // Model indices 1, 2, 5 and 6 get the smaller scale. Every other model gets 2.1.
        if (curShowRoleNum == 1 || curShowRoleNum == 2 || curShowRoleNum == 5 || curShowRoleNum == 6)
        {
            roleModelLst[curShowRoleNum].transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        }
        else
        {
            roleModelLst[curShowRoleNum].transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
        }

        roleModelLst[curShowRoleNum].transform.localPosition = new Vector3(1f, 3.1f, 0);

        // RoleLevelMax and HideThisHeroWing take the 1-based role number.
        if (!GameRunningData.m_pIns.RoleLevelMax(curShowRoleNum + 1))
        {
            CharacterManager.m_pIns.HideThisHeroWing(curShowRoleNum + 1);
        }

    }

    public void ResetModelAbout()
    {
        // The rank clip moves these roots, so they are zeroed before the next animation.
        AnimRoot1.transform.localPosition = Vector3.zero;
        AnimRoot2.transform.localPosition = Vector3.zero;
        roleModelLst[curShowRoleNum].transform.localScale = formerModelOri;
        CharacterPanelLogic.m_pIns.PreSeeRoleType = roleOri;
    }

    private RankAwardTip _rankAwardTipObj;
    private RankAwardTip rankAwardTipObj
    {
        get
        {
            if (null == _rankAwardTipObj)
            {
                _rankAwardTipObj = PopPackageLogic.m_pIns.RegistTip<RankAwardTip>("RankAwardTip");
            }
            return _rankAwardTipObj;
        }
    }

    private void showRankRiseAward()
    {
        // Skips the reward if the player left the rank panel during the three-second delay.
        if (UILogic.m_pIns.CurPanelName != PANEL_NAME.RANK_PANEL)
        {
            return;
        }

        SoundController.m_pIns.PlaySoundByName("LevelUp");

        for (int i = RankLogic.m_pIns.LastRank; i > RankLogic.m_pIns.BestRank; i--)
        {
            RankAward award = RankInfo.RankConfigLst[i - 2].Award;
            GameRunningData.m_pIns.UpdateGold(award.Coin);
            GameRunningData.m_pIns.UpdateGem(award.Gem);
            GameRunningData.m_pIns.CollectionManager.GetItem((StudyItemType)award.ChipObj.CType, award.ChipObj.CCount);
        }
        rankAwardTipObj.ShowRankUpAward(RankLogic.m_pIns.BestRank, RankInfo.RankConfigLst[RankLogic.m_pIns.BestRank - 1].Name);
    }
    public void Invoke_RankAwardOK()
    {
        SoundController.m_pIns.PlaySoundByName("GetProp");
    }

    private void awardShow()
    {
        rankAwardTipObj.AwardShow(RankLogic.m_pIns.LastRank, RankLogic.m_pIns.BestRank);
    }

    public void Invoke_Return()
    {
        ResetModelAbout();
        // Restores the model and PreSeeRoleType first, then returns to the panel shown before this
        // one.
        UILogic.m_pIns.BringLastPanelIn();
    }
    public void Invoke_RestartBtn()
    {
        ResetModelAbout();
        FinishPanelLogic.m_pIns.Invoke_RestartGame();
    }
}
