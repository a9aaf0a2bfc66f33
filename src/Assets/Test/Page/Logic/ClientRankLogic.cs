/*
 * Keeps the client's copy of the online leaderboard for the current and previous seasons. Init
 * fills it from a server JSON reply, UpdateCurRankLst refreshes the current-season data, and
 * UpdateServerRankInfo uploads a new best score. CallUpdate tracks whether the current season is
 * running and asks the server for the next season once it ends. The server reply then moves
 * current data into the last-season fields. Season IDs seen before are saved in local storage so
 * that the start and end tips show once per season change.
 */
using LitJson;
using System;
using UnityEngine;

/**
 * 排行榜逻辑处理类
 * 与RankLogic进行区分
 */

public class ClientRankLogic
{
    public static ClientRankLogic Instance { get { return Singleton<ClientRankLogic>.Instance; } }
    public RankSeasonInfo LastRankSeasonInfo;       //上赛季信息
    public RankSeasonInfo CurRankSeasonInfo;        //当前赛季信息

    public RankAwardManager LastRankAwardManager;   //上赛季奖励
    public RankAwardManager CurRankAwardManager;    //当前赛季奖励

    public RankItemManager LastRankManager;         //上赛季排行
    public RankItemManager CurRankManager;          //当前赛季排行

    public RankItem OwnLastRankInfo;                //玩家在上赛季信息
    public RankItem OwnCurRankInfo;                 //玩家在当前赛季信息

    private ClientRankLogic()
    {
        // A stored value of -1 means no season has been recorded yet. The two tip checks use this
        // to stay silent on a first run.
        localLastRankSeasonID = LocalInfoLogic.m_pIns.GetInt("LocalLastRankSeasonID", -1);
        localCurRankSeasonID = LocalInfoLogic.m_pIns.GetInt("LocalCurRankSeasonID", -1);
    }

    /// <summary>
    /// Expects "cur_rank" and "pre_rank" objects, each with optional rank_info, award_info,
    /// rank_list and u_rank. The current-season members and the two private snapshot items are
    /// created only when cur_rank carries rank_info.
    /// </summary>
    public void Init(JsonData _json)
    {
        if (_json["cur_rank"]["rank_info"] == null || _json["cur_rank"]["rank_info"].Equals((JsonData)string.Empty))
        {
        }
        else
        {
            CurRankSeasonInfo = new RankSeasonInfo(_json["cur_rank"]["rank_info"]);
            CurRankAwardManager = new RankAwardManager();
            CurRankAwardManager.Init(_json["cur_rank"]["award_info"], null);

            // FillSeasonID runs after each Init because the list entries do not get their season
            // ID from the JSON.
            CurRankAwardManager.FillSeasonID(CurRankSeasonInfo.SeasonID);

            CurRankManager = new RankItemManager();
            CurRankManager.Init(_json["cur_rank"]["rank_list"]);
            CurRankManager.FillSeasonID(CurRankSeasonInfo.SeasonID);

            OwnCurRankInfo = new RankItem();
            // u_rank can be missing. The player's item then stays a default RankItem but still
            // gets the season ID.
            if (_json["cur_rank"].ContainsKey("u_rank"))
            {
                OwnCurRankInfo.Init(_json["cur_rank"]["u_rank"]);
            }
            OwnCurRankInfo.CurSeasonID = CurRankSeasonInfo.SeasonID;

            curLastRankinfo = new RankItem();
            curOtherRankinfo = new RankItem();
        }

        // Without previous season info, only OwnLastRankInfo is created and the LastRank fields
        // stay null. CanLastRankEndTipShow relies on that null.
        if (_json["pre_rank"]["rank_info"] == null || _json["pre_rank"]["rank_info"].Equals((JsonData)string.Empty))
        {
            OwnLastRankInfo = new RankItem();

            if (_json["pre_rank"].ContainsKey("u_rank"))
            {
                OwnLastRankInfo.Init(_json["pre_rank"]["u_rank"]);
            }
        }
        else
        {
            LastRankSeasonInfo = new RankSeasonInfo(_json["pre_rank"]["rank_info"]);
            LastRankAwardManager = new RankAwardManager();
            LastRankAwardManager.Init(_json["pre_rank"]["award_info"], null);
            LastRankAwardManager.FillSeasonID(LastRankSeasonInfo.SeasonID);

            LastRankManager = new RankItemManager();
            LastRankManager.Init(_json["pre_rank"]["rank_list"]);
            LastRankManager.FillSeasonID(LastRankSeasonInfo.SeasonID);

            OwnLastRankInfo = new RankItem();
            //第一次进入游戏不存在该字段
            if (_json["pre_rank"].ContainsKey("u_rank"))
            {
                OwnLastRankInfo.Init(_json["pre_rank"]["u_rank"]);
            }
            OwnLastRankInfo.CurSeasonID = LastRankSeasonInfo.SeasonID;
        }
    }

