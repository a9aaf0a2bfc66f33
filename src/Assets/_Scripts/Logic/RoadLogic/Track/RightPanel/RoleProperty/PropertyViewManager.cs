/*
 * Fills the hero property panel: ShowProInfo hides every cached row, then for each property in the
 * hero's current-level map either draws HP as heart sprites or reuses or creates a
 * PropertyViewItem row for that type under the grid and reinitialises it, and finally asks the
 * grid to reposition. Rows are cached by property type and shared across heroes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;

public class PropertyViewManager : MonoBehaviour
{
    /// <summary>
    /// One row per property type, kept for reuse across calls; a type the current hero lacks stays
    /// hidden.
    /// </summary>
    public Dictionary<int, PropertyViewItem> ItemMap = new Dictionary<int, PropertyViewItem>();
    public UIGrid UIGridObj;
    private GameObject father;
    public PropertyViewItem ProViewItem;
    [SerializeField]
    private UISprite[] hpHeartSpr;

    void Start()
    {
        // father is only set here, so ShowProInfo relies on Start having run first.
        father = UIGridObj.gameObject;
    }

    public void ShowProInfo(int _heroType)
    {
        NewRoleConfig _sheetRoleInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].NewRolePropertyConfigInfoObj;
        RoleRunningInfoBase _roleRunningInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[_heroType].RoleRunningInfoObj;

        IList<NewRoleProperty> _rolePropertyLst = RolePropertyManager.m_pIns.NewRolePropertyMap[_heroType];
        IDictionary<int, float> _curLvPropertyMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMap(_heroType);

        foreach (var item in ItemMap)
        {
            item.Value.gameObject.SetActive(false);
        }
        foreach (var item in _curLvPropertyMap)
        {
            if (item.Key == RolePropertyType.HP)
            {
                updateHP(_heroType);
                continue;
            }
            if (!ItemMap.ContainsKey(item.Key))
            {
                GameObject _newInstance = NGUITools.AddChild(father, ProViewItem.gameObject);
                PropertyViewItem _itemLogic = _newInstance.GetComponent<PropertyViewItem>();

                _itemLogic.Init(_rolePropertyLst, _roleRunningInfo, item.Key, _heroType);

                ItemMap.Add(item.Key, _itemLogic);
            }
            else
            {
                ItemMap[item.Key].Init(_rolePropertyLst, _roleRunningInfo, item.Key, _heroType);
            }

            ItemMap[item.Key].gameObject.SetActive(true);
            // Assigning the parent keeps the world transform, so localScale is reset to one
            // afterwards to keep the row at its prefab size.
            ItemMap[item.Key].transform.parent = UIGridObj.transform;
            ItemMap[item.Key].transform.localScale = Vector3.one;
        }

        UIGridObj.repositionNow = true;
    }

    private void updateHP(int _heroType)
    {
        int _countLevel = RolePropertyManager.m_pIns.GetCurMaxRoleLevel(_heroType);
        IDictionary<int, float> _curLvPropertyMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMap(_heroType);
        IDictionary<int, float> _maxLvPropertyMap = RolePropertyManager.m_pIns.GetHeroPropertyLevelMapByLevel(_heroType, _countLevel);
        float _curHP = _curLvPropertyMap[RolePropertyType.HP];
        float _maxHP = _maxLvPropertyMap[RolePropertyType.HP];

        // Hearts show top HP and current HP, with top taken at GetCurMaxRoleLevel: with current 3,
        // top 5 and 6 hearts, hearts 0 to 4 are visible, 0 to 2 full and 3 to 4 empty, heart 5
        // hidden; HP beyond the heart count isn't shown.
        for (int i = 0; i < hpHeartSpr.Length; i++)
        {
            hpHeartSpr[i].gameObject.SetActive(i < _maxHP);
            hpHeartSpr[i].spriteName = i < _curHP ? "Icon_Blood1" : "pic_NoBlood";
        }

    }
}
