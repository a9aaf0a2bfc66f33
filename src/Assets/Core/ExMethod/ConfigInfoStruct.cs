using UnityEngine;

/// <summary>
/// 成就宝箱对象
/// </summary>
public class AchBoxReward {
	#region 属性
	/// <summary>
	/// 宝箱索引
	/// </summary>
	private int _achBoxIndex;

	/// <summary>
	/// 小猴奖励
	/// </summary>
	private ChipType _rewardID1;

	/// <summary>
	/// 小猴个数
	/// </summary>
	private int _rewardCount1;

	/// <summary>
	/// 王冠奖励
	/// </summary>
	private ChipType _rewardID2;

	/// <summary>
	/// 王冠个数
	/// </summary>
	private int _rewardCount2;

	/// <summary>
	/// 宝箱奖励
	/// </summary>
	private ChipType _rewardID3;

	/// <summary>
	/// 宝箱个数
	/// </summary>
	private int _rewardCount3;

	/// <summary>
	/// 香蕉奖励
	/// </summary>
	private ChipType _rewardID4;

	/// <summary>
	/// 香蕉个数
	/// </summary>
	private int _rewardCount4;

	#endregion

	/// <summary>
	/// The index.
	/// </summary>
	public int AchBoxIndex {
		get {
			// The index is matched against the _index argument of GetAchievementBoxContent. When
			// rows repeat an index, the last one wins.
			return _achBoxIndex;	
		}
		set {
			_achBoxIndex = value;
		}
	}

	/// <summary>
	/// 奖励ID1.
	/// </summary>
	public ChipType RewardID1 {
		get {
			// GetAchievementBoxContent treats ChipType.None in any of the four ID slots as an
			// empty slot and skips it.
			return _rewardID1;
		}
		set {
			_rewardID1 = value;
		}
	}

	/// <summary>
	/// The reward count1.
	/// </summary>
	public int RewardCount1 {
		get {
			return _rewardCount1;	
		}
		set {
			_rewardCount1 = value;
		}
	}

	/// <summary>
	/// 奖励ID2.
	/// </summary>
	public ChipType RewardID2 {
		get {
			return _rewardID2;	
		}
		set {
			_rewardID2 = value;
		}
	}

	/// <summary>
	/// The reward count2.
	/// </summary>
	public int RewardCount2 {
		get {
			return _rewardCount2;	
		}
		set {
			_rewardCount2 = value;
		}
	}

	/// <summary>
	/// 奖励ID3.
	/// </summary>
	public ChipType RewardID3 {
		get {
			return _rewardID3;	
		}
		set {
			_rewardID3 = value;
		}
	}

	/// <summary>
	/// The reward count3.
	/// </summary>
	public int RewardCount3 {
		get {
			return _rewardCount3;	
		}
		set {
			_rewardCount3 = value;
		}
	}

	/// <summary>
	/// 奖励ID4.
	/// </summary>
	public ChipType RewardID4 {
		get {
			return _rewardID4;
		}
		set {
			_rewardID4 = value;
		}
	}

	/// <summary>
	/// 奖励个数4.
	/// </summary>
	public int RewardCount4 {
		get {
			return _rewardCount4;	
		}
		set {
			_rewardCount4 = value;
		}
	}

	/// <summary>
	/// Convert to string.
	/// </summary>
	public override string ToString ()
	{
		// Fields are tab-separated in slot order: index, then ID and count for slots 1 through 4.
		return AchBoxIndex + "\t" + RewardID1 + "\t" + RewardCount1 + "\t" + RewardID2 + "\t" + RewardCount2
			+ "\t" + RewardID3 + "\t" + RewardCount3 + "\t" + RewardID4 + "\t" + RewardCount4;
	}
}
