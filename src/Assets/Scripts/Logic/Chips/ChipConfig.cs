/*
 * Builds a table of hero chip requirements and prices, keyed by hero type, and answers which hero
 * types a given chip type can unlock. loadXmlInfo reads the Resources text asset "XML/Chips" and
 * turns each Chips/Chip element into a RoleChipInfo. GetHeroTypeByChipType then scans that table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 碎片 信息集合：后期修改升级,需要做成逻辑配置（策划可修改配置xml）
/// </summary>
public class ChipConfig
{
	/// <summary>
	/// 理解为加载的配置数据集合
	/// </summary>
	public IDictionary<int,RoleChipInfo> ConfigInfoMap;
	
	public ChipConfig()
	{
	}
	private void loadXmlInfo ()
	{
		TextAsset tempAsset = Resources.Load ("XML/Chips") as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml (tempAsset.text);
		// The map is rebuilt on every load, and Dictionary.Add throws if two Chip elements resolve
		// to the same hero type.
		ConfigInfoMap = new Dictionary<int, RoleChipInfo>();
		XmlNodeList CList = doc.SelectNodes("Chips/Chip");
		XmlElement tempE = null;
		for(int i = 0; i < CList.Count; i++) {
			tempE = (XmlElement)CList[i];

			RoleChipInfo tempInfo = new RoleChipInfo (tempE.GetAttributeValue("RT"), tempE.GetAttributeValue("CT"), tempE.GetAttributeValue("CCN"),
			                                          tempE.GetAttributeValue("CPP"), tempE.GetAttributeValue("CSP"));
			ConfigInfoMap.Add(tempInfo.HType, tempInfo);
		}
		// The text has already been parsed into the XmlDocument, so the asset can be released
		// here.
		Resources.UnloadAsset (tempAsset);
	}
	/// <summary>
	/// Gets the hero type by chip type.
	/// </summary>
	/// <returns>The hero type by chip type.可以激活的Hero类型</returns>
	/// <param name="_chipType">Chip type.各个碎片</param>
	public IList<int> GetHeroTypeByChipType(StudyItemType _chipType)
	{
		// Checks every entry, so the result is empty when no hero needs this chip type, and its
		// order follows dictionary enumeration.
		IList<int> tempHTypeLst = new List<int>();
		foreach(KeyValuePair<int,RoleChipInfo> item in ConfigInfoMap)
		{
			if(item.Value.ChipNeedInfo.CType.Equals(_chipType) )
			{
				tempHTypeLst.Add(item.Key);
			}
		}
		return tempHTypeLst;
	}
}
