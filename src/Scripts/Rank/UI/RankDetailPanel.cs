/*
 * Shows one player's details after RankViewItem has fetched and filled the entry: name, icon,
 * current and last-season rank and score, role, outfit and award. Ranks 1 to 3 appear as number
 * sprites, other ranks as text. The award is looked up by rank in the current or the last season's
 * table, depending on the entry's CurSeasonID. The 3D model is then shown through
 * CharacterManager, and the buttons reflect whether the viewer already owns the role and the suit.
 */
using System;
using UnityEngine;

public class RankDetailPanel : BaseWin 
{
    [SerializeField]
    private UILabel userNameTxt;
    [SerializeField]
    private UISprite userIcon;

    [SerializeField]
    private UISprite rankIcon;
    [SerializeField]
    private UILabel rankTxt;
    [SerializeField]
    private GameObject rankDesc;
    [SerializeField]
    private UILabel highestScoreTxt;

    [SerializeField]
    private UILabel roleDescTxt;
    [SerializeField]
    private UILabel roleNameTxt;
    [SerializeField]
    private UILabel roleLevelTxt;
    [SerializeField]
    private UILabel roleClothTxt;

    [SerializeField]
    private UISprite lastRankIcon;
    [SerializeField]
    private UILabel lastRankTxt;
    [SerializeField]
    private UILabel lastHighestScoreTxt;

    [SerializeField]
    private UISprite awardIcon;

    [SerializeField]
    private UILabel awardNameTxt;

    [SerializeField]
    
    private UILabel awardDescTxt;

    [SerializeField]
    private Transform dollRootTrans;

    [SerializeField]
    private GameObject buyRoleBtn;
    [SerializeField]
    private GameObject buySuitBtn;
    [SerializeField]
    private GameObject haveRoleObj;
    [SerializeField]
    private GameObject haveSuitObj;

    [SerializeField]
    private GameObject haveTrueAward;
    [SerializeField]
    private GameObject haveNoTrueAward;

    /// <summary>
    /// The entry on display, set by Init; the button handlers and RefreshBtnShow read it, so they
    /// depend on Init having run.
    /// </summary>
    private RankItem item;

