/*
 * Holds per-hero saved progress in LocalInfoLogic's key/value store, with keys built from the role
 * type number joined to a name. The abstract base loads and saves the hero state under
 * "<type>_HeroState", and an unsaved hero starts as UNLOCK. RoleRunningInfoNew keeps a separate
 * level for each RolePropertyType field under "<type><FieldName>". RoleRunningInfo keeps one level
 * shared by all properties under "<type>_PropertyLevel". Each setter updates memory and the store
 * together, so both hold the same value.
 */
using System;
using System.Collections.Generic;


namespace GameLogicNew.RoleLogicNew
{
    public class RoleRunningInfoNew : RoleRunningInfoBase
    {
        public IDictionary<int, int> CurPropertyLevelMap { get; private set; } 

        public RoleRunningInfoNew(int _roleType) : base(_roleType)
        {
            CurPropertyLevelMap = new Dictionary<int, int>();

            Type type = typeof (RolePropertyType);
            System.Reflection.FieldInfo[] fieldsInfo = type.GetFields();
            RolePropertyType test = new RolePropertyType();
            foreach (System.Reflection.FieldInfo fieldInfo in fieldsInfo)
            {
                // The key is the role type number followed by the field name, so type 3 and field
                // HP give "3HP". A property with no saved value starts at level 1.
                String key = ThisRoleType + fieldInfo.Name;
                int value = ((int)fieldInfo.GetValue(test));
                int curRoleLevel = LocalInfoLogic.m_pIns.GetInt(key, 1);
                // If two fields share a value, only the first field's saved level is kept.
                if (!CurPropertyLevelMap.ContainsKey(value))
                {
                    CurPropertyLevelMap.Add(value,curRoleLevel);
                }
            }
        }

        public override void UpdateAndSaveProperty(int _roleProperty)
        {
            // Throws KeyNotFoundException for a property value not loaded in the constructor. The
            // save key is rebuilt from GetNameByType, which must return the field name for the
            // value to be found again on the next load.
            CurPropertyLevelMap[_roleProperty] = CurPropertyLevelMap[_roleProperty] + 1;
            LocalInfoLogic.m_pIns.SetInt(ThisRoleType + RolePropertyType.GetNameByType(_roleProperty), CurPropertyLevelMap[_roleProperty]);
        }

        /// <summary>
        /// Jumps straight to _maxLevel and saves it, without stepping through the levels in
        /// between.
        /// </summary>
        public override void UpdateAndSavePropertyToFull(int _roleProperty, int _maxLevel)
        {
            CurPropertyLevelMap[_roleProperty] = _maxLevel;
            LocalInfoLogic.m_pIns.SetInt(ThisRoleType + RolePropertyType.GetNameByType(_roleProperty), _maxLevel);
        }

        public override int GetPropertyCurLevel(int _roleProperty)
        {
            return CurPropertyLevelMap[_roleProperty];
        }
    }

    /// <summary>
    /// 原来的升级，一升级全升 ，原来每一个角色都弄得和这个类似，（因此抽出一个基类）
    /// </summary>
    public class RoleRunningInfo : RoleRunningInfoBase
    {
        public RoleRunningInfo(int _roleType) : base(_roleType)
        {
            // Loads a single level shared by all properties, defaulting to 1 when nothing has been
            // saved.
            CurPropertyLevel = LocalInfoLogic.m_pIns.GetInt(ThisRoleType + "_PropertyLevel", 1);
        }

        public int CurPropertyLevel { get; private set; }


        /// <summary>
        /// All properties share one level, so upgrading any property raises all of them together.
        /// </summary>
        public override void UpdateAndSaveProperty(int _roleProperty)
        {
            CurPropertyLevel = CurPropertyLevel + 1;
            LocalInfoLogic.m_pIns.SetInt(ThisRoleType + "_PropertyLevel",CurPropertyLevel);
        }
        

        public override void UpdateAndSavePropertyToFull(int _roleProperty, int _maxLevel)
        {
            CurPropertyLevel = _maxLevel;
            LocalInfoLogic.m_pIns.SetInt(ThisRoleType + "_PropertyLevel", _maxLevel);
        }


        public override int GetPropertyCurLevel(int _roleProperty)
        {
            return CurPropertyLevel;
        }
    }

    public abstract class RoleRunningInfoBase
    {
        public RoleRunningInfoBase(int _roleType)
        {
            ThisRoleType = _roleType;
            // The default is UNLOCK's name, so a hero with no saved state reads as UNLOCK.
            // ChangeState saves the enum's ToString name, which this conversion reads back.
            HeroState = ExMethod.Convert2EnumType<HERO_STATE>(LocalInfoLogic.m_pIns.GetString(ThisRoleType + "_HeroState", String.Empty + HERO_STATE.UNLOCK));
        }

        public int ThisRoleType { get; private set; }

        /// <summary>
        /// 角色状态
        /// </summary>
        public HERO_STATE HeroState {get;private set;}

        /// <summary>
        /// Does nothing in the base class; subclasses decide how levels are stored.
        /// </summary>
        public virtual void UpdateAndSaveProperty(int _roleProperty)
        {
        }


        public virtual void UpdateAndSavePropertyToFull(int _roleProperty, int _maxLevel)
        {
        }

        /// <summary>
        /// Virtual; the base version updates memory and saves the state's name.
        /// </summary>
        public virtual void ChangeState(HERO_STATE _heroState)
        {
            HeroState = _heroState;
            LocalInfoLogic.m_pIns.SetString(ThisRoleType + "_HeroState", _heroState.ToString());
        }

        public abstract int GetPropertyCurLevel(int _roleProperty);
    }
}
