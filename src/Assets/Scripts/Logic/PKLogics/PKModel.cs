/*
 * Parses one Model element into an entry fee, a theme list, an opponent list and per-turn info
 * keyed by Turn ID. It then picks a random theme or opponent from these lists.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// PK模式（房间）：入场费、可选主题、对手与各回合
/// </summary>
public class PKModel
{
    public int ID { get; private set; }
    public CurrencyTypeValuePair EntryFee { get; private set; }
    public IDictionary<int, TurnInfo> TurnInfoMap = new Dictionary<int, TurnInfo>();

    private string[] themeIDs;
    private IList<PKNPCType> npcLst = new List<PKNPCType>();

    public PKModel(XmlElement _e)
    {
        ID = _e.GetAttribute("ID").ToInt32();
        EntryFee = new CurrencyTypeValuePair(_e.GetAttribute("EntryFee"));
        themeIDs = _e.GetAttribute("Themes").Split(';');
        string[] npcs = _e.GetAttribute("NPCs").Split(';');
        for (int i = 0; i < npcs.Length; i++)
        {
            npcLst.Add(npcs[i].Convert2EnumType<PKNPCType>());
        }
        foreach (XmlElement t in _e.SelectNodes("Turn"))
        {
            TurnInfoMap.Add(t.GetAttribute("ID").ToInt32(), new TurnInfo(t));
        }
    }

    public int RndThemeID()
    {
        // Random.Range with ints excludes the upper bound, so each listed theme ID is equally
        // likely.
        return themeIDs[UnityEngine.Random.Range(0, themeIDs.Length)].ToInt32();
    }

    /// <summary>
    /// 随机对手，本次锦标赛已遇到的不再出现（都遇到过则全部可选）
    /// </summary>
    public PKNPCType RndNPCType(IList<PKNPCType> _usedLst)
    {
        IList<PKNPCType> lst = new List<PKNPCType>();
        for (int i = 0; i < npcLst.Count; i++)
        {
            if (!_usedLst.Contains(npcLst[i]))
            {
                lst.Add(npcLst[i]);
            }
        }
        if (lst.Count == 0)
        {
            // With A;B;C configured and A and C already used, only B can be chosen. Once all are
            // used, the draw comes from the full list again.
            lst = npcLst;
        }
        return lst[UnityEngine.Random.Range(0, lst.Count)];
    }
}
