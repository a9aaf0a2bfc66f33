/*
 * Runs the panel shown before a run starts. On Awake it stores itself as the static instance, fits
 * the background and currency widgets, and hands its magic box effect to MagicBoxManager. It shows
 * how many of three start-of-run items the player holds, and lets the player buy one more of each.
 * Each purchase goes through couldBuyIBItem, which checks the cost and the item cap and takes the
 * currency before the caller adds the item and updates its label. Starting a game resets lantern,
 * level and PK state, then shows the main panel with the pause panel pushed.
 */
using UnityEngine;
using System.Collections;
using GameLogicNew;
using GameLogicNew.ItemLogic;

public class ItemBeginPanelLogic : BaseWin
{
	/// <summary>
	/// Null until this panel's Awake runs; other scripts reach the panel through it.
	/// </summary>
	public static ItemBeginPanelLogic m_pIns = null;

	void Awake()
	{
		m_pIns = this;
		MagicBoxManager.m_pIns.SetMagicBoxEffect(magicBoxEffect);
		UIBackgroundFit.AdaptiveBG(BG);
		UIBackgroundFit.AdaptiveCoinGem(goldObj);
		UIBackgroundFit.AdaptiveCoinGem(candyObj);
	}

	public void Invoke_StartGame()		//开始游戏
	{
		ServerControl.m_pIns.ReCheckVersion();
        // Seeds this run's lantern count from the persisted lantern collection, truncated to int
        // by the cast.
        Singleton<LanternLogic>.Instance.curRuningLanternNums=(int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount;
		QinZiLogic.m_pIns.QinZiGameStart();
		Singleton<LevelTargetManager>.Instance.IsInLevelModel=false;
		// PK mode sets the road distance and runner state for the role; otherwise the road
		// settings are restored and any existing progress bar is put into its non-PK state.
		if(PKRunningLogic.m_pIns.BeInPKModel)
		{
			PKRunningLogic.m_pIns.SetRoadDistance();
			PKRunningLogic.m_pIns.SetRoadNum2Change();
			RoleControl.m_pIns.PKGameSet();
			RoleControl.m_pIns.PKGameStart();
		}
		else
		{
			PKRunningLogic.m_pIns.RestoreRoadNum2Change();
			// The progress bar's own instance may not exist yet, so it is checked before use.
			if(PKProgressbar.m_pIns!=null)
				PKProgressbar.m_pIns.NonePKInit();
		}
		SoundPlayerController.m_pIns.FadeSoundByType(string.Empty);
		CameraController.m_pIns.CharacterPanelRoleResetCamera();
		GameUIController.m_pIns._invoke_StartGame ();
		UILogic.m_pIns.BringIn(PANEL_NAME.MAIN_PANEL);
		UILogic.m_pIns.PushPanel (PANEL_NAME.PAUSE_PANEL);
		CharacterManager.m_pIns.HideAll();
		MainPanelLogic.m_pIns.InitShow();
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	#region 
	[SerializeField]
	GameObject goldObj;
	[SerializeField]
	GameObject candyObj;
	
	[SerializeField]
	UISprite BG;
	
	#region BeginItem
	/// <summary>
	/// Expects at least three labels, indexed 0 = IBPlane, 1 = IBMoreHP and 2 = IBDash; this order
	/// differs from the field order below.
	/// </summary>
	public UILabel[] SurplusNumber;
	
	public BeginItemInShop IBMoreHPInShop;
	public BeginItemInShop IBDashInShop;
	public BeginItemInShop IBPlaneInShop;
	
	public void RefreshSurplusNumber()
	{
		SurplusNumber [0].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBPlane));
		SurplusNumber [1].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBMoreHP));
		SurplusNumber [2].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBDash));
	}
	
	public void Invoke_BuyIBPlane()
	{
		if(couldBuyIBItem(ItemType.IBPlane))
		{
			// Currency was already taken inside couldBuyIBItem, so this only adds the one item and
			// updates label 0.
			ItemClassManager.m_pIns.GetItem(ItemType.IBPlane, 1,false);
			SurplusNumber[0].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBPlane));
			CollectInfoManager.instance.FinishBuyItem("IBPlane");
			CollectInfoManager.instance.OnUseItem("金币","1000","购买梦想起航",1+"");
		}
	}
	
	public void Invoke_BuyIBMoreHP()
	{
		
		if(couldBuyIBItem(ItemType.IBMoreHP))
		{
			ItemClassManager.m_pIns.GetItem(ItemType.IBMoreHP, 1,false);
			SurplusNumber[1].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBMoreHP));
			CollectInfoManager.instance.FinishBuyItem("IBMoreHP");
			CollectInfoManager.instance.OnUseItem("金币","1000","购买爱心鼓励",1+"");
		}
	}
	
	public void Invoke_BuyIBDash()
	{
		if(couldBuyIBItem(ItemType.IBDash))
		{
			ItemClassManager.m_pIns.GetItem(ItemType.IBDash, 1,false);
			SurplusNumber[2].SetText(ItemClassManager.m_pIns.GetItemSurplusNumber(ItemType.IBDash));
			CollectInfoManager.instance.FinishBuyItem("IBDash");
			// The analytics event for Dash records 2000 gold, where the two other items record
			// 1000.
			CollectInfoManager.instance.OnUseItem("金币","2000","购买极限冲刺",1+"");
		}
	}
	#endregion
	#region utils
	/// <summary>
	/// Refuses the purchase if the cost isn't covered or if owned plus requested would pass
	/// MaxItemCount. For example, owning MaxItemCount and asking for 1 is refused. On refusal it
	/// plays the button sound and changes nothing; on success it spends the currency and plays the
	/// pickup sound.
	/// </summary>
	bool couldBuyIBItem(int _itemType,int _itemNum=1)
	{
		var currencyNeed=ItemClassManager.m_pIns.GetCurrencyNeed4Purchase(_itemType,_itemNum);
		if(!GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(currencyNeed)
		   || ItemClassManager.m_pIns.GetItemSurplusNumber(_itemType) + _itemNum > ItemRunning.MaxItemCount)
		{
			MyDebug.LogError("Currency Not Enough To Buy "+_itemNum+" Item(s)");
			SoundController.m_pIns.PlaySoundByName("Button");
			return false;
		}
		GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(currencyNeed);
		SoundController.m_pIns.PlaySoundByName("GetProp");
		return true;
	}
	#endregion
	#endregion
	#region TotalInfo
	public UILabel TotalCoinsTxt;
	public UILabel TotalGemsTxt;
	
	public void InitShow()
	{
		IBMoreHPInShop.Init();
		IBDashInShop.Init();
		IBPlaneInShop.Init();
		MagicBoxManager.m_pIns.ShowSetting();
	}
	
	/// <summary>
	/// Sets both labels from the current values, then subscribes handlers to keep them current;
	/// each call adds another pair of handlers.
	/// </summary>
	public void BindCurStatisticsInfoShow(System.Collections.Generic.IDictionary<CURRENCY_TYPE,CurrencyTypeValuePair> _currencyInfoMap)
	{
		TotalCoinsTxt.SetText(_currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
		TotalGemsTxt.SetText(_currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
		_currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange+=((int _currencyValue)=>{TotalCoinsTxt.SetText(_currencyValue);});
		_currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange+=((int _currencyValue)=>{TotalGemsTxt.SetText(_currencyValue);});
	}
	#region magicBox
	[SerializeField]
	GameObject magicBoxEffect;
	#endregion
	#region addCoinOrCand
	public void Invoke_AddCoin()
	{
		UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
		// Pushes this panel while the powerups panel opens on its gold option.
		UILogic.m_pIns.PushPanel(PANEL_NAME.ITEMBEGIN_PANEL);
		PowerupsPanelLogic.m_pIns.InitShow();
		PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Gold);
	}
	
	public void Invoke_AddCandy()
	{
		UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.ITEMBEGIN_PANEL);
		PowerupsPanelLogic.m_pIns.InitShow();
		PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
	}
	#endregion
	#endregion
	
	/// <summary>
	/// Counts are re-read on every enable, so changes made while the panel was hidden show.
	/// </summary>
	void OnEnable()
	{
		RefreshSurplusNumber();
	}
	
	public void Invoke_BringLastPanelIn()
	{
		UILogic.m_pIns.BringLastPanelIn();
	}
	
	public void Invoke_PrewarAnswer()
	{
			// Delegates the random magic box roll to MagicBoxManager.
			MagicBoxManager.m_pIns.Invoke_RandomMB();
	}
}
