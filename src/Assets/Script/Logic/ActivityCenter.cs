/*
 * Turns results reported by the Android web view into in-game navigation. Start registers
 * pluginCallBack with the WebView singleton by method name. Each callback string is split on '|',
 * its second field is parsed as JSON, and only a "code" of "0" goes on. It then returns to the
 * previous panel and opens the screen chosen by the "id" field, or shows a failure popup when the
 * matching VIP or package offer does not apply.
 */
using UnityEngine;
using LitJson;

public class ActivityCenter : MonoBehaviour
{
    /// <summary>
    /// Values are the numeric ids read from the callback's "id" field. Ids 4, 5 and 6 have no case
    /// in pluginCallBack, so they only return to the previous panel.
    /// </summary>
    public enum ACTIVITY_TYPE
    {
        ACTIVITY_PK = 1,
        ACTIVITY_RANK = 2,
        ACTIVITY_LANTERN = 3,
        ACTIVITY_250GEM = 4,
        ACTIVITY_SUPERROLEGIFT = 5,
        ACTIVITY_IRONMANGIFT = 6,
        ACTIVITY_LEVELMAP = 11,
        ACTIVITY_VIP = 12,
        ACTIVITY_GODNESSGIFT = 13,
        ACTIVITY_GODGIFT = 14,
        ACTIVITY_NEWIRONMANGIFT = 15,
    }

    void Start()
    {
        Singleton<WebView>.Instance.RegistCallback(this, "pluginCallBack");
    }

    void pluginCallBack(string _param)
    {
        // Needs at least one '|'. For "x|{...}" the JSON is "{...}", while a string with no '|'
        // makes index 1 throw.
        string tJsonStr = _param.Split('|')[1];
        if (tJsonStr.Equals(string.Empty))
            return;

        JsonData tJson = JsonMapper.ToObject(tJsonStr);
        if (!tJson["code"].ToString().Equals("0"))
            return;

        UILogic.m_pIns.BringLastPanelIn();
        // int.Parse throws on a non-numeric id. A number with no case below still casts and simply
        // falls through the switch.
        ACTIVITY_TYPE tType = (ACTIVITY_TYPE)int.Parse(tJson["id"].ToString());
        switch (tType)
        {
            case ACTIVITY_TYPE.ACTIVITY_PK:
                InitPanelLogic.m_pIns.Invoke_ShowPK();
                break;
            case ACTIVITY_TYPE.ACTIVITY_RANK:
                InitPanelLogic.m_pIns.Invoke_EnterRankModel();
                break;
            case ACTIVITY_TYPE.ACTIVITY_LANTERN:
                InitPanelLogic.m_pIns.Invoke_CharacterPanel();
                CharacterPanelLogic.m_pIns.Invoke_EnterLanternShop();
                break;
            case ACTIVITY_TYPE.ACTIVITY_LEVELMAP:
                InitPanelLogic.m_pIns.Invoke_CharacterPanel();
                CharacterPanelLogic.m_pIns.SelectSon();
                CharacterPanelLogic.m_pIns.Invoke_StartGame();
                break;
            case ACTIVITY_TYPE.ACTIVITY_VIP:
                // Only a player at VIP level 0 gets the VIP panel, which is pushed over the init
                // panel. Any other level gets the popup instead.
                if (Singleton<VipRunningData>.Instance.CurVipLevel == 0)
                {
                    UILogic.m_pIns.RegistPanel(PANEL_NAME.VIPSYSTEM_PANEL, "VIPInfoPannel");
                    UILogic.m_pIns.BringIn(PANEL_NAME.VIPSYSTEM_PANEL);
                    UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
                    VipSystemPanelLogic.m_pIns.OnEnter();
                    SoundController.m_pIns.PlaySoundByName("Button");
                }
                else
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("您已购买黄金VIP，不必购买！");
                }
                break;
            case ACTIVITY_TYPE.ACTIVITY_GODNESSGIFT:
                // Each Show*Package call here returns false when its offer is not shown, and only
                // that case gets the popup.
                if (!PopPackageLogic.m_pIns.ShowGoddesPackage())
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("围裙妈妈已经解锁，不必购买！");
                }
                break;
            case ACTIVITY_TYPE.ACTIVITY_GODGIFT:
                if (!PopPackageLogic.m_pIns.ShowMrRightPackage())
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("小头爸爸已经解锁，不必购买！");
                }
                break;
            case ACTIVITY_TYPE.ACTIVITY_NEWIRONMANGIFT:
                if (!PopPackageLogic.m_pIns.ShowIconFacePackage())
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("铁面侠角色已经解锁，不必购买！");
                }
                break;
        }
    }
}
