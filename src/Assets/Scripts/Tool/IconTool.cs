/*
 * Maps game identifiers to UI sprite names. Chip types, champion levels, goal types, role numbers,
 * role chips and role heads each have their own static table, and the lookup methods read them
 * with a caller-supplied default. Role icons come instead from HeroManager's hero info, and
 * currency icons from a fixed two-way choice.
 */
using System.Collections.Generic;
using GameLogicNew.RoleLogicNew;

public class IconTool
{
    /// <summary>
    /// Coin and Gem use the same sprite names as the currency icons returned by
    /// GetIconName(CURRENCY_TYPE).
    /// </summary>
    static IDictionary<ChipType, string> chipTypeIconNameMap = new Dictionary<ChipType, string>()
    {
        {ChipType.Coin, "Icon_Gold"},
        {ChipType.Gem, "Icon_Candy"},
        {ChipType.FatherChip, "Fragment_Dad"},
        {ChipType.MotherChip, "Fragment_Mum"},
        {ChipType.SugarChip, "Fragment_Mianhuatang"},
        {ChipType.XiaoMingChip, "Fragment_Xiaoming"},
        {ChipType.MeiXianChip, "Fragment_Meixian"},
        {ChipType.PanadaChip, "Fragment_Panda"},

    };
    static IDictionary<int, string> championIconMap = new Dictionary<int, string>()
    {
        {
            1, "Icon_Kindergarten"},

        {
            2, "Icon_Xiaoxue"},

        {
            3, "Icon_Zhongxue"},

        {
            4, "Icon_Daxue"},


    };

    static IDictionary<int, string> goalIconMap = new Dictionary<int, string>()
    {
        {
            1, "Icon_Distance"},

        {
            2, "Icon_Gold"},

        {
            3, "Icon_Fruit"},

        {
            4, "Icon_NO."},

        {
            5, "Icon_Hen"},


    };


    static IDictionary<int, string> newRoleIconMap = new Dictionary<int, string>()
    {
        {
            1, "Role_Datou"},

        {
            2, "Role_Dad"},

        {
            3, "Role_Mum"},

        {
            4, "Role_Mianhuatang"},

        {
            5, "Role_Xiaoming"},

        {
            6, "Role_Meixian"},

        {
            7, "Role_Tiemian"},

        {
            8, "Role_Dudu"},


    };

    /// <summary>
    /// Keyed by HeroType int constants rather than literal numbers, so its keys follow whatever
    /// values those constants hold.
    /// </summary>
    static IDictionary<int, string> roleChipMap = new Dictionary<int, string>()
    {
        {
            HeroType.BHFather, "Fragment_Dad"},

        {
            HeroType.BHMother, "Fragment_Mum"},

        {
            HeroType.Sugar, "Fragment_Mianhuatang"},

        {
            HeroType.XiaoMing, "Fragment_Xiaoming"},

        {
            HeroType.MeiXian, "Fragment_Meixian"},

        {
            HeroType.Panada, "Fragment_Panda"},


    };
    static IDictionary<int, string> roleHeadMap = new Dictionary<int, string>()
    {
        {
            1, "Head_Son"},

        {
            2, "Head_Dad"},

        {
            3, "Head_Mum"},

        {
            4, "Head_Candy"},

        {
            5, "Head_Ming"},

        {
            6, "Head_Teacher"},
        {
            7, "Head_Hero"},
        {
            8, "Head_Panda"},


    };




    public static string GetIconName(ChipType _chipType)
    {
        return chipTypeIconNameMap.GetValueByKey(_chipType, string.Empty);
    }

    /// <summary>
    /// Casts the study item type straight to ChipType, so it finds a name only where its numeric
    /// value matches a mapped ChipType.
    /// </summary>
    public static string GetIconName(StudyItemType _siChipType)
    {
        return chipTypeIconNameMap.GetValueByKey((ChipType)_siChipType, string.Empty);
    }

    public static string GetIconName(string _chipTypeName)
    {
        return GetIconName(_chipTypeName.Convert2EnumType<ChipType>());
    }

    public static string GetIconName(CURRENCY_TYPE _type)
    {
        // GEM gives "Icon_Candy"; every other currency falls through to "Icon_Gold".
        if (_type == CURRENCY_TYPE.GEM)
        {
            return "Icon_Candy";
        }
        return "Icon_Gold";

    }

    public static string GetRoleIconName(int _roleType, string _defaultIconName = "")
    {
        // Reads NameIcon from HeroManager's hero info for this role number, not from a local
        // table.
        return HeroManager.Instance.GetHeroInfo(_roleType).NameIcon;
    }

    public static string GetRoleIconName(PKNPCType _npcType, string _defaultIconName = "")
    {
        // The NPC type's numeric value is treated as a role number.
        return GetRoleIconName((int)_npcType, _defaultIconName);
    }

    /// <summary>
    /// 1 幼儿 2 小学 3 中学 4 大学
    /// </summary>
    public static string GetChampionIconName(int _type, string _defaultIconName = "")
    {
        // Keys run from 1 to 4; other values use _defaultIconName as the lookup default. For
        // example, 2 finds "Icon_Xiaoxue".
        return championIconMap.GetValueByKey(_type, _defaultIconName);
    }

    /// <summary>
    /// 1 距离 2 金币 3 果子 4 编号 5 母鸡
    /// </summary>
    public static string GetGoalIconName(int _type, string _defaultIconName = "")
    {
        // For example, GetGoalIconName(3) returns "Icon_Fruit"; keys run from 1 to 5.
        return goalIconMap.GetValueByKey(_type, _defaultIconName);
    }

    /// <summary>
    /// 1 大头儿子，2 爹爹，3 妈妈，4 棉花糖，5 小明，6 美仙，7 铁面收藏家，8 肚肚熊
    /// </summary>
    public static string GetNewRoleIconName(int _type, string _defaultIconName = "")
    {
        // Keys run from 1 to 8; for example, GetNewRoleIconName(2) returns "Role_Dad".
        return newRoleIconMap.GetValueByKey(_type, _defaultIconName);
    }

    public static string GetRoleChipMap(int _type, string _defaultIconName = "")
    {
        return roleChipMap.GetValueByKey(_type, _defaultIconName);
    }

    public static string GetroleHeadName(int _type, string _defaultIconName = "")
    {
        // Uses the same 1 to 8 numbering as newRoleIconMap, but gives head sprites instead of role
        // sprites.
        return roleHeadMap.GetValueByKey(_type, _defaultIconName);
    }
}
