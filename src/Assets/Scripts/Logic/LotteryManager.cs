/*
 * Runs the lottery rules as a scene singleton whose instance is stored in Awake. The config,
 * running data and buff objects are each created on first read of their property. A single draw
 * rolls a number in steps of 0.1 and lets LConfig.DoLottery map it to an item type at the current
 * lottery level. AcceptSlotReward looks up that type's value for the level and sends it to a
 * handler from a map that is built on first use. The handlers credit gold, gems, items or extra
 * tickets, arm next-run buffs, or start a delayed revive. LotteryItemAll repeats draw-and-reward
 * until LRunningData.Use(1) fails, counting what was won.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameLogicNew.ItemLogic;

public class LotteryManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it is null before any instance has woken; if several instances wake,
	/// the last one is kept.
	/// </summary>
	public static  LotteryManager m_pIns = null;


	/// <summary>
	/// Created on first read of LConfig; the private setter is the only other way to replace it.
	/// </summary>
	LotteryConfig lConfig;
	public LotteryConfig LConfig {
		get {
			if (null == lConfig) {
				lConfig = new LotteryConfig();
			}
			return lConfig;
		}
		private set {
			lConfig = value;
		}
	}


	LotteryRunningData lRunningData;
	public LotteryRunningData LRunningData {
		get {
			if (null == lRunningData) {
				lRunningData = new LotteryRunningData();
			}
			return lRunningData;
		}
		private set {
			lRunningData = value;
		}
	}


	LotteryBuff lBuff;
	public LotteryBuff LBuff {
		get {
			if (null == lBuff) {
				lBuff = new LotteryBuff();
			}
			return lBuff;
		}
		private set {
			lBuff = value;
		}
	}


	public void Awake()
	{
		m_pIns = this;
	}


	/// <summary>
	/// True only when adding _deltaCount would go past MaxCount, so reaching MaxCount exactly is
	/// allowed: count 9, max 10 gives false for delta 1 and true for delta 2.
	/// </summary>
	public bool IsMaxCount(int _deltaCount = 1) {
		return LRunningData.LotteryCount + _deltaCount > LConfig.MaxCount;
	}
	

	/// <summary>
	/// Uses the same rule as IsMaxCount, applied to the lottery level against MaxLevel.
	/// </summary>
	public bool IsMaxLevel(int _deltaLevel = 1) {
		return LRunningData.LotteryLevel + _deltaLevel > LConfig.MaxLevel;
	}


	public bool IsCurrencyEnough(CurrencyTypeValuePair[] _cnArr) {
		return ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, _cnArr);
	}


	public void UseCurrency(CurrencyTypeValuePair[] _cnArr) {
		ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _cnArr);
	}


	/// <summary>
	/// Both failure paths only log and return false. The cost is read from LevelInfoMap at the
	/// current level, so going up from level L costs entry L, and it is spent before
	/// LRunningData.Upgrade raises the level.
	/// </summary>
	public bool Upgrade() {
		if (IsMaxLevel()) {
			MyDebug.LogError("Has Been Max Level!!");
			return false;
		}
		CurrencyTypeValuePair[] ucArr = LConfig.LevelInfoMap[LRunningData.LotteryLevel].UCArr;
		if (!IsCurrencyEnough(ucArr)) {
			MyDebug.LogError("Currency Not Enough To Upgrade!!");
			return false;
		}
		UseCurrency(ucArr);
		LRunningData.Upgrade();
		return true;
	}


	/// <summary>
	/// With the default _forceFlag the tickets are still added past MaxCount and true is returned,
	/// with only an error logged; passing false leaves the count unchanged and returns false.
	/// </summary>
	public bool Get(int _count = 1, bool _forceFlag = true) {
		if (IsMaxCount(_count)) {
			MyDebug.LogError("Has Been Max Count!!");
			if (_forceFlag) {
				LRunningData.Get (_count);
				return true;
			} else {
				return false;
			}
		} else {
			LRunningData.Get (_count);
			return true;
		}
	}


	/// <summary>
	/// Refuses when fewer than _count tickets remain; otherwise delegates the spending to
	/// LRunningData.Use.
	/// </summary>
	public bool Use(int _count = 1) {
		if (LRunningData.LotteryCount < _count) {
			MyDebug.LogError("Lottery Count Not Enough!!");
			return false;
		} else {
			LRunningData.Use(_count);
			return true;
		}
	}


	public LotteryItemType Lottery1Item() {
		// The integer overload of Random.Range excludes its maximum, so the roll is 0 to 999;
		// scaled by 0.1 it becomes 0.0 to 99.9, e.g. 537 becomes 53.7.
		float r = UnityEngine.Random.Range(0, 1000) * 0.1f;
		return LConfig.DoLottery(LRunningData.LotteryLevel, r);
	}


	public LotteryItem GetLotteryItem(LotteryItemType _liType) {
		// Passes null as the fallback for a type missing from LIConfigMap, so callers may receive
		// null.
		return LConfig.LIConfigMap.GetValueByKey(_liType, null);
	}


	/// <summary>
	/// Built by init on the first AcceptSlotReward call; each handler receives the item's
	/// configured value for the current level.
	/// </summary>
	IDictionary<LotteryItemType, Action<float>> slotAwardMap = null;	
	private void OnLotteryBigCoinAward(float _value) {
		GameRunningData.m_pIns.UpdateGold( (int)_value );
	}
	private void OnLotteryCoinAddAward(float _value) {
		// The value is treated as a percentage: 20 becomes a 0.2 multiplier, which GetCoinAddValue
		// later applies.
		LBuff.ActiveCoinBuffFlag( _value / 100f );
	}
	private void OnLotteryGemAward(float _value) {
		GameRunningData.m_pIns.UpdateGem( (int)_value );
	}
	private void OnLotteryReviveAward(float _value) {
		// Divides the value by 100 to get the revive rate. The coroutine waits 2.3 s, then leaves
		// the panel and revives the player through GameUIController.
		StartCoroutine( revive( _value / 100f ) );
	}
	IEnumerator revive( float _rate = 1f ) {
		yield return new WaitForSeconds(2.3f);
		UILogic.m_pIns.ExPanel ();
		MainPanelLogic.m_pIns.HidLotteryPanel ();
		GameUIController.m_pIns.Revive ( _rate, false );
	}
	private void OnLotteryScoreAddAward(float _value) {
		LBuff.ActiveScoreBuffFlag( _value / 100f );
	}
	private void OnLotterySmallCoinAward(float _value) {
		GameRunningData.m_pIns.UpdateGold( (int)_value );
	}


	/// <summary>
	/// Again returns (int)value tickets through LRunningData.Get, without the MaxCount check in Get
	/// above. Item rewards grant (int)value items, truncated, so a value of 2.9 gives 2.
	/// </summary>
	void init() {
		slotAwardMap = new Dictionary<LotteryItemType, Action<float>>() {
			{ LotteryItemType.Again, (float obj) => { LRunningData.Get((int)obj); }},
			{ LotteryItemType.BigCoin, OnLotteryBigCoinAward },
			{ LotteryItemType.CoinAdd, OnLotteryCoinAddAward },
			{ LotteryItemType.Gem, OnLotteryGemAward },
			{ LotteryItemType.IBDash, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IBDash, (int)obj, true); }},
			{ LotteryItemType.IBMoreHP, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IBMoreHP, (int)obj, true); }},
			{ LotteryItemType.IBPlane, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IBPlane, (int)obj, true); }},
			{ LotteryItemType.IPDash, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IPDash, (int)obj, true); }},
			{ LotteryItemType.IPHealHP, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IPHealHP, (int)obj, true); }},
			{ LotteryItemType.IPShield, (float obj) => { ItemClassManager.m_pIns.GetItem(ItemType.IPShield, (int)obj, true); }},
			{ LotteryItemType.Revive, OnLotteryReviveAward },
			{ LotteryItemType.ScoreAdd, OnLotteryScoreAddAward },
			{ LotteryItemType.SmallCoin, OnLotterySmallCoinAward },
		};
	}
	public void AcceptSlotReward(LotteryItemType _lotteryItem) {
		// The value is read with indexers before init runs, so LIConfigMap must hold the type and
		// its LevelEVMap must hold the current level. A type with no entry in slotAwardMap gets a
		// no-op handler.
		float slotValue = LConfig.LIConfigMap[_lotteryItem].LevelEVMap[LRunningData.LotteryLevel];
		if (null == slotAwardMap) {
			init ();
		}
		slotAwardMap.GetValueByKey (_lotteryItem, (float obj) => {}).Invoke(slotValue);
	}


	/// <summary>
	/// Returns only the bonus, not the total, using the Running values that ResetBuffFlag copies:
	/// score 1234 with a 0.15 buff gives 185, truncated from 185.1; it is 0 when the flag is off.
	/// </summary>
	public int GetScoreAddValue( int _score ) {
		if ( LBuff.RunningScoreBuffFlag )
		{
			return (int)( _score * LBuff.RunningScoreBuff );
		}
		return 0;
	}


	public int GetCoinAddValue( int _coin ) {
		if ( LBuff.RunningCoinBuffFlag ) {
			return (int)( _coin * LBuff.RunningCoinBuff );
		}
		return 0;
	}


	/// <summary>
	/// Does nothing when no LotteryView instance exists.
	/// </summary>
	public void ShowOrHideRewardList( bool _reset = false ) {
		if ( null != LotteryView.m_pIns ) {
			LotteryView.m_pIns.ShowOrHideRewardList( _reset );
		}
	}


	/// <summary>
	/// Draws until LRunningData.Use(1) fails. None is skipped. Revive is counted but its reward is
	/// not applied here. Again pays its tickets, which extend the loop, and is not counted.
	/// Example: 3 tickets drawing Gem, Again (value 1), None, Gem makes four draws and returns
	/// {Gem: 2}.
	/// </summary>
	public IDictionary<LotteryItemType, int> LotteryItemAll()
	{
		IDictionary<LotteryItemType, int> localAwardMap = new Dictionary<LotteryItemType, int>();
		while ( LRunningData.Use(1) ) {
			LotteryItemType type = this.Lottery1Item();
			if ( LotteryItemType.None == type ) {
			} else {
				if ( type != LotteryItemType.Revive )
				{
					this.AcceptSlotReward(type);
				}
				if ( LotteryItemType.Again == type ) {
					continue;
				}
				if (localAwardMap.ContainsKey(type))
				{
					localAwardMap[type] ++;
				}
				else
				{
					localAwardMap.Add(type, 1);
				}
			}
		}
		return localAwardMap;
	}


	/// <summary>
	/// Same loop as above, but it adds into the caller's map, so counts already in _map are kept
	/// and increased.
	/// </summary>
	public void LotteryItemAll(IDictionary<LotteryItemType, int> _map)
	{
		while ( LRunningData.Use(1) ) {
			LotteryItemType type = this.Lottery1Item();
			if ( LotteryItemType.None == type ) {
			} else {
				if ( type != LotteryItemType.Revive )
				{
					this.AcceptSlotReward(type);
				}
				if ( LotteryItemType.Again == type ) {
					continue;
				}
				if (_map.ContainsKey(type))
				{
					_map[type] ++;
				}
				else
				{
					_map.Add(type, 1);
				}
			}
		}
	}


}
