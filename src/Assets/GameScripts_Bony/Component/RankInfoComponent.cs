/*
 * Defines the fixed table of rank tiers that RankLogic uses for its offline ranking. Each tier has
 * an icon, a display name, the score needed to pass it and a RankAward paid when it is passed.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogicNew.ItemLogic;

public class RankInfo
{
    #region RankConfigDict
    public static List<EveryRankingInfo> RankConfigLst;
    #endregion

    static RankInfo()
    {
        // The entries must stay in descending Score order. RankLogic reads RankConfigLst[BestRank
        // - 2], so index 0 is the tier compared against when BestRank is 2, and index 4 is
        // compared against when BestRank is 6.
        RankConfigLst = new List<EveryRankingInfo>
        {
            new EveryRankingInfo
            (
                "Head_Son", "别人家的孩子", 1000000,
                new RankAward(45000, 80, new RankAward.ItemInfo[]{new RankAward.ItemInfo(ItemType.IPDash, 3),
                        new RankAward.ItemInfo(ItemType.IPShield, 3), new RankAward.ItemInfo(ItemType.IPHealHP, 3)}, null)
            ),
            new EveryRankingInfo
            (
                "Head_Candy", "女神玛丽苏", 500000,
                new RankAward(20000, 40, null, null)
            ),
            new EveryRankingInfo
            (
                "Head_Teacher", "窗外的班主任", 200000,
                new RankAward(10000, 20, null, null)
            ),
            new EveryRankingInfo
            (
                "Head_Hero", "球场流川疯", 50000,
                new RankAward(3000, 0, null, new ChipInfo(ChipType.XiaoMingChip, 40))
            ),
            new EveryRankingInfo
            (
                "Head_Ming", "上铺的室友", 10000,
                new RankAward(1000, 0, null, new ChipInfo(ChipType.MotherChip, 20))
            )
        };
    }

    /// <summary>
    /// Score is the threshold a run must exceed to move above this tier.
    /// </summary>
    public struct EveryRankingInfo
    {
        public string IconName;
        public string Name;
        public int Score;
        public RankAward Award;

        public EveryRankingInfo(string _iconName, string _name, int _score, RankAward _award)
        {
            IconName = _iconName;
            Name = _name;
            Score = _score;
            Award = _award;
        }
    }
}
