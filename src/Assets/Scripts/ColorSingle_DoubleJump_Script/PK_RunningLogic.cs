/*
 * Holds the current race's model, theme and turn ids and its finish distance for other components
 * via m_pIns. Init copies them from the progress info and asks PKLogic for the road distance. The
 * road-change methods swap SceneBuilder's global count for the PK value and back.
 */
using UnityEngine;

public class PKRunningLogic : MonoBehaviour
{
    public static PKRunningLogic m_pIns = null;
    public bool BeInPKModel = false;
    public int CurModelID;
    public int ThemeID;
    public int TurnID;

    /// <summary>
    /// Saved SceneBuilder count; -1 means nothing is saved.
    /// </summary>
    private int roadNum2Change = -1;

    /// <summary>
    /// Default finish Z until Init or SetRoadDistance replaces it.
    /// </summary>
    public float EndPointDis = 2250;

    // Use this for initialization
    void Awake()
    {
        m_pIns = this;
    }

    public void Init(PKProgressInfo _pkProgressInfoObj)
    {
        TurnID = _pkProgressInfoObj.CurTurnID;
        CurModelID = _pkProgressInfoObj.CurModelID;
        ThemeID = _pkProgressInfoObj.CurThemeID;
        EndPointDis = PKLogic.m_pIns.GetRoadDistance(CurModelID, TurnID);
    }

    public RoadID RndRoadID(int _roadNum, RoadShapeType _shapeType)
    {
        return PKLogic.m_pIns.RndRoadID(CurModelID, ThemeID, TurnID, _roadNum, _shapeType);
    }

    public void SetRoadDistance()
    {
        EndPointDis = PKLogic.m_pIns.GetRoadDistance(CurModelID, TurnID);
    }

    /// <summary>
    /// Example: global count 10, PK value 5. Back saves 10 and this sets 5; RestoreRoadNum2Change
    /// later puts 10 back and clears the slot. Calling this twice keeps 10, because Back restores
    /// before saving again.
    /// </summary>
    public void SetRoadNum2Change()
    {
        BackRoadNum2Change();
        SceneBuilder.RoadNumberToChange = PKLogic.m_pIns.GetRoadNum2Change(CurModelID, TurnID);
    }

    public void BackRoadNum2Change()
    {
        RestoreRoadNum2Change();
        roadNum2Change = SceneBuilder.RoadNumberToChange;
    }

    public void RestoreRoadNum2Change()
    {
        if (roadNum2Change != -1)
        {
            SceneBuilder.RoadNumberToChange = roadNum2Change;
            roadNum2Change = -1;
        }
    }
}
