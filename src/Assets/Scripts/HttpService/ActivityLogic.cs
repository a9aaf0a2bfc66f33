/*
 * Turns the server's activity schedule into a live activity state for the game. FetchInfo signs
 * the request URL and hands onSuccess and onFail to the supplied request function. onSuccess
 * parses the JSON after "Info|", rebuilds the schedule lists, records the server time next to the
 * local time, and picks the current content through the indexer. After a successful fetch, Update
 * advances CurServerTime by local elapsed time each frame, moves between pre-start, running and
 * finished states, calls the IActivityView given to FetchInfo, and then updates RoleGiftManager.
 * Content strings of the form "TYPE:rate;TYPE:rate" set the coin and gem multipliers, which read
 * as 1 outside an activity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Both dates go through DateTime.Parse, so they are read with the current culture and a malformed
/// string throws. IsSuperRoleActive treats the span as inclusive at both ends.
/// </summary>
public struct SuperRoleInfo
{
	public System.DateTime StartDate;
	public System.DateTime FinishDate;
	public SuperRoleInfo(string _startDate, string _finishDate)
	{
		StartDate = System.DateTime.Parse(_startDate);
		FinishDate = System.DateTime.Parse(_finishDate);
	}
}
/// <summary>
/// StartTime and FinishTime are minutes after midnight: the indexer compares them with
/// Hour*60+Minute and splits them with /60 and %60, so 840 is 14:00. WeekDayID is cast straight
/// from the number, where 0 is Sunday.
/// </summary>
public struct WeeklyInfo : System.IComparable
{
	/*WeekDayID	ActivityID	StartTime	FinishTime	ActivityContent
	WeekDayID	int(1)		周几
	ActivityID	int(10)		活动ID
	StartTime	int(10)		开始时间
	FinishTime	int(10)		结束时间
	ActivityContent	text		活动内容
	CreateTime	timestamp			创建时间
	LastUpdate	timestamp			最后修改时间*/
	public System.DayOfWeek WeekDayID;
	public int ActivityID;
	public int StartTime;
	public int FinishTime;
	public string ActivityContent;
	public WeeklyInfo(string _weekID, string _activityID, string _startTime, string _finishTime, string _content)
	{
		WeekDayID = (System.DayOfWeek)(int.Parse(_weekID));
		ActivityID = int.Parse(_activityID);
		StartTime = int.Parse(_startTime);
		FinishTime = int.Parse(_finishTime);
		ActivityContent = _content;
	}
	public override string ToString ()
	{
		return string.Format ("{0}\t\t{1}\t\t{2}\t\t{3}\t\t{4}", WeekDayID, ActivityID, StartTime, FinishTime, ActivityContent);
	}
	
	
	/// <summary>
	/// Entries with the same content sort Monday first and Sunday last, because Sunday's 0 is
	/// counted as 7. Entries with different content sort by descending content text and never
	/// compare equal, so "GEM:2" comes before "COIN:2".
	/// </summary>
	public int CompareTo(object _obj)
	{
		WeeklyInfo tOtherObj = (WeeklyInfo)_obj;
		
		if(this.ActivityContent.Equals(tOtherObj.ActivityContent))
		{
			int tWeekDayID = WeekDayID == System.DayOfWeek.Sunday?7:(int)WeekDayID;
			int tOtherWeekDayID = tOtherObj.WeekDayID == System.DayOfWeek.Sunday?7:(int)tOtherObj.WeekDayID;
			if(tWeekDayID > tOtherWeekDayID)
				return 1;
			else if(tWeekDayID == tOtherWeekDayID)
				return 0;
			else
				return -1;
		}
		
		if(ActivityContent.CompareTo(tOtherObj.ActivityContent) > 0)
			return -1;
		else
			return 1;
	}
}
/// <summary>
/// Uses the same minute-of-day encoding as WeeklyInfo. RoleGiftManager treats StartTime as
/// inclusive and FinishTime as exclusive.
/// </summary>
public struct RoleGiftInfo
{
	public System.DayOfWeek WeekDayID;
	public int ActivityID;
	public int StartTime;
	public int FinishTime;
	public RoleGiftInfo(string _weekID, string _activityID, string _startTime, string _finishTime)
	{
		WeekDayID = (System.DayOfWeek)(int.Parse(_weekID));
		ActivityID = int.Parse(_activityID);
		StartTime = int.Parse(_startTime);
		FinishTime = int.Parse(_finishTime);
	}
	public override string ToString ()
	{
		return string.Format ("{0}\t\t{1}\t\t{2}\t\t{3}", WeekDayID, ActivityID, StartTime, FinishTime);
	}
}
public struct FlashAwardInfo
{
	/*StartTime	FinishTime	ActivityContent
	StartTime	timestamp		开始时间
	FinishTime	timestamp		结束时间
	ActivityContent	text		活动内容
	CreateTime	timestamp		创建时间
	LastUpdate	timestamp		最后更新时间*/
	public System.DateTime StartTime;
	public System.DateTime FinishTime;
	public string ActivityContent;
	public FlashAwardInfo(string _startTime, string _finishTime, string _content)
	{
		StartTime = System.DateTime.Parse(_startTime);
		FinishTime = System.DateTime.Parse(_finishTime);
		ActivityContent = _content;
	}
	public override string ToString ()
	{
		return string.Format ("{0}\t\t{1}\t\t{2}", StartTime, FinishTime, ActivityContent);
	}
}
/// <summary>
/// Places weekly and flash entries on one absolute timeline so they can be sorted by StartTime and
/// searched for the next upcoming activity.
/// </summary>
public struct IntegrateInfo : System.IComparable
{
	public System.DateTime StartTime;
	public System.DateTime FinishTime;
	public string ActivityContent;
	public IntegrateInfo(string _startTime, string _finishTime, string _content)
	{
		StartTime = System.DateTime.Parse(_startTime);
		FinishTime = System.DateTime.Parse(_finishTime);
		ActivityContent = _content;
	}
	public IntegrateInfo(FlashAwardInfo _flashAwardInfo)
	{
		StartTime = _flashAwardInfo.StartTime;
		FinishTime = _flashAwardInfo.FinishTime;
		ActivityContent = _flashAwardInfo.ActivityContent;
	}
	/// <summary>
	/// Moves the weekly entry to its next occurrence after _curTime's day, so a weekday at or
	/// before today goes to next week. Example: from Wednesday (3), Monday (1) adds 7-(3-1)=5 days
	/// and Friday (5) adds 2, while Wednesday itself adds 7. A FinishTime whose hour passes 23,
	/// such as 1440, is clamped to 23:59:59 of that day.
	/// </summary>
	public IntegrateInfo(WeeklyInfo _weeklyInfo, System.DateTime _curTime)
	{
		System.DateTime tCurDateTime = _curTime;
		if((int)_weeklyInfo.WeekDayID <= ((int)_curTime.DayOfWeek))
		{
			tCurDateTime = tCurDateTime.AddDays(7-((int)_curTime.DayOfWeek - (int)_weeklyInfo.WeekDayID));
		}
		else
		{
			tCurDateTime = tCurDateTime.AddDays((int)_weeklyInfo.WeekDayID - (int)_curTime.DayOfWeek);
		}
		StartTime = new System.DateTime(tCurDateTime.Year, tCurDateTime.Month, tCurDateTime.Day, _weeklyInfo.StartTime / 60, _weeklyInfo.StartTime % 60, 0);
		if(_weeklyInfo.FinishTime / 60 > 23)
			FinishTime = new System.DateTime(tCurDateTime.Year, tCurDateTime.Month, tCurDateTime.Day, 23, 59, 59);
		else
			FinishTime = new System.DateTime(tCurDateTime.Year, tCurDateTime.Month, tCurDateTime.Day, _weeklyInfo.FinishTime / 60
							, _weeklyInfo.FinishTime % 60, 0);
		ActivityContent = _weeklyInfo.ActivityContent;
	}
	
