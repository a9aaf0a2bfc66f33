/*
 * Data holders filled by LotteryConfig. CurrencyNeed4Lottery adds a cooldown value CD to
 * CurrencyNeed's level and currency arrays. LotteryItem holds an item type, name, description
 * template and a level-to-value map.
 */
using System;
using System.Collections.Generic;

public class CurrencyNeed4Lottery : CurrencyNeed
{
    public float CD;
    public CurrencyNeed4Lottery(int _level, CurrencyTypeValuePair[] _ucArr, CurrencyTypeValuePair[] _ppArr,
        CurrencyTypeValuePair[] _spArr, float _cd)
        : base(_level, _ucArr, _ppArr, _spArr)
    {
        this.CD = _cd;
    }

    public CurrencyNeed4Lottery(CurrencyNeed _cn, float _cd)
        : base(_cn)
    {
        this.CD = _cd;
    }
}

public class LotteryItem
{
    public LotteryItemType LIType { get; private set; }
    public string Name { get; private set; }
    public string Desc { get; private set; }
    /// <summary>
    /// Null until SetMap is called; GetDetailDesc dereferences it.
    /// </summary>
    public IDictionary<int, float> LevelEVMap;

    public LotteryItem(LotteryItemType _liType, string _name, string _desc)
    {
        this.LIType = _liType;
        this.Name = _name;
        this.Desc = _desc;
    }

    public LotteryItem(string _liTypeName, string _name, string _desc)
    {
        // The type comes from its name via Convert2EnumType.
        this.LIType = _liTypeName.Convert2EnumType<LotteryItemType>();
        this.Name = _name;
        this.Desc = _desc;
    }

    public void SetMap(IDictionary<int, float> _map)
    {
        this.LevelEVMap = _map;
    }

    /// <summary>
    /// Replaces every "X" in Desc with the level's value, or 1 when the level has no entry. "Gain X
    /// gold" at a level with value 1.5 gives "Gain 1.5 gold"; float.ToString uses the current
    /// culture.
    /// </summary>
    public string GetDetailDesc(int _level)
    {
        return this.Desc.Replace("X", this.LevelEVMap.GetValueByKey<int, float>(_level, 1f).ToString());
    }
}
