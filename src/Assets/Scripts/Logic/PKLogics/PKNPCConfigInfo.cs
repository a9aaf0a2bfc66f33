/*
 * Reads XML/PKNPC once in the constructor into lookup tables, then unloads the text asset. AI
 * settings, models and themes are built as objects up front. Each NPC's per-level Pro elements are
 * kept as raw XML and only turned into an NPCProperty when GetNPCPro is called. Dictionary.Add
 * throws on a repeated LV, Type or ID, so each must be unique within its section.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// PK配置表(XML/PKNPC)：AI、NPC属性与技能、模式、主题
/// </summary>
public class PKNPCConfigInfo
{
    public IDictionary<int, NPCAI> AIMap = new Dictionary<int, NPCAI>();
    public IDictionary<int, PKModel> ModelMap = new Dictionary<int, PKModel>();
    public IDictionary<int, PKTheme> ThemeMap = new Dictionary<int, PKTheme>();

    private IDictionary<PKNPCType, SkillType> npcSkillMap = new Dictionary<PKNPCType, SkillType>();
    private IDictionary<PKNPCType, IDictionary<int, XmlElement>> npcProMap = new Dictionary<PKNPCType, IDictionary<int, XmlElement>>();
    private int turnCount;

    public PKNPCConfigInfo()
    {
        TextAsset xml = (TextAsset)Resources.Load("XML/PKNPC");
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml.text);
        XmlElement root = doc.DocumentElement;
        // The number of turns in one tournament, returned by GetTurnCount.
        turnCount = root.GetAttribute("TurnCount").ToInt32();

        foreach (XmlElement e in root.SelectNodes("AIs/AI"))
        {
            AIMap.Add(e.GetAttribute("LV").ToInt32(), new NPCAI(e.GetAttribute("LV").ToInt32(), e.GetAttribute("SwitchCD").ToSingle(),
                e.GetAttribute("SwitchPro").ToInt32(), e.GetAttribute("AtkCD").ToSingle(), e.GetAttribute("FarDis").ToSingle(), e.GetAttribute("FollowCD").ToSingle()));
        }
        foreach (XmlElement e in root.SelectNodes("NPCs/NPC"))
        {
            PKNPCType npcType = e.GetAttribute("Type").Convert2EnumType<PKNPCType>();
            npcSkillMap.Add(npcType, e.GetAttribute("Skill").Convert2EnumType<SkillType>());
            npcProMap.Add(npcType, new Dictionary<int, XmlElement>());
            foreach (XmlElement p in e.SelectNodes("Pro"))
            {
                npcProMap[npcType].Add(p.GetAttribute("LV").ToInt32(), p);
            }
        }
        foreach (XmlElement e in root.SelectNodes("Models/Model"))
        {
            PKModel model = new PKModel(e);
            ModelMap.Add(model.ID, model);
        }
        foreach (XmlElement e in root.SelectNodes("Themes/Theme"))
        {
            ThemeMap.Add(e.GetAttribute("ID").ToInt32(), new PKTheme(e));
        }
        // The text asset is no longer needed once parsed, because the kept XML elements belong to
        // doc.
        Resources.UnloadAsset(xml);
    }

    /// <summary>
    /// 该等级NPC的属性（每次新建，血量会在比赛中改变）
    /// </summary>
    public NPCProperty GetNPCPro(int _level, PKNPCType _npcType)
    {
        // Both indexers throw KeyNotFoundException for an unknown NPC type or for a level that NPC
        // lacks. A new struct is built on each call, so HP changes in one match do not touch
        // another.
        XmlElement p = npcProMap[_npcType][_level];
        return new NPCProperty(_level, p.GetAttribute("HP").ToInt32(), p.GetAttribute("Atk").ToInt32(), p.GetAttribute("RunSpeed").ToSingle(),
            p.GetAttribute("DeltaSpeed").ToSingle(), p.GetAttribute("ItemLevel").ToInt32(), p.GetAttribute("AILevel").ToInt32(),
            factor(p, "Num"), factor(p, "Fruit"), factor(p, "Coin"), factor(p, "Monster"));
    }

    public NPCSetting GetNPCSetting(PKNPCType _npcType)
    {
        // Returns a new NPCSetting on each call; an unknown type throws from the indexer.
        return new NPCSetting(npcSkillMap[_npcType]);
    }

    /// <summary>
    /// 一次锦标赛的总回合数
    /// </summary>
    public int GetTurnCount()
    {
        return turnCount;
    }

    private KeyValuePair<float, int> factor(XmlElement _e, string _name)
    {
        // Parses "seconds:probability", so "2.5:30" becomes Key 2.5 and Value 30.
        string[] arr = _e.GetAttribute(_name).Split(':');
        return new KeyValuePair<float, int>(arr[0].ToSingle(), arr[1].ToInt32());
    }
}
