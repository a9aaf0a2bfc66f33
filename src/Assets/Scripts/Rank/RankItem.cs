/*
 * Holds one ranking entry. Init reads the list fields from a JSON row whose keys are lowercase.
 * FillValue adds role, level, outfit and last-season data from a detail response, and Clone copies
 * every field from another entry. IsSelf compares UID with the logged-in account.
 */
using System;
using LitJson;

public class RankItem : Item
{
    public int CurSeasonID;
    public string UID;
    public string UName;
    public string ChannelID;
    public int CurScore;
    public int CurRank;
    public DateTime PeriodTime;
    public string IconName;

    public int RoleType;
    public int RoleLevel;
    public string DecorateInfo;

    public int LastSeasonScore;
    public int LastSeasonRank;

    public bool IsMaxLevel
    {
        // True only when the level equals the max level that RolePropertyManager reports for this
        // role type.
        get { return RoleLevel == RolePropertyManager.m_pIns.GetCurMaxRoleLevel(RoleType); }
    }

    public bool IsSelf
    {
        // Throws if UID was never set, which is the case after Init returns early.
        get { return UID.Equals(UserAccount.Instance.UID); }
    }

    public override void Init(JsonData _json)
    {
        // 此时json的key全部是小写
        if (!_json.ContainsKey("rank") || _json["rank"] == null || _json["rank"].Equals((JsonData)string.Empty))
        {
            // A row without a usable rank keeps its defaults, so CurRank stays 0 and the strings
            // stay null; RankViewItem treats a null UName as an empty row.
            return;
        }
        // ID mirrors the rank, so items are keyed by position.
        ID = CurRank = int.Parse(_json["rank"].ToString());
        UID = _json["u_id"].ToString();
        UName = _json["name"].ToString();
        ChannelID = _json["channel"].ToString();
        CurScore = int.Parse(_json["score"].ToString());
        PeriodTime = DateTime.Parse(_json["time"].ToString());
        IconName = _json["icon"].ToString();
    }

    public void FillValue(JsonData _json)
    {
        RoleType = int.Parse(_json["role"].ToString());
        RoleLevel = int.Parse(_json["lv"].ToString());
        DecorateInfo = _json["equip"].ToString();
        if (_json["pre_score"] == null || _json["pre_score"].Equals((JsonData)string.Empty))
        {
            // A missing or empty pre_score sets both values to -1, which RankDetailPanel shows as
            // no last-season record; pre_rank is only read when pre_score is present.
            LastSeasonScore = LastSeasonRank = -1;
        }
        else
        {
            LastSeasonScore = int.Parse(_json["pre_score"].ToString());
            LastSeasonRank = int.Parse(_json["pre_rank"].ToString());
        }
    }

    public override string ToString()
    {
        return CurSeasonID + "\t"
            + UID + "\t"
            + UName + "\t"
            + ChannelID + "\t"
            + CurScore + "\t"
            + PeriodTime + "\t"
            + IconName + "\t"
            + RoleType + "\t"
            + RoleLevel + "\t"
            + DecorateInfo + "\t"
            + LastSeasonScore + "\t"
            + LastSeasonRank;
    }

    public void Clone(RankItem _item)
    {
        CurSeasonID = _item.CurSeasonID;
        // Keeps ID equal to the rank, as Init does.
        ID = CurRank = _item.CurRank;
        UID = _item.UID;
        UName = _item.UName;
        ChannelID = _item.ChannelID;
        CurScore = _item.CurScore;
        PeriodTime = _item.PeriodTime;
        IconName = _item.IconName;

        RoleType = _item.RoleType;
        RoleLevel = _item.RoleLevel;
        DecorateInfo = _item.DecorateInfo;

        LastSeasonScore = _item.LastSeasonScore;
        LastSeasonRank = _item.LastSeasonRank;
    }
}
