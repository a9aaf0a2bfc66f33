/*
 * Builds a PK theme from an XML element: name, description and recommended role from attributes,
 * and a two-level map from each Road element's Diff to each of its Detail elements' ShapeType to
 * the road IDs in that Detail's semicolon-separated Track. RndRoadID then picks one road from the
 * list for a given difficulty and shape.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// PK主题（比赛目标）：名称、描述、推荐角色、各难度各形状可用的道路
/// </summary>
public class PKTheme
{
    public string Name { get; private set; }
    public string Desc { get; private set; }
    public int RecommendRole { get; private set; }

    private IDictionary<RoadHardLevel, IDictionary<RoadShapeType, IList<RoadID>>> hardLevelRoadMap = new Dictionary<RoadHardLevel, IDictionary<RoadShapeType, IList<RoadID>>>();

    public PKTheme(XmlElement _e)
    {
        Name = _e.GetAttribute("Name");
        Desc = _e.GetAttribute("Desc");
        RecommendRole = _e.GetAttribute("RecommendRole").ToInt32();
        foreach (XmlElement road in _e.SelectNodes("Road"))
        {
            IDictionary<RoadShapeType, IList<RoadID>> shape2RoadMap = new Dictionary<RoadShapeType, IList<RoadID>>();
            foreach (XmlElement detail in road.SelectNodes("Detail"))
            {
                IList<RoadID> roadLst = new List<RoadID>();
                string[] track = detail.GetAttribute("Track").Split(';');
                for (int i = 0; i < track.Length; i++)
                {
                    roadLst.Add(track[i].Convert2EnumType<RoadID>());
                }
                // Add throws ArgumentException if a ShapeType repeats within one Road, and the Add
                // below does the same if a Diff repeats across Road elements.
                shape2RoadMap.Add(detail.GetAttribute("ShapeType").Convert2EnumType<RoadShapeType>(), roadLst);
            }
            hardLevelRoadMap.Add(road.GetAttribute("Diff").Convert2EnumType<RoadHardLevel>(), shape2RoadMap);
        }
    }

    public RoadID RndRoadID(RoadHardLevel _level, RoadShapeType _shapeType)
    {
        // Throws KeyNotFoundException when the theme has no roads for that difficulty or shape;
        // the int Range excludes its upper bound, so each listed road is equally likely.
        IList<RoadID> roadLst = hardLevelRoadMap[_level][_shapeType];
        return roadLst[UnityEngine.Random.Range(0, roadLst.Count)];
    }
}
