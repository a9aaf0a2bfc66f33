/*
 * Supplies DynamicAnimControl with a key for the monster on the same object. It uses the string
 * form of its MonsterType, with the component and the key both looked up on first access and
 * cached.
 */
using UnityEngine;

/// <summary>
/// Dynamic anim control4 monster.
/// </summary>
[RequireComponent(typeof(RoadMonsterTypeBase))]
public class DynamicAnimControl4Monster : DynamicAnimControl
{
    private RoadMonsterTypeBase _curMonster;
    private RoadMonsterTypeBase curMonster
    {
        get
        {
            if (null == _curMonster)
            {
                _curMonster = GetComponent<RoadMonsterTypeBase>();
            }

            return _curMonster;
        }
    }

    private string _curKey;
    protected override string curKey
    {
        get
        {
            if (_curKey == null)
            {
                // The key is cached after the first read, so the monster type is sampled once per
                // component.
                _curKey = curMonster.MonsterType.ToString();
            }
            return _curKey;
        }
    }
}