	/// <summary>
	/// Orders by StartTime alone, ascending. IntergrateInfoLst.Sort relies on this so the indexer's
	/// last search finds the earliest future entry first.
	/// </summary>
	public int CompareTo(object _obj)
	{
		IntegrateInfo tOtherObj = (IntegrateInfo)_obj;
		
		if(StartTime > tOtherObj.StartTime)
			return 1;
		else if(StartTime == tOtherObj.StartTime)
			return 0;
		else
			return -1;
	}
	public override string ToString ()
	{
		return string.Format ("{0}\t\t{1}\t\t{2}", StartTime, FinishTime, ActivityContent);
	}
}

public class ActivityLogic : MonoBehaviour {

	[SerializeField]
	bool enableDevUrl;
	/// <summary>
	/// The text before ':' in each content entry is converted with ExMethod.Convert2EnumType and
	/// compared with these values.
	/// </summary>
	public enum ActivityType
	{
		NONE = 0,
		COIN,
		GEM,
	}
	
	public static ActivityLogic m_pIns = null;
	
	private string url;
	private IActivityView activityView;
	
	
	public IList<SuperRoleInfo> SuperRoleLst = new List<SuperRoleInfo>();
	public List<WeeklyInfo> WeeklyInfoLst = new List<WeeklyInfo>();
	public IList<FlashAwardInfo> FlashAwardInfoLst = new List<FlashAwardInfo>();
	public List<IntegrateInfo> IntergrateInfoLst = new List<IntegrateInfo>();
	
