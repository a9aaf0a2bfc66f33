/*
 * Tracks the player's offline rank against the fixed tiers in RankInfo.RankConfigLst and grants
 * tier rewards when a run's score moves the rank up. The best rank and best role are saved through
 * LocalInfoLogic, and the component exposes itself as m_pIns on Awake.
 */
using GameLogicNew.ItemLogic;
using UnityEngine;


public class RankLogic : MonoBehaviour
{
    #region functions

    /// <summary>
    /// Starting rank, one below the last of the five tiers, so a new player is compared against
    /// index 4 first.
    /// </summary>
    private static int INITIALRANKING = 6;

    public static RankLogic m_pIns = null;

    private void Awake()
    {
        m_pIns = this;
    }


    private int bestRank;

    public int BestRank
    {
        get { return bestRank; }
        // Only a real change is saved, and only a real change sets ForceSeeRank.
        set
        {
            if (value != bestRank)
            {
                bestRank = value;
                LocalInfoLogic.m_pIns.SetInt("BestRank", value);
                ForceSeeRank = true;
            }
        }
    }

    private int bestRole;

    public int BestRole
    {
        get { return bestRole; }
        set
        {
            bestRole = value;
            LocalInfoLogic.m_pIns.SetInt("BestRole", value);
        }
    }

    public bool ForceSeeRank;

    public void Init()
    {
        BestRank = LocalInfoLogic.m_pIns.GetInt("BestRank", INITIALRANKING);
        BestRole = LocalInfoLogic.m_pIns.GetInt("BestRole", 1);
        LastRank = BestRank;
        // The setter above may have set ForceSeeRank while loading, so it is cleared after all
        // values are set.
        ForceSeeRank = false;
    }

    public int LastRank = 10;

    public void WhetherRankingRise()
    {
        int score = RoleRunLogic.m_pIns.CurStatisticsInfo.Score;
        LastRank = BestRank;
        if (BestRank <= 1)
        {
            return;
        }

        // Walks upward while the score beats the next tier. With BestRank 6 and a score of 60000,
        // it passes 10000 and 50000 but not 200000, ending at 4 while LastRank stays 6.
        while (score > RankInfo.RankConfigLst[BestRank - 2].Score)
        {
            BestRank = BestRank - 1;
            if (BestRank <= 1) break;
        }
    }

    /// <summary>
    ///玩家排名上升领取有关奖励
    /// </summary>
    public void AcceptRankRiseAward()
    {
        // Pays each tier passed since WhetherRankingRise set LastRank. Going from 6 to 4 pays the
        // tiers at indexes 4 and 3.
        for (int i = LastRank; i > BestRank; --i)
        {
            RankAward userAward = RankInfo.RankConfigLst[i - 2].Award;

            GameRunningData.m_pIns.UpdateGold(userAward.Coin);
            GameRunningData.m_pIns.UpdateGem(userAward.Gem);
            if (userAward.Item != null)
            {
                for (int j = 0; j < userAward.Item.Length; ++j)
                {
                    ItemClassManager.m_pIns.ItemRunningObj.GetItem(userAward.Item[j].DType, userAward.Item[j].DCount, true);
                }
            }

            if (userAward.ChipObj != null)
            {
                GameRunningData.m_pIns.CollectionManager.GetItem((StudyItemType)userAward.ChipObj.CType, userAward.ChipObj.CCount);
            }
        }
    }
    #endregion
}
