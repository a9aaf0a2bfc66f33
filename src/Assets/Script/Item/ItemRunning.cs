/*
 * Keeps the player's item levels and stock counts for every value declared as a public field of
 * ItemType, and mirrors both in LocalInfoLogic's integer store. The constructor fills both maps
 * from the store. After that, each change goes through UpgradeItem, UseItem or GetItem, which edit
 * the map entry and write it straight back under the field name plus "Level" or "Count". The
 * string overloads turn a name into its type with ItemType.GetTypeByName and then call the int
 * versions. The maps are indexed directly, so a type missing from a map makes these methods throw
 * KeyNotFoundException.
 */
using Io;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

using GameLogicNew.ItemLogic;


public class ItemRunning
{

    #region 成员变量

    /// <summary>
    /// Upper bound on a stored count, and only GetItem enforces it.
    /// </summary>
    public static readonly int MaxItemCount = 99;

    /// <summary>
    /// 持久道具等级
    /// </summary>
    public IDictionary<int, Int> ItemTypeLevelMap;


    //一次性道具存储
    public IDictionary<int, Int> ItemTypeCountMap;


    #endregion


    #region 构造函数

    public ItemRunning()
    {
        init();
    }


    #endregion

    #region 成员函数


    private void init()
    {
        ItemTypeLevelMap = new Dictionary<int, Int>();
        ItemTypeCountMap = new Dictionary<int, Int>();

        //持久等级读档
        loadLocalInfo();
    }


    private void loadLocalInfo()
    {
        Type tType = typeof(ItemType);
        // GetFields() returns the public fields, and each value is cast to int below, so every
        // public field of ItemType must hold an int or the cast throws.
        FieldInfo[] tFields = tType.GetFields();

        // An instance is passed so GetValue also works for instance fields; static fields ignore
        // it.
        ItemType tItemType = new ItemType();

        FieldInfo tField = null;

        for (int i = 0; i < tFields.Length; i++)
        {
            tField = tFields[i];

            string tLevelName = tField.Name + "Level";

            
            int tTypeValue = (int)tField.GetValue(tItemType);
           
            // A level that was never saved reads as 1.
            int tLevelValue = LocalInfoLogic.m_pIns.GetInt(tLevelName, 1);

            // When two fields share a value, the first field read keeps the entry and the later
            // one is ignored.
            if (!ItemTypeLevelMap.ContainsKey(tTypeValue))
            {
                ItemTypeLevelMap.Add(tTypeValue, tLevelValue);
            }

            // Only IB and IP fields get a stock count, so ItemTypeCountMap has no entry for other
            // types and the count methods throw for them; a field named IPDash, for example, is
            // read from "IPDashCount" with default 0.
            if (tField.Name.StartsWith("IB") || tField.Name.StartsWith("IP"))
            {
                string tCountName = tField.Name + "Count";



                int tCountValue = LocalInfoLogic.m_pIns.GetInt(tCountName, 0);


                if (!ItemTypeCountMap.ContainsKey(tTypeValue))
                {
                    ItemTypeCountMap.Add(tTypeValue, tCountValue);
                }


            }

        }





    }



    //install道具升级

    public void UpgradeItem(int _itemType)
    {
        // Adds one level with no upper cap and saves it at once, so the stored and in-memory
        // levels stay equal.
        ItemTypeLevelMap[_itemType] = ItemTypeLevelMap[_itemType] + 1;

        LocalInfoLogic.m_pIns.SetInt(ItemType.GetNameByType(_itemType) + "Level", ItemTypeLevelMap[_itemType]);

    }
    public void UpgradeItem(string _itemTypeName)
    {
        int tType = ItemType.GetTypeByName(_itemTypeName);

        ItemTypeLevelMap[tType] = ItemTypeLevelMap[tType] + 1;

        LocalInfoLogic.m_pIns.SetInt(ItemType.GetNameByType(tType) + "Level", ItemTypeLevelMap[tType]);

    }


    //inside外部道具使用
    public bool UseItem(int _itemType)
    {
        // An empty or negative stock is refused without any change, so callers must check the
        // return value before applying the item.
        if (ItemTypeCountMap[_itemType] <= 0)
        {
            return false;
        }
        ItemTypeCountMap[_itemType] = ItemTypeCountMap[_itemType] - 1;

        LocalInfoLogic.m_pIns.SetInt(ItemType.GetNameByType(_itemType) + "Count", ItemTypeCountMap[_itemType]);

        return true;
    }

    //外部道具使用
    public bool UseItem(string _itemTypeName)
    {
        int tType = ItemType.GetTypeByName(_itemTypeName);
        return UseItem(tType);

    }




    //inside前期使用
    public bool GetItem(int _itemType, int _count = 1, bool _forceFlag = false)
    {


        // Example: holding 97 and adding 5 gives 102, which is over 99. Forced, the count is
        // clamped to 99 and true is returned even though only 2 were added. Unforced, false is
        // returned and nothing is saved.
        if ((ItemTypeCountMap[_itemType] + _count) > MaxItemCount)
        {
            if (_forceFlag)
            {

                ItemTypeCountMap[_itemType] = MaxItemCount;

                LocalInfoLogic.m_pIns.SetInt(ItemType.GetNameByType(_itemType) + "Count", ItemTypeCountMap[_itemType]);

                return true;
            }
            else
            {
                return false;
            }

        }



        ItemTypeCountMap[_itemType] += _count;

        LocalInfoLogic.m_pIns.SetInt(ItemType.GetNameByType(_itemType) + "Count", ItemTypeCountMap[_itemType]);

        return true;
    }

    public bool GetItem(string _itemTypeName, int _count = 1, bool _forceFlag = false)
    {

        int tType = ItemType.GetTypeByName(_itemTypeName);
        return GetItem(tType, _count, _forceFlag);

    }

    public int GetItemSurplusNumber(int _itemType)
    {
        // A negative stored count is logged and reported as 0, and the map entry is left as it is.
        if (ItemTypeCountMap[_itemType] < 0)
        {
            Debug.LogError("Item Surplus Number Wrong !!!!");
            return 0;
        }
        return ItemTypeCountMap[_itemType];
    }

    public int GetItemSurplusNumber(string _itemTypeName)
    {
        int tType = ItemType.GetTypeByName(_itemTypeName);

        return GetItemSurplusNumber(tType);
    }







    #endregion


}