	public IList<RoleGiftInfo> RoleGiftInfoLst = new List<RoleGiftInfo>();
	/// <summary>
	/// One enabled flag per gift type, taken from the RolesGiftsState section. RoleGiftManager
	/// applies them while a RoleGiftInfoLst period is active.
	/// </summary>
	public IList<KeyValuePair<ROLEGIFT_TYPE, bool>> RoleGiftStateLst = new List<KeyValuePair<ROLEGIFT_TYPE,bool>>();
	
	
	/// <summary>
	/// True after onSuccess and false after onFail. Update does nothing while it is false.
	/// </summary>
	private bool tickEnable;
	public bool TickEnable
	{
		get {return tickEnable;}
	}
	
	/// <summary>
	/// StartTime is the local clock and ServerTimeWhenStart the server clock, both captured in
	/// onSuccess. Pairing them lets Update derive server time without another request.
	/// </summary>
	public System.DateTime StartTime {get; private set;}
	public System.DateTime ServerTimeWhenStart {get; private set;}
	
	private System.DateTime curServerTime;
	public System.DateTime CurServerTime
	{
		get{return curServerTime;}
		// When the date changes, the content is looked up again so a new day's activity is picked
		// up. The first set after start differs from the default date and so triggers a lookup.
		private set 
		{
			if(curServerTime.Date != value.Date)
			{
				curActivityContent = this[value, true];
			}
			
			curServerTime = value;
		}
	}
	private System.DateTime activityStartTime;
	private System.DateTime activityFinishTime;
	
