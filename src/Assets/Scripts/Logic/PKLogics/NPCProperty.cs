/*
 * Holds one level's NPC stats. Every stat is fixed except NPCHP, which has a public setter so HP
 * can change during a match. Because this is a struct, it is copied on assignment and return, so
 * HP changes affect only the copy being held. Each factor pair holds an interval in seconds as Key
 * and a probability as Value.
 */
using System.Collections.Generic;

/// <summary>
/// NPC属性：血量、攻击、速度、道具与AI等级，及数字/水果/金币/怪物的获取（间隔秒数:概率）
/// </summary>
public struct NPCProperty
{
    public int NPCLevel { get; private set; }
    public int NPCHP { get; set; }
    public int NPCAtk { get; private set; }
    public float NPCRunSpeed { get; private set; }
    public float NPCDeltaSpeed { get; private set; }
    public int ItemLevel { get; private set; }
    public int AILevel { get; private set; }
    public KeyValuePair<float, int> NumFactor { get; private set; }
    public KeyValuePair<float, int> FruitFactor { get; private set; }
    public KeyValuePair<float, int> CoinFactor { get; private set; }
    public KeyValuePair<float, int> MonsterFactor { get; private set; }

    public NPCProperty(int _level, int _hp, int _atk, float _runSpeed, float _deltaSpeed, int _itemLevel, int _aiLevel,
        KeyValuePair<float, int> _num, KeyValuePair<float, int> _fruit, KeyValuePair<float, int> _coin, KeyValuePair<float, int> _monster)
    {
        NPCLevel = _level;
        NPCHP = _hp;
        NPCAtk = _atk;
        NPCRunSpeed = _runSpeed;
        NPCDeltaSpeed = _deltaSpeed;
        ItemLevel = _itemLevel;
        AILevel = _aiLevel;
        NumFactor = _num;
        FruitFactor = _fruit;
        CoinFactor = _coin;
        MonsterFactor = _monster;
    }
}
