/*
 * Defines the season reward entries read from server JSON and their list manager. It also defines
 * RankConfigManager, which reads XML/RankSystem into road pools grouped by difficulty and shape.
 * GetRoadHardLevel maps a road count to a difficulty through configured thresholds, and RndRoadID
 * draws a random road from the matching pool.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

#region Award

public class RankAwardItem : Item
{
    public int CurSeasonID;

    public int Rank;

    private string awardContent;
    public string AwardContent
    {
        get { return awardContent; }
        // The content is split on ':' when it is set, and the parts are kept for AwardType and
        // AwardCount. Both need at least two parts, as in "Type:Count".
        set
        {
            awardContent = value;
            awardArr = awardContent.Split(':');
        }
    }
    private string[] awardArr;

    public override void Init(JsonData _json)
    {
        // The rank from the JSON is used both as the item ID and as Rank.
        ID = Rank = int.Parse(_json["rank"].ToString());
        AwardContent = _json["award"].ToString();
    }

    public override string ToString()
    {
        return CurSeasonID.ToString() + "\t" + Rank.ToString() + "\t" + AwardContent;
    }

    public ChipType AwardType { get { return awardArr[0].Convert2EnumType<ChipType>(); } }

    public int AwardCount { get { return int.Parse(awardArr[1]); } }
}

public class RankAwardManager : ItemManager<RankAwardItem>
{
    public int SeasonID;

    public override void Init(JsonData _json, Action<IList<RankAwardItem>> _callback = null)
    {
        base.Init(_json, _callback);
    }

    public void FillSeasonID(int _seasonID)
    {
        SeasonID = _seasonID;

        for (int i = 0; i < ItemLst.Count; ++i)
        {
            ItemLst[i].CurSeasonID = this.SeasonID;
        }
    }

    /// <summary>
    /// Linear scan returning the first entry with that rank, or null if none matches.
    /// </summary>
    public RankAwardItem GetAwardByRank(int _rank)
    {
        for (int i = 0; i < ItemLst.Count; ++i)
        {
            if (ItemLst[i].Rank == _rank)
            {
                return ItemLst[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Copies the season ID and the item references in reverse order, so the source's last item
    /// comes first. The items are shared objects, not copies.
    /// </summary>
    public void Clone(RankAwardManager _manager)
    {
        SeasonID = _manager.SeasonID;
        ItemLst.Clear();
        for (int i = _manager.ItemLst.Count - 1; i >= 0; --i)
        {
            ItemLst.Add(_manager.ItemLst[i]);
        }
    }
}
#endregion

#region ConfigManager

public class RankConfigManager
{
    public IDictionary<RoadHardLevel, IDictionary<RoadShapeType, IList<RoadID>>> HardLevelRoadMap = null;

    private RankConfigManager()
    {
        if (null == HardLevelRoadMap)
        {
            HardLevelRoadMap = new Dictionary<RoadHardLevel, IDictionary<RoadShapeType, IList<RoadID>>>();

            // Reads the RankRoot/Config attributes and one map entry per Road. Each Detail inside
            // a Road holds a ShapeType and a semicolon-separated Track list.
            TextAsset txtAssets = (TextAsset)(Resources.Load("XML/RankSystem"));

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(txtAssets.text);

            XmlElement xeConfig = (XmlElement)xmlDoc.SelectSingleNode("RankRoot/Config");

            RoadDiffChangeRuleParam = xeConfig.GetAttribute("RDCR");
            RoadNumberToChange = int.Parse(xeConfig.GetAttribute("RN2C"));
            LimitReviveCount = int.Parse(xeConfig.GetAttribute("RC"));

            XmlNodeList xnlRoads = xmlDoc.SelectNodes("RankRoot/Roads/Road");
            XmlElement xeRoad = null;

            for (int i = 0; i < xnlRoads.Count; i++)
            {
                xeRoad = (XmlElement)xnlRoads[i];

                RoadHardLevel currHLevel = xeRoad.GetAttribute("Diff").Convert2EnumType<RoadHardLevel>();
                IDictionary<RoadShapeType, IList<RoadID>> shape2RoadMap = new Dictionary<RoadShapeType, IList<RoadID>>();
                XmlNodeList xnlDetails = xnlRoads[i].SelectNodes("Detail");
                XmlElement xeDetail = null;
                for (int j = 0; j < xnlDetails.Count; j++)
                {
                    xeDetail = (XmlElement)xnlDetails[j];

                    IList<RoadID> roadIdHardLst = new List<RoadID>();
                    string[] trackStrArr = xeDetail.GetAttribute("Track").Split(';');
                    for (int k = 0; k < trackStrArr.Length; k++)
                    {
                        // Empty pieces, such as the one after a trailing ';', are skipped instead
                        // of parsed.
                        if (!trackStrArr[k].Equals(string.Empty))
                            roadIdHardLst.Add(trackStrArr[k].Convert2EnumType<RoadID>());
                    }
                    // A repeated ShapeType within one Road, or a repeated Diff across Roads, makes
                    // Dictionary.Add throw.
                    shape2RoadMap.Add(xeDetail.GetAttribute("ShapeType").Convert2EnumType<RoadShapeType>(), roadIdHardLst);
                }
                HardLevelRoadMap.Add(currHLevel, shape2RoadMap);
            }

            Resources.UnloadAsset(txtAssets);
        }
    }

    public string RoadDiffChangeRuleParam { get; private set; }

    public int RoadNumberToChange { get; private set; }

    public int LimitReviveCount { get; private set; }

    private string[] _rdcrArr;
    /// <summary>
    /// RDCR is split once, on first use, and the result is cached.
    /// </summary>
    private string[] rdcrArr
    {
        get
        {
            if (null == _rdcrArr)
            {
                _rdcrArr = RoadDiffChangeRuleParam.Split(';');
            }

            return _rdcrArr;
        }
    }

    /// <summary>
    /// RDCR needs at least three ascending thresholds. With "10;20;30", road 5 is simple, 15 is
    /// normal, 25 is hard, and 30 or more is very hard.
    /// </summary>
    public RoadHardLevel GetRoadHardLevel(int _roadNum)
    {
        if (_roadNum < int.Parse(rdcrArr[0]))
        {
            return RoadHardLevel.ROAD_SIMPLE;
        }
        else if (_roadNum < int.Parse(rdcrArr[1]))
        {
            return RoadHardLevel.ROAD_NORMAL;
        }
        else if (_roadNum < int.Parse(rdcrArr[2]))
        {
            return RoadHardLevel.ROAD_HARD;
        }
        else
        {
            return RoadHardLevel.ROAD_VERYHARD;
        }
    }

    public RoadID RndRoadID(int _roadNum, RoadShapeType _shapeType)
    {
        RoadHardLevel hardLevel = GetRoadHardLevel(_roadNum);

        // Range excludes its upper bound, so the index is always inside the list. The level and
        // shape must both be in the map, and the list must not be empty.
        int rndIdx = UnityEngine.Random.Range(0, HardLevelRoadMap[hardLevel][_shapeType].Count);

        return HardLevelRoadMap[hardLevel][_shapeType][rndIdx];
    }

    /// <summary>
    /// Lists each difficulty, then each shape under it, then that shape's road IDs separated by
    /// ';'.
    /// </summary>
    public override string ToString()
    {
        string ret = string.Empty;
        foreach (KeyValuePair<RoadHardLevel, IDictionary<RoadShapeType, IList<RoadID>>> h in HardLevelRoadMap)
        {
            ret += h.Key.ToString() + ":\n";
            foreach (KeyValuePair<RoadShapeType, IList<RoadID>> s in h.Value)
            {
                ret += "\t" + s.Key.ToString() + ":\n\t\t";
                for (int i = 0; i < s.Value.Count; i++)
                {
                    ret += s.Value[i].ToString() + ";";
                }
                ret += "\n";
            }
            ret += "\n";
        }
        return ret;
    }
}
#endregion