	private string _curActivityContent = string.Empty;
	/// <summary>
	/// Does nothing when the value is unchanged. Otherwise it notifies the view with the current
	/// window, then reads each ';'-separated "TYPE:rate" entry: for "COIN:2;GEM:1.5", CoinRate's
	/// field becomes 2 and GemRate's 1.5. Entries that don't split into exactly two parts are
	/// skipped. Rates parse with the invariant culture, so '.' is the decimal point. activityView
	/// must already have been set by FetchInfo.
	/// </summary>
	private string curActivityContent
	{
		set{
			//此判断作用：换日时 同一段活动导致的活动变更
			if(!_curActivityContent.Equals(value))
			{
				_curActivityContent = value;
				activityView.OnActivityChangeEvent(_curActivityContent, activityStartTime, activityFinishTime);
				
				string[] tContentArrayPerClass = _curActivityContent.Split(';');
				for(int i = 0; i < tContentArrayPerClass.Length; ++i)
				{
					if(!tContentArrayPerClass[i].Equals(string.Empty))
					{
						string[] tType = tContentArrayPerClass[i].Split(':');
						if(2 == tType.Length)
						{
							ActivityType tActivityType = ExMethod.Convert2EnumType<ActivityType>(tType[0]);
							if(tActivityType == ActivityType.COIN) CoinRate = float.Parse(tType[1], System.Globalization.CultureInfo.InvariantCulture);
							else if(tActivityType == ActivityType.GEM) GemRate = float.Parse(tType[1], System.Globalization.CultureInfo.InvariantCulture);
							else Debug.LogError("ActivityType Type Not Exists!");
						}
					}
				}
			}
		}
		get{
			return _curActivityContent;
		}
	}
	
	//====此方法没有改变成员变量
	public KeyValuePair<float, float> GetCoinGemRatePair(string _curActivityContent)
	{
		float tCoinRata = 1.0f;
		float tGemRata = 1.0f;
		
		string[] tContentArrayPerClass = _curActivityContent.Split(';');
		for(int i = 0; i < tContentArrayPerClass.Length; ++i)
		{
			if(!tContentArrayPerClass[i].Equals(string.Empty))
			{
				string[] tType = tContentArrayPerClass[i].Split(':');
				if(2 == tType.Length)
				{
					ActivityType tActivityType = ExMethod.Convert2EnumType<ActivityType>(tType[0]);
					if(tActivityType == ActivityType.COIN) tCoinRata = float.Parse(tType[1], System.Globalization.CultureInfo.InvariantCulture);
					else if(tActivityType == ActivityType.GEM) tGemRata = float.Parse(tType[1], System.Globalization.CultureInfo.InvariantCulture);
					else Debug.LogError("ActivityType Type Not Exists!");
				}
			}
		}
		
		return new KeyValuePair<float, float>(tCoinRata, tGemRata);
	}

	private float coinRate;
	/// <summary>
	/// Reads 1 unless bInActivity is true, so a rate set for an upcoming activity has no effect
	/// until it starts.
	/// </summary>
	public float CoinRate 
	{
		get {return bInActivity ? coinRate : 1.0f;} 
		private set {coinRate = value;}
	}
	private float gemRate;
	public float GemRate
	{
		get {return bInActivity ? gemRate : 1.0f;} 
		private set {gemRate = value;}
	}
	
	
	private bool bInActivity;
	
