/*
 * Keeps one record per tournament turn and saves them all as a single string under the PKHistory
 * key. Init rebuilds the map and the used-opponent list from that string. StartPK and FinishPK
 * rewrite the string after each change, and ClearHistoryRecord wipes both memory and storage.
 */
using System.Collections.Generic;
using GameLogicNew.ItemLogic;

/// <summary>
/// PK锦标赛历史：每回合(4→1)的角色、对手、对手等级与胜负，存于本地
/// </summary>
public class PKHistory
{
    public class TurnRecord
    {
        public int RoleType;
        public PKNPCType NPCType;
        public int NPCLevel;
        public bool Success;
    }

    private static readonly string SAVE_KEY = "PKHistory";

    public IDictionary<int, TurnRecord> HistoryMap = new Dictionary<int, TurnRecord>();

    /// <summary>
    /// 本次锦标赛已遇到的对手
    /// </summary>
    public IList<PKNPCType> UsedNPCLst = new List<PKNPCType>();

    public void Init()
    {
        string[] lst = LocalInfoLogic.m_pIns.GetString(SAVE_KEY, string.Empty).Split(';');
        for (int i = 0; i < lst.Length; i++)
        {
            // The trailing ';' written by save leaves an empty last piece, which is skipped here.
            if (lst[i].Equals(string.Empty)) continue;
            string[] arr = lst[i].Split(',');
            setRecord(arr[0].ToInt32(), arr[1].ToInt32(), (PKNPCType)arr[2].ToInt32(), arr[3].ToInt32(), arr[4] == "1");
        }
    }

    /// <summary>
    /// 开始(或重赛)一个回合
    /// </summary>
    public void StartPK(int _turn, int _roleType, PKNPCType _npcType, int _npcLevel)
    {
        // Overwrites any record for the same turn, so a rematch resets that turn's result to
        // false.
        setRecord(_turn, _roleType, _npcType, _npcLevel, false);
        save();
    }

    /// <summary>
    /// 结束当前回合（最小的回合）
    /// </summary>
    public void FinishPK(bool _success)
    {
        // Turns count down to 1, so the smallest key is the turn most recently started.
        HistoryMap[HistoryMap.GetMinKey()].Success = _success;
        save();
    }

    public void ClearHistoryRecord()
    {
        HistoryMap.Clear();
        UsedNPCLst.Clear();
        LocalInfoLogic.m_pIns.DeleteKey(SAVE_KEY);
    }

    private void setRecord(int _turn, int _roleType, PKNPCType _npcType, int _npcLevel, bool _success)
    {
        TurnRecord record = new TurnRecord();
        record.RoleType = _roleType;
        record.NPCType = _npcType;
        record.NPCLevel = _npcLevel;
        record.Success = _success;
        HistoryMap[_turn] = record;
        if (!UsedNPCLst.Contains(_npcType))
        {
            UsedNPCLst.Add(_npcType);
        }
    }

    private void save()
    {
        string str = string.Empty;
        foreach (var kvp in HistoryMap)
        {
            // Writes one entry per turn as turn,role,npc,level,success: turn 4 with role 2 against
            // NPC 3 at level 5, won, gives "4,2,3,5,1;".
            str += kvp.Key + "," + kvp.Value.RoleType + "," + (int)kvp.Value.NPCType + "," + kvp.Value.NPCLevel + "," + (kvp.Value.Success ? 1 : 0) + ";";
        }
        LocalInfoLogic.m_pIns.SetString(SAVE_KEY, str);
    }
}
