/*
 * Builds the magic box configuration once from the XML resource at XML/MagicBoxes. Each Item
 * element becomes a MagicBoxInfo keyed by its type, and each IU child becomes a per-level cost and
 * effect entry keyed by its level. The root element's Name and Desc form the MagicBoxConfigInfo
 * that holds the whole type map. CurrencyNeed carries the upgrade, pre-answer and shop prices for
 * one level, and CurrencyNeedAdvance adds the effect value EV.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class MagicBoxConfig {
  public MagicBoxConfigInfo MBConfigInfo;

  public MagicBoxConfig() {
    loadXmlInfo();
  }

  void loadXmlInfo() {
    TextAsset ta = Resources.Load("XML/MagicBoxes") as TextAsset;
    XmlDocument xmlDoc = new XmlDocument();
    // If the resource is missing, ta is null and this line throws.
    xmlDoc.LoadXml(ta.text);

    IDictionary<MagicBoxType, MagicBoxInfo> _map_magicBoxInfo = new Dictionary<MagicBoxType, MagicBoxInfo>();
    XmlNodeList mbNodeLst = xmlDoc.SelectNodes("MagicBoxes/Item");

    XmlElement mbEle = null;
    for (int i = 0; i < mbNodeLst.Count; i++)
    {
      mbEle = mbNodeLst[i] as XmlElement;
      // IT names a MagicBoxType member and is converted to the enum by the MagicBoxInfo
      // constructor.
      MagicBoxInfo mb = new MagicBoxInfo(mbEle.GetAttributeValue("IT"), mbEle.GetAttributeValue("Name"), mbEle.GetAttributeValue("Desc"));

      IDictionary<int, CurrencyNeedAdvance> _map_cost = new Dictionary<int, CurrencyNeedAdvance>();
      XmlNodeList iuNodeLst = mbNodeLst[i].SelectNodes("IU");

      XmlElement iuEle = null;
      for (int j = 0; j < iuNodeLst.Count; j++)
      {
        iuEle = iuNodeLst[j] as XmlElement;

        // PP and SP pass a fallback cost string to the attribute reader while LV and UC do not; EV
        // is parsed with the invariant culture so "12.5" reads the same under any device locale.
        CurrencyNeedAdvance cn = new CurrencyNeedAdvance(
          int.Parse(iuEle.GetAttributeValue("LV")),
          iuEle.GetAttributeValue("UC").Conver2CurrencyTypeValuePairArr(),
          iuEle.GetAttributeValue("PP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr(),
          iuEle.GetAttributeValue("SP", "GOLD:1000;GEM:20;").Conver2CurrencyTypeValuePairArr(),
          float.Parse(iuEle.GetAttributeValue("EV"), System.Globalization.CultureInfo.InvariantCulture)
        );

        // Levels are map keys, so two IU elements with the same LV, or two Items with the same
        // type below, make Add throw.
        _map_cost.Add(cn.Level, cn);
      }

      mb.SetMap(_map_cost);

      _map_magicBoxInfo.Add(mb.MBType, mb);
    }

    XmlNode typeNode = xmlDoc.SelectSingleNode("MagicBoxes");
    XmlElement typeEle = typeNode as XmlElement;
    MBConfigInfo = new MagicBoxConfigInfo(typeEle.GetAttributeValue("Name"), typeEle.GetAttributeValue("Desc"));
    MBConfigInfo.SetMBConfigMap(_map_magicBoxInfo);

    // The text has already been parsed, so the asset can be released here.
    Resources.UnloadAsset(ta);
  }
}

public class CurrencyNeed {
  public CurrencyNeed(int _level, CurrencyTypeValuePair[] _ucArr, CurrencyTypeValuePair[] _ppArr, CurrencyTypeValuePair[] _spArr) {
    this.Level = _level;
    this.UCArr = _ucArr;
    this.PPArr = _ppArr;
    this.SPArr = _spArr;
  }

  /// <summary>
  /// Copies references only; the three price arrays are shared with the source object.
  /// </summary>
  public CurrencyNeed(CurrencyNeed _cn) {
    this.Level = _cn.Level;
    this.UCArr = _cn.UCArr;
    this.PPArr = _cn.PPArr;
    this.SPArr = _cn.SPArr;
  }

  public int Level { get; private set; }//生效等级 从1级开始算

  public CurrencyTypeValuePair[] UCArr { get; private set; }//升级所需   Upgrade Cost

  public CurrencyTypeValuePair[] PPArr { get; private set; }//预答 购买 所需   Pre Answer Purchase

  public CurrencyTypeValuePair[] SPArr { get; private set; }//商店 购买 所需   Shop Purchase
}

public class CurrencyNeedAdvance : CurrencyNeed {
  /// <summary>
  /// Effect value for this level as written in the XML; MagicBoxManager reads it as a percentage.
  /// </summary>
  public float EV;

  public CurrencyNeedAdvance(int _level, CurrencyTypeValuePair[] _ucArr, CurrencyTypeValuePair[] _ppArr, CurrencyTypeValuePair[] _spArr, float _ev) : base(_level, _ucArr, _ppArr, _spArr) {
    this.EV = _ev;
  }

  public CurrencyNeedAdvance(CurrencyNeed _cn, float _ev) : base(_cn) {
    this.EV = _ev;
  }
}

public class MagicBoxConfigInfo {
  public IDictionary<MagicBoxType, MagicBoxInfo> MBConfigMap;

  public MagicBoxConfigInfo(string _name, string _desc) {
    this.Name = _name;
    this.Desc = _desc;
  }

  public string Name { get; private set; }

  public string Desc { get; private set; }

  public void SetMBConfigMap(IDictionary<MagicBoxType, MagicBoxInfo> _map) {
    this.MBConfigMap = _map;
  }

}

public class MagicBoxInfo {
  public IDictionary<int, CurrencyNeedAdvance> Map;

  public MagicBoxInfo(MagicBoxType _mbType, string _name, string _desc) {
    this.MBType = _mbType;
    this.Name = _name;
    this.Desc = _desc;
  }

  public MagicBoxInfo(string _mbTypeName, string _name, string _desc) {
    this.MBType = _mbTypeName.Convert2EnumType<MagicBoxType>();
    this.Name = _name;
    this.Desc = _desc;
  }

  public MagicBoxType MBType { get; private set; }

  public string Name { get; private set; }

  public string Desc { get; private set; }

  public void SetMap(IDictionary<int, CurrencyNeedAdvance> _map) {
    this.Map = _map;
  }
}
