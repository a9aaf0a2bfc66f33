/*
 * A process-wide singleton that loads hero tables from CSV on demand and answers queries about
 * them. Per-level property rows are loaded per hero type into NewRolePropertyMap the first time
 * GetRoleProperty or GetMaxRoleLevel asks for that type. The hero config list is loaded once, on
 * first access to newRoleConfigLst. Saved progress (RolePropertyRunningObj) and unsaved config
 * (RolePropertyConfigObj) are also created on first read. The max-level queries start from the row
 * count and subtract levels tied to cloth pieces, using SuitManager and ClothStarLevelInfo.
 */
using System;
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;
using UnityEngine;

public class RolePropertyManager
{

    /// <summary>
    /// 角色CSV信息表单例
    /// </summary>
    public Dictionary<int, IList<NewRoleProperty>> NewRolePropertyMap = new Dictionary<int, IList<NewRoleProperty>>();

    /// <summary>
    /// Private, so the only instance is the one created through m_pIns.
    /// </summary>
    private RolePropertyManager()
    {
    }

    #region
    private static readonly object lockHelper = new object();

    private static RolePropertyManager _pIns = null;

    /// <summary>
    /// Double-checked creation. The outer check skips the lock once the instance exists. The inner
    /// check stops two threads that both saw null from each creating an instance.
    /// </summary>
    public static RolePropertyManager m_pIns
    {
        get
        {
            if (_pIns == null)
            {
                lock (lockHelper)
                {
                    if (_pIns == null)
                    {
                        _pIns = new RolePropertyManager();
                    }
                }
            }
            return _pIns;
        }
        // The setter is empty, so assignments through it are dropped and _pIns is set only by the
        // getter.
        private set { }
    }
    #endregion

    private RolePropertyRunning rolePropertyRunningObj;
    /// <summary>
    /// 角色存档信息单例对象
    /// </summary>
    public RolePropertyRunning RolePropertyRunningObj
    {
        // Created on first read. RolePropertyRunning's constructor reads every hero's saved
        // levels, so that first access does the loading work.
        get
        {
            if (rolePropertyRunningObj == null)
            {
                rolePropertyRunningObj = new RolePropertyRunning();
            }
            return rolePropertyRunningObj;
        }
        private set
        {
            rolePropertyRunningObj = value;
        }
    }

    private RolePropertyConfig rolePropertyConfigObj;
    /// <summary>
    /// 角色不需要存档的配置信息
    /// </summary>
    public RolePropertyConfig RolePropertyConfigObj
    {
        get
        {
            if (rolePropertyConfigObj == null)
            {
                rolePropertyConfigObj = new RolePropertyConfig();
            }
            return rolePropertyConfigObj;
        }
        private set
        {
            rolePropertyConfigObj = value;
        }
    }