    #region 事件
    /// <summary>
    /// The arguments are the player's earlier snapshot, the player's current entry, the next
    /// player, and true when the rank number got smaller (moved up) or false when it got larger.
    /// </summary>
    public static event Action<RankItem, RankItem, RankItem, bool> OnRankChangeEvent;

    private RankItem curLastRankinfo;
    private RankItem curOtherRankinfo;

    /// <summary>
    /// Reloads the player's own entry, the next player and the current rank list from a server
    /// reply. With _needAnim it also compares against the snapshot taken before the last upload.
    /// </summary>
    public void UpdateCurRankLst(JsonData _jsonData, bool _needAnim = false)
    {
        OwnCurRankInfo.Init(_jsonData["u_rank"]);
        curOtherRankinfo.Init(_jsonData["next_player"]);

        CurRankManager.Init(_jsonData["rank_list"]);
        CurRankManager.FillSeasonID(CurRankSeasonInfo.SeasonID);
        //玩家登录的数据
        if (OwnLastRankInfo.UID == null || !OwnLastRankInfo.UID.Equals(OwnCurRankInfo.UID))
        {
            OwnLastRankInfo.UID = OwnCurRankInfo.UID;
            OwnLastRankInfo.CurScore = 0;
            OwnLastRankInfo.CurRank = -1;
            OwnLastRankInfo.IconName = OwnCurRankInfo.IconName;
            OwnLastRankInfo.UName = OwnCurRankInfo.UName;
        }

        if (_needAnim) //如果需要显示排名变动动画，则刷新旧数据
        {
            // A snapshot rank of 0 or less means no earlier rank is known. The method then returns
            // without raising the event and without updating the snapshot.
            if (curLastRankinfo.CurRank <= 0)
            {
                return;
            }

            // Smaller rank numbers are better. Going from a snapshot rank of 5 to a current rank
            // of 3 raises the event with true, and going from 3 to 5 raises it with false.
            if (curLastRankinfo.CurRank > OwnCurRankInfo.CurRank)
            {
                if (OnRankChangeEvent != null)
                {
                    OnRankChangeEvent(curLastRankinfo, OwnCurRankInfo, curOtherRankinfo, true);
                }
            }
            else if (curLastRankinfo.CurRank < OwnCurRankInfo.CurRank)
            {
                if (OnRankChangeEvent != null)
                {
                    OnRankChangeEvent(curLastRankinfo, OwnCurRankInfo, curOtherRankinfo, false);
                }
            }
            curLastRankinfo.Clone(OwnCurRankInfo);
        }
    }
    #endregion


    public void UpdateServerRankInfo(int _score, int _roleType, int _roleLevel, string _decorateInfo)
    {
        // Only a score above the stored best is uploaded. The snapshot is copied before the fields
        // are overwritten so a later UpdateCurRankLst call can compare the old rank with the new
        // one.
        if (_score > OwnCurRankInfo.CurScore)
        {
            //上传排行榜信息
            curLastRankinfo.Clone(OwnCurRankInfo);
            OwnCurRankInfo.CurScore = _score;
            OwnCurRankInfo.RoleType = _roleType;
            OwnCurRankInfo.RoleLevel = _roleLevel;
            OwnCurRankInfo.DecorateInfo = _decorateInfo;

            Singleton<ServerLogic>.Instance.UpdateRankInfo(OwnCurRankInfo, null, null);
        }
    }


    /// <summary>
    /// Points both season records at the new account. The last-season rank is set to -1, the same
    /// "no rank" marker used in UpdateCurRankLst.
    /// </summary>
    public void RegistSuccess(UserAccount _account, int _rank)
    {
        OwnCurRankInfo.UName = _account.UName;
        OwnCurRankInfo.UID = _account.UID;
        OwnCurRankInfo.IconName = _account.UIconID;
        OwnCurRankInfo.CurScore = 0;
        OwnCurRankInfo.CurRank = _rank;

        OwnLastRankInfo.UName = _account.UName;
        OwnLastRankInfo.UID = _account.UID;
        OwnLastRankInfo.IconName = _account.UIconID;
        OwnLastRankInfo.CurScore = 0;
        OwnLastRankInfo.CurRank = -1;
    }

    #region PRIVATE

    private int localLastRankSeasonID;
    private int localCurRankSeasonID;

    //是否在竞赛中
    private bool bInActivity;
    public bool BInActivity
    {
        get { return bInActivity; }
        private set { bInActivity = value; }
    }

