/*
 * Extension methods giving ChipType and StudyItemType values the StudyItemTool category checks.
 * IsRoleChip and IsTicket cast ChipType to StudyItemType first, while IsItem, IsCloth and
 * IsLevelItem pass the ChipType on unchanged.
 */
using UnityEngine;

public static class ExMethods 
{
    public static bool IsRoleChip(this StudyItemType Type)
    {
        return StudyItemTool.IsChip(Type);
    }


    /// <summary>
    /// DailyLogPanel uses this to decide whether a reward may fall back to AwardAfter.
    /// </summary>
    public static bool IsRoleChip(this ChipType Type)
    {
        return StudyItemTool.IsChip((StudyItemType)Type);
    }

    public static bool IsTicket(this ChipType Type)
    {
        return StudyItemTool.IsTicket((StudyItemType)Type);
    }

    public static bool IsItem(this ChipType Type)
    {
        return StudyItemTool.IsItem(Type);
    }

    public static bool IsCloth(this ChipType Type)
    {
        return StudyItemTool.IsCloth(Type);
    }

    public static bool IsLevelItem(this ChipType Type)
    {
        return StudyItemTool.IsLevelItem(Type);
    }

    public static bool IsFruit(this StudyItemType Type)
    {
        return StudyItemTool.IsFruit(Type);
    }

    public static bool IsNumer(this StudyItemType Type)
    {
        return StudyItemTool.IsNumer(Type);
    }
}
