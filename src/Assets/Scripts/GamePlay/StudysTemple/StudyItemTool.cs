/*
 * Sorts item enum values into fixed category lists and answers membership, counting and
 * random-pick queries against them. The StudyItemType lists cover numbers, fruit, chips and
 * tickets, and the ChipType lists cover items, clothes and level items. Every query does a linear
 * Contains over one of these public static lists, so any change to a list changes the result of
 * every query that uses it. The counting methods take a map from item type to Int and add up the
 * values whose key belongs to one category.
 */
using Io;
using System.Collections.Generic;
using UnityEngine;

public class StudyItemTool
{
    /// <summary>
    /// Ordered ONE to TEN; RndOneNumer picks from this list, IsNumer checks against it, and
    /// GetCollectedNumerNum counts with it.
    /// </summary>
    public static IList<StudyItemType> NumLst = new List<StudyItemType>()
    {
        StudyItemType.ONE,
        StudyItemType.TWO,
        StudyItemType.THREE,
        StudyItemType.FOUR,
        StudyItemType.FIVE,
        StudyItemType.SIX,
        StudyItemType.SEVEN,
        StudyItemType.EIGHT,
        StudyItemType.NINE,
        StudyItemType.TEN,
    };

    /// <summary>
    /// Fruit category that GetCollectedFruitNum, RndOneFruit and IsFruit all read.
    /// </summary>
    public static IList<StudyItemType> FriutLst = new List<StudyItemType>()
    {
        StudyItemType.APPLE_GOLDEN,
        StudyItemType.APPLE_GREEN,
        StudyItemType.APPLE_RED,
        StudyItemType.BANARA,
        StudyItemType.CHERRY,
        StudyItemType.PEAR,
        StudyItemType.WATERMELON,
        StudyItemType.WATERMELON_HALF,
    };

    public static IList<StudyItemType> ChipLst = new List<StudyItemType>
    {
        StudyItemType.MotherChip,
        StudyItemType.FatherChip,
        StudyItemType.XiaoMingChip,
        StudyItemType.SugarChip,
        StudyItemType.MeiXianChip,
        StudyItemType.PanadaChip,
    };

    public static IList<StudyItemType> TicketLst = new List<StudyItemType> { StudyItemType.Cu, StudyItemType.Ag, StudyItemType.Au, };
    /// <summary>
    /// Holds ChipType values rather than StudyItemType, so IsItem, IsCloth and IsLevelItem take a
    /// ChipType argument.
    /// </summary>
    public static IList<ChipType> ItemLst = new List<ChipType>
    {
        ChipType.IBDash, ChipType.IBMoreHP, ChipType.IBPlane, ChipType.IPDash, ChipType.IPHealHP, ChipType.IPShield,
    };
    /// <summary>
    /// Three blocks of eight outfits, the A, B and S variants, each block listing the characters in
    /// the same order.
    /// </summary>
    public static IList<ChipType> ClothLst = new List<ChipType>
    {
        ChipType.SonCloth_A,
        ChipType.MotherCloth_A,
        ChipType.XiaoMingCloth_A,
        ChipType.SuagrCloth_A,
        ChipType.PandaCloth_A,
        ChipType.BHFatherCloth_A,
        ChipType.IronFaceManCloth_A,
        ChipType.MeiXianCloth_A,

        ChipType.SonCloth_B,
        ChipType.MotherCloth_B,
        ChipType.XiaoMingCloth_B,
        ChipType.SuagrCloth_B,
        ChipType.PandaCloth_B,
        ChipType.BHFatherCloth_B,
        ChipType.IronFaceManCloth_B,
        ChipType.MeiXianCloth_B,

        ChipType.SonCloth_S,
        ChipType.MotherCloth_S,
        ChipType.XiaoMingCloth_S,
        ChipType.SuagrCloth_S,
        ChipType.PandaCloth_S,
        ChipType.BHFatherCloth_S,
        ChipType.IronFaceManCloth_S,
        ChipType.MeiXianCloth_S,
    };

    public static IList<ChipType> LevelItemLst = new List<ChipType>
    {
        ChipType.IBExCoin,
        ChipType.IBExHP,
        ChipType.IBExScore,
    };

    /// <summary>
    /// Adds the value of every map entry whose key is a fruit. For example {APPLE_RED:2, ONE:3,
    /// CHERRY:1} gives 2+1 = 3. An empty map gives 0.
    /// </summary>
    public static int GetCollectedFruitNum(IDictionary<StudyItemType, Int> _map)
    {
        int count = 0;
        foreach (var item in _map)
        {
            if (FriutLst.Contains(item.Key))
            {
                count += item.Value;
            }
        }
        return count;
    }

    /// <summary>
    /// Same summing as the fruit count but over number keys. The map {APPLE_RED:2, ONE:3, CHERRY:1}
    /// gives 3.
    /// </summary>
    public static int GetCollectedNumerNum(IDictionary<StudyItemType, Int> _map)
    {
        int count = 0;
        foreach (var item in _map)
        {
            if (NumLst.Contains(item.Key))
            {
                count += item.Value;
            }
        }
        return count;
    }

    public static StudyItemType RndOneFruit()
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Count-1 and each fruit is equally likely.
        return FriutLst[Random.Range(0, FriutLst.Count)];
    }

    public static StudyItemType RndOneNumer()
    {
        return NumLst[Random.Range(0, NumLst.Count)];
    }

    /// <summary>
    /// Linear Contains over the category list; the other Is* checks below work the same way.
    /// </summary>
    public static bool IsNumer(StudyItemType _siType)
    {
        return NumLst.Contains(_siType);
    }

    public static bool IsFruit(StudyItemType _siType)
    {
        return FriutLst.Contains(_siType);
    }

    public static bool IsChip(StudyItemType _siType)
    {
        return ChipLst.Contains(_siType);
    }

    public static bool IsTicket(StudyItemType _siType)
    {
        return TicketLst.Contains(_siType);
    }

    public static bool IsItem(ChipType _siType)
    {
        return ItemLst.Contains(_siType);
    }

    public static bool IsCloth(ChipType _siType)
    {
        return ClothLst.Contains(_siType);
    }

    public static bool IsLevelItem(ChipType _siType)
    {
        return LevelItemLst.Contains(_siType);
    }
}
