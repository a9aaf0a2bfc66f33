using UnityEngine;

/// <summary>
/// 小熊宝箱配置.
/// </summary>
public class BearBoxConfig 
{
	#region 属性
	
	/// <summary>
	/// The bear box index.
	/// </summary>
	private int _bearBoxIndex;

	/// <summary>
	/// The rewardID.
	/// </summary>
	private ChipType _rewardID;

	/// <summary>
	/// 奖励个数
	/// </summary>
	private int _rewardCount;

	#endregion

	/// <summary>
	/// 小熊宝箱配置索引
	/// </summary>
	public int BearBoxIndex 
	{
		get 
		{
			return _bearBoxIndex;
		}
		set 
		{
			_bearBoxIndex = value;
		}
	}

	/// <summary>
	/// 奖励ID
	/// </summary>
	public ChipType RewardID 
	{
		get 
		{
			return _rewardID;
		}
		set 
		{
			_rewardID = value;
		}
	}

	/// <summary>
	/// 奖励个数.
	/// </summary>
	public int RewardCount 
	{
		get 
		{
			return _rewardCount;	
		}
		set 
		{
			_rewardCount = value;
		}
	}

	/// <summary>
	/// To the string.
	/// </summary>
	/// <returns>The string.</returns>
	public override string ToString ()
	{
		// The layout is tab-separated index, reward type and count, in the same order as the other
		// config rows' ToString.
		return BearBoxIndex + "\t" + RewardID + "\t" + RewardCount;
	}
}
