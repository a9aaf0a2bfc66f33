/*
 * Wraps each server call as a method that appends its own parameters to a query and hands it to
 * request. request puts the opcode first, adds IDG and the channel ID, signs the URL with HashKey
 * and sends it through ActivityControl. The raw reply text goes, prefix included, to the success
 * callback when it begins with "1|", and to the failure callback otherwise. Either callback may be
 * null.
 */
using UnityEngine;

/// <summary>
/// 服务器逻辑-协议请求
/// 服务器返回"1|内容"为成功，其余（"0|{errcode}"或网络错误）为失败
/// </summary>
public partial class ServerLogic
{
    /// <summary>
    /// Every request goes through this one shared instance, obtained from Singleton.
    /// </summary>
    public static ServerLogic Instance
    {
        get { return Singleton<ServerLogic>.Instance; }
    }

    #region 账户
    /// <summary>
    /// 设备注册，返回u_id、key、name
    /// </summary>
    public void RegistDevice(System.Action<string> _success, System.Action<string> _fail)
    {
        // The device id is sent unencoded, like every other parameter except the name in Regist.
        request(AcountPath, OPC.REGIST_DEVICE, "&device=" + SystemInfo.deviceUniqueIdentifier, _success, _fail);
    }

    /// <summary>
    /// 获取一组未被使用的随机名字u_name
    /// </summary>
    public void GetRndName(System.Action<string> _success, System.Action<string> _fail)
    {
        // Sends no parameters of its own, so the query holds only the opcode, IDG and channel.
        request(AcountPath, OPC.RND_NAME, string.Empty, _success, _fail);
    }

    /// <summary>
    /// 以名字和头像注册，返回账户数据和当前赛季排名
    /// </summary>
    public void Regist(string _name, string _icon, System.Action<string> _success, System.Action<string> _fail)
    {
        // Only the name goes through UrlEncode; uid and icon are appended as they are.
        request(AcountPath, OPC.REGIST, "&uid=" + UserAccount.Instance.UID + "&name=" + _name.UrlEncode() + "&icon=" + _icon, _success, _fail);
    }
    #endregion

    #region 邮件
    public void GetMailLst(string _uid, System.Action<string> _success, System.Action<string> _fail)
    {
        request(MailPath, OPC.GET_MAIL, "&uid=" + _uid, _success, _fail);
    }

    /// <summary>
    /// 领取邮件附件，_mailIDLst为"id;id;"，返回领取了的邮件ID
    /// </summary>
    public void AcceptMailAward(string _uid, string _mailIDLst, System.Action<string> _success, System.Action<string> _fail)
    {
        // The id list goes into the query as given, trailing ';' included.
        request(MailPath, OPC.ACCEPT_MAILAWARD, "&uid=" + _uid + "&ids=" + _mailIDLst, _success, _fail);
    }

    /// <summary>
    /// 删除邮件，_mailIDLst为"id;id;"，返回删除了的邮件ID
    /// </summary>
    public void DeleteMail(string _uid, string _mailIDLst, System.Action<string> _success, System.Action<string> _fail)
    {
        request(MailPath, OPC.DELETE_MAIL, "&uid=" + _uid + "&ids=" + _mailIDLst, _success, _fail);
    }
    #endregion

    #region PK赛
    /// <summary>
    /// PK赛转盘奖励pk_award和赛季pk_season
    /// </summary>
    public void GetPKInfo(System.Action<string> _success, System.Action<string> _fail)
    {
        request(PKPath, OPC.GET_PKINFO, string.Empty, _success, _fail);
    }

    /// <summary>
    /// 转盘抽奖，返回抽中的奖励ID（result），奖励发到邮箱
    /// </summary>
    public void PKLottery(string _uid, TICKET_TYPE _ticketType, int _seasonID, System.Action<string> _success, System.Action<string> _fail)
    {
        // The ticket enum is written by its name, not its number.
        request(PKPath, OPC.PK_SLOT, "&uid=" + _uid + "&ticket=" + _ticketType + "&season=" + _seasonID, _success, _fail);
    }
    #endregion

    #region 排行榜
    /// <summary>
    /// 当前赛季的排行：玩家自己u_rank、前一名next_player、榜单rank_list
    /// </summary>
    public void GetRankLstInfo(string _uid, System.Action<string> _success, System.Action<string> _fail)
    {
        request(RankPath, OPC.RANK_LST, "&uid=" + _uid, _success, _fail);
    }

    /// <summary>
    /// 上传玩家本赛季的成绩
    /// </summary>
    public void UpdateRankInfo(RankItem _rankItem, System.Action<string> _success, System.Action<string> _fail)
    {
        // All six fields are concatenated as they are, so DecorateInfo reaches the server exactly
        // as its text reads.
        request(RankPath, OPC.UPDATE_RANKINFO, "&uid=" + _rankItem.UID + "&season=" + _rankItem.CurSeasonID + "&score=" + _rankItem.CurScore
            + "&role=" + _rankItem.RoleType + "&lv=" + _rankItem.RoleLevel + "&equip=" + _rankItem.DecorateInfo, _success, _fail);
    }

    /// <summary>
    /// 本赛季cur_rank和上赛季pre_rank的信息、奖励、榜单
    /// </summary>
    public void GetRankSeasonInfo(string _uid, System.Action<string> _success, System.Action<string> _fail)
    {
        request(RankPath, OPC.GET_RANKINFO, "&uid=" + _uid, _success, _fail);
    }

    /// <summary>
    /// 赛季结束后：结束赛季的最终榜单pre_rank和新赛季cur_rank
    /// </summary>
    public void GetNextSeasonInfo(string _uid, int _seasonID, System.Action<string> _success, System.Action<string> _fail)
    {
        // Sends the season id explicitly, unlike GetRankSeasonInfo, which sends only the uid.
        request(RankPath, OPC.GET_NEXTRANKINFO, "&uid=" + _uid + "&season=" + _seasonID, _success, _fail);
    }

    /// <summary>
    /// 某玩家在某赛季的角色、等级、装扮和上赛季成绩
    /// </summary>
    public void GetDetailInfo(string _uid, int _seasonID, System.Action<string> _success, System.Action<string> _fail)
    {
        request(RankPath, OPC.GET_DETAILINFO, "&uid=" + _uid + "&season=" + _seasonID, _success, _fail);
    }
    #endregion

    #region 活动中心
    /// <summary>
    /// 活动中心列表activity_list和花灯活动地址lantern_url
    /// </summary>
    public void GetActivityCenterInfo(System.Action<string> _success, System.Action<string> _fail)
    {
        request(ActivityPath, OPC.GET_ACTIVITYCONFIG, string.Empty, _success, _fail);
    }
    #endregion

    private void request(string _path, OPC _opc, string _param, System.Action<string> _success, System.Action<string> _fail)
    {
        // Example: RegistDevice builds "opc=<number>&device=<id>&idg=<IDG>&ch=<ChannelID>"; every
        // parameter string either starts with '&' or is empty.
        string tQuery = "opc=" + (int)_opc + _param + "&idg=" + IDG + "&ch=" + ChannelID;
        // _fail is also passed to RequestWWW itself, separately from the reply check below.
        ActivityControl.m_pIns.RequestWWW(ServerCommon.SignUrl(Url + _path, tQuery, HashKey), (WWW _www) =>
        {
            // The success callback receives the whole text, so its parser must skip the "1|"
            // prefix itself.
            if (_www.text.StartsWith("1|"))
            {
                if (_success != null)
                {
                    _success(_www.text);
                }
            }
            else if (_fail != null)
            {
                _fail(_www.text);
            }
        }, _fail);
    }
}
