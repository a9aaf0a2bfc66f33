/*
 * Loads achievement box reward rows from the "CSV/AchBoxReward" table and turns the row for a
 * given box index into a map from reward type to count. The private property below parses the
 * table on first access and caches the list, so later lookups reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 成就奖励信息
/// </summary>
public class AchievementBoxInfo : MonoBehaviour {

	/// <summary>
	/// The ach box info lst.
	/// </summary>
	private IList<AchBoxReward> _achievementBoxInfoLst;

	private AchievementBoxInfo ()
	{
	}

	/// <summary>
	/// The bear box info lst.
	/// </summary>
	private IList<AchBoxReward> achievementBoxInfoLst {
		get {
			if (_achievementBoxInfoLst == null) {
				_achievementBoxInfoLst = CSVTools.LoadAndAnalyse<AchBoxReward>("CSV/AchBoxReward");
			}
			return _achievementBoxInfoLst;
		}
	}

	/// <summary>
	/// Gets the ach box content.
	/// </summary>
	/// <returns>The ach box content.</returns>
	/// <param name="_index">_index.</param>
	public IDictionary<ChipType, int> GetAchievementBoxContent (int _index)
	{
		IDictionary<ChipType, int> _returnMap = new Dictionary<ChipType, int> ();
		AchBoxReward _tmpAchBoxReward = null;
		// The scan does not stop at the first match, so when several rows share an index the last
		// one is used.
		for (int i = 0; i < achievementBoxInfoLst.Count; i++) {
			if (achievementBoxInfoLst [i].AchBoxIndex == _index) {
				_tmpAchBoxReward = achievementBoxInfoLst [i];
			}
		}

		// Each of the four reward slots is added only when its ID is not ChipType.None, so a row
		// with two filled slots yields a two-entry map.
		if (_tmpAchBoxReward.RewardID1 != ChipType.None) {
			_returnMap.Add (_tmpAchBoxReward.RewardID1, _tmpAchBoxReward.RewardCount1);
		}

		if (_tmpAchBoxReward.RewardID2 != ChipType.None) {
			_returnMap.Add (_tmpAchBoxReward.RewardID2, _tmpAchBoxReward.RewardCount2);
		}

		if (_tmpAchBoxReward.RewardID3 != ChipType.None) {
			_returnMap.Add (_tmpAchBoxReward.RewardID3, _tmpAchBoxReward.RewardCount3);
		}

		if (_tmpAchBoxReward.RewardID4 != ChipType.None) {
			_returnMap.Add (_tmpAchBoxReward.RewardID4, _tmpAchBoxReward.RewardCount4);
		}

		return _returnMap;
	}
}
