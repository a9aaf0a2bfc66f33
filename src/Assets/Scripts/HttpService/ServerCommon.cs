/*
 * Server helpers and state shared with the activity code. Md5Sum and SignUrl sign request queries
 * with a secret key, and versionValue turns a dotted version into a comparable number. ServerInfo
 * reads switches from a config JSON. RoleGiftManager keeps the role-gift flags for the current
 * time period and is driven each frame by ActivityLogic.Update through UpdateGiftStateSuccess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;

public class ServerCommon {

	/// <summary>
	/// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits, padded
	/// so 0x0A gives "0a". The result is already 32 characters, so the final PadLeft changes
	/// nothing.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        // Convert the hash bytes to a string (base 16)
        string hashString = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
	}
	
	//请求地址：参数后附上用密钥算出的md5签名
	public static string SignUrl(string _url, string _query, string _secretKey)
	{
		return _url + "?" + _query + "&sign=" + Md5Sum(_query + _secretKey);
	}
	
	/// <summary>
	/// Weights the parts 1000, 100 and 10 and stops after the third, so "1.2.3" gives 1230, "2.5"
	/// gives 2500, and a fourth part is ignored. An empty or null string gives 0, and a non-numeric
	/// part makes int.Parse throw.
	/// </summary>
	public static int versionValue(string version)
    {
        if (version==string.Empty || version==null)
        {
            return 0;
        }
        string[] version_num = version.Split('.');
        int value = 0;
        int v = 1000;
        for (int i = 0; i < version_num.Length; i++)
        {
            value += int.Parse(version_num[i])*v;
            v = v/10;
            if (v==1)
                break;
        }
        return value;
    }
    
}
public class ServerInfo
{
    public string enableUpdate;
    public int versionCode;
    public string downloadURL;
	
	public string enableShare = "0";
	public string enableRedeem = "0";
	public string enableLottery = "0";

	public bool allowEnterLevelWhenFull;
	public bool allowPopGift;
	public bool allowShowPayInPausePanel;
	
    /// <summary>
    /// Numeric switches become true only when the value parses to 1, and a non-numeric value makes
    /// int.Parse throw.
    /// </summary>
    public ServerInfo(string jsonData)
    {
        JsonData list = LitJson.JsonMapper.ToObject(jsonData);
	
        if ( list != null)
        {
            versionCode = int.Parse( (list["VERSION_CODE"].ToString())  );
            enableUpdate = ( list["ENABLE_UPDATE"].ToString() );
            downloadURL = (list["URL_DOWNLOAD"].ToString());
			
			enableShare = (list["ENABLE_SHARE"].ToString());
			
			allowEnterLevelWhenFull = (int.Parse( (list["BOX_CHAPTER"].ToString())  ) == 1);
			
			allowPopGift = (int.Parse( (list["ENABLE_IAP_TIP"].ToString())  ) == 1);
			
			allowShowPayInPausePanel = (int.Parse( (list["PAUSE_SELL_VISIBLE"].ToString())  ) == 1);
        }
    }
	
}

public class RoleGiftManager
{
	public static RoleGiftManager Instance { get { return Singleton<RoleGiftManager>.Instance; } }
	private bool existActiveGift;
	private RoleGiftInfo activeRoleGift;
	private bool enableGodGift;
	private bool enableGodnessGift;
	private bool enableIronFaceGift;
	private bool enableGiftPop;
	
	public bool CanShowGodGift = true;
	
	private bool allowShowPayInPausePanel;
	private bool allowEnterLevelWhenFull;
	
	private RoleGiftManager()
	{}
	
	//此方法作用 时间失效清楚(即不为null标志也清除)
	public void UpdateGiftStateSuccess(IList<RoleGiftInfo> _timePeriodLst, IList<KeyValuePair<ROLEGIFT_TYPE, bool>> _stateLst, System.DateTime _curTime)
	{
		int tMinutes = _curTime.Minute + _curTime.Hour * 60;
		if(existActiveGift)
		{
			if(tMinutes >= activeRoleGift.StartTime && tMinutes < activeRoleGift.FinishTime)
			{
				for(int i = 0; i < _stateLst.Count; ++i)
				{
					if(_stateLst[i].Key == ROLEGIFT_TYPE.GOD_GIFT) 
					{ EnableGodGift = _stateLst[i].Value;}
					else if(_stateLst[i].Key == ROLEGIFT_TYPE.GODNESS_GIFT) {EnableGodnessGift = _stateLst[i].Value;}
					else if(_stateLst[i].Key == ROLEGIFT_TYPE.IRONFACE_GIFT) {EnableIronFaceGift = _stateLst[i].Value;}
					else {MyDebug.LogError("ROLEGIFT_TYPE ERROR:\t\t" + _stateLst[i].Key);}
				}
			}
			else
			{
				existActiveGift = false;
				InitGiftStateFail();
			}
		}
		
		if(!existActiveGift)
		{
			for(int i = 0; i < _timePeriodLst.Count; ++i)
			{
				if(_timePeriodLst[i].WeekDayID == _curTime.DayOfWeek)
				{
					if(tMinutes >= _timePeriodLst[i].StartTime && tMinutes < _timePeriodLst[i].FinishTime)
					{
						existActiveGift = true;
						activeRoleGift = _timePeriodLst[i];
						break;
					}
				}
			}
		}
	}
	
	public void InitGiftStateFail()
	{
		EnableGodGift = false;
		EnableGodnessGift = false;
		EnableIronFaceGift = false;
	}

	/// <summary>
	/// All three gift getters return false while CanShowGodGift is false, without changing the
	/// stored value.
	/// </summary>
	public bool EnableGodGift 
	{
		get {return CanShowGodGift ? enableGodGift : false;}
		private set {enableGodGift = value;}
	}
	public bool EnableGodnessGift 
	{
		get  {return CanShowGodGift ? enableGodnessGift : false;}
		private set {enableGodnessGift = value;}
	}
	// Iron Face
	public bool EnableIronFaceGift 
	{
		get  {return CanShowGodGift ? enableIronFaceGift : false;}
		private set {enableIronFaceGift = value;}
	}
	
	public bool EnableGiftPop 
	{
		get  {return enableGiftPop;}
		set {enableGiftPop = value;}
	}
	
	public bool AllowShowPayInPausePanel 
	{
		get  {return allowShowPayInPausePanel;}
		set {allowShowPayInPausePanel = value;}
	}
	
	public bool AllowEnterLevelWhenFull 
	{
		get  {return allowEnterLevelWhenFull;}
		set {allowEnterLevelWhenFull = value;}
	}
	
}
