/*
 * Sends the client's first server requests and turns the replies into manager state. Init always
 * asks for PK and activity data. A registered player also asks for mail and rank data by UID,
 * while an unregistered one asks for rank data with an empty ID. Every success handler splits the
 * reply on '|', parses the second piece as JSON and hands it, or named sections of it, to a
 * singleton manager. Failure handlers log, clear the lantern URL or do nothing.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 客户端服务器逻辑
/// </summary>
public class ServerLogicClient
{
    /// <summary>
    /// 初始化玩家数据
    /// </summary>
    public void Init()
    {
        // Registration here means a non-empty UName (see UserAccount.IsRegisted), not just a
        // device UID.
        if (UserAccount.Instance.IsRegisted)
        {
            //获取玩家邮件信息
            Singleton<ServerLogic>.Instance.GetMailLst(UserAccount.Instance.UID, initMail, initMailFail);

            //获取玩家排行榜数据
            Singleton<ServerLogic>.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, initRankInfoSuccess, initRankInfoFail);
        }
        else
        {
            //获取玩家排行榜数据
            Singleton<ServerLogic>.Instance.GetRankSeasonInfo(string.Empty,initRankInfoSuccess, initRankInfoFail);
        }

        //获取PK赛数据
        Singleton<ServerLogic>.Instance.GetPKInfo(initPKinfoSuccess, initPKinfoFail);

        //获取客户端活动          
        Singleton<ServerLogic>.Instance.GetActivityCenterInfo(getActivityInfoSuccess, getActivityInfoFail);
    }

    private void getActivityInfoSuccess(string _param)
    {
        // Each handler expects a prefix, then '|', then JSON: "x|{...}" gives outStrs[1] =
        // "{...}". A reply with no '|' makes outStrs[1] throw, and a '|' inside the JSON cuts the
        // parsed text short.
        string[] separators = new string[] { "|" };

        string[] outStrs = _param.Split(separators, System.StringSplitOptions.None);

        JsonData json = JsonMapper.ToObject(outStrs[1]);

        //初始化特定活动
        Singleton<ActivityItemManager>.Instance.Init(json["activity_list"]);

        Singleton<LanternLogic>.Instance.SetLanternActivityUrl(json["lantern_url"].ToString());
    }

    private void getActivityInfoFail(string _param)
    {
        // On failure LanternLogic still receives a value, an empty URL, so it is set either way.
        Singleton<LanternLogic>.Instance.SetLanternActivityUrl(string.Empty);

        Debug.LogError("getActivityInfoFail:\t" + _param);
    }

    /// <summary>
    /// 初始化玩家邮件系统
    /// </summary>
    /// <param name="_mailJson">服务器发送过来的Json数据</param>
    private void initMail(string _mailJson)
    {
        string[] separators = new string[] { "|" };
        string[] outStrs = _mailJson.Split(separators, System.StringSplitOptions.None);
        JsonData json = JsonMapper.ToObject(outStrs[1]);
        
        Singleton<MailManager>.Instance.Init(json["mail"]);
    }

    /// <summary>
    /// A mail request failure is ignored: MailManager is simply not initialised.
    /// </summary>
    private void initMailFail(string _err)
    {
    }

    private void initPKinfoSuccess(string _pkJson)
    {
        string[] separators = new string[] { "|" };
        string[] outStrs = _pkJson.Split(separators, System.StringSplitOptions.None);
        JsonData json = JsonMapper.ToObject(outStrs[1]);

        Singleton<PKLotteryManager>.Instance.Init(json["pk_award"]);

        Singleton<PKActivityManager>.Instance.Init(json["pk_season"]);
    }

    private void initPKinfoFail(string _err)
    {
        Debug.LogError(_err);
    }

    /// <summary>
    /// 初始化排行榜信息
    /// </summary>
    /// <param name="_rankJson">服务器发送过来的Json数据</param>
    private void initRankInfoSuccess(string _rankJson)
    {
        string[] separators = new string[] { "|" };
        string[] outStrs = _rankJson.Split(separators, System.StringSplitOptions.None);
        JsonData json = JsonMapper.ToObject(outStrs[1]);

        // Unlike the other handlers, this passes the whole parsed object to ClientRankLogic rather
        // than one named section.
        Singleton<ClientRankLogic>.Instance.Init(json);
    }

    /// <summary>
    /// 访问远程获取数据失败
    /// </summary>
    /// <param name="_err">错误信息</param>
    private void initRankInfoFail(string _err)
    {
        Debug.LogError("initRankInfoFail:\t" + _err);
    }
}
