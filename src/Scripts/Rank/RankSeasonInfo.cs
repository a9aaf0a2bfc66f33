/*
 * Holds a season window: an ID plus start and end times parsed from JSON. BInRank tests whether a
 * server time falls inside that window.
 */
using System;
using LitJson;

public class RankSeasonInfo
{
    public int SeasonID;
    public DateTime StartTime;
    public DateTime EndTime;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="_json"></param>
    public RankSeasonInfo(JsonData _json)
    {
        SeasonID = int.Parse(_json["season_id"].ToString());
        StartTime = DateTime.Parse(_json["start_time"].ToString());
        EndTime = DateTime.Parse(_json["end_time"].ToString());
    }

    public void Clone(RankSeasonInfo _seasonInfo)
    {
        SeasonID = _seasonInfo.SeasonID;
        StartTime = _seasonInfo.StartTime;
        EndTime = _seasonInfo.EndTime;
    }

    public bool BInRank(DateTime _curServerTime)
    {
        // The start is inclusive and the end exclusive: a time equal to StartTime is inside, a
        // time equal to EndTime is outside.
        return _curServerTime.CompareTo(EndTime) < 0 && !(_curServerTime.CompareTo(StartTime) < 0);
    }

    public override string ToString()
    {
        return SeasonID + "\t" + StartTime.ToString() + "\t" + EndTime.ToString();
    }
}
