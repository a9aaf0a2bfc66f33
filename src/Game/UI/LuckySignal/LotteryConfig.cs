/*
 * Parses the Resources text asset XML/LotteryConfig once, in the constructor, into read-only maps.
 * It builds per-level currency costs and cooldowns, per-item descriptions with a per-level value,
 * and per-level cumulative draw probabilities. DoLottery then maps a random number to an item type
 * using the probabilities for the current level. A missing or malformed required attribute makes
 * int.Parse or float.Parse throw, and the constructor fails.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class LotteryConfig
{
	#region Field
	/// <summary>
	/// Read from the root's MaxCount attribute, defaulting to 99 when absent.
	/// </summary>
	public int MaxCount { get; private set; }
    public IDictionary<int, CurrencyNeed4Lottery> LevelInfoMap { get; private set; }
    public IDictionary<LotteryItemType, LotteryItem> LIConfigMap { get; private set; }
    public IDictionary<int, IDictionary<LotteryItemType, float>> LotteryLevelProMap { get; private set; }
    public int MaxLevel { get; private set; }
	#endregion

    public LotteryConfig()
    {
		loadXmlInfo();
    }

    private void loadXmlInfo()
    {
        TextAsset _cTextAsset = (TextAsset)Resources.Load("XML/LotteryConfig");

        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the document from fetching external DTDs or entities.
        doc.XmlResolver = null;
        doc.LoadXml(_cTextAsset.text);

        XmlElement lotteryElmt = (XmlElement)doc.SelectSingleNode("Lottery");
        this.MaxCount = int.Parse(lotteryElmt.GetAttributeValue("MaxCount", "99"));

        IDictionary<int, CurrencyNeed4Lottery> levelInfoMap = new Dictionary<int, CurrencyNeed4Lottery>();
        XmlNode levelInfoNode = doc.SelectSingleNode("Lottery/CurrencyInfo");
        XmlNodeList infoNodeList = levelInfoNode.SelectNodes("IU");
        XmlElement tmpElmt = null;
        for (int index = 0; index < infoNodeList.Count; index++)
        {
            tmpElmt = (XmlElement)infoNodeList[index];
            // LV has no usable default: an absent LV parses string.Empty and throws
            // FormatException. PP and SP fall back to fixed currency strings, and CD parses with
            // the invariant culture so "0.5" works in any locale.
            CurrencyNeed4Lottery _cneed = new CurrencyNeed4Lottery(
                int.Parse(tmpElmt.GetAttributeValue("LV", string.Empty)),
                tmpElmt.GetAttributeValue("UC", string.Empty).Conver2CurrencyTypeValuePairArr(),
                tmpElmt.GetAttributeValue("PP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr(),
                tmpElmt.GetAttributeValue("SP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr(),
                float.Parse(tmpElmt.GetAttributeValue("CD", "0"), CultureInfo.InvariantCulture)
            );
            // A repeated LV throws ArgumentException from Dictionary.Add.
            levelInfoMap.Add(_cneed.Level, _cneed);
        }
        // This is the count of IU entries, not the highest LV: levels 1, 2, 5 give MaxLevel 3.
        this.MaxLevel = levelInfoMap.Count;

        IDictionary<LotteryItemType, LotteryItem> liMap = new Dictionary<LotteryItemType, LotteryItem>();
        XmlNodeList ItemNodeList = doc.SelectNodes("Lottery/LotteryItems/" + "Item");
        XmlElement itemElmt = null;
        for (int index = 0; index < ItemNodeList.Count; index++)
        {
            itemElmt = (XmlElement)ItemNodeList[index];
            LotteryItem _cItem = new LotteryItem(
                itemElmt.GetAttributeValue("IT", string.Empty),
                itemElmt.GetAttributeValue("Name", string.Empty),
                itemElmt.GetAttributeValue("Desc", string.Empty));
            IDictionary<int, float> _map = new Dictionary<int, float>();
            // Each item's IU children map a level to that item's EV value, later shown by
            // LotteryItem.GetDetailDesc.
            XmlNodeList levelNodeList = ItemNodeList[index].SelectNodes("IU");
            XmlElement levelElmt = null;
            for (int jIndex = 0; jIndex < levelNodeList.Count; jIndex++)
            {
                levelElmt = (XmlElement)levelNodeList[jIndex];
                _map.Add(int.Parse(levelElmt.GetAttributeValue("LV", string.Empty)), 
                    float.Parse(levelElmt.GetAttributeValue("EV", string.Empty), CultureInfo.InvariantCulture));
            }
            _cItem.SetMap(_map);
            liMap.Add(_cItem.LIType, _cItem);
        }

        IDictionary<int, IDictionary<LotteryItemType, float>> levelProMap = new Dictionary<int, IDictionary<LotteryItemType, float>>();
        XmlNodeList itemProNodeList = doc.SelectNodes("Lottery/LotteryPro/" + "ItemPro");
        for (int index = 0; index < itemProNodeList.Count; index++)
        {
            itemElmt = (XmlElement)itemProNodeList[index];
            IDictionary<LotteryItemType, float> _map = new Dictionary<LotteryItemType, float>();
            XmlNodeList proNodeList = itemProNodeList[index].SelectNodes("Item");
            // Probabilities are stored as running sums: Pro values 0.2, 0.5 and 0.3 are stored as
            // 0.2, 0.7 and 1.0, which DoLottery compares against.
            float _sum = 0f;
            for (int jIndex = 0; jIndex < proNodeList.Count; jIndex++)
            {
                tmpElmt = (XmlElement)proNodeList[jIndex];
                _sum += float.Parse(tmpElmt.GetAttributeValue("Pro", string.Empty), CultureInfo.InvariantCulture);
                _map.Add(tmpElmt.GetAttributeValue("IT", string.Empty).Convert2EnumType<LotteryItemType>(), _sum);
            }

            // LV may list several levels, as in "1|2|3". Each listed level gets the same map
            // instance, and a level repeated across ItemPro nodes throws on Add.
            string[] _cLevel = itemElmt.GetAttributeValue("LV", string.Empty).Split(new char[] { '|' });
            for (int _i = 0; _i < _cLevel.Length; _i++)
            {
                levelProMap.Add(int.Parse(_cLevel[_i]), _map);
            }
        }

        
		this.LevelInfoMap = levelInfoMap;
        this.LIConfigMap = liMap;
        this.LotteryLevelProMap = levelProMap;

        // The text asset is released after parsing; the maps keep everything needed.
        Resources.UnloadAsset(_cTextAsset);
    }

    /// <summary>
    /// Looks up the running-sum map for the level and returns the first entry, in enumeration
    /// order, whose sum is at least _pro. With sums 0.2, 0.7 and 1.0, a _pro of 0.6 picks the
    /// second item. A _pro above the last sum returns LotteryItemType.None. An unknown level throws
    /// KeyNotFoundException.
    /// </summary>
    public LotteryItemType DoLottery(int _curLevel, float _pro)
    {
        IDictionary<LotteryItemType, float> _map = this.LotteryLevelProMap[_curLevel];
        foreach (KeyValuePair<LotteryItemType, float> _pair in _map)
        {
            if (_pro <= _pair.Value)
                return _pair.Key;
        }
        return LotteryItemType.None;
    }
}
