/*
 * Bundles one hero's saved progress with its table configuration under a role type. Both parts are
 * assigned through setters after construction, so they stay null until SetRoleRunningInfo and
 * SetHeroConfigInfo are called, as RolePropertyManager.GetHeloInfoBase does.
 */
namespace GameLogicNew.RoleLogicNew
{
    public class HeroInfoBase
    {
        public HeroInfoBase(int _heroType)
        {
            ThisRoleType = _heroType;
        }

        /// <summary>
        /// 玩家存档信息（需要存档的信息）
        /// </summary>
        public RoleRunningInfoBase RoleRunningInfoObj;

        /// <summary>
        /// 角色基本信息,表格里得数据
        /// </summary>
        public NewRoleConfig NewRolePropertyConfigInfoObj;

        /// <summary>
        /// Set only by the constructor. It is the key used to find this hero's saved and table
        /// data.
        /// </summary>
        public int ThisRoleType;


        public void SetRoleRunningInfo(RoleRunningInfoBase _roleRunningInfo)
        {
            RoleRunningInfoObj = _roleRunningInfo;
        }

        public void SetHeroConfigInfo(NewRoleConfig _RolePropertyConfigInfo)
        {
            NewRolePropertyConfigInfoObj = _RolePropertyConfigInfo;
        }
    }
}
