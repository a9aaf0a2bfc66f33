/*
 * Owns an NPC's active item effects and decides how a new pickup combines with ones already
 * running. AddItem reads the effect value by type and level from the item config, using fixed
 * values for shield, titan drug and lightning when the type has no config. It builds the item from
 * a type-to-constructor table and applies a per-type rule: replace, extend or simply add. Update
 * forwards the frame to every item in the list, and EndAllItem ends and clears them all. Items are
 * not removed when they finish on their own; finished ones leave the list only in AddItem scans or
 * EndAllItem.
 */
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;
using GameLogicNew.ItemLogic;
public class NPCItemModuleManager
{
    /// <summary>
    /// Reset to false by EndAllItem; nothing in this class sets it to true.
    /// </summary>
    public bool SorbCoin;

    private IList<NPCICPItemBase> m_ItemList;

    public NPCItemModuleManager()
    {
        m_ItemList = new List<NPCICPItemBase>();

        SorbCoin = false;
    }

    public void AddItem(int _type, int _level, PKControl _pk)
    {
        NPCICPItemBase tICPItem = null;

        float tEffectValue = 0;

        // Types with neither a config entry nor a fallback below get 0; _level indexes the config
        // entry for the type.
        if (ItemClassManager.m_pIns.ItemConfigObj.ItemConfigMap.ContainsKey(_type))
        {
            tEffectValue = ItemClassManager.m_pIns.ItemConfigObj.ItemConfigMap[_type][_level].EffectValue;
        }
        else
        {
            if (_type == ItemType.ICPShield)
            {
                tEffectValue = 30;
            }
            else if (_type == ItemType.ICPTitanDrug)
            {
                tEffectValue = 7;
            }
            else if (_type == ItemType.ICPLightning)
            {
                tEffectValue = 10;
            }
        }

        // A new table is built on every call; the lambdas capture tEffectValue, so each item gets
        // the value found above.
        IDictionary<int, Func<NPCICPItemBase>> tCreateFunc = new Dictionary<int, Func<NPCICPItemBase>>()
        {
            {ItemType.ICPMagnet,        () => new NPCICPMagnet( tEffectValue )},
            {ItemType.ICPDash,          () => new NPCICPDash( tEffectValue )},
            {ItemType.ICPJump,          () => new NPCICPJump( tEffectValue )},
            {ItemType.ICPHealHP,        () => new NPCICPHealHP( tEffectValue )},
            {ItemType.ICPCoin,          () => new NPCICPCoin( tEffectValue )},
            {ItemType.ICPGem,           () => new NPCICPGem( tEffectValue )},
            {ItemType.ICPShield,        () => new NPCICPShield( tEffectValue )},
            {ItemType.ICPTitanDrug,     () => new NPCICPTitanDrug( tEffectValue )},
            {ItemType.ICPLightning,     () => new NPCICPLightning( tEffectValue )}
        };

        if (tCreateFunc.ContainsKey(_type))
        {
            tICPItem = tCreateFunc[_type]();
        }
        else
        {
            // Types missing from the table add nothing.
            return;
        }

        // Magnet and jump do not stack: any running copy is ended and removed, then the new one
        // starts with its full time.
        if (_type == ItemType.ICPMagnet || _type == ItemType.ICPJump)
        {
            // Decrementing after RemoveAt keeps the loop from skipping the element that slides
            // into slot i.
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_ItemType == _type)
                {
                    m_ItemList[i].EndItem();
                    m_ItemList.RemoveAt(i);
                    i--;
                }
            }
            tICPItem.BeginItem(_pk);
            m_ItemList.Add(tICPItem);
        }
        else if (_type == ItemType.ICPShield)
        {
            // While a shield is up, a new shield extends the first unfinished one by its duration
            // instead of starting another; finished entries met on the way are dropped without
            // EndItem.
            if (_pk.BeInShield)
            {
                bool tAdded = false;
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPShield)
                    {
                        if (!(m_ItemList[i] as NPCICPShield).IsFinish())
                        {
                            (m_ItemList[i] as NPCICPShield).AddCondition((tICPItem as NPCICPShield).TimeLong);
                            tAdded = true;
                            break;
                        }
                        else
                        {
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                // No running shield entry was found, so the new one starts normally.
                if (!tAdded)
                {
                    tICPItem.BeginItem(_pk);
                    m_ItemList.Add(tICPItem);
                }
            }
            else
            {
                // Without an active shield, old shield entries are ended and replaced.
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPShield)
                    {
                        m_ItemList[i].EndItem();
                        m_ItemList.RemoveAt(i);
                        i--;
                    }
                }
                tICPItem.BeginItem(_pk);
                m_ItemList.Add(tICPItem);
            }
        }
        else if (_type == ItemType.ICPTitanDrug)
        {
            // Stacking needs a settled titan state; while growing or shrinking, old copies are
            // ended and a fresh one starts.
            if (_pk.BeInTitan && !_pk.BeDeTitaning && !_pk.BeTitaning)
            {
                bool tAdded = false;
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPTitanDrug)
                    {
                        if (!(m_ItemList[i] as NPCICPTitanDrug).IsFinish())
                        {
                            (m_ItemList[i] as NPCICPTitanDrug).AddCondition((tICPItem as NPCICPTitanDrug).TimeLong);
                            tAdded = true;
                            break;
                        }
                        else
                        {
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                if (!tAdded)
                {
                    tICPItem.BeginItem(_pk);
                    m_ItemList.Add(tICPItem);
                }
            }
            else
            {
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPTitanDrug)
                    {
                        m_ItemList[i].EndItem();
                        m_ItemList.RemoveAt(i);
                        i--;
                    }
                }
                tICPItem.BeginItem(_pk);
                m_ItemList.Add(tICPItem);
            }
        }
        else if (_type == ItemType.ICPLightning)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_ItemType == ItemType.ICPLightning)
                {
                    m_ItemList[i].EndItem();
                    m_ItemList.RemoveAt(i);
                    i--;
                }
            }
            tICPItem.BeginItem(_pk);
            m_ItemList.Add(tICPItem);
        }
        else if (_type == ItemType.ICPDash)
        {
            // Dash stacks like the shield, e.g. a running 5 s dash picked up again with 5 s gets
            // 10 s through AddCondition, which also extends the speed manager's dash.
            if (_pk.BeInDash )
            {
                bool tAdded = false;
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPDash)
                    {
                        if (!(m_ItemList[i] as NPCICPDash).IsFinish())
                        {
                            (m_ItemList[i] as NPCICPDash).AddCondition((tICPItem as NPCICPDash).TimeLong);
                            // The new item was merged into the running one and is never started.
                            tICPItem = null;
                            tAdded = true;
                            break;
                        }
                        else
                        {
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                }
                if (!tAdded)
                {
                    tICPItem.BeginItem(_pk);
                    m_ItemList.Add(tICPItem);
                }
            }
            else
            {
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPDash)
                    {
                        // Old dash entries are removed without calling EndItem.
                        m_ItemList.RemoveAt(i);
                        i--;
                    }
                }
                tICPItem.BeginItem(_pk);
                m_ItemList.Add(tICPItem);
            }
        }
        else
        {
            // Heal, coin and gem act at once in BeginItem and stay in the list until EndAllItem.
            tICPItem.BeginItem(_pk);
            m_ItemList.Add(tICPItem);
        }
    }

    public void Update()
    {
        // Finished items stay in the list and are still updated each frame.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].Update();
        }
    }

    public void EndAllItem()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].EndItem();
        }
        m_ItemList.Clear();
        SorbCoin = false;
    }
}
