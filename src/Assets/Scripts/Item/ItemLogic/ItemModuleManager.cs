/*
 * Owns the list of running item effects for a run. AddItem builds the effect object for a type,
 * picks its strength from the level config and applies per-type stacking rules before starting it.
 * Update ticks every entry each frame, and EndAllItem ends them all and resets state. Items that
 * finish on their own stay in the list until a later AddItem of a matching type removes them or
 * EndAllItem clears it. BeCanCreateItem separately spaces item spawns by road index, and
 * m_LastCoinRoad is its only state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicNew.ItemLogic
{
    public class ItemModuleManager
    {

        private IList<ItemBase> m_ItemList;

        /// <summary>
        /// A public flag that this class only ever resets to false.
        /// </summary>
        public bool SorbCoin;

        public ItemModuleManager()
        {
            m_ItemList = new List<ItemBase>();

            SorbCoin = false;
        }


        /// <summary>
        /// -1 means no road has been accepted yet, so the next BeCanCreateItem call succeeds.
        /// </summary>
        private int m_LastCoinRoad = -1;






        /// <summary>
        /// 增加道具
        /// </summary>
        public void AddItem(int _type, int _level)
        {
            ItemBase tItem = null;

            float tEffectValue = 0;

            // A level of -1, or a type missing from the config, skips the table. Then only shield,
            // titan drug and lightning have fallbacks, and every other type gets 0. Example:
            // AddItem(ICPTitanDrug, -1) uses 7 s before the constructor's skill and VIP scaling.
            if (_level != -1 && ItemClassManager.m_pIns.ItemConfigObj.ItemConfigMap.ContainsKey(_type))
            {
                // The level is used as an index into the type's entries, so it must be in range
                // for that type.
                tEffectValue = ItemClassManager.m_pIns.ItemConfigObj.ItemConfigMap[_type][_level].EffectValue;
            }
            else if(_type == ItemType.ICPShield)
            {
                tEffectValue = 30;
            }
            else if(_type == ItemType.ICPTitanDrug)
            {
                tEffectValue = 7;
            }
            //菠萝大药水设为20秒
            else if(_type == ItemType.ICPLightning)
            {
                tEffectValue = 20;
            }

            // A type not listed here leaves tItem null, and the branches below then call BeginItem
            // on it, so only these types may be passed.
            switch (_type)
            {
                case ItemType.ICPMagnet:
                    tItem = new ICPMagnet(tEffectValue);
                    break;
                case ItemType.ICPDash:
                    tItem = new ICPDash(tEffectValue);
                    break;
                case ItemType.ICPJump:
                    tItem = new ICPJump(tEffectValue);
                    break;
                case ItemType.ICPHealHP:
                    tItem = new ICPHealHP(tEffectValue);
                    break;
                case ItemType.ICPPlane:
                    tItem = new ICPPlane(tEffectValue);
                    break;
                case ItemType.ICPBoxFever:
                    tItem = new ICPBoxFever(tEffectValue);
                    break;
                case ItemType.ICPCoin:
                    tItem = new ICPCoin(tEffectValue);
                    break;
                case ItemType.ICPGem:
                    tItem = new ICPGem(tEffectValue);
                    break;

                case ItemType.ICPLottery:
                    tItem = new ICPLottery(tEffectValue);
                    break;
                case ItemType.ICPShield:
                    tItem = new ICPShield(tEffectValue);
                    break;
                case ItemType.ICPTitanDrug:
                    tItem = new ICPTitanDrug(tEffectValue);
                    break;
                case ItemType.ICPLightning:
                    tItem = new ICPLightning(tEffectValue);
                    break;

                case ItemType.IBDash:
                    tItem = new IBDash(tEffectValue);
                    break;
                case ItemType.IBMoreHP:
                    tItem = new IBMoreHP(tEffectValue);
                    break;
                case ItemType.IBPlane:
                    tItem = new IBPlane(tEffectValue);
                    break;
                case ItemType.IPDash:
                    tItem = new IPDash(tEffectValue);
                    break;
                case ItemType.IPHealHP:
                    tItem = new IPHealHP(tEffectValue);
                    break;
                case ItemType.IPShield:
                    tItem = new IPShield(tEffectValue);
                    break;

            }
            // Magnet and jump restart: any running copy is ended and removed before the new one
            // begins, so at most one of each is active.
            if (_type == ItemType.ICPMagnet || _type == ItemType.ICPJump)
            {
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == _type)
                    {
                        m_ItemList[i].EndItem();
                        m_ItemList.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the loop from skipping the entry that
                        // slid into this index.
                        i--;
                    }
                }
                tItem.BeginItem();
                m_ItemList.Add(tItem);
            }
            else if (_type == ItemType.ICPShield)
            {
                // While shielded, the new shield only lends its TimeLong. The first unfinished
                // ICPShield in list order is extended, or an unfinished shop IPShield is extended
                // through MainPanelLogic. Finished shield entries met first are dropped. The new
                // item is never begun or added in this branch.
                if (RoleRunLogic.m_pIns.BeInShield)
                {
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        if (m_ItemList[i].m_ItemType == ItemType.ICPShield)
                        {
                            if (!((ICPShield)m_ItemList[i]).IsFinish())
                            {
                                ((ICPShield)m_ItemList[i]).AddCondition(((ICPShield)tItem).TimeLong);
                                break;
                            }
                            else
                            {
                                m_ItemList.RemoveAt(i);
                                i--;
                            }
                        }
                        else if (m_ItemList[i].m_ItemType == ItemType.IPShield)
                        {
                            if (!MainPanelLogic.m_pIns.IPShieldInShop.IsFinish())
                            {
                                float tCondition = ((ICPShield)tItem).TimeLong;
                                MainPanelLogic.m_pIns.IPShieldInShop.AddCondition(tCondition);
                                break;
                            }
                            else
                            {
                                m_ItemList.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
                else
                {
                    // Not shielded: every shield of either kind is ended and removed before the
                    // new one starts.
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {

                        if (m_ItemList[i].m_ItemType == ItemType.ICPShield || m_ItemList[i].m_ItemType == ItemType.IPShield)
                        {
                            m_ItemList[i].EndItem();
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                    tItem.BeginItem();
                    m_ItemList.Add(tItem);
                }
            }
            else if (_type == ItemType.IPShield)
            {
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.IPShield)
                    {
                        m_ItemList[i].EndItem();
                        m_ItemList.RemoveAt(i);
                        i--;
                    }
                }
                tItem.BeginItem();
                m_ItemList.Add(tItem);
            }
            else if (_type == ItemType.ICPTitanDrug)
            {
                // The drug is refreshed only during steady titan form; while a titan transition is
                // in progress it is restarted instead.
                if (RoleRunLogic.m_pIns.BeInTitan && !Singleton<TitanRunningData>.Instance.BeDeTitaning && !Singleton<TitanRunningData>.Instance.BeTitaning)
                {
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        if (m_ItemList[i].m_ItemType == ItemType.ICPTitanDrug)
                        {
                            // RefreshCondition resets the remaining time to the new length instead
                            // of adding to it, unlike the shield and dash branches.
                            if (!((ICPTitanDrug)m_ItemList[i]).IsFinish())
                            {
                                ((ICPTitanDrug)m_ItemList[i]).RefreshCondition(((ICPTitanDrug)tItem).TimeLong);
                                break;
                            }
                            else
                            {
                                m_ItemList.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }
                else
                {
                    // Ending the old drug clears BeInTitan and grants invincibility before the new
                    // one sets titan form again.
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        if (m_ItemList[i].m_ItemType == ItemType.ICPTitanDrug)
                        {
                            m_ItemList[i].EndItem();
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                    tItem.BeginItem();
                    m_ItemList.Add(tItem);
                }
            }
            else if (_type == ItemType.ICPLightning)
            {
                // Lightning always restarts, so the new item replays its warm-up.
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_ItemType == ItemType.ICPLightning)
                    {
                        m_ItemList[i].EndItem();
                        m_ItemList.RemoveAt(i);
                        i--;
                    }
                }
                tItem.BeginItem();
                m_ItemList.Add(tItem);

            }
            else if (_type == ItemType.ICPDash)
            {
                bool tBreakFlag = false;
                // While dashing, the first dash entry in list order decides. An unfinished ICPDash
                // or shop IPDash is extended by the new TimeLong, and the shop one is also
                // extended through SpeedManager.AddDashTime. Any IBDash makes the new dash get
                // dropped. Finished ICPDash or IPDash entries are removed and the search goes on.
                if (RoleControl.m_pIns.m_bDash)
                {
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        if (m_ItemList[i].m_ItemType == ItemType.ICPDash)
                        {
                            if (!((ICPDash)m_ItemList[i]).IsFinish())
                            {
                                ((ICPDash)m_ItemList[i]).AddCondition(((ICPDash)tItem).TimeLong);

                                tItem = null;
                                tBreakFlag = true;
                                break;
                            }

                            else
                            {
                                m_ItemList.RemoveAt(i);
                                i--;
                            }
                        }
                        else if (m_ItemList[i].m_ItemType == ItemType.IPDash)
                        {
                            if (!MainPanelLogic.m_pIns.IPDashInShop.IsFinish())
                            {
                                float tCondition = ((ICPDash)tItem).TimeLong;
                                MainPanelLogic.m_pIns.IPDashInShop.AddCondition(tCondition);
                                SpeedManager.m_pIns.AddDashTime(tCondition);
                                tItem = null;
                                tBreakFlag = true;
                                break;
                            }
                            else
                            {
                                m_ItemList.RemoveAt(i);
                                i--;
                            }
                        }

                        else if (m_ItemList[i].m_ItemType == ItemType.IBDash)
                        {
                            tItem = null;
                            tBreakFlag = true;
                            break;
                        }
                    }
                    // No running dash took over the new one, so it starts as a separate entry.
                    if (!tBreakFlag)
                    {
                        tItem.BeginItem();
                        m_ItemList.Add(tItem);
                    }
                }
                else
                {
                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        if (m_ItemList[i].m_ItemType == ItemType.ICPDash || m_ItemList[i].m_ItemType == ItemType.IPDash || m_ItemList[i].m_ItemType == ItemType.IBDash)
                        {

                            // Old dash entries are dropped without calling EndItem before the new
                            // dash starts.
                            m_ItemList.RemoveAt(i);
                            i--;
                        }
                    }
                    tItem.BeginItem();
                    m_ItemList.Add(tItem);
                }
            }
            else
            {
                // All other types simply start and are added, so several of the same type can run
                // side by side.
                tItem.BeginItem();
                m_ItemList.Add(tItem);
            }
        }

        public void Update()
        {
            // Items that have ended themselves still get Update calls here until something removes
            // them.
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].Update();
            }
        }

        public void EndAllItem()
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                // Every entry gets its EndItem before the list is emptied, so effects such as
                // titan form and IPShield clear their role flags.
                m_ItemList[i].EndItem();
            }
            m_ItemList.Clear();
            m_LastCoinRoad = -1;
            SorbCoin = false;
        }


        public  bool BeCanCreateItem( int roadID)
        {
              // Accepts a road only if it is more than two past the last accepted one. With 5 last
              // accepted, 6 and 7 are refused, and 8 is accepted and recorded. A refusal doesn't
              // move the mark, and a smaller index is refused until EndAllItem resets the mark to
              // -1.
              if (m_LastCoinRoad == -1 || (roadID > m_LastCoinRoad+2))//上个道路序号
              {
                  m_LastCoinRoad = roadID;
                  return true;
              }
              else
              {
                 return false;
              }
        }
    }
}
