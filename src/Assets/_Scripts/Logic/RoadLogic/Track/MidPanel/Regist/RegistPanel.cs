/*
 * Drives the name registration screen: on Start an unregistered user gets a server-suggested name,
 * taken from a locally buffered batch that is refetched when used up. Invoke_Regist checks the
 * typed name locally, then sends it with the chosen icon's sprite name; the success callback
 * updates account and rank data and moves to the panel set through InitTitle, while the failure
 * callback maps server error codes to messages. The busy animation is shown before each server
 * call and hidden in each callback.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class RegistPanel : BaseWin
{
    #region 变量

    public static RegistPanel m_pIns = null;

    #region NGUI组件

    [SerializeField]
    private UILabel titleTxt;
    [SerializeField]
    private UILabel userNameTxt;
    [SerializeField]
    public UISprite userIcon;

    public bool FromLevelChoicePanel = false;

    #endregion

    string cachedName = string.Empty;

    IList<string> nameLst = new List<string>();

    /// <summary>
    /// Panel shown after a successful registration; stays PKENTERANCEPANEL unless InitTitle sets
    /// another, and is not reset when the panel is disabled.
    /// </summary>
    PANEL_NAME callbackPanel = PANEL_NAME.PKENTERANCEPANEL;

    public UISprite UserIcon
    {
        get { return userIcon; }
    }
    #endregion

    #region Unity回调

    //初始化
    void Awake()
    {
        m_pIns = this;
    }

    void Start()
    {
        if (!UserAccount.Instance.IsRegisted)
        {
            Invoke_RndUserName();
        }
    }

    /// <summary>
    /// Cleared here too, so a later opening that doesn't set it takes the INIT_PANEL path in
    /// Invoke_Cancle.
    /// </summary>
    void OnDisable()
    {
        FromLevelChoicePanel = false;
    }

    #endregion

    #region UI事件

    public void Invoke_OpenIconSelectPanel()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.ICONSELECT_PANEL, "IconSelectPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.ICONSELECT_PANEL);
        // This panel is pushed with UILogic after the icon panel comes in, and the icon grid is
        // then filled from IconInfoManager's item list.
        UILogic.m_pIns.PushPanel(PANEL_NAME.REGIST_PANEL);
        IconViewManager.m_pIns.ShowMailInfo(IconInfoManager.Instance.ItemLst);
    }

    /// <summary>
    /// Called with the chosen sprite name: updates this panel's icon, whose spriteName
    /// Invoke_Regist later sends, and redraws the icon grid.
    /// </summary>
    public void SelectAndRefresh(string _spriteName)
    {
        userIcon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, _spriteName, 90);
        IconViewManager.m_pIns.ShowMailInfo(IconInfoManager.Instance.ItemLst);
    }

    public void Invoke_RndUserName()
    {
        // Names are consumed front first from nameLst; only when it is empty is a new batch
        // requested, and getRndNameSuccess refills it and calls back here to show the first one.
        if (nameLst.Count <= 0)
        {
            PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, true);
            ServerLogic.Instance.GetRndName(getRndNameSuccess, getRndNameFail);
        }
        else
        {
            cachedName = nameLst[0];
            userNameTxt.SetText(nameLst[0]);
            nameLst.RemoveAt(0);
        }
    }

    void getRndNameSuccess(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        // The reply is split on '|' and its second part parsed as JSON; the u_name array becomes
        // the new name buffer.
        JsonData _dataArry = JsonMapper.ToObject(_param.Split('|')[1])["u_name"];
        if (_dataArry != null && !_dataArry.Equals(string.Empty))
        {
            nameLst.Clear();
            for (int i = 0; i < _dataArry.Count; i++)
            {
                nameLst.Add(_dataArry[i].ToString());
            }
            Invoke_RndUserName();
        }
    }

    void getRndNameFail(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        PopPackageLogic.m_pIns.ShowRequestFail("当前网络信号不好，请更换通畅的网络连接");
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: empty, more than 8 characters (each
    /// UTF-16 char counts, so 8 Chinese characters pass), a space, or digits only; only then is the
    /// request sent.
    /// </summary>
    public void Invoke_Regist()
    {
        if (userNameTxt.text.Equals(string.Empty))
        {
            PopPackageLogic.m_pIns.ShowRequestFail("用户名不能为空，请输入用户名！");
            return;
        }

        if (userNameTxt.text.Length > 8)
        {
            PopPackageLogic.m_pIns.ShowRequestFail("用户名不能多于8个字符！");
            return;
        }
        if (userNameTxt.text.Contains(" "))
        {
            PopPackageLogic.m_pIns.ShowRequestFail("用户名内有空格，请去掉空格！");
            return;
        }
        if (isAllNum(userNameTxt.text))
        {
            PopPackageLogic.m_pIns.ShowRequestFail("用户名不能是纯数字，请加入汉字或拼音！");
            return;
        }

        PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, true);
        ServerLogic.Instance.Regist(userNameTxt.text, userIcon.spriteName, registSuccess, registFail);
    }

    /// <summary>
    /// True when every char is an ASCII digit; 48 and 57 are the codes of '0' and '9'. "1234" gives
    /// true and "ab12" false; an empty string gives true, but Invoke_Regist rejects empty names
    /// before this runs.
    /// </summary>
    bool isAllNum(string _str)
    {
        char _tmp;
        for (int i = 0; i < _str.Length; i++)
        {
            _tmp = _str[i];
            if (_tmp < 48 || _tmp > 57)
            {
                return false;
            }
        }

        return true;
    }

    void registSuccess(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        JsonData _dataArry = JsonMapper.ToObject(_param.Split('|')[1]);
        UserAccount.Instance.RegistSuccess(_dataArry);
        // Rank is read from the same JSON object's rank field and parsed as an int; a missing or
        // non-numeric value throws here.
        ClientRankLogic.Instance.RegistSuccess(UserAccount.Instance, int.Parse(_dataArry["rank"].ToString()));

        UILogic.m_pIns.RegistPanel(PANEL_NAME.RANKLST_PANEL, "CurRankPanel");
        // callbackPanel is pushed before BringLastPanelIn, and the follow-up matches it: the rank
        // list is shown for RANKLST_PANEL, PKEntrancePanelLogic is initialised for any other
        // value.
        UILogic.m_pIns.PushPanel(callbackPanel);

        UILogic.m_pIns.BringLastPanelIn();

        if (callbackPanel == PANEL_NAME.RANKLST_PANEL)
        {
            RankPanel.m_pIns.Invoke_ShowCurRankLst();
        }
        else
        {
            PKEntrancePanelLogic.m_pIns.Init();
        }
        CollectInfoManager.instance.OnSelfItemOnce("6", string.Empty);
    }

    void registFail(string _param)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        // Any exception while parsing, such as no '|' in the reply or a non-numeric errcode, ends
        // in the generic verification-failed message.
        try
        {
            JsonData _dataArry = JsonMapper.ToObject(_param.Split('|')[1]);
            // -10 means the name is taken, -11 a bad name format, -12 disallowed words; other
            // codes and a reply without errcode get general server-error messages.
            if (_dataArry.ContainsKey("errcode"))
            {
                int _errCode = int.Parse(_dataArry["errcode"].ToString());
                if (_errCode == -10)
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("好可惜，这么好的名字已被使用过了，换个试试看！");
                }
                else if (_errCode == -11)
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("用户名格式不正确！");
                }
                else if (_errCode == -12)
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("名字内有不和谐的词语，换个试试看！");
                }
                else
                {
                    PopPackageLogic.m_pIns.ShowRequestFail("服务器出现未知错误，请稍后重试！");
                }
            }
            else
            {
                PopPackageLogic.m_pIns.ShowRequestFail("服务器出现未知错误，请更改后重试！");
            }
        }
        catch
        {
            PopPackageLogic.m_pIns.ShowRequestFail("服务器校验失败，请稍后重试！");
        }
    }

    /// <summary>
    /// When opened from the level choice panel, cancel only clears the flag before the last panel
    /// is brought in; otherwise INIT_PANEL is pushed before BringLastPanelIn runs.
    /// </summary>
    public void Invoke_Cancle()
    {
        if (FromLevelChoicePanel)
        {
            FromLevelChoicePanel = false;
        }
        else
        {
            UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
        }
        UILogic.m_pIns.BringLastPanelIn();
    }

    #endregion

    #region 外部调用

    /// <summary>
    /// Sets the title and where registration success leads; call before the user registers, since
    /// registSuccess reads callbackPanel.
    /// </summary>
    public void InitTitle(string _title, PANEL_NAME _callbackPanel)
    {
        callbackPanel = _callbackPanel;
        titleTxt.SetText(_title);
    }

    #endregion

}
