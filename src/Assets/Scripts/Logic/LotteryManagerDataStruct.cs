/*
 * Holds the pending score and coin bonuses won in the lottery and keeps their flags and rates in
 * LocalInfoLogic under four keys, which the constructor loads. ResetBuffFlag moves the pending
 * values into the Running properties read by LotteryManager and clears the pending ones, so a
 * bonus won now applies after the next reset.
 */
using UnityEngine;
using LitJson;


public class LotteryBuff
{
	public LotteryBuff() {
		loadBuffFlag();
	}

	bool scoreBuffFlag;
	public bool ScoreBuffFlag {
		get {
			return scoreBuffFlag;
		}
		private set {
			// Writes to storage only when the value changes.
			if (scoreBuffFlag != value)
			{
				scoreBuffFlag = value;
				LocalInfoLogic.m_pIns.SetInt( "ScoreBuffFlag", value ? 1 : 0 );
			}
		}
	}

	bool coinBuffFlag;
	public bool CoinBuffFlag {
		get {
			return coinBuffFlag;
		}
		private set {
			if (coinBuffFlag != value)
			{
				coinBuffFlag = value;
				LocalInfoLogic.m_pIns.SetInt( "CoinBuffFlag", value ? 1 : 0 );
			}
		}
	}

	void loadBuffFlag ()
	{
		// The flags are assigned to their fields directly, skipping the setters, so loading does
		// not write them back.
		scoreBuffFlag = LocalInfoLogic.m_pIns.GetInt( "ScoreBuffFlag", 0 ) == 0 ? false : true;
		coinBuffFlag = LocalInfoLogic.m_pIns.GetInt( "CoinBuffFlag", 0 ) == 0 ? false : true;
		ScoreBuff = LocalInfoLogic.m_pIns.GetFloat( "ScoreBuff", 0 );
		CoinBuff = LocalInfoLogic.m_pIns.GetFloat( "CoinBuff", 0 );
	}

	/// <summary>
	/// The copy must happen before the clear, or the pending bonus would be lost; the Running
	/// values are not persisted.
	/// </summary>
	public void ResetBuffFlag ()
	{
		RunningScoreBuffFlag = ScoreBuffFlag;
		RunningCoinBuffFlag = CoinBuffFlag;
		RunningScoreBuff = ScoreBuff;
		RunningCoinBuff = CoinBuff;
		ScoreBuffFlag = false;
		CoinBuffFlag = false;
		ScoreBuff = 0;
		CoinBuff = 0;
	}

	/// <summary>
	/// _rate is a multiplier, e.g. 0.2 for a 20% bonus.
	/// </summary>
	public void ActiveScoreBuffFlag( float _rate = 1f ) {
		ScoreBuffFlag = true;
		ScoreBuff = _rate;
	}

	public void ActiveCoinBuffFlag( float _rate = 1f ) {
		CoinBuffFlag = true;
		CoinBuff = _rate;
	}

	public bool RunningScoreBuffFlag { get; private set; }

	public bool RunningCoinBuffFlag { get; private set; }

	float scoreBuff;
	public float ScoreBuff {
		get {
			return scoreBuff;
		}
		private set {
			if (scoreBuff != value)
			{
				scoreBuff = value;
				LocalInfoLogic.m_pIns.SetFloat( "ScoreBuff", value );
			}
		}
	}

	float coinBuff;
	public float CoinBuff {
		get {
			return coinBuff;
		}
		private set {
			if (coinBuff != value)
			{
				coinBuff = value;
				LocalInfoLogic.m_pIns.SetFloat( "CoinBuff", value );
			}
		}
	}

	public float RunningScoreBuff { get; private set; }

	public float RunningCoinBuff { get; private set; }
}
