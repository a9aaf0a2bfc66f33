/*
 * Holds the gold, gems and score awarded for killing a chest monster. Each value is stored only in
 * the ExMethod.Encrypt form and decrypted on every read. The constructor and Reset both go through
 * the setters.
 */
using UnityEngine;



/// <summary>
/// 宝箱怪 被击杀之后玩家获得的额外信息（金币 钻石 分数）
/// </summary>
public class ChestMonsterStatisticsInfo {

	private int gold;
	public int Gold
	{
		get
		{
			return ExMethod.Decrypt(gold);
		}
		set
		{
			// The value is encrypted before the comparison, so an unchanged value causes no write.
			if(gold != ExMethod.Encrypt(value))
			{
				gold = ExMethod.Encrypt(value);
			}
		}
	}

	private int gem;
	public int Gem
	{
		get
		{
			return ExMethod.Decrypt(gem);
		}
		set
		{
			if(gem != ExMethod.Encrypt(value))
			{
				gem = ExMethod.Encrypt(value);
			}
		}
	}
	
	private int score;
	public int Score
	{
		get
		{
			return ExMethod.Decrypt(score);
		}
		set
		{
			if(score != ExMethod.Encrypt(value))
			{
				score = ExMethod.Encrypt(value);
			}
		}
	}

	public ChestMonsterStatisticsInfo(int _gold = 0, int _gem = 0, int _score = 0)
	{
		Gold = _gold;
		Gem = _gem;
		Score = _score;
	}

	public void Reset()
	{
		Gold = 0;
		Gem = 0;
		Score = 0;
	}
}
