/*
 * Reads hero configuration from the Resources text asset XML/Heros in three passes: base entries
 * create one HeroConfigInfo per hero type, advance entries build per-property level tables and
 * attach them to each hero named in their HT list, and upgrade entries map levels to currency
 * costs per hero into HeroUpgradeCurrencyNeedMap. The advance pass needs the base pass first,
 * since it looks heroes up in the map that pass fills. Hero and property names from the XML become
 * ints by reflection over the HeroType and RolePropertyType fields below, which also give reverse
 * lookups and a chip-to-hero mapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using GameLogicNew.RoleLogicNew;

public class RolePropertyConfig
{

    /// <summary>
    /// Hero type to configuration, filled by init.
    /// </summary>
    public IDictionary<int, HeroConfigInfo> HeroConfigMap;

    /// <summary>
    /// Hero type to (level to currency cost list); heroes named in one XML entry share the same
    /// inner dictionary instance.
    /// </summary>
    public IDictionary<int, IDictionary<int, CurrencyTypeValuePair[]>> HeroUpgradeCurrencyNeedMap; 
    
    private void init()
    {
        HeroConfigMap = new Dictionary<int, HeroConfigInfo>();
        // The empty dictionary is replaced at once by loadXmlInfo's result, and that call also
        // sets HeroUpgradeCurrencyNeedMap as a side effect.
        HeroConfigMap = loadXmlInfo();
    }

    private IDictionary<int, HeroConfigInfo> loadXmlInfo()
    {
        // Resources.Load returns null for a missing asset, so _xml.text would then throw.
        TextAsset _xml = (TextAsset)Resources.Load("XML/Heros");
        XmlDocument _xmlDoc = new XmlDocument();
        _xmlDoc.LoadXml(_xml.text);

        IDictionary<int, HeroConfigInfo> _heroConfigMap = new Dictionary<int, HeroConfigInfo>();

        //role base info
        XmlNodeList _nodeLst = _xmlDoc.SelectNodes("Heros/HeroBaseInfos/HeroBaseInfo");
        XmlElement _element = null;
        HeroConfigInfo _tmpHeroConfigInfo = null;

        for (int i = 0; i < _nodeLst.Count; i++)
        {
            _element = (XmlElement)_nodeLst[i];
            _tmpHeroConfigInfo = new HeroConfigInfo(_element.GetAttributeValue("HT", string.Empty),
                                                    _element.GetAttributeValue("RoleID", string.Empty),
                                                    _element.GetAttributeValue("Name", string.Empty),
                                                    _element.GetAttributeValue("UC", string.Empty),
                                                    _element.GetAttributeValue("SkillType", string.Empty),
                                                    _element.GetAttributeValue("FullLevelReward", string.Empty));

            // Keyed by the RoleType the info derives from its attributes; two entries with the
            // same type make Dictionary.Add throw ArgumentException.
            _heroConfigMap.Add(_tmpHeroConfigInfo.RoleType, _tmpHeroConfigInfo);
        }

        //hero advance info
        XmlNodeList _roleAdvanceInfoLst = _xmlDoc.SelectNodes("Heros/HeroAdvanceInfos/HeroAdvanceInfo");
        for (int i = 0; i < _roleAdvanceInfoLst.Count; i++)
        {
            _element = (XmlElement)_roleAdvanceInfoLst[i];

            // One map per advance entry, keyed by property type, shared by every hero in that
            // entry's HT list.
            IDictionary<int, AdvanceProperty> _propertyMap = new Dictionary<int, AdvanceProperty>();

            XmlNodeList _propertyLst = _roleAdvanceInfoLst[i].SelectNodes("RoleProperties/RoleProperty");
            XmlElement _propertyEle = null;

            for (int j = 0; j < _propertyLst.Count; j++)
            {
                _propertyEle = (XmlElement)_propertyLst[j];

                IDictionary<int, PropertyConfigInfo> _propertyConfigInfoMap = new Dictionary<int, PropertyConfigInfo>();

                XmlNodeList _configInfoLst = _propertyLst[j].SelectNodes("Property");
                XmlElement _configInfoEle = null;

                for (int k = 0; k < _configInfoLst.Count; k++)
                {
                    _configInfoEle = (XmlElement)_configInfoLst[k];
                    // The property type comes from the enclosing RoleProperty element, so each
                    // level row carries it; LV, UC and VALUE come from the Property row itself.
                    PropertyConfigInfo _pInfo = new PropertyConfigInfo(_propertyEle.GetAttributeValue("RolePropertyType", string.Empty));
                    _pInfo.CompletePropertyConfigInfo(_configInfoEle.GetAttributeValue("LV", string.Empty),
                                                      _configInfoEle.GetAttributeValue("UC", string.Empty),
                                                      _configInfoEle.GetAttributeValue("VALUE", string.Empty));
                    // Keyed by level, so a repeated LV within one RoleProperty throws.
                    _propertyConfigInfoMap.Add(_pInfo.Level, _pInfo);
                }

                AdvanceProperty _aProperty = new AdvanceProperty(_propertyEle.GetAttributeValue("RolePropertyType", string.Empty),
                                                                 _propertyEle.GetAttributeValue("Name", string.Empty),
                                                                 _propertyEle.GetAttributeValue("Desc", string.Empty));
                _aProperty.CompleteProperty(_propertyConfigInfoMap);
                _propertyMap.Add(_aProperty.PropertyType, _aProperty);
            }

            // HT lists hero names separated by '|'; "BHSon|BHFather|" splits into BHSon, BHFather
            // and an empty piece, which is skipped.
            string[] _heroLst = _element.GetAttributeValue("HT", string.Empty).Split('|');
            for (int j = 0; j < _heroLst.Length; j++)
            {
                if (_heroLst[j].Equals(string.Empty))
                {
                    continue;
                }
                // The hero must already exist from the base pass, or the indexer throws
                // KeyNotFoundException; an unknown name fails inside GetTypeByName.
                _heroConfigMap[HeroType.GetTypeByName(_heroLst[j])].CompleteHeroInfo(_propertyMap);
            }
        }

        //hero upgrade currency need
        HeroUpgradeCurrencyNeedMap = new Dictionary<int, IDictionary<int, CurrencyTypeValuePair[]>>();
        XmlNodeList _currencyNeedLst = _xmlDoc.SelectNodes("Heros/UpgradeCurrencyNeeds/UpgradeCurrencyNeed");
        for (int i = 0; i < _currencyNeedLst.Count; i++)
        {
            _element = (XmlElement)_currencyNeedLst[i];
            IDictionary<int, CurrencyTypeValuePair[]> _tmpCurrencyNeedMap = new Dictionary<int, CurrencyTypeValuePair[]>();
            XmlNodeList _tmpNodeLst = _currencyNeedLst[i].SelectNodes("CurrencyNeed/Property");
            XmlElement _ele = null;
            for (int j = 0; j < _tmpNodeLst.Count; j++)
            {
                _ele = (XmlElement)_tmpNodeLst[j];
                // LV must parse as an int, so an empty or non-numeric value throws
                // FormatException; UC is converted by ExMethod into a currency array.
                _tmpCurrencyNeedMap.Add(int.Parse(_ele.GetAttributeValue("LV", string.Empty)),
                                        ExMethod.Conver2CurrencyTypeValuePairArr(_ele.GetAttributeValue("UC", string.Empty)));
            }

            string[] _tmpHeroArr = _element.GetAttributeValue("HT", string.Empty).Split('|');
            for (int j = 0; j < _tmpHeroArr.Length; j++)
            {
                if (_tmpHeroArr[j].Equals(string.Empty))
                {
                    continue;
                }
                // Uses Add, so a hero named in two upgrade entries throws; all heroes of one entry
                // get the same dictionary.
                HeroUpgradeCurrencyNeedMap.Add(HeroType.GetTypeByName(_tmpHeroArr[j]), _tmpCurrencyNeedMap);
            }
        }

        // The XmlDocument has already parsed the text, so the asset can be released before
        // returning.
        Resources.UnloadAsset(_xml);
        return _heroConfigMap;
    }
}

namespace GameLogicNew.RoleLogicNew
{
    /// <summary>
    /// Hero types as int constants; the field names are the names used in the XML HT lists.
    /// </summary>
    public class HeroType
    {
        public const int BHSon = 1;
        public const int BHFather = 2;
        public const int BHMother = 3;
        public const int Sugar = 4;
        public const int XiaoMing = 5;
        public const int MeiXian = 6;
        public const int IronFaceMan = 7;
        public const int Panada = 8;

        /// <summary>
        /// Reverse lookup, value to name, built on the first GetNameByType call and reused
        /// afterwards.
        /// </summary>
        private static IDictionary<int, string> cacheMap = null;

        /// <summary>
        /// Reads the public field whose name equals _typeName exactly, case included; "Sugar" gives
        /// 4. An unknown name makes GetField return null, so GetValue throws
        /// NullReferenceException.
        /// </summary>
        public static int GetTypeByName(string _typeName)
        {
            System.Type _type = typeof(HeroType);
            System.Reflection.FieldInfo _fieldInfo = _type.GetField(_typeName);
            return (int)_fieldInfo.GetValue(new HeroType());
        }

        /// <summary>
        /// The first call fills cacheMap from the public fields, value to name; later calls only
        /// look up. 7 gives "IronFaceMan", an unlisted value string.Empty. cacheMap itself is
        /// private, so GetFields, which returns public fields only, leaves it out.
        /// </summary>
        public static string GetNameByType(int _type)
        {
            if (cacheMap != null)
            {
                return cacheMap.GetValueByKey(_type, string.Empty);
            }
            System.Type _type2 = typeof(HeroType);
            System.Reflection.FieldInfo[] _fieldInfoLst = _type2.GetFields();
            HeroType _heroType = new HeroType();
            cacheMap = new Dictionary<int, string>();
            for (int i = 0; i < _fieldInfoLst.Length; i++)
            {
                cacheMap.Add((int)_fieldInfoLst[i].GetValue(_heroType), _fieldInfoLst[i].Name);
            }

            return cacheMap.GetValueByKey(_type, string.Empty);
        }

        /// <summary>
        /// Maps a chip to its hero; BHSon and IronFaceMan have no chip here, and any unlisted chip
        /// falls through to Panada.
        /// </summary>
        public static int GetRoleTypeByChipType(ChipType _chipType)
        {
            switch (_chipType)
            {
                case ChipType.FatherChip:
                    return BHFather;
                case ChipType.MotherChip:
                    return BHMother;
                case ChipType.MeiXianChip:
                    return MeiXian;
                case ChipType.SugarChip:
                    return Sugar;
                case ChipType.XiaoMingChip:
                    return XiaoMing;
                case ChipType.PanadaChip:
                    return Panada;
                default:
                    return Panada;
            }
        }
    }

    /// <summary>
    /// Property types as static readonly ints; HP has no initialiser and so is 0.
    /// </summary>
    public class RolePropertyType
    {
        public static readonly int HP;
        public static readonly int Attack = 1;
        public static readonly int ScoreBuff = 2;
        public static readonly int CoinBuff = 3;
        public static readonly int ScoreRatingTimes = 4;

        /// <summary>
        /// Same reflection lookup as HeroType.GetTypeByName: "CoinBuff" gives 3, an unknown name
        /// throws NullReferenceException.
        /// </summary>
        public static int GetTypeByName(string _typeName)
        {
            System.Type _type = typeof(RolePropertyType);
            System.Reflection.FieldInfo _fieldInfo = _type.GetField(_typeName);
            return (int)_fieldInfo.GetValue(new RolePropertyType());
        }

        /// <summary>
        /// Scans the public fields on every call, with no cache, and returns the first whose value
        /// matches; 0 gives "HP", an unknown value string.Empty.
        /// </summary>
        public static string GetNameByType(int _type)
        {
            System.Type _type2 = typeof(RolePropertyType);
            System.Reflection.FieldInfo[] _fieldInfoLst = _type2.GetFields();
            RolePropertyType _rolePropertyType = new RolePropertyType();
            for (int i = 0; i < _fieldInfoLst.Length; i++)
            {
                if ((int)_fieldInfoLst[i].GetValue(_rolePropertyType) == _type)
                {
                    return _fieldInfoLst[i].Name;
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// One level of one property: its level number, the currency cost for it and the value at that
    /// level.
    /// </summary>
    public class PropertyConfigInfo
    {
        public int PropertyType;

        public int Level;

        public CurrencyTypeValuePair[] CurrencyNeed;

        public float Value;

        public PropertyConfigInfo(int _propertyType)
        {
            PropertyType = _propertyType;
        }

        /// <summary>
        /// Resolves a property name such as "Attack" to its int through RolePropertyType.
        /// </summary>
        public PropertyConfigInfo(string _propertyTypeName)
        {
            PropertyType = RolePropertyType.GetTypeByName(_propertyTypeName);
        }

        public void CompletePropertyConfigInfo(int _level, CurrencyTypeValuePair[] _currencyNeed, float _value)
        {
            Level = _level;
            CurrencyNeed = _currencyNeed;
            Value = _value;
        }

        /// <summary>
        /// Parses the XML strings; VALUE uses the invariant culture, so "1.5" reads as 1.5 whatever
        /// the device locale.
        /// </summary>
        public void CompletePropertyConfigInfo(string _level, string _currencyNeed, string _value)
        {
            Level = int.Parse(_level);
            CurrencyNeed = ExMethod.Conver2CurrencyTypeValuePairArr(_currencyNeed);
            Value = float.Parse(_value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class Property
    {
        public int PropertyType;

        /// <summary>
        /// Level to per-level info; starts empty and is replaced by CompleteProperty.
        /// </summary>
        public IDictionary<int, PropertyConfigInfo> PropertyConfigInfoMap = new Dictionary<int, PropertyConfigInfo>();

        public Property(int _propertyType)
        {
            PropertyType = _propertyType;
        }

        public Property(string _propertyTypeName)
        {
            PropertyType = RolePropertyType.GetTypeByName(_propertyTypeName);
        }

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later changes to it show here.
        /// </summary>
        public void CompleteProperty(IDictionary<int, PropertyConfigInfo> _propertyConfigInfoMap)
        {
            PropertyConfigInfoMap = _propertyConfigInfoMap;
        }
    }

    /// <summary>
    /// A property with a display name and description, both fixed at construction.
    /// </summary>
    public class AdvanceProperty : Property
    {
        public AdvanceProperty(int _propertyType, string _propertyName, string _propertyDesc)
            : base(_propertyType)
        {
            PropertyName = _propertyName;
            PropertyDesc = _propertyDesc;
        }

        public AdvanceProperty(string _propertyTypeName, string _propertyName, string _propertyDesc)
            : base(_propertyTypeName)
        {
            PropertyName = _propertyName;
            PropertyDesc = _propertyDesc;
        }

        public string PropertyName { get; private set; }

        public string PropertyDesc { get; private set; }
    }
}
