/*
 * Creates NPC skill objects by type through a lazily created singleton. GetSkill maps each known
 * SkillType to its NPC skill class, calls Init on the new instance and returns it. A type not
 * listed returns null and no Init call is made.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
public class NPCSkillLogicManager
{
    private NPCSkillLogicManager()
    {
    }

    private static readonly object lockHelper = new object();
    private static NPCSkillLogicManager _pIns = null;

    public static NPCSkillLogicManager m_pIns
    {
        get
        {
            // Double-checked locking: the second null check inside the lock stops two threads that
            // both passed the first check from each creating an instance.
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                    {
                        _pIns = new NPCSkillLogicManager();
                    }
                }
            }
            return _pIns;
        }
        // The setter is empty, so assigning m_pIns has no effect.
        private set { }
    }

    public NPCSkillBase GetSkill( SkillType _skillType )
    {
        NPCSkillBase tNewSkillBase = null;
        
        switch (_skillType)
        {
            case SkillType.HealHP:
                tNewSkillBase = new NPCSkillHealHP();
                break;

            case SkillType.Revive:
                tNewSkillBase = new NPCSkillRevive();
                break;

            case SkillType.ScoreBuff:
                tNewSkillBase = new NPCSkillScoreBuff();
                break;

            case SkillType.CoinBuff:
                tNewSkillBase = new NPCSkillCoinBuff();
                break;
            
            case SkillType.MoreTime4Item:
                tNewSkillBase = new NPCSkillMoreTime4Item();
                break;
            
            case SkillType.Anim2Fruit:
                tNewSkillBase = new NPCSkillAnim2Fruit();
                break;
            
            case SkillType.ExCoin:
                tNewSkillBase = new NPCSkillExCoin();
                break;
            
            case SkillType.SkillNew:
                tNewSkillBase = new NPCSkillNew();
                break;

            // Unknown types return null here, so callers must check the result.
            default:
                return tNewSkillBase;
        }
        tNewSkillBase.Init();
        return tNewSkillBase;

    }
}
