/*
 * Describes one road, built from a row of road index data. The constructor turns a section string
 * into a list of sections plus a map of gullies keyed by section index. CalRoadLength must run
 * next to derive the total length, the turn point and the start of the last section. The turn-area
 * queries then compare z positions, measured as distance from the road start, against those
 * values. The placement lists all start empty and are filled by RoadInfoManager on first lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadInfo
{
    public RoadID m_ID;                 //路面ID
    public RoadType m_type;             //路面类型
    public RoadShapeType m_shapeType;   //形状上的山路或平地
    public RoadHardLevel m_hardLevel;   //难度级别
    public int m_SectionNum;            //段数
    public float roadHeight;            //路面的高度,在原始的基础上抬升或下降多少
    public List<SectionInfo> m_SectionList; //节段列表
    
    
    public float m_Length;              //总长度
    public float m_TurnPoint;           //转弯点位置
    public float m_LastSectionPos;      //最后一段开始的位置
    public SectionType m_SectionType;   //Section类型
    public List<OrnamentPos> m_OrnamentPosList;     //物品位置列表
    public List<CoinListPosInfo> m_CoinList;        //buff等列表
    public List<RoadBlock> m_RoadBlockList;         //路面上的板块
    public List<int> m_RoadStuffList;               //对应桌面的物件
    public List<Vector3> m_ItemPosList;             //路面物品
    public List<ItemCreateInfo> m_ItemInfoList;     //物品信息
    public List<CreateInfo4SI> m_StudyItemInfoLst;  //学习道具
    public List<ObstacleInfo> ObstacleInfoLst;      //路障集合
    public List<RoadSideMonsterInfo> RoadSideMonsterInfoLst;    //路边怪物集合
    public List<RoadOrnamentalInfo> RoadOrnamentalInfoList;     //路边装饰物
    //共享数据,每一场景特有的东西,key是绝对距离（z的方向的坐标）
    public Dictionary<int, RoadSceneObj> roadSceneObjListPos;   //路外的建筑

    //加速、减速、弹跳、泥泞路面信息列表
    public List<AccelerateTrickInfo> m_AccelerateTrickInfoList;
    public List<DecelerateTrickInfo> m_DecelerateTrickInfoList;
    public List<BounceTrickInfo> m_BounceTrickInfoList;
    public List<MudTrickInfo> m_MudTrickInfoList;
    //路面裂缝
    public IDictionary<int, KeyValuePair<RoadGullyType, float>> m_GullyInfoMap; // 输入可能的空洞长度，空洞的位置是为Section的索引，需要在最后统计一下路面长度的。
    /// <summary>
    /// A value of -1 means the total has not been computed yet. GullyLength sums the map once and
    /// keeps the result.
    /// </summary>
    private float gullyLength = -1.0f;
    //多层片段的处理
    public List<MultiLayerRoadSection> MultiLayerRoadSectionList;
    //弯曲片段
    public List<BendRoadSection> BendRoadSectionList;  

    /// <summary>
    /// False after construction. RoadInfoManager sets it to true once coins, obstacles, tricks and
    /// the other placement data have been loaded.
    /// </summary>
    public bool IsInitFinished;

    /// <summary>
    /// 根据索引数据构造路面信息
    /// </summary>
    public RoadInfo(RoadIndexData _indexData)
    {
        init();
        
        m_ID = (RoadID)_indexData.Id;
        m_type = ExMethod.Convert2EnumType<RoadType>(_indexData.RoadType);
        m_hardLevel = ExMethod.Convert2EnumType <RoadHardLevel>(_indexData.HardLevel);
        m_shapeType = ExMethod.Convert2EnumType<RoadShapeType>(_indexData.ShapeType);
        m_SectionType = ExMethod.Convert2EnumType<SectionType>(_indexData.SectionType);
        
        roadHeight = _indexData.RoadHeight;

        // ComplexSectionType holds ';'-separated "type,value" entries. For "3,2;-1,4.5;5,1" this
        // adds two sections of type 3, a gully of type -1 and length 4.5 keyed at index 2, then
        // one section of type 5. Entries with fewer than two fields are skipped, and int.Parse
        // throws on non-numeric text.
        string[] ids = _indexData.ComplexSectionType.Split(';');
        int sectionIndex = 0;
        for (int i = 0; i < ids.Length; i++)
        {
            string[] idtype = ids[i].Split(',');
            if (idtype.Length < 2)
            {
                continue;
            }

            int section = int.Parse(idtype[0]);//section类型
            // A non-negative first field is a section type with a repeat count. A negative one is
            // a gully type, and its second field is a length rather than a count.
            if (0 <= section)
            {
                this.AddSection((SectionType)section, int.Parse(idtype[1]));
                sectionIndex += int.Parse(idtype[1]);
                // This counts sections as requested in the string. AddSection may skip some of
                // them, and CalRoadLength later resets this value to the real list count.
                m_SectionNum += int.Parse(idtype[1]);
            }
            else  //处理裂缝
            {
                // The key is the running number of sections requested before this entry. A second
                // gully at the same index makes Dictionary.Add throw.
                m_GullyInfoMap.Add(sectionIndex, new KeyValuePair<RoadGullyType, float>((RoadGullyType)section, float.Parse(idtype[1], System.Globalization.CultureInfo.InvariantCulture)));
            }
            
        }
        IsInitFinished = false;
    }
    
    private void init()
    {
        m_OrnamentPosList = new List<OrnamentPos>();
        m_CoinList = new List<CoinListPosInfo>();
        m_RoadBlockList = new List<RoadBlock>();
        m_SectionList = new List<SectionInfo>();
        m_RoadStuffList = new List<int>();
        m_ItemPosList = new List<Vector3>();
        m_ItemInfoList = new List<ItemCreateInfo>();
        m_StudyItemInfoLst = new List<CreateInfo4SI>();
        ObstacleInfoLst = new List<ObstacleInfo>();
        RoadSideMonsterInfoLst = new List<RoadSideMonsterInfo>();
        RoadOrnamentalInfoList = new List<RoadOrnamentalInfo>();

        m_AccelerateTrickInfoList = new List<AccelerateTrickInfo>();
        m_DecelerateTrickInfoList = new List<DecelerateTrickInfo>();
        m_BounceTrickInfoList = new List<BounceTrickInfo>();
        m_MudTrickInfoList = new List<MudTrickInfo>();
        m_GullyInfoMap = new Dictionary<int, KeyValuePair<RoadGullyType, float>>();
        MultiLayerRoadSectionList = new List<MultiLayerRoadSection>();
        BendRoadSectionList = new List<BendRoadSection>();
    }

    /// <summary>
    /// 添加路面片段
    /// </summary>
    /// <param name="type">section的类型</param>
    /// <param name="_count">section的重复计数</param>
    public void AddSection(SectionType type, int _count=1)
    {
        // Each copy is fetched from SectionFactory separately. Results whose type comes back as
        // SECTION_NONE are dropped, so fewer than _count sections may be added.
        for (int i = 0; i < _count; i++)
        {
            SectionInfo s = SectionFactory.GetSingleton().GetSectionInfo(type);
            if (SectionType.SECTION_NONE == s.m_type)
            {
                continue;
            }
            m_SectionList.Add(s);//无论是单排还是双排会统一成双排，会在运行时将单排转换成双排section
        }
    }

    /// <summary>
    /// 裂缝的长度
    /// </summary>
    public float GullyLength
    {
        get
        {
            // The sum is taken on first access only, so later changes to m_GullyInfoMap are not
            // reflected in it.
            if (this.gullyLength < 0)
            {
                this.gullyLength = 0;
                foreach(var i in this.m_GullyInfoMap){
                    this.gullyLength += i.Value.Value;
                }
            }
            return this.gullyLength;
        }
    }

    /// <summary>
    /// Example: section lengths 10, 20 and 30, a last-section turnPoint.z of 12, and gullies {1:
    /// 5}. The loop gives m_LastSectionPos = 10 + 20 + 5 = 35 and m_TurnPoint = 35 + 12 = 47.
    /// m_Length is 60 + 5 = 65. A gully keyed at the last index moves only the turn point, not
    /// m_LastSectionPos.
    /// </summary>
    public void CalRoadLength()
    {
        m_SectionNum = m_SectionList.Count;
        m_Length = 0;
        m_TurnPoint = 0;
        m_LastSectionPos = 0;

        int size = m_SectionList.Count;

        for (int i = 0; i < m_SectionList.Count; i++)
        {
            m_Length += m_SectionList[i].m_length;
            if ((size - 1) == i)
            {
                m_TurnPoint += m_SectionList[i].m_turnPoint.z;
                if (m_GullyInfoMap.ContainsKey(i))
                {
                    this.m_TurnPoint += m_GullyInfoMap[i].Value;
                }
            }
            else
            {
                m_TurnPoint += m_SectionList[i].m_length;
                this.m_LastSectionPos += m_SectionList[i].m_length;
                if (m_GullyInfoMap.ContainsKey(i))
                {
                    m_TurnPoint += m_GullyInfoMap[i].Value;
                    this.m_LastSectionPos += m_GullyInfoMap[i].Value;
                }
            }
        }
        // 加上裂缝的长度
        m_Length += this.GullyLength;
    }


    /// <summary>
    /// Returns a fresh SECTION_NONE SectionInfo when there are no sections, so the turn queries
    /// below never index an empty list.
    /// </summary>
    private SectionInfo getLastSectionInfo()
    {
        if (m_SectionList.Count <= 0)
        {
            return new SectionInfo(SectionType.SECTION_NONE);
        }
        return m_SectionList[m_SectionList.Count - 1];
    }
 

    /// <summary>
    /// Returns zero when fewer sections exist than m_SectionNum. Otherwise it takes the start z of
    /// the last section as m_Length minus that section's length and offsets it by the section's
    /// m_leftTurnPos. In the CalRoadLength example this gives 65 - 30 = 35.
    /// </summary>
    public Vector3 CalLeftTurnVector()
    {
        if (m_SectionList.Count < this.m_SectionNum)
        {
            return Vector3.zero;
        }
    
        
        float left_z = m_Length - m_SectionList[m_SectionNum - 1].m_length;
      
        Vector3 leftchange = new Vector3(0, 0, left_z);
        leftchange = leftchange + m_SectionList[m_SectionNum - 1].m_leftTurnPos;
       
        return leftchange;
    }

    /// <summary>
    /// Walks the sections, subtracting each one's length plus its keyed gully until the remainder
    /// fits. With lengths 10, 20, 30 and gully {1: 5}, z = 32 leaves 22 after section 0, and 22
    /// &lt; 25, so the result is 1. A z past the end falls back to m_SectionNum - 1.
    /// </summary>
    public int CalPosInSectionIndex(Vector3 pos)
    {
        float z = pos.z;
        for (int i = 0; i < m_SectionList.Count; i++)
        {
            float sectionLength = m_SectionList[i].m_length + (this.m_GullyInfoMap.ContainsKey(i) ? this.m_GullyInfoMap[i].Value : 0.0f);
            if (sectionLength > z)
            {
                return i;
            }
            z -= sectionLength;
        }
        // 不可能走到这里，不然是算法有问题
        return this.m_SectionNum - 1;
    }

    /// <summary>
    /// True only when the turn point was crossed during the last movement of size step. With
    /// m_TurnPoint 47, z 48 and step 2, the previous z of 46 is before the point, so the result is
    /// true.
    /// </summary>
    public bool BReachTurnPoint(Vector3 pos, float step)
    {
        float z = pos.z;
        return (z > m_TurnPoint) && ((z - step) < m_TurnPoint);
    }

    public bool BCanCommanTurn(Vector3 pos)
    {        
        return true;
    }

    /// <summary>
    /// The turn area is the open interval from m_LastSectionPos + turnMin.z to m_LastSectionPos +
    /// turnMax.z of the last section.
    /// </summary>
    public bool BInTurnArea(Vector3 pos)
    {
        float z = pos.z;
        SectionInfo last = getLastSectionInfo();
        float min = m_LastSectionPos + last.m_turnMin.z;
        float max = m_LastSectionPos + last.m_turnMax.z;
        return (z > min) && (z < max);
    }

    /// <summary>
    /// True when the move from lastPos to thisPos overlaps the turn area: the new z is beyond its
    /// start and the old z was before its end.
    /// </summary>
    public bool BPassTurnArea(Vector3 lastPos, Vector3 thisPos)
    {
        SectionInfo last = getLastSectionInfo();
        float min = m_LastSectionPos + last.m_turnMin.z;
        float max = m_LastSectionPos + last.m_turnMax.z;
        return (thisPos.z > min) && (lastPos.z < max);
    }

    public Vector3 GetTurnAreaCenter(Vector3 thisPos)
    {
        SectionInfo last = getLastSectionInfo();
        // Equals m_LastSectionPos + (turnMin.z + turnMax.z) / 2, the midpoint of the turn area.
        // The x and y of the given position are kept.
        float z = (m_LastSectionPos * 2 + last.m_turnMin.z + last.m_turnMax.z) * 0.5f;
        return new Vector3(thisPos.x, thisPos.y, z);
    }

    /// <summary>
    /// True on the step where the distance to the turn-area start first drops below objectDis. The
    /// distance is taken on either side of that point.
    /// </summary>
    public bool ReachObjectDistanceFromTurnPoint(Vector3 lastPos, Vector3 thisPos, float objectDis)
    {
        SectionInfo last = getLastSectionInfo();
        float point = m_LastSectionPos + last.m_turnMin.z;
        float lastdis = Mathf.Abs(lastPos.z - point);
        float thisdis = Mathf.Abs(thisPos.z - point);
        return lastdis >= objectDis && thisdis < objectDis;
    }

    /// <summary>
    /// Applies the same crossing test to each block's m_Depth and returns on the first block that
    /// matches.
    /// </summary>
    public bool ReachObjectDistanceFromBlocks(Vector3 lastPos, Vector3 thisPos, float objectDis)
    {
        for (int i = 0; i < m_RoadBlockList.Count; i++)
        {
            float point = m_RoadBlockList[i].m_Depth;
            float lastDis = Mathf.Abs(lastPos.z - point);
            float thisDis = Mathf.Abs(thisPos.z - point);

            if (lastDis >= objectDis && thisDis < objectDis)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clamps pos.z through the ref parameter to the end of the turn area and reports whether
    /// clamping happened.
    /// </summary>
    public bool LargeThanTurnMax(ref Vector3 pos)
    {
        float z = pos.z;
        SectionInfo last = getLastSectionInfo();
        float max = m_LastSectionPos + last.m_turnMax.z;
        if (z > max)
        {
            pos.z = max;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the start z of section index by adding each preceding section's length and keyed
    /// gully. An index past the end is clamped to the count, which gives the full path length. In
    /// the CalRoadLength example, index 2 gives 10 + 20 + 5 = 35, matching m_LastSectionPos.
    /// </summary>
    public float getSectionPos(int index)
    {
        if (index > m_SectionList.Count)
        {
            index = m_SectionList.Count;
        }

        float pos = 0;
        for (int i = 0; i < index; i++)
        {
            pos += m_SectionList[i].m_length + (this.m_GullyInfoMap.ContainsKey(i) ? this.m_GullyInfoMap[i].Value : 0.0f);
        }
        return pos;
    }
}
