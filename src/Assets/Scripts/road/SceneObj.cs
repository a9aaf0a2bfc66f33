/*
 * One scene-object definition: an ID and three parallel arrays of num entries, giving each part's
 * base type, scale and position.
 */
using UnityEngine;

public class SceneObj
{
    public SceneObj_ID m_ID;
    public int m_Num;
    public SceneObj_Base_Type[] m_TypeArray;
    public Vector3[] m_ScaleArray;
    public Vector3[] m_PosArray;

    public SceneObj(SceneObj_ID id, int num)
    {
        m_ID = id;
        m_Num = num;

        m_TypeArray = new SceneObj_Base_Type[num];
        m_ScaleArray = new Vector3[num];
        m_PosArray = new Vector3[num];
    }
}