    /// <summary>
    /// 加载console上面的csv
    /// </summary>
    /// <param name="_heroType"></param>
    public void LoadRolePrepertyCSV(int _heroType)
    {
        // Each known hero type maps to its own CSV resource. Dictionary.Add throws if the type is
        // already present, which is why both callers check ContainsKey before calling this.
        switch (_heroType)
        {
            case HeroType.BHSon:
                NewRolePropertyMap.Add(HeroType.BHSon, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/BHSonProperty"));
                break;

            case HeroType.BHFather:
                NewRolePropertyMap.Add(HeroType.BHFather, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/BHFatherProperty"));
                break;

            case HeroType.BHMother:
                NewRolePropertyMap.Add(HeroType.BHMother, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/BHMotherProperty"));
                break;

            case HeroType.Sugar:

                NewRolePropertyMap.Add(HeroType.Sugar, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/SugarProperty"));
                break;

            case HeroType.XiaoMing:
                NewRolePropertyMap.Add(HeroType.XiaoMing, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/XiaoMingProperty"));

                break;

            case HeroType.MeiXian:
                NewRolePropertyMap.Add(HeroType.MeiXian, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/MeiXianProperty"));

                break;

            case HeroType.IronFaceMan:
                NewRolePropertyMap.Add(HeroType.IronFaceMan, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/IronFaceManProperty"));

                break;

            case HeroType.Panada:
                NewRolePropertyMap.Add(HeroType.Panada, CSVTools.LoadAndAnalyse<NewRoleProperty>("CSV/PanadaProperty"));

                break;
            // An unknown type only logs and adds no entry, so a caller that then indexes
            // NewRolePropertyMap with that type gets a KeyNotFoundException.
            default:
                Debug.LogError("HeroType Not Find!!!!!!!!!!!!!");
                break;
        }
    }
    /// <summary>
    /// 得到当前英雄的属性信息
    /// </summary>
    /// <param name="_heroType"></param>
    /// <param name="_heroLevel"></param>
    /// <returns></returns>
    public NewRoleProperty GetRoleProperty(int _heroType, int _heroLevel)
    {
        //加载角色信息
        if (!NewRolePropertyMap.ContainsKey(_heroType))
        {
            // Loads on demand, so the first query for each hero pays the CSV parse and later ones
            // reuse the list.
            LoadRolePrepertyCSV(_heroType);
        }

        // get this property
        IList<NewRoleProperty> heroPropertyLst = NewRolePropertyMap[_heroType];
        // Scans from the end, so if several rows share a level, the last one wins. The method
        // returns null when no row matches, for example level 0 or a level past the table.
        // GetHeroPropertyLevelMap and UpgradeView use the result without a null check.
        for (int i = heroPropertyLst.Count -1 ; i >= 0 ; i--)
        {

            if (heroPropertyLst[i].Level == _heroLevel)
            {
                return heroPropertyLst[i];
            }
        }

        return null;
    }

    private IList<NewRoleConfig> _newRoleConfigLst;
    /// <summary>
    /// Loaded once and cached for the life of the singleton. Every config lookup below runs a
    /// linear search over this list.
    /// </summary>
    public IList<NewRoleConfig> newRoleConfigLst
    {
        get
        {
            if (_newRoleConfigLst == null)
            {
                _newRoleConfigLst = CSVTools.LoadAndAnalyse<NewRoleConfig>("CSV/NewRoleConfig");
            }
            return _newRoleConfigLst;
        }
    }
    /// <summary>
    /// 表格的对应属性
    /// </summary>
    /// <param name="_heroType"></param>
    /// <returns></returns>
    public NewRoleConfig GetRoleConfig(int _heroType)
    {
        // The first row whose HeroType matches is returned. A missing type gives null, which makes
        // GetRoleName, GetHeroUnlockDesc and GetHeroChipUnlockDesc throw NullReferenceException.
        for (int i = 0; i < newRoleConfigLst.Count; i++)
        {
            if (newRoleConfigLst[i].HeroType == _heroType)
            {
                return newRoleConfigLst[i];
            }
        }
        return null;

    }

    /// <summary>
    /// Uses the saved HP level as the level for all five stats. The hero must already be in
    /// GameRunningData's LoadedHeroInfoMap, and a matching property row must exist.
    /// </summary>
    public IDictionary<int, float> GetHeroPropertyLevelMap(int _roleType)
    {
        // make a property map to add the property
        IDictionary<int, float> retMap = new Dictionary<int, float>();
        RoleRunningInfoBase retRoleRunningInfo = GameRunningData.m_pIns.LoadedHeroInfoMap[_roleType].RoleRunningInfoObj;

        int curPropertyLevel = retRoleRunningInfo.GetPropertyCurLevel(RolePropertyType.HP);

        NewRoleProperty curRoleProperty = GetRoleProperty(_roleType, curPropertyLevel);
        retMap.Add(RolePropertyType.HP, curRoleProperty.Hp);
        retMap.Add(RolePropertyType.Attack, curRoleProperty.Attack);
        retMap.Add(RolePropertyType.ScoreBuff, curRoleProperty.ScoreBuff);
        retMap.Add(RolePropertyType.CoinBuff, curRoleProperty.CoinBuff);
        retMap.Add(RolePropertyType.ScoreRatingTimes, curRoleProperty.ScoreRatingTimes);
        return retMap;
    }

    /// <summary>
    /// Same five stats as GetHeroPropertyLevelMap, but for a given level instead of the saved one,
    /// for example to preview the next level.
    /// </summary>
    public IDictionary<int, float> GetHeroPropertyLevelMapByLevel(int _roleType,int _Level)
    {
        // make a property map to add the property
        IDictionary<int, float> retMap = new Dictionary<int, float>();

        NewRoleProperty curRoleProperty = GetRoleProperty(_roleType, _Level);
        retMap.Add(RolePropertyType.HP, curRoleProperty.Hp);
        retMap.Add(RolePropertyType.Attack, curRoleProperty.Attack);
        retMap.Add(RolePropertyType.ScoreBuff, curRoleProperty.ScoreBuff);
        retMap.Add(RolePropertyType.CoinBuff, curRoleProperty.CoinBuff);
        retMap.Add(RolePropertyType.ScoreRatingTimes, curRoleProperty.ScoreRatingTimes);
        return retMap;
    }

    /// <summary>
    /// Returns a new HeroInfoBase on every call. It combines the saved record from HeroRunningMap,
    /// which has one entry per HeroType field, with the config row, which may be null.
    /// </summary>
    public HeroInfoBase GetHeloInfoBase(int _heroType)
    {
        HeroInfoBase retHeroInfo = new HeroInfoBase(_heroType);

        retHeroInfo.SetRoleRunningInfo(RolePropertyRunningObj.HeroRunningMap[_heroType]);
        retHeroInfo.SetHeroConfigInfo(GetRoleConfig(_heroType));
        return retHeroInfo;
    }

    public HeroInfoBase GetHeloInfoBase(String _heroTypeName)
    {
        int heroType = HeroType.GetTypeByName(_heroTypeName);
        return GetHeloInfoBase(heroType);
    }




    /// <summary>
    /// 根据角色类型获得角色名称
    /// </summary>
    /// <param name="_roleType"></param>
    /// <returns></returns>
    public String GetRoleName(int _roleType)
    {
        return GetRoleConfig(_roleType).Name;
    }

    /// <summary>
    /// 获得英雄满级的级数
    /// </summary>
    /// <param name="_heroType"></param>
    /// <returns></returns>
    public int GetMaxRoleLevel(int _heroType)
    {
        // check if the config file is ready 
        if (!NewRolePropertyMap.ContainsKey(_heroType))
        {
            // Ensures the table is loaded, because the max level is the row count of that hero's
            // property CSV.
            LoadRolePrepertyCSV(_heroType);
        }
        return NewRolePropertyMap[_heroType].Count;
    }

    /// <summary>
    /// The cloth bits checked are 1&lt;&lt;1, 1&lt;&lt;2 and 1&lt;&lt;3 (2, 4 and 8); bit
    /// 1&lt;&lt;0 is never checked. For each piece that is neither owned nor previewed, its level
    /// count is subtracted. Example: 30 rows, bit 2 owned, bit 4 previewed, bit 8 missing with
    /// getUpdateLevel of 5 gives 30 - 5 = 25.
    /// </summary>
    public int GetCurMaxRoleLevel(int _heroType)
    {
        int nRet = GetMaxRoleLevel(_heroType);

        CLOTH_INDEX_TYPE _previewcloth = Singleton<SuitManager>.Instance.PreviewSuit(_heroType);
        CLOTH_INDEX_TYPE _ownedcloth = (Singleton<SuitManager>.Instance.GetHeroSuitInfo(_heroType)).AllClothInfo;
        for (int i = 1; i < 4; i++)
        {
            CLOTH_INDEX_TYPE _tmp = (CLOTH_INDEX_TYPE)(1 << i);
            if ((_ownedcloth & _tmp) != _tmp && (_previewcloth & _tmp) != _tmp)
            {
                nRet -= Singleton<ClothStarLevelInfo>.Instance.getUpdateLevel(_tmp);
            }
        }

        return nRet;
    }

    // For Detail
    public int GetTrueMaxRoleLevel(int _heroType)
    {
        int nRet = GetMaxRoleLevel(_heroType);

        CLOTH_INDEX_TYPE _ownedcloth = (Singleton<SuitManager>.Instance.GetHeroSuitInfo(_heroType)).AllClothInfo;
        for (int i = 1; i < 4; i++)
        {
            CLOTH_INDEX_TYPE _tmp = (CLOTH_INDEX_TYPE)(1 << i);
            if ((_ownedcloth & _tmp) != _tmp)
            {
                nRet -= Singleton<ClothStarLevelInfo>.Instance.getUpdateLevel(_tmp);
            }
        }
        return nRet;
    }
    /// <summary>
    /// 根据碎片类型获取英雄List
    /// </summary>
    /// <param name="_chipType"></param>
    /// <returns></returns>
    public IList<int> GetHeroTypeByChipType(StudyItemType _chipType)
    {
        IList<int> retLst = new List<int>();
        foreach (NewRoleConfig roleProperty in newRoleConfigLst)
        {
            if (roleProperty.RoleChip.Equals(_chipType))
            {
                retLst.Add(roleProperty.HeroType);
            }
        }
        return retLst;
    }

    /// <summary>
    /// 判断该英雄是否有碎片
    /// </summary>
    /// <param name="_roleType"></param>
    /// <returns></returns>
    public Boolean ContainsChip(int _roleType)
    {
        // Returns true whenever any config row has this HeroType; the row's RoleChip value is not
        // examined.
        for (int i = 0; i < newRoleConfigLst.Count; i++)
        {
            if (newRoleConfigLst[i].HeroType == _roleType)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 获得英雄解锁需求
    /// </summary>
    /// <param name="_heroType"></param>
    /// <returns></returns>
    public IList<String> GetHeroUnlockDesc(int _heroType)
    {
        IList<String> retLst = new List<string>();
        // Splits on ';' and drops empty pieces and pieces that are exactly "\r" or "\n". For
        // example, "A;B;\r" gives [A, B]. A piece such as "B\r" is kept unchanged, and every piece
        // is logged before filtering.
        String[] descArr = GetRoleConfig(_heroType).RoleGetDesc.Split(';');
        for (int i = 0; i < descArr.Length; i++)
        {
            Debug.Log("GetHeroUnlockDesc___" + descArr[i]);
            if (String.IsNullOrEmpty(descArr[i]) || descArr[i].Equals(String.Empty) || descArr[i].Equals("\r") || descArr[i].Equals("\n"))
            {
                continue;
            }
            retLst.Add(descArr[i]);
        }
        return retLst;
    }
    /// <summary>
    /// 获得英雄碎片获得解锁需求
    /// </summary>
    /// <param name="_heroType"></param>
    /// <returns></returns>
    public IList<String> GetHeroChipUnlockDesc(int _heroType)
    {
        IList<String> retLst = new List<string>();
        // Same splitting and filtering as GetHeroUnlockDesc, applied to the chip description
        // column.
        String[] descArr = GetRoleConfig(_heroType).RoleChipGetDesc.Split(';');  
        for (int i = 0; i < descArr.Length; i++)
        {
            Debug.Log("GetHeroChipUnlockDesc" +descArr[i]);
            if (String.IsNullOrEmpty(descArr[i]) || descArr[i].Equals(String.Empty) || descArr[i].Equals("\r") || descArr[i].Equals("\n"))
            {
                continue;
            }
            retLst.Add(descArr[i]);
        }
        return retLst;
    }

}
