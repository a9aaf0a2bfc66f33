/*
 * Builds saved progress for every hero type when constructed. It reflects over HeroType's public
 * fields, reads each field's int value and creates a RoleRunningInfoNew, which loads that hero's
 * saved levels. UpgradeItem forwards a level-up to the matching record, which also writes it to
 * local storage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameLogicNew.RoleLogicNew;

public class RolePropertyRunning
{
    // 述一个角色有几个属性    Hp  value 属性当前级数
    public IDictionary<int, RoleRunningInfoBase> HeroRunningMap;


    public RolePropertyRunning()
    {
        init();
    }

    private void init()
    {
        loadLocalInfo();
    }

    
    /// <summary>
    /// 读取本地存储的信息
    /// </summary>
    private void loadLocalInfo()
    {
        HeroRunningMap = new Dictionary<int, RoleRunningInfoBase>();
        Type type = typeof (HeroType);
        // GetFields returns only public fields. Each one is cast to int, so a non-int field would
        // throw InvalidCastException, and two fields with the same value would make Add throw.
        FieldInfo[] fieldsInfo = type.GetFields();
        HeroType test = new HeroType();
        foreach (FieldInfo fieldInfo in fieldsInfo)
        {
            int value = ((int)fieldInfo.GetValue(test));
            RoleRunningInfoBase roleRunningInfoNew = new RoleRunningInfoNew(value);
            HeroRunningMap.Add(value, roleRunningInfoNew);
        }
    }


    /// <summary>
    /// 升级角色
    /// </summary>
    /// <param name="_roleType"></param>
    /// <param name="_property"></param>
    public void UpgradeItem(int _roleType,int _property)
    {
        // Throws KeyNotFoundException for a role type with no HeroType field. The record
        // increments and saves the level, with no upper bound checked here.
        HeroRunningMap[_roleType].UpdateAndSaveProperty(_property);
    }
}
