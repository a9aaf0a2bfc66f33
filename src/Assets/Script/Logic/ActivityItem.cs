/*
 * One activity entry built from the JSON fields id, pic, url, st and et.
 */
using UnityEngine;
using LitJson;

public class ActivityItem : Item
{
    public int ActivityID;
    public string SpriteName;
    public string Url;
    public System.DateTime StartTime;
    public System.DateTime EndTime;

    public override void Init(JsonData _json)
    {
        // The base Item ID always mirrors ActivityID, so code reading item.ID sees the same
        // number.
        ID = ActivityID = int.Parse(_json["id"].ToString());
        SpriteName = _json["pic"].ToString();
        Url = _json["url"].ToString();
        // DateTime.Parse uses the current culture and throws a FormatException on text it cannot
        // read.
        StartTime = System.DateTime.Parse(_json["st"].ToString());
        EndTime = System.DateTime.Parse(_json["et"].ToString());
    }

    public override string ToString()
    {
        return ActivityID.ToString() + "\t" + SpriteName + "\t" + Url + "\t" + StartTime.ToString() + "\t" + EndTime.ToString();
    }
}
