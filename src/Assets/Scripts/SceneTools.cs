/*
 * Picks a random next scene number from 1–4 that differs from the current one. It also packs a
 * current and next road shape into one transition value. Awake stores the latest instance in the
 * static m_pIns.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneTools : MonoBehaviour 
{

    public ScenesType CurSceneType = ScenesType.Normal;
    List<int> SceneLst = new List<int>() { 1, 2, 3, 4};
    int initValue = -1;

    #region -------------singleton---------------
    public static SceneTools m_pIns = null;

    private void Awake()
    {
        //单例化操作
        m_pIns = this;
    }
    #endregion

    /// <summary>
    /// 场景切换
    /// </summary>
    /// <param name="_curRoadShapeType">当前场景的类型</param>
    public int RandNextSceneList(int _curRoadShapeType)
    {
        //排除当前的random含有的项目
        for (int i = SceneLst.Count - 1; i >= 0; i--)
        {
            // Removes the first match found from the end. If the argument is not in 1..4, nothing
            // is removed and all four remain possible.
            if (SceneLst[i] == _curRoadShapeType)
            {
                SceneLst.RemoveAt(i);
                break;
            }
        }
        //进行随机
        initValue = SceneLst[Random.Range(0, SceneLst.Count)];
        //恢复原有的item顺序
        Reset();

        return this.initValue;
        
    }
    /// <summary>
    /// Rebuilds the full four-item list so the next call starts from every scene again.
    /// </summary>
    void Reset()
    {
        SceneLst = new List<int>() { 1, 2, 3, 4};
    }
    /// <summary>
    /// 根据当前的road类型和下一个道路的类型。。。确定处在哪个过渡的type
    /// TransType
    /// </summary>
    /// <param name="_curSType"></param>
    /// <param name="_nextType"></param>
    public RoadShapeType NextTransType(RoadShapeType _curSType, RoadShapeType _nextType)
    {
        // The current shape is the tens digit and the next shape is the units digit. For example,
        // 3 and 1 give 31. The cast produces that number whether or not the enum names it.
        return (RoadShapeType)((int)_curSType * 10 + (int)_nextType);
    }

}
