/*
 * Holds the game-server request settings: a base address built from a host string, the project
 * version and an environment folder, plus one script path per system and the numeric opcodes. The
 * hash key, IDG and channel ID are read from ServerControl and the environment from PGIAPManager
 * on every access, so nothing here is cached.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 服务器逻辑
/// </summary>
public partial class ServerLogic
{
    private string url = "http://game-server.example/";
    public string AcountPath = "account_system.php";//账户相关的协议
    public string MailPath = "mail_system.php";//邮件相关协议
    public string PKPath = "pk_system.php";//PK赛相关协议
    public string RankPath = "rank_system.php";//排行榜相关协议
    public string ActivityPath { get { return "activity_center.php"; } }//活动中心相关协议

    public string ProjVer = "2.0";//项目版本号

    /// <summary>
    /// 哈希密钥
    /// </summary>
    public string HashKey { get { return ServerControl.m_pIns.SecretKey; } }

    /// <summary>
    /// ID来源类的字段
    /// 目前=渠道名
    /// </summary>
    public string IDG { get { return ServerControl.m_pIns.IDG; ; } }

    /// <summary>
    /// 访问环境
    /// 开发 or 发行
    /// </summary>
    public DB_ENV Env{ get { return PGIAPManager.sharedInstance.dbEnv; } }

    /// <summary>
    /// 渠道ID
    /// </summary>
    public string ChannelID { get { return ServerControl.m_pIns.ChannelID;} }

    /// <summary>
    /// DEV maps to "test"; every other DB_ENV value maps to "prd".
    /// </summary>
    public string DBPath { get { return Env == DB_ENV.DEV ? "test" : "prd"; } }

    /// <summary>
    /// Rebuilt on each read; with ProjVer "2.0" in DEV it ends in "2.0/test/", with a trailing
    /// slash.
    /// </summary>
    public string Url { get { return url + ProjVer + "/" + DBPath + "/"; } }

    /// <summary>
    /// 协议操作码
    /// </summary>
    public enum OPC : int
    {
        /// <summary>
        /// The hundreds digit follows the system: 1xx account, 2xx mail, 3xx PK, 4xx rank, 5xx
        /// activity.
        /// </summary>
        RND_NAME = 100,
        REGIST = 101,
        LOGIN = 102,
        REGIST_DEVICE = 103,
        GET_MAIL = 200,
        ACCEPT_MAILAWARD = 201,
        DELETE_MAIL = 202,
        PK_SLOT = 300,
        GET_PKINFO = 301,
        RANK_LST = 400,
        UPDATE_RANKINFO = 401,
        GET_RANKINFO = 402,
        GET_NEXTRANKINFO = 403,
        GET_DETAILINFO = 404,
        GET_ACTIVITYCONFIG = 500,
    }
}