	public bool IsSuperRoleActive()
	{
		if(SuperRoleLst.Count == 0)
			return false;
		
		for(int i = 0; i < SuperRoleLst.Count; ++i)
		{
			if(SuperRoleLst[i].StartDate.CompareTo(CurServerTime) <= 0
				&& SuperRoleLst[i].FinishDate.CompareTo(CurServerTime) >= 0)
			{
				return true;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Finds the content for _curTime and, as side effects, sets bInActivity and the activity
	/// window. A flash award covering the time wins first. Next comes a weekly entry for that
	/// weekday whose minutes cover it, with the window built on _curTime's date: Tuesday 14:30 is
	/// 870, inside 840–900, giving 14:00–15:00. Failing both, bInActivity becomes false and the
	/// result is the first weekly entry later that day, then the first IntergrateInfoLst entry
	/// starting after _curTime, and otherwise an empty string.
	/// </summary>
	public string this[System.DateTime _curTime, bool _flag = false]
	{
		get {
			bInActivity = true;
			int tMinutes = 0;
			//先处理特殊活动
			for(int i = 0; i < FlashAwardInfoLst.Count; ++i)
			{
				if(FlashAwardInfoLst[i].StartTime.CompareTo(_curTime) <= 0
					&& FlashAwardInfoLst[i].FinishTime.CompareTo(_curTime) >= 0)
				{
					activityStartTime = FlashAwardInfoLst[i].StartTime;
					activityFinishTime = FlashAwardInfoLst[i].FinishTime;
					return FlashAwardInfoLst[i].ActivityContent;
				}
			}
			
			tMinutes = _curTime.Minute + _curTime.Hour * 60;
			for(int i = 0; i < WeeklyInfoLst.Count; ++i)
			{
				if(WeeklyInfoLst[i].WeekDayID == _curTime.DayOfWeek
					&& WeeklyInfoLst[i].StartTime <= tMinutes && WeeklyInfoLst[i].FinishTime >= tMinutes)
				{
					activityStartTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, WeeklyInfoLst[i].StartTime / 60, WeeklyInfoLst[i].StartTime % 60, 0);
					if(WeeklyInfoLst[i].FinishTime / 60 > 23)
					{
						activityFinishTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, 23, 59, 59);
					}
					else
					{
						activityFinishTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, WeeklyInfoLst[i].FinishTime / 60, WeeklyInfoLst[i].FinishTime % 60, 0);
					}
					return WeeklyInfoLst[i].ActivityContent;
				}
			}
			
			
			bInActivity = false;
			for(int i = 0; i < WeeklyInfoLst.Count; ++i)
			{
				if(WeeklyInfoLst[i].WeekDayID == _curTime.DayOfWeek
					&& WeeklyInfoLst[i].StartTime >= tMinutes)
				{
					// _flag decides whether the upcoming entry's window replaces the stored one.
					// Every call in this class passes true.
					if(_flag)
					{
						activityStartTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, WeeklyInfoLst[i].StartTime / 60, WeeklyInfoLst[i].StartTime % 60, 0);
						if(WeeklyInfoLst[i].FinishTime / 60 > 23)
						{
							activityFinishTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, 23, 59, 59);
						}
						else
						{
							activityFinishTime = new System.DateTime(_curTime.Year, _curTime.Month, _curTime.Day, WeeklyInfoLst[i].FinishTime / 60, WeeklyInfoLst[i].FinishTime % 60, 0);
						}
					}
					
					return WeeklyInfoLst[i].ActivityContent;
				}
			}
			
			for(int i = 0; i < IntergrateInfoLst.Count; ++i)
			{
				if(IntergrateInfoLst[i].StartTime.CompareTo(_curTime) > 0)
				{
					activityStartTime = IntergrateInfoLst[i].StartTime;
					activityFinishTime = IntergrateInfoLst[i].FinishTime;
					return IntergrateInfoLst[i].ActivityContent;
				}
			}
			
