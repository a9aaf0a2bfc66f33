/*
 * Holds the current PK season parsed from JSON and reports whether it is active at the server's
 * current time; when there is no season data, IsActive returns false.
 */
using LitJson;
using System;
using UnityEngine;

public class PKActivityManager
{
    public static PKActivityManager Instance { get { return Singleton<PKActivityManager>.Instance; } }
    public SeasonInfo CurSeasonInfo { get; private set; }

    private PKActivityManager() { }

    #region method 
    
    public void Init(JsonData _json)
    {
        // A null or empty-string JSON clears the season.
        if (_json == null || _json.Equals((JsonData)string.Empty))
        {
            CurSeasonInfo = null;
        }
        else
        {
            CurSeasonInfo = new SeasonInfo(_json);
        }
    }
    public bool IsActive()
    {
        if (CurSeasonInfo != null)
        {
            return CurSeasonInfo.IsActive(Singleton<ServerTimeManager>.Instance.CurTime);
        }
        else
        {
            return false;
        }
    }
    #endregion
}
