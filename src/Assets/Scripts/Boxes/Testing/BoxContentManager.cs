/*
 * Loads five CSV tables once, when the singleton is first built. Lookups scan a table in order and
 * return the first matching row, or null. Box contents come from a reward row's five cells, each
 * "name:min-max" or "name:n". RndPayBoxContent rolls a count per chip, and GetPayBoxContentRange
 * keeps the range text for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxContentManager
{
    private IList<LevelConfig> levelConfigLst;
    private IList<LevelGoalConfig> levelGoalLst;
    private IList<LevelRewards> levelRewardsLst;
    private IList<PayBox> payBoxLst;
    private IList<PayBoxRewards> boxRewardsLst;

    public static BoxContentManager Instance
    {
        get { return Singleton<BoxContentManager>.Instance; }
    }

    private BoxContentManager()
    {
        levelConfigLst = CSVTools.LoadAndAnalyse<LevelConfig>("CSV/LevelConfig");
        levelGoalLst = CSVTools.LoadAndAnalyse<LevelGoalConfig>("CSV/LevelGoalConfig");
        levelRewardsLst = CSVTools.LoadAndAnalyse<LevelRewards>("CSV/LevelRewards");
        payBoxLst = CSVTools.LoadAndAnalyse<PayBox>("CSV/PayBox");
        boxRewardsLst = CSVTools.LoadAndAnalyse<PayBoxRewards>("CSV/BoxRewards");
    }

    public LevelConfig GetLevelInfo(int _levelId)
    {
        for (int i = 0; i < levelConfigLst.Count; i++)
        {
            if (levelConfigLst[i].LevelID == _levelId)
                return levelConfigLst[i];
        }
        return null;
    }

    public LevelGoalConfig GetLevelGoalConfig(LEVEL_GOAL_TYPE _goalType)
    {
        for (int i = 0; i < levelGoalLst.Count; i++)
        {
            if (levelGoalLst[i].GoalType == _goalType)
                return levelGoalLst[i];
        }
        return null;
    }

    /// <summary>
    /// 关卡获得几星时给的宝箱，_firstPass为1表示首次获得该星
    /// </summary>
    public LevelRewards GetLevelBox(int _levelId, int _star, int _firstPass)
    {
        for (int i = 0; i < levelRewardsLst.Count; i++)
        {
            LevelRewards r = levelRewardsLst[i];
            if (r.LevelID == _levelId && r.Star == _star && r.FirstPass == _firstPass)
                return r;
        }
        return null;
    }

    public PayBox GetPayBoxInfo(BOX_TYPE _boxType)
    {
        for (int i = 0; i < payBoxLst.Count; i++)
        {
            if (payBoxLst[i].BoxTypeID == _boxType)
                return payBoxLst[i];
        }
        return null;
    }

    /// <summary>
    /// 该类宝箱在当前关卡进度下的内容配置(表中进度升序，取不超过当前进度的最后一行)
    /// </summary>
    public PayBoxRewards GetOnePayBox(BOX_TYPE _boxType, int _levelProgress)
    {
        // Expects rows of one type in ascending progress order. Example: with rows at progress 0,
        // 10 and 20, progress 15 takes 0, then 10, and skips 20. A type whose first row is above
        // the progress still gets that first row; a type with no rows gives null.
        PayBoxRewards ret = null;
        for (int i = 0; i < boxRewardsLst.Count; i++)
        {
            PayBoxRewards r = boxRewardsLst[i];
            if (r.BoxTypeID == _boxType && (ret == null || r.LevelProgress <= _levelProgress))
                ret = r;
        }
        return ret;
    }

    /// <summary>
    /// _box must not be null. A chip listed twice keeps its last roll.
    /// </summary>
    public IDictionary<ChipType, int> RndPayBoxContent(PayBoxRewards _box)
    {
        IDictionary<ChipType, int> ret = new Dictionary<ChipType, int>();
        string[] rewards = _box.GetRewards();
        for (int i = 0; i < rewards.Length; i++)
        {
            if (string.IsNullOrEmpty(rewards[i])) continue;
            string[] arr = rewards[i].Split(':');
            string[] range = arr[1].Split('-');
            int min = int.Parse(range[0]);
            // A single number splits into one part, so min equals max and "5" always gives 5.
            int max = int.Parse(range[range.Length - 1]);
            // Unity's integer Random.Range leaves out its upper bound, hence max + 1: "10-20"
            // yields 10 to 20.
            ret[arr[0].Trim().Convert2EnumType<ChipType>()] = Random.Range(min, max + 1);
        }
        return ret;
    }

    public IDictionary<ChipType, int> RndPayBoxContent(BOX_TYPE _boxType, int _levelProgress)
    {
        return RndPayBoxContent(GetOnePayBox(_boxType, _levelProgress));
    }

    public IDictionary<ChipType, string> GetPayBoxContentRange(PayBoxRewards _box)
    {
        IDictionary<ChipType, string> ret = new Dictionary<ChipType, string>();
        string[] rewards = _box.GetRewards();
        for (int i = 0; i < rewards.Length; i++)
        {
            if (string.IsNullOrEmpty(rewards[i])) continue;
            string[] arr = rewards[i].Split(':');
            // Kept as trimmed text, such as "1-3", for the reward label.
            ret[arr[0].Trim().Convert2EnumType<ChipType>()] = arr[1].Trim();
        }
        return ret;
    }

    /// <summary>
    /// Same lookup as GetOnePayBox with the arguments swapped; daily boxes read the pay box reward
    /// table.
    /// </summary>
    public PayBoxRewards GetDailyBox(int _levelProgress, BOX_TYPE _boxType)
    {
        return GetOnePayBox(_boxType, _levelProgress);
    }

    public IDictionary<ChipType, int> RndDailyBoxContent(PayBoxRewards _box)
    {
        return RndPayBoxContent(_box);
    }
}