			return string.Empty;
		}
	}
	/// <summary>
	/// Sets the shared instance and endpoint, and clears the gift flags before any fetch.
	/// </summary>
	void Awake ()
	{
		m_pIns = this;
		if(enableDevUrl)
			url = "http://activity.example/2.0/test/get_activity_info.php";
		else
			url = "http://activity.example/2.0/get_activity_info.php";
	
		Singleton<RoleGiftManager>.Instance.InitGiftStateFail();
	}
	
	// Use this for initialization
	void Start () 
	{
		CoinRate = 1.0f;
		GemRate = 1.0f;
	}

	//按渠道拉取活动配置（周活动、限时奖励、角色礼包），结果交给onSuccess/onFail，变化显示在_activityView上
	public void FetchInfo(string _idg, string _secretKey, string _channelID, System.Action<string, System.Action<string>, System.Action<string>> _request, IActivityView _activityView)
	{
		activityView = _activityView;
		_request(ServerCommon.SignUrl(url, "idg=" + _idg + "&ch=" + _channelID, _secretKey), onSuccess, onFail);
	}

	void Update()
	{
		if(!tickEnable)
			return;
		
		// Server time advances with the local clock: if the server reported 12:00:00 and 90
		// seconds have passed locally, this gives 12:01:30.
		CurServerTime = ServerTimeWhenStart.Add(System.DateTime.Now.Subtract(StartTime));
		// An empty content means there is no current or upcoming activity. The early return also
		// skips the gift update below.
		if(curActivityContent.Equals(string.Empty))
		{
			activityView.OnActivityFinish();
			return;
		}
		
		
		if(bInActivity)
		{
			// The running activity has reached its end, so the content is looked up again before
			// the view is told it finished.
			if(CurServerTime.CompareTo(activityFinishTime) >= 0)
			{
				bInActivity = false;
				
				//抛事件，通知活动信息发生改变
				curActivityContent = this[CurServerTime, true];
				
				activityView.OnActivityFinish();
			}
			else
			{
				System.TimeSpan tCountDown = activityFinishTime.Subtract(CurServerTime);
				activityView.OnActivityPreFinish(tCountDown);
			}
			
		}
		else if(activityStartTime.CompareTo(CurServerTime) >= 0)
		{
			// Not in an activity and the window start is still ahead, so the view shows the time
			// until start.
			System.TimeSpan tCountDown = activityStartTime.Subtract(CurServerTime);
			activityView.OnActivityPreStart(tCountDown);
		}
		else
		{
			// The start has passed: inside the window the activity begins, and otherwise the
			// window has already closed.
			if(CurServerTime.CompareTo(activityStartTime) >= 0
				&& CurServerTime.CompareTo(activityFinishTime) <= 0)
			{
				bInActivity = true;
				System.TimeSpan tCountDown = activityFinishTime.Subtract(CurServerTime);
				activityView.OnActivityStart(tCountDown);
			}
			else
			{
				activityView.OnActivityFinish();
			}
		}
		
		Singleton<RoleGiftManager>.Instance.UpdateGiftStateSuccess(RoleGiftInfoLst, RoleGiftStateLst, CurServerTime);
	}
	
	/// <summary>
	/// Expects "Info|&lt;json&gt;" and parses the part after the first '|'. For SuperRole, Weekly
	/// and FlashAward, a section equal to an empty string is replaced by the copy saved locally
	/// under its key, another non-"-1" section is saved, and "-1" leaves the list empty. The
	/// role-gift sections are read as given, with a state of 1 meaning enabled.
	/// </summary>
	private void onSuccess(string _param)
	{
		tickEnable = true;
		
		JsonData tData = JsonMapper.ToObject(_param.Split('|')[1]);
		JsonData tSuperRoleInfo = tData["SuperRole"];
		
		if(tSuperRoleInfo.Equals(string.Empty))
			tSuperRoleInfo = JsonMapper.ToObject(LocalInfoLogic.m_pIns.GetString("SuperRoleInfo", string.Empty));
		else if(!tSuperRoleInfo.ToString().Equals("-1"))
		{
			LocalInfoLogic.m_pIns.SetString("SuperRoleInfo", tSuperRoleInfo.ToJson());
			//服务器已经更新
			//Save
		}
			
		
		SuperRoleLst.Clear();
		if(!tSuperRoleInfo.ToString().Equals("-1"))
		{
			for(int i = 0; i < tSuperRoleInfo.Count; ++i)
			{
				JsonData tSingleData = tSuperRoleInfo[i];
				SuperRoleLst.Add(new SuperRoleInfo(tSingleData["START_DATE"].ToString(), tSingleData["FINISH_DATE"].ToString()));
			}
		}
		
		JsonData tWeeklyInfo = tData["Weekly"];
		if(tWeeklyInfo.Equals(string.Empty))
			tWeeklyInfo = JsonMapper.ToObject(LocalInfoLogic.m_pIns.GetString("WeeklyActivityInfo", string.Empty));
		else if(!tWeeklyInfo.ToString().Equals("-1"))
		{
			LocalInfoLogic.m_pIns.SetString("WeeklyActivityInfo", tWeeklyInfo.ToJson());
			//服务器已经更新
			//Save
		}
			
		
		WeeklyInfoLst.Clear();
		if(!tWeeklyInfo.ToString().Equals("-1"))
		{
			for(int i = 0; i < tWeeklyInfo.Count; ++i)
			{
				JsonData tSingleData = tWeeklyInfo[i];
				WeeklyInfoLst.Add(new WeeklyInfo(tSingleData["WEEKDAY_ID"].ToString(), tSingleData["ACTIVITY_ID"].ToString(), tSingleData["START_TIME"].ToString(), tSingleData["FINISH_TIME"].ToString(),
					tSingleData["ACTIVITY_CONTENT"].ToString()));
			}
		}
		
		
		JsonData tFlashAwardInfo = tData["FlashAward"];
		if(tFlashAwardInfo.Equals(string.Empty))
			tFlashAwardInfo = JsonMapper.ToObject(LocalInfoLogic.m_pIns.GetString("FlashAwardActivityInfo", string.Empty));
		else if(!tFlashAwardInfo.ToString().Equals("-1"))
		{
			LocalInfoLogic.m_pIns.SetString("FlashAwardActivityInfo", tFlashAwardInfo.ToJson());
		}

		FlashAwardInfoLst.Clear();
		if(!tFlashAwardInfo.ToString().Equals("-1"))
		{
			for(int i = 0; i < tFlashAwardInfo.Count; ++i)
			{
				JsonData tSingleData = tFlashAwardInfo[i];
				FlashAwardInfoLst.Add(new FlashAwardInfo(tSingleData["START_TIME"].ToString(), tSingleData["FINISH_TIME"].ToString(),
					tSingleData["ACTIVITY_CONTENT"].ToString()));
			}
		}
		//超级英雄、英雄召唤、生命+3/4 老版活动数据
		
		//最新限时版英雄召唤
		JsonData tRoleGiftTimeInfo = tData["RolesGiftsTime"];
			RoleGiftInfoLst.Clear();
			for(int i = 0; i < tRoleGiftTimeInfo.Count; ++i)
			{
				JsonData tSingleData = tRoleGiftTimeInfo[i];
				RoleGiftInfoLst.Add(new RoleGiftInfo(tSingleData["WEEKDAY_ID"].ToString(), tSingleData["ACTIVITY_ID"].ToString(), tSingleData["START_TIME"].ToString(), tSingleData["FINISH_TIME"].ToString()));
			}
			
		
		//超级英雄、英雄召唤、生命+3/4 最新数据
		JsonData tRolesGiftsState = tData["RolesGiftsState"];
		RoleGiftStateLst.Clear();
		for(int i = 0; i < tRolesGiftsState.Count; ++i)
		{
			JsonData tSingleData = tRolesGiftsState[i];
			RoleGiftStateLst.Add(new KeyValuePair<ROLEGIFT_TYPE, bool>((ROLEGIFT_TYPE)(int.Parse(tSingleData["giftid"].ToString()))
				, int.Parse(tSingleData["state"].ToString()) == 1));
		}
		
		//Record Server Time and Start Time
		//为了计算相对时间
		JsonData tCurTime = tData["CurTime"];
		ServerTimeWhenStart = System.DateTime.Parse(tCurTime.ToString());
		StartTime = System.DateTime.Now;
		
		// The current content is chosen before IntergrateInfoLst is rebuilt below, so its last
		// fallback searches the previous fetch's entries.
		curActivityContent = this[ServerTimeWhenStart, true];
		IntergrateInfoLst.Clear();
		for(int i = 0; i < WeeklyInfoLst.Count; ++i)
		{
			IntergrateInfoLst.Add(new IntegrateInfo(WeeklyInfoLst[i], ServerTimeWhenStart));
		}
		for(int i = 0; i < FlashAwardInfoLst.Count; ++i)
		{
			IntergrateInfoLst.Add(new IntegrateInfo(FlashAwardInfoLst[i]));
		}
		IntergrateInfoLst.Sort();
	}
	/// <summary>
	/// Stops the per-frame updates and resets both stored rates to 1.
	/// </summary>
	private void onFail(string _param)
	{
		tickEnable = false;
		
		CoinRate = 1.0f;
		GemRate = 1.0f;
	}
}
