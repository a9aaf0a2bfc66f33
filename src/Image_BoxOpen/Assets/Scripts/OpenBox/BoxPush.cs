/*
 * Builds local push strings for boxes. The free and star daily boxes add their own lists of
 * minutes, skipped when their interval is not positive. Each owned box that is still timing adds
 * the minutes left until it ends. Entries are numbered by their position in the result.
 */
using System;
using System.Collections.Generic;

public class BoxPush
{
	private const string GAME_NAME = "大头儿子乐园跑酷";

	private BoxPush(){}

	/// <summary>
	/// 每条为 "PUSH编号;分钟数;标题;内容"
	/// </summary>
	public IList<string> CollectPushStr()
	{
		IList<string> ret = new List<string>();
		DateTime now = Singleton<ServerTimeManager>.Instance.CurTime;
		addPush(ret, Singleton<DailyBoxData>.Instance.CurDailyBoxFree, now, "免费宝箱正在等着您！");
		addPush(ret, Singleton<DailyBoxData>.Instance.CurDailyBoxStar, now, "星星宝箱可以领取了！");
		IList<int> levelBoxLst = new List<int>();
		for (int i = 0; i < Enum.GetNames(typeof(BOX_INDEX_TYPE)).Length; i++)
		{
			BoxData box = Singleton<BoxInfoManager>.Instance.BoxRunningInfo.GetOwnBox((BOX_INDEX_TYPE)i);
			if (box != null && box.CurState == BOX_STATE_TYPE.TIMING && box.EndTime > now)
				levelBoxLst.Add((int)box.EndTime.Subtract(now).TotalMinutes);
		}
		addPush(ret, levelBoxLst, "宝箱已经解锁，快来打开吧！");
		return ret;
	}

	private void addPush(IList<string> _ret, DailyBoxBase _box, DateTime _now, string _content)
	{
		if (_box.MinutesInterval > 0) addPush(_ret, _box.GetPushTimeLst(_now), _content);
	}

	private void addPush(IList<string> _ret, IList<int> _minutesLst, string _content)
	{
		for (int i = 0; i < _minutesLst.Count; i++)
			_ret.Add("PUSH" + (_ret.Count + 1) + ";" + _minutesLst[i] + ";" + GAME_NAME + ";" + _content);
	}
}
