/*
 * Pairs a road ID with its spawned GameObject. Destroy removes that object from the scene and
 * resets both fields, while Clear only drops the reference and leaves the object in place.
 */
using UnityEngine;

public class CreateRoadInfo
{

    public CreateRoadInfo()
    {
        Clear();
    }
    public RoadID m_ID
    {
        get { return _ID; }
        set { _ID = (RoadID)value; }
    }
    public RoadID _ID;
    public GameObject m_Obj;
    
    public void Destroy()
    {
        if (null != m_Obj)
        {
            Object.Destroy(m_Obj);
        }
        m_Obj = null;
        m_ID = RoadID.RoadID_None;
    }

    public void Clear()
    {
        m_Obj = null;
        m_ID = RoadID.RoadID_None;
    }

    public void Copy(CreateRoadInfo info)
    {
        m_ID = info.m_ID;
        m_Obj = info.m_Obj;
    }
}