    /// <summary>
    /// With the server clock not ticking, the season counts as inactive. Otherwise it becomes
    /// active once StartTime &lt;= now &lt; EndTime, and it ends when now reaches EndTime.
    /// </summary>
    public void CallUpdate()
    {
        if (!Singleton<ServerTimeManager>.Instance.TickEnable)
        {
            BInActivity = false;
            return;
        }

        //判断是否已经结束了
        if (BInActivity)
        {
            if (Singleton<ServerTimeManager>.Instance.CurTime.CompareTo(CurRankSeasonInfo.EndTime) >= 0)
            {
                // The flag is cleared before the request is sent. Since the time is already past
                // EndTime, later calls cannot set it back to true, so the next-season request goes
                // out only once per ending.
                BInActivity = false;

                //跳转到下一赛季
                Singleton<ServerLogic>.Instance.GetNextSeasonInfo(OwnCurRankInfo.UID, CurRankSeasonInfo.SeasonID,
                    getNextSeasonInfoSuccess, getNextSeasonInfoFail);
            }
        }
        else
        {
            if (null != CurRankSeasonInfo)
            {
                if (Singleton<ServerTimeManager>.Instance.CurTime.CompareTo(CurRankSeasonInfo.StartTime) >= 0)
                {
                    if (Singleton<ServerTimeManager>.Instance.CurTime.CompareTo(CurRankSeasonInfo.EndTime) < 0)
                    {
                        BInActivity = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the ended season into the last-season fields, then loads the reply. _param must
    /// contain a '|' followed by the JSON text. The award manager copy keeps its item objects
    /// shared with the current manager.
    /// </summary>
    private void getNextSeasonInfoSuccess(string _param)
    {
        if (LastRankSeasonInfo == null)
            LastRankSeasonInfo = CurRankSeasonInfo;
        else
            LastRankSeasonInfo.Clone(CurRankSeasonInfo);
        if (LastRankAwardManager == null)
            LastRankAwardManager = new RankAwardManager();
        LastRankAwardManager.Clone(CurRankAwardManager);
        if (LastRankManager == null)
            LastRankManager = new RankItemManager();

        // The player's current-season rank and score start over, using -1 and 0 as the empty
        // markers.
        OwnCurRankInfo.CurRank = -1;
        OwnCurRankInfo.CurScore = 0;

        JsonData jd = JsonMapper.ToObject(_param.Split('|')[1]);
        LastRankManager.Init(jd["pre_rank"]["rank_list"]);
        LastRankManager.FillSeasonID(LastRankSeasonInfo.SeasonID);

        OwnLastRankInfo.Init(jd["pre_rank"]["u_rank"]);
        OwnLastRankInfo.CurSeasonID = LastRankSeasonInfo.SeasonID;

        // If the reply has no new current season, CurRankSeasonInfo and its lists keep the ended
        // season's data.
        if (jd["cur_rank"]["rank_info"] == null || jd["cur_rank"]["rank_info"].Equals((JsonData)string.Empty))
        {
        }
        else
        {
            CurRankSeasonInfo = new RankSeasonInfo(jd["cur_rank"]["rank_info"]);
            CurRankManager.Init(jd["cur_rank"]["rank_list"]);
            CurRankManager.FillSeasonID(CurRankSeasonInfo.SeasonID);
            CurRankAwardManager.Init(jd["cur_rank"]["award_info"]);
            CurRankAwardManager.FillSeasonID(CurRankSeasonInfo.SeasonID);

            OwnCurRankInfo.CurSeasonID = CurRankSeasonInfo.SeasonID;
        }
    }

    private void getNextSeasonInfoFail(string _param)
    {
        Debug.LogError("getNextSeasonInfoFail:\t" + _param);
    }


    /// <summary>
    /// Returns true only when a season ID was stored before and it differs from the current one. It
    /// also saves the current ID, so a second call for the same season returns false. For example,
    /// a stored 4 and a current 5 returns true and stores 5. A first run with -1 stores the ID
    /// silently.
    /// </summary>
    public bool CanNewRankStartTipShow()
    {
        bool toShow = false;
        if (localCurRankSeasonID != -1 && localCurRankSeasonID != CurRankSeasonInfo.SeasonID)
        {
            toShow = true;
        }

        //判断到下赛季了，记录
        if (localCurRankSeasonID != CurRankSeasonInfo.SeasonID)
        {
            localCurRankSeasonID = CurRankSeasonInfo.SeasonID;
            LocalInfoLogic.m_pIns.SetInt("LocalCurRankSeasonID", localCurRankSeasonID);
        }

        return toShow;
    }

    /// <summary>
    /// Works like CanNewRankStartTipShow for the previous season, but does nothing while
    /// LastRankSeasonInfo is null.
    /// </summary>
    public bool CanLastRankEndTipShow()
    {
        bool toShow = false;
        if (localLastRankSeasonID != -1 && LastRankSeasonInfo != null && localLastRankSeasonID != LastRankSeasonInfo.SeasonID)
        {
            toShow = true;
        }
        if (LastRankSeasonInfo != null && localLastRankSeasonID != LastRankSeasonInfo.SeasonID)
        {
            localLastRankSeasonID = LastRankSeasonInfo.SeasonID;
            LocalInfoLogic.m_pIns.SetInt("LocalLastRankSeasonID", localLastRankSeasonID);
        }

        return toShow;
    }

    #endregion
}