    public static RankDetailPanel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }

    public void Init(RankItem _item)
    {
        item = _item;

        userNameTxt.SetText(_item.UName);
        userIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, _item.IconName, 65);
        // A rank below 4 uses the sprite Icon_Num plus the rank, for example rank 2 gives
        // Icon_Num2, with the number text left blank.
        if (_item.CurRank < 4)
        {
            rankIcon.gameObject.SetActive(true);
            rankIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, "Icon_Num" + _item.CurRank, 75);
            rankTxt.SetText(string.Empty);
            rankDesc.SetActive(false);
        }
        else
        {
            rankIcon.gameObject.SetActive(false);
            rankTxt.SetText(_item.CurRank.ToString());
            rankDesc.SetActive(true);
        }
        highestScoreTxt.SetText(_item.CurScore);

        // A negative value comes from FillValue when the server sent no pre_score.
        if (_item.LastSeasonRank < 0)
        {
            lastRankIcon.gameObject.SetActive(false);
            lastRankTxt.SetText("暂无");
            lastHighestScoreTxt.SetText("暂无");
        }
        else
        {
            if (_item.LastSeasonRank < 4)
            {
                lastRankIcon.gameObject.SetActive(true);
                lastRankIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, "Icon_Num" + _item.LastSeasonRank, 75);
                lastRankTxt.SetText(string.Empty);
            }
            else
            {
                lastRankIcon.gameObject.SetActive(false);
                lastRankTxt.SetText(_item.LastSeasonRank.ToString());
            }
            lastHighestScoreTxt.SetText(_item.LastSeasonScore);
        }
        roleNameTxt.SetText(RolePropertyManager.m_pIns.GetRoleName(_item.RoleType));
        roleLevelTxt.SetText("LV." + _item.RoleLevel);

        // Outfit 1 is the plain outfit; any other number n becomes the flag 1 << (n - 1), so 3
        // gives 4, which is used to look up the cloth name.
        if (_item.DecorateInfo.Equals("1"))
        {
            roleClothTxt.SetText("普通装");
        }
        else
        {
            CLOTH_INDEX_TYPE type = (CLOTH_INDEX_TYPE)(1 << (int.Parse(_item.DecorateInfo) - 1));
            roleClothTxt.SetText(Singleton<ClothInfo>.Instance.GetClothInfo(_item.RoleType, type).ClothName);
        }

        RefreshBtnShow();

        // Defaults to the current season's table and switches to last season's table, or to null
        // if there is none, when the entry belongs to another season.
        RankAwardItem awardItem = Singleton<ClientRankLogic>.Instance.CurRankAwardManager.GetAwardByRank(item.CurRank);
        if (_item.CurSeasonID != Singleton<ClientRankLogic>.Instance.CurRankSeasonInfo.SeasonID)
        {
            awardItem = Singleton<ClientRankLogic>.Instance.LastRankAwardManager != null ? Singleton<ClientRankLogic>.Instance.LastRankAwardManager.GetAwardByRank(item.CurRank) : null;
        }
        // Without an award, the texts are cleared and the no-award marker shows.
        if (awardItem != null)
        {
            awardDescTxt.SetText("x" + awardItem.AwardCount);
            haveTrueAward.SetActive(true);
            haveNoTrueAward.SetActive(false);
            awardNameTxt.SetText(awardItem.AwardType.GetDesc());
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, awardItem.AwardType, ATTACHICON_TYPE.ALONE);
        }
        else
        {
            awardDescTxt.SetText(string.Empty);
            haveNoTrueAward.SetActive(true);
            haveTrueAward.SetActive(false);
            awardNameTxt.SetText(string.Empty);
        }

        // The model is set up before ChangeModel, and both camera calls come after it.
        CharacterManager.m_pIns.ShowHeroDetailInfoModel(_item.RoleType, _item.IsMaxLevel, _item.DecorateInfo);
        CharacterManager.m_pIns.ChangeModel();
        CameraController.m_pIns.MainPanelRoleResetCamera();
        CameraController.m_pIns.CharacterPanelRoleSetCamera();
    }

    void OnDisable()
    {
    }

    public void Invoke_Return()
    {
        UILogic.m_pIns.BringLastPanelIn();
        // Redraws the rank rows after returning to the list.
        RankViewManager.m_pIns.RefreshShow();
    }

    public bool IsXiaoMing()
    {
        return item.RoleType == GameLogicNew.RoleLogicNew.HeroType.XiaoMing;
    }

    public void Invoke_GetRoleBtn()
    {
        UnLockCharacterWin.m_pInstance.OnEnter(item.RoleType);
    }

    public void Invoke_GetSuitBtn()
    {
        CLOTH_INDEX_TYPE type = (CLOTH_INDEX_TYPE)(1 << (int.Parse(item.DecorateInfo) - 1));
        // The purchase popup opens only when the suit is still locked.
        if (!Singleton<SuitManager>.Instance.SuitIsUnlock(item.RoleType, type))
        {
            SuitCharacterPanel.m_pInstance.ShowBuyNewSuitPop(item.RoleType, type);
        }
    }

    public void RefreshBtnShow()
    {
        // The buy button shows only when the role's state equals UNLOCK; any other state counts as
        // owned.
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[item.RoleType].RoleRunningInfoObj.HeroState != HERO_STATE.UNLOCK)
        {
            buyRoleBtn.SetActive(false);
            haveRoleObj.SetActive(true);
        }
        else
        {
            buyRoleBtn.SetActive(true);
            haveRoleObj.SetActive(false);
        }

        // Uses the same outfit-number-to-flag conversion as Init, so DecorateInfo must hold a
        // number.
        CLOTH_INDEX_TYPE type = (CLOTH_INDEX_TYPE)(1 << (int.Parse(item.DecorateInfo) - 1));
        if (Singleton<SuitManager>.Instance.SuitIsUnlock(item.RoleType, type))
        {
            buySuitBtn.SetActive(false);
            haveSuitObj.SetActive(true);
        }
        else
        {
            buySuitBtn.SetActive(true);
            haveSuitObj.SetActive(false);
        }
    }
}
