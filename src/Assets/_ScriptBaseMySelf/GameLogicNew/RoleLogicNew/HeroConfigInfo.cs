/*
 * Holds one hero's configuration that is not saved: type, id, name, unlock cost, skill type and
 * full-level gold reward. It is built either from typed values or from raw CSV string fields,
 * which it parses. Upgrade cost and max level are not stored here. They are looked up in
 * RolePropertyManager's shared RolePropertyConfigObj, keyed by RoleType. PropertyConfigMap starts
 * empty and is replaced by CompleteHeroInfo after construction.
 */
using System;
using System.Collections.Generic;

namespace GameLogicNew.RoleLogicNew
{
    /// <summary>
    /// 用于存放不需要存档的配置文件（从CSV加载的文件）
    /// </summary>
    public class HeroConfigInfo
    {
        public int RoleType;
        public String CurRoleID;
        public String CurRoleName;
        public CurrencyTypeValuePair[] UnlockNeedValue;
        public SkillType SType;

        public IDictionary<int, AdvanceProperty> PropertyConfigMap = new Dictionary<int, AdvanceProperty>();
        /// <summary>
        /// 角色升级获得金币加成
        /// </summary>
        public float FullLevelReward;

        public HeroConfigInfo(int _heroType ,String _curRoleID,String _curRoleName, CurrencyTypeValuePair[] _unlockNeedValue,SkillType _skillType,float _fullLevelReward)
        {
            RoleType = _heroType;
            CurRoleID = _curRoleID;
            CurRoleName = _curRoleName;
            UnlockNeedValue = _unlockNeedValue;
            SType = _skillType;
            FullLevelReward = _fullLevelReward;
        }

        /// <summary>
        /// Parses a CSV row field by field. The hero and skill names are turned into their type
        /// values, and the reward is parsed with the invariant culture, so "1.5" reads the same on
        /// any device locale.
        /// </summary>
        public HeroConfigInfo(String _heroTypeName, String _curRoleID, String _curRoleName, String _unlockNeedValue, String _skillTypeName, String _fullLevelReward)
        {
            RoleType = HeroType.GetTypeByName(_heroTypeName);
            CurRoleID = _curRoleID;
            CurRoleName = _curRoleName;
            // An empty unlock field leaves UnlockNeedValue null, so callers of
            // GetUnlockNeedCurrency must handle null. A null argument throws here, because Equals
            // is called on it.
            if (_unlockNeedValue.Equals(String.Empty))
            {
                UnlockNeedValue = null;
            }
            else
            {
                UnlockNeedValue = ExMethod.Conver2CurrencyTypeValuePairArr(_unlockNeedValue);
            }
            SType = ExMethod.Convert2EnumType<SkillType>(_skillTypeName);
            FullLevelReward = float.Parse(_fullLevelReward, System.Globalization.CultureInfo.InvariantCulture);
        }        

        /// <summary>
        /// Stores the caller's dictionary reference instead of copying it, so later changes to that
        /// dictionary are seen through PropertyConfigMap.
        /// </summary>
        public void CompleteHeroInfo(IDictionary<int, AdvanceProperty> _propertyMap)
        {
            PropertyConfigMap = _propertyMap;
        }

        /// <summary>
        /// Indexes the shared cost table first by this hero's RoleType, then by the requested
        /// level.
        /// </summary>
        public CurrencyTypeValuePair[] GetUpgradeNeedCurrency(int _propertyLevel,int _propertyType)
        {
            return RolePropertyManager.m_pIns.RolePropertyConfigObj.HeroUpgradeCurrencyNeedMap[RoleType][_propertyLevel];
        }

        /// <summary>
        /// The max level is the number of level entries stored for this RoleType; for example, 30
        /// entries give a max level of 30.
        /// </summary>
        public int GetMaxLevel()
        {
            return RolePropertyManager.m_pIns.RolePropertyConfigObj.HeroUpgradeCurrencyNeedMap[RoleType].Count;
        }

        public CurrencyTypeValuePair[] GetUnlockNeedCurrency()
        {
            return UnlockNeedValue;
        }
    }
}
