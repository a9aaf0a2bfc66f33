/*
 * Part of ServerControl: signs the URL with idg and the channel ID, then requests it in a
 * coroutine.
 */
using UnityEngine;

public partial class ServerControl
{
    /// <summary>
    /// 用Java端下发的idg、密钥和配置表地址拉取渠道配置（版本号、更新开关等），结果由RequestServer处理
    /// </summary>
    private void CallBack2Java(string _idg, string _secretKey, string _url)
    {
        StartCoroutine(RequestServer(ServerCommon.SignUrl(_url, "idg=" + _idg + "&ch=" + channelID, _secretKey)));
    }
}
