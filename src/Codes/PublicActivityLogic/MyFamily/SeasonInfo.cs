/*
 * Season parsed from JSON, with its times read by DateTime.Parse; IsActive counts a time as inside
 * the season from StartTime inclusive up to just before FinishTime.
 */
using LitJson;
using System;

public class SeasonInfo
{
    public int SeasonID;
    public DateTime StartTime;
    public DateTime FinishTime;

    public SeasonInfo(JsonData _json)
    {
        SeasonID = int.Parse(_json["season_id"].ToString());
        StartTime = DateTime.Parse(_json["st"].ToString());
        FinishTime = DateTime.Parse(_json["et"].ToString());
    }

    public bool IsActive(DateTime _curServerTime)
    {
        return _curServerTime.CompareTo(StartTime) >= 0 && _curServerTime.CompareTo(FinishTime) < 0;
    }
}
