/*
 * Builds the box reward tables from the XML/Boxes resource and draws weighted random rewards from
 * them. BoxConfig parses each BoxRewardInfo element into a BoxInfo. Each Reward child becomes a
 * BoxUnitInfo, whose Item children map a count to a weight. A draw uses two numbers: the first
 * picks a reward unit by cumulative Pro, and the second picks that unit's count by cumulative
 * weight. The maps are public fields and are assigned after construction, so BoxInfoMap and
 * CountProMap are null until SetInfoMap and SetProMap run.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 箱子信息
/// </summary>
public class BoxInfo
{
    /// <summary>
    /// Maps each reward chip type to its unit within this box. The order of its entries decides
    /// which unit covers which range of draw values.
    /// </summary>
    public IDictionary<ChipType, BoxUnitInfo> BoxInfoMap;

    public BoxInfo(BoxType _bType, string _name, string _desc)
    {
        BType = _bType;
        Name = _name;
        Desc = _desc;
    }
    public BoxInfo(string _bTypeName, string _name, string _desc)
    {
        BType = ExMethod.Convert2EnumType<BoxType>(_bTypeName);
        Name = _name;
        Desc = _desc;
    }
    public BoxType BType { get; protected set; }
    public string Name { get; protected set; }
    public string Desc { get; protected set; }

    public void SetInfoMap(IDictionary<ChipType, BoxUnitInfo> _boxInfoMap)
    {
        BoxInfoMap = _boxInfoMap;
    }

    /// <summary>
    /// Adds up the unit Pro values in enumeration order and returns the first unit whose running
    /// total is at least _pro. Example: weights 30, 50 and 20 with _pro 45 give running totals 30
    /// and then 80, so the second unit wins. A _pro above the total of all weights returns null.
    /// </summary>
    public BoxUnitInfo RndUnit(int _pro)
    {
        int proTemp = 0;
        foreach (KeyValuePair<ChipType, BoxUnitInfo> pair in BoxInfoMap)
        {
            proTemp += pair.Value.Pro;
            if (_pro <= proTemp)
            {
                return pair.Value;
            }
        }
        return null;
    }

    public override string ToString()
    {
        string str = BType.ToString() + "\t\t" + Name + "\t\t" + Desc + "\n";
        foreach (KeyValuePair<ChipType, BoxUnitInfo> pair in BoxInfoMap)
        {
            str += "\t\t" + pair.Key.ToString() + "\t\t" + pair.Value.ToString() + "\n";
        }
        return str;
    }
}

/// <summary>
/// 宝箱中每个奖励的配置信息
/// </summary>
public class BoxUnitInfo
{
    /// <summary>
    /// Maps a reward count to its weight. The weights are read as cumulative, just as in RndUnit.
    /// </summary>
    public IDictionary<int, int> CountProMap;

    public BoxUnitInfo(ChipType _cType, int _pro, string _name)
    {
        CType = _cType;
        Pro = _pro;
        Name = _name;
    }
    public BoxUnitInfo(string _cTypeName, string _pro, string _name)
    {
        CType = ExMethod.Convert2EnumType<ChipType>(_cTypeName);
        Pro = int.Parse(_pro);
        Name = _name;
    }
    public ChipType CType { get; protected set; }
    public int Pro { get; protected set; }
    public string Name { get; protected set; }

    public void SetProMap(IDictionary<int, int> _countProMap)
    {
        CountProMap = _countProMap;
    }

    /// <summary>
    /// Uses the same cumulative scan as RndUnit. Example: counts 1 and 5 with weights 70 and 30
    /// return 1 for _pro values 0 through 70 and 5 for 71 through 100. Anything higher returns 0.
    /// </summary>
    public int RndCount(int _pro)
    {
        int proTemp = 0;
        foreach (KeyValuePair<int, int> pair in CountProMap)
        {
            proTemp += pair.Value;
            if (_pro <= proTemp)
            {
                return pair.Key;
            }
        }
        return 0;
    }
    public override string ToString()
    {
        string str = CType.ToString() + "\t\t" + Pro + "\n";
        foreach (KeyValuePair<int, int> pair in CountProMap)
        {
            str += "\t\t" + pair.Key + "\t\t" + pair.Value + "\n";
        }
        return str;
    }
}

/// <summary>
/// 箱子配置
/// </summary>
public class BoxConfig
{
    /// <summary>
    /// Keyed by the BT attribute, so each box type has one entry.
    /// </summary>
    public IDictionary<BoxType, BoxInfo> ConfigInfoMap; 

    public BoxConfig()
    {
        loadXmlInfo();
    }

    /// <summary>
    /// Expects the layout Boxes/BoxRewardInfoes/BoxRewardInfo with BT, Name and Desc attributes.
    /// Each BoxRewardInfo holds Reward elements with RT, Pro and Name, and each Reward holds Item
    /// elements with Count and Pro. A repeated BT, a repeated RT within one box, or a repeated
    /// Count within one reward makes Dictionary.Add throw. Missing numeric attributes make
    /// int.Parse throw.
    /// </summary>
    private void loadXmlInfo()
    {
        TextAsset xmlFile = (TextAsset)Resources.Load("XML/Boxes");
        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not loaded.
        doc.XmlResolver = null;
        doc.LoadXml(xmlFile.text);
        ConfigInfoMap = new Dictionary<BoxType, BoxInfo>();

        XmlNodeList BoxRewardInfoesLst = doc.SelectNodes("Boxes/BoxRewardInfoes/BoxRewardInfo");
        XmlElement BoxRewardInfoObj = null;
        for (int i = 0; i < BoxRewardInfoesLst.Count; i++)
        {
            BoxRewardInfoObj = (XmlElement)BoxRewardInfoesLst[i];
            BoxInfo boxInfo = new BoxInfo(ExMethod.GetAttributeValue(BoxRewardInfoObj, "BT", string.Empty),
                    ExMethod.GetAttributeValue(BoxRewardInfoObj, "Name", string.Empty), ExMethod.GetAttributeValue(BoxRewardInfoObj, "Desc", string.Empty));

            IDictionary<ChipType, BoxUnitInfo> boxInfoMap = new Dictionary<ChipType, BoxUnitInfo>();
            XmlNodeList RewardLst = BoxRewardInfoObj.SelectNodes("Reward");
            XmlElement RewardXmlObj = null;
            for (int j = 0; j < RewardLst.Count; j++)
            {
                RewardXmlObj = (XmlElement)RewardLst[j];
                BoxUnitInfo unitInfo = new BoxUnitInfo(ExMethod.GetAttributeValue(RewardXmlObj, "RT", string.Empty),
                    ExMethod.GetAttributeValue(RewardXmlObj, "Pro", string.Empty), ExMethod.GetAttributeValue(RewardXmlObj, "Name", string.Empty));

                IDictionary<int, int> countProMap = new Dictionary<int, int>();
                XmlNodeList ItemLst = RewardXmlObj.SelectNodes("Item");
                XmlElement ItemXmlObj = null;
                for (int k = 0; k < ItemLst.Count; k++)
	            {
		            ItemXmlObj = (XmlElement)ItemLst[k];
                    countProMap.Add(int.Parse(ExMethod.GetAttributeValue(ItemXmlObj, "Count", string.Empty)),
                        int.Parse(ExMethod.GetAttributeValue(ItemXmlObj, "Pro", string.Empty)));
	            }
                unitInfo.SetProMap(countProMap);
                boxInfoMap.Add(unitInfo.CType, unitInfo);
            }
            boxInfo.SetInfoMap(boxInfoMap);
            ConfigInfoMap.Add(boxInfo.BType, boxInfo);
        }
        // The asset can be unloaded here because all needed values have already been copied into
        // ConfigInfoMap.
        Resources.UnloadAsset(xmlFile);
    }

    /// <summary>
    /// An unknown box type throws KeyNotFoundException from the indexer. When _pro1 exceeds the
    /// unit total, the result is (None, 0), which stands for no reward.
    /// </summary>
    public KeyValuePair<ChipType, int> RndBox(BoxType _bosType, int _pro1, int _pro2)
    {
        BoxUnitInfo unit = ConfigInfoMap[_bosType].RndUnit(_pro1);
        if (unit != null)
        {
            return new KeyValuePair<ChipType, int>(unit.CType, unit.RndCount(_pro2));
        }
        return new KeyValuePair<ChipType, int>(ChipType.None, 0);
    }

}
