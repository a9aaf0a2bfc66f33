/*
 * Renders one rank row. Init fills the name, score, avatar, rank icon or number, and award icon
 * from the ClientRankLogic tables; a null entry, or one without a name, shows a blank row marked
 * as unranked. Clicking the detail button requests the player's details from ServerLogic behind a
 * loading animation. On success the entry is filled with FillValue and RankDetailPanel opens; on
 * failure the animation hides and an error message shows.
 */
using System;
using UnityEngine;

public class RankViewItem : ViewItem<RankItem>
{
    [SerializeField]
    private UILabel unameTxt;

    [SerializeField]
    private UILabel uScoreTxt;

    [SerializeField]
    private UISprite uRankIcon;
    [SerializeField]
    private UILabel uRankTxt;

    [SerializeField]
    private UISprite uIcon;

    [SerializeField]
    private UISprite awardIcon;

    [SerializeField]
    private UILabel awardIconNone;

    [SerializeField]
    private UILabel awardCount;

    [SerializeField]
    private GameObject detailObj;

    public override void Init(RankItem _item)
    {
        base.Init(_item);

        // Entries that RankItem.Init left without data have a null UName, so they land here along
        // with a null entry.
        if (_item == null || _item.UName == null)
        {
            unameTxt.SetText(string.Empty);
            uScoreTxt.SetText("0");
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, ChipType.None, ATTACHICON_TYPE.ATTACH);
            awardIconNone.SetText("无");
            awardCount.SetText(string.Empty);

            uRankIcon.gameObject.SetActive(false);
            uRankTxt.SetText("暂无排名");
            return;
        }


        unameTxt.SetText(item.UName);
        uScoreTxt.SetText(item.CurScore);
        uIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, item.IconName, 55);
        // The detail button shows only for a positive score, which matches the guard in
        // Invoke_Detail.
        detailObj.SetActive(item.CurScore > 0);

        // A negative rank keeps the name and score but shows no rank and no award.
        if (item.CurRank < 0)
        {
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, ChipType.None, ATTACHICON_TYPE.ATTACH);
            awardIconNone.SetText("无");
            awardCount.SetText(string.Empty);

            uRankIcon.gameObject.SetActive(false);
            uRankTxt.SetText("暂无排名");
            return;
        }

        RankAwardItem awardItem = Singleton<ClientRankLogic>.Instance.CurRankAwardManager.GetAwardByRank(item.CurRank);
        // Unlike RankDetailPanel, when the last-season table is null the award from the current
        // table is kept.
        if (_item.CurSeasonID != Singleton<ClientRankLogic>.Instance.CurRankSeasonInfo.SeasonID
            && Singleton<ClientRankLogic>.Instance.LastRankAwardManager != null)
        {
            awardItem = Singleton<ClientRankLogic>.Instance.LastRankAwardManager.GetAwardByRank(item.CurRank);
        }

        if (item.CurRank < 4)
        {
            uRankIcon.gameObject.SetActive(true);
            // Ranks 1 to 3 use sprites, for example Icon_Num1, and leave the number text blank.
            uRankIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, "Icon_Num" + item.CurRank, 75);
            uRankTxt.SetText(string.Empty);
        }
        else
        {
            uRankIcon.gameObject.SetActive(false);
            uRankTxt.SetText(item.CurRank.ToString());
        }

        if (awardItem != null)
        {
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, awardItem.AwardType, ATTACHICON_TYPE.ATTACH);
            awardCount.SetText(string.Empty);
            awardIconNone.SetText(string.Empty);
        }
        else
        {
            MailAwardIconTools.m_pIns.SetSprite(ref awardIcon, ChipType.None, ATTACHICON_TYPE.ATTACH);
            awardIconNone.SetText("无");
            awardCount.SetText(string.Empty);
        }
    }

    public void Invoke_Detail()
    {
        Debug.Log("item.UID = " + item.UID + ", item.CurScore = " + item.CurScore);
        // The request is sent only for a non-empty UID and a positive score; otherwise the click
        // does nothing.
        if (item.UID != null && !item.UID.Equals(string.Empty) && item.CurScore > 0)
        {
            Singleton<ServerLogic>.Instance.GetDetailInfo(item.UID, item.CurSeasonID, getDetailInfoSuccess, getDetailInfoFail);
            // Both callbacks hide this loading animation again.
            PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, true);
        }
    }

    private void getDetailInfoSuccess(string _param)
    {
        // The response is split on the | character, and its second field holds the JSON passed to
        // FillValue.
        item.FillValue(LitJson.JsonMapper.ToObject(_param.Split('|')[1]));
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        // Registers and brings in the detail panel, pushes the list so return comes back here, and
        // only then calls Init with the filled entry.
        UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKDETAIL_PANEL, "CurRankDetailPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.RANKDETAIL_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.RANKLST_PANEL);
        RankDetailPanel.m_pIns.Init(item);
    }

    private void getDetailInfoFail(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        PopPackageLogic.m_pIns.ShowRequestFail("获取详细信息失败，请稍后重试！");
    }
}
