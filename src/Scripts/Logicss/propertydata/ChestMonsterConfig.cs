/*
 * Builds a map from Id to ChestMonsterInfo. Rows are loaded from "CSV/ChestMonster" through
 * CSVTools, and the ChestMonsterInfo constructor parses each row's semicolon-separated fields.
 * List fields skip empty segments, so trailing semicolons are allowed. Fixed-position fields are
 * indexed directly and throw when too few values are present or a value is not numeric. Floats are
 * parsed with the invariant culture so "." is always the decimal mark, while int.Parse uses the
 * current culture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ChestMonsterInfo
{
    public int Id;
    public string Name;
    public int HP;
    public IList<StudyItemType> DestCollectType;
    public IList<StudyItemType> DropRewardType;
    public KeyValuePair<int, int> RangeDis2Show;
    public float StartRunDistance;
    public int DropCoinsNumWhenStartRun;
    public int EachCoinValue;
    public int DeltaDisBetweenCoins;
    public float ConstantTime;
    public float SlowDownTime;
    public float SlowDownRate;
    public IList<float> RazzTimeLst;
    public KeyValuePair<StudyItemType, int> DeadDropReward;
    public int FightMode;
    public ChestMonsterInfo(ChestMonsterProperty data) {
        Name = data.CMT;
		HP = data.HP;
        DestCollectType = new List<StudyItemType>();
        // Empty segments are skipped, so "a;;b;" yields two entries.
        string[] arr = data.DestType.Split(';');
        for (int i = 0; i < arr.Length; i++)
        {
            if (string.IsNullOrEmpty(arr[i])) continue;
            DestCollectType.Add(arr[i].Convert2EnumType<StudyItemType>());
        }
        DropRewardType = new List<StudyItemType>();
        string[] rewardTypeArr = data.RewardType.Split(';');
        for (int i = 0; i < rewardTypeArr.Length; i++)
        {
            if (string.IsNullOrEmpty(rewardTypeArr[i])) continue;
            DropRewardType.Add(rewardTypeArr[i].Convert2EnumType<StudyItemType>());
        }
        string[] distanceArr = data.Distance.Split(';');
        // The first two values become Key and Value. For example, "10;20" gives (10, 20).
        RangeDis2Show = new KeyValuePair<int, int>(int.Parse(distanceArr[0]), int.Parse(distanceArr[1]));
        StartRunDistance = data.RunAwayDistance;
        // Three values are read in order: coin count, value per coin, and spacing. For example,
        // "5;10;2".
        string[] startRunArr = data.StartRunAwayDropCoin.Split(';');
        DropCoinsNumWhenStartRun = int.Parse(startRunArr[0]);
        EachCoinValue = int.Parse(startRunArr[1]);
        DeltaDisBetweenCoins = int.Parse(startRunArr[2]);
        // The first value is ConstantTime and the second is SlowDownTime. Any further values are
        // ignored.
        string[] rateTimeArr = data.RateTime.Split(';');
        ConstantTime = float.Parse(rateTimeArr[0], System.Globalization.CultureInfo.InvariantCulture);
        SlowDownTime = float.Parse(rateTimeArr[1], System.Globalization.CultureInfo.InvariantCulture);
        RazzTimeLst = new List<float>();
        string[] razzArr = data.Razz.Split(';');
        for (int i = 0; i < razzArr.Length; i++)
        {
            if (string.IsNullOrEmpty(razzArr[i])) continue;
            RazzTimeLst.Add(float.Parse(razzArr[i], System.Globalization.CultureInfo.InvariantCulture));
        }
        SlowDownRate = data.RatePro;
        string[] deadRewardArr = data.DeadReward.Split(';');
        // Expects the form type;amount, with the type converted to StudyItemType.
        DeadDropReward = new KeyValuePair<StudyItemType, int>(deadRewardArr[0].Convert2EnumType<StudyItemType>(), int.Parse(deadRewardArr[1]));
        FightMode = data.FightMode;
        Id = data.Id;
    }
}
public class ChestMonsterConfig
{
    public IDictionary<int, ChestMonsterInfo> ChestMonsterInfoMap;

    public ChestMonsterConfig()
    {
        // The field has no initializer, so this check is true on every construction and each
        // instance loads its own copy.
        if (ChestMonsterInfoMap == null)
        {
     		ChestMonsterInfoMap = new Dictionary<int, ChestMonsterInfo>();
            loadCsvInfo();
        }
    }

    private IList<ChestMonsterProperty> _chestMonsterPropertys;
    
    private void loadCsvInfo()
    {
        // The parsed CSV rows are kept in this instance so the file is read once.
        if (_chestMonsterPropertys == null) {
            _chestMonsterPropertys = CSVTools.LoadAndAnalyse<ChestMonsterProperty>("CSV/ChestMonster");
        }
        for (int i = 0; i < _chestMonsterPropertys.Count; i++)
        {
            ChestMonsterInfo _info = new ChestMonsterInfo(_chestMonsterPropertys[i]);
            // Dictionary.Add throws on a duplicate Id, so every row needs a unique Id.
            ChestMonsterInfoMap.Add(_info.Id, _info);
        }
    }
}
