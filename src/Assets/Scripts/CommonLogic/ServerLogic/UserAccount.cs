/*
 * Holds the player's account fields in a lazily created singleton and mirrors each change into
 * LocalInfoLogic. The constructor loads the four values from storage while isInit is true, so
 * loading does not write them back. After that each setter saves its value, and the two
 * registration methods fill the fields from server JSON.
 */
using UnityEngine;
using LitJson;
using System;

public class UserAccount
{
    #region 成员
    private static readonly object lockHelper = new object();
    private static UserAccount instace = null;

    public static UserAccount Instance
    {
        get 
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads from both constructing it.
            if (instace == null)
            {
                lock (lockHelper)
                {
                    if (instace == null)
                    {
                        instace = new UserAccount();
                    }
                }
            }
            return instace;
        }
        private set { }
    }

    private string uid;
    //玩家ID
    public string UID
    {
        get { return uid; }
        private set
        {
            uid = value;
            // Besides being saved, a UID assigned after the initial load also makes the payment
            // info object run UserIdInit.
            if (!isInit)
            {
                LocalInfoLogic.m_pIns.SetString("UID", uid);

                PayThreeNet payInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
                payInfo.UserIdInit();
            }
        }
    }

    private string uname;
    //玩家名称
    public string UName
    {
        get { return uname; }
        private set
        {
            uname = value;
            if (!isInit)
            {
                LocalInfoLogic.m_pIns.SetString("UName", uname);
            }
        }
    }

    private string uIconID;
    //玩家头像ID
    public string UIconID
    {
        get { return uIconID; }
        private set
        {
            uIconID = value;
            if (!isInit)
            {
                LocalInfoLogic.m_pIns.SetString("UIconID", uIconID);
            }
        }
    }

    private string idcode;
    //玩家验证码
    public string IDCode
    {
        get { return idcode; }
        private set
        {
            idcode = value;
            if (!isInit)
            {
                LocalInfoLogic.m_pIns.SetString("IDCode", idcode);
            }
        }
    } 
    #endregion

    #region 方法
    /// <summary>
    /// True only until the constructor finishes; it decides whether each setter writes to storage.
    /// </summary>
    private bool isInit = true;
    private UserAccount()
    {        
        this.UID = LocalInfoLogic.m_pIns.GetString("UID", string.Empty);
        this.UName = LocalInfoLogic.m_pIns.GetString("UName", string.Empty);
        this.UIconID = LocalInfoLogic.m_pIns.GetString("UIconID", string.Empty);
        this.IDCode = LocalInfoLogic.m_pIns.GetString("IDCode", string.Empty);

        this.isInit = false;
    }

    /// <summary>
    /// 注册成功
    /// </summary>
    /// <param name="_json">服务器返回的账户数据</param>
    public void RegistSuccess(JsonData _json)
    {
        // Already false after construction; setting it again ensures every assignment below is
        // saved.
        isInit = false;
        this.UID = _json["u_id"].ToString();
        this.UName = _json["u_name"].ToString();
        this.UIconID = _json["u_icon"].ToString();
        this.IDCode = _json["key"].ToString();
    }

    /// <summary>
    /// 设备注册成功
    /// </summary>
    /// <param name="_json">服务器返回的账户数据</param>
    public void RegistDeviceSuccess(JsonData _json)
    {
        // Device registration fills the ID, key and name but leaves UIconID unchanged.
        isInit = false;
        this.UID = _json["u_id"].ToString();
        this.IDCode = _json["key"].ToString();
        this.UName = _json["name"].ToString();
    }

    /// <summary>
    /// 是否注册过
    /// </summary>
    public bool IsRegisted
    {
        // Depends on UName, so a device registration that returns a non-empty name also counts,
        // while an account with only a UID does not.
        get { return !UName.Equals(string.Empty); }
    }

    /// <summary>
    /// 是否设备注册过
    /// </summary>
    public bool IsDeviceRegisted
    {
        get { return !UID.Equals(string.Empty); }
    }
    #endregion
}
