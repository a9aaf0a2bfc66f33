/*
 * Shop slot for permanent item upgrades. updateInfo shows the upgrade price, name, description and
 * current level, and swaps the buy controls for the full-level marker once the item is maxed.
 * Invoke_UpgradeItem either runs a scripted tutorial step for the magnet and plane items, or
 * checks funds and level through couldUpgradeItem, spends, upgrades, refreshes and plays the
 * effect. WhetherCouldUpgradeItem spends nothing and only shows the upgrade hint and bumps the
 * shared PowerupLogic counter.
 */
using UnityEngine;
using GameLogicNew.ItemLogic;

public class UpgradeItemInShop : ItemInShopBase {

	public UILabel CurLevel;
	public UILabel MaxLevel;
	public GameObject CouldUpgradeObj;

    /// <summary>
    /// couldUpgradeItem looks up every upgraded type here for its report, so each upgradable type
    /// needs an entry or the lookup throws.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, string> ItemNameMap = new System.Collections.Generic.Dictionary<int, string> 
    { 
        {(int)ItemType.ICPMagnet, "金币磁铁"} , 
        {(int)ItemType.IBRocket, "火箭推进器"},
        {(int)ItemType.ICPJump, "跳高鞋"},
       {(int)ItemType.ICPSuper, "梦想起航"},
       {(int)ItemType.IAPRecover, "恢复糖浆"},
       {(int)ItemType.IBPlane, "纸飞机"},
       {(int)ItemType.ICPSeal, "极限冲刺"},
       {(int)ItemType.ICPLottery, "百宝箱"},
       {(int)ItemType.IBClover, "四叶幸运草"}
    };

	/// <summary>
	/// base.Init is not called, so the price shown is the upgrade cost rather than the purchase
	/// cost.
	/// </summary>
	public override void Init()
	{
		updateInfo ();
		ExMethod.SetText( MaxLevel , ItemClassManager.m_pIns.GetMaxLevel( CurItemType ) );
	}

	private void updateInfo()
	{
        CurrencyTypeValuePair[] _currencyArray = ItemClassManager.m_pIns.GetCurrencyNeed4Upgrade(CurItemType);
        for (int i = 0; i < _currencyArray.Length; ++i)
        {
            int _type = (int)_currencyArray[i].CurrencyType;
            // Indexed by currency type like the base Init, but the label shows the bare value
            // without the X prefix.
            if ((int)_currencyArray[i].CurrencyValue <= 0)
            {
                CurrencyIconLst[_type].enabled = false;
                ExMethod.SetText(CurrencyValueLst[_type], string.Empty);
            }
            else
            {
                CurrencyIconLst[_type].enabled = true;
                ExMethod.SetText(CurrencyValueLst[_type], _currencyArray[i].CurrencyValue);
            }
        }
		ExMethod.SetText( ItemName , ItemClassManager.m_pIns.GetItemName ( CurItemType ) );
		ExMethod.SetText( ItemDesc , ItemClassManager.m_pIns.GetItemDesc ( CurItemType ) );
		ExMethod.SetText( CurLevel , ItemClassManager.m_pIns.GetCurLevel( CurItemType ) );
		

        if (ItemClassManager.m_pIns.IsMaxLevel(CurItemType))
		{
            ButtonObj.SetActive(false);
            CurrencyObj.SetActive(false);
            FullLevelObj.SetActive(true);
			return;
		}
	}

    private void showUpgradeEff()
    {
        // Parenting under the name label makes the fixed offset relative to this slot, and the
        // effect object is destroyed after 0.7 seconds.
        GameObject effObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_POWERUP, false);
        effObj.transform.parent = this.ItemName.gameObject.transform;
        effObj.transform.localPosition = new Vector3(-120, -24, 0 );
        GameObject.Destroy(effObj, 0.7f);
    }

	/// <summary>
	/// . upgrade this item with given itemType
	/// . check whether money is enough
	/// . update data logic
	/// </summary>
    public virtual bool Invoke_UpgradeItem()
    {
        // At dialog step 6 of the level 2 tutorial only the scripted order works: magnet first,
        // then plane. Any other click returns false without spending.
        if (LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 6)
        {
            // The magnet click calls ForceClick at the next position, marks the magnet tip as
            // shown and arms the plane step.
            if (CurItemType == (int)ItemType.ICPMagnet && !Singleton<UpgradeTutorial>.Instance.ICPMagnetTutorialTipState)
            {
                DialogManager.m_pIns.ForceClick(new Vector3(160, 495, 0), "FingerAnim");
                Singleton<UpgradeTutorial>.Instance.ICPMagnetTutorialTipState = true;
                Singleton<UpgradeTutorial>.Instance.IBPlaneTutorialTipState = true;
            }
            else if (CurItemType == (int)ItemType.IBPlane && Singleton<UpgradeTutorial>.Instance.IBPlaneTutorialTipState)
            {
                DialogManager.m_pIns.ForceClick(new Vector3(-160, 980, 0), "FingerAnim");
                Singleton<UpgradeTutorial>.Instance.IBPlaneTutorialTipState = false;
                CollectInfoManager.instance.OnSelfItemOnce("5", string.Empty);
            }
            else
            {
                return false;
            }
            // Unlike couldUpgradeItem, this path spends the upgrade cost with no funds or
            // max-level check and no usage report.
            CurrencyTypeValuePair[] _currencyArray = ItemClassManager.m_pIns.GetCurrencyNeed4Upgrade(CurItemType);
            ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray);

            ItemClassManager.m_pIns.UpgradeItem(CurItemType);

            updateInfo();
            SoundController.m_pIns.PlaySoundByName("LevelUp");

            PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
            showUpgradeEff();
            return true;
        }

        if (couldUpgradeItem(CurItemType))
		{            
			ItemClassManager.m_pIns.UpgradeItem(CurItemType);
			
			updateInfo ();

            SoundController.m_pIns.PlaySoundByName("LevelUp");

            PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
            if (CurItemType == (int)ItemType.ICPLottery)
            {
                LotteryManager.m_pIns.LRunningData.Upgrade();
            }
            showUpgradeEff();
			return true;
		}
		return false;
	}

	/// <summary>
	/// upgrade item interface
	/// </summary>
	/// <param name="_itemType"></param>
	/// <returns></returns>
	private bool couldUpgradeItem(int _itemType)
	{
		// Funds are checked before max level, and currency is spent only after both pass.
		CurrencyTypeValuePair[] _currencyArray = ItemClassManager.m_pIns.GetCurrencyNeed4Upgrade( _itemType );
		if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray))
		{
			MyDebug.LogError("Currency Not Enough To Upgrade Item: " + ItemType.GetNameByType( _itemType ) );
			return false;
		}
		if (ItemClassManager.m_pIns.IsMaxLevel( _itemType ))
		{
			MyDebug.LogError(ItemType.GetNameByType( _itemType ) + " has been Max Level!!" );
			return false;
		}
		
		ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray);
        // The report takes the first currency entry's amount and the level after the upgrade, so
        // current level 2 is reported as 3.
        int tNeedCurrency = (int)_currencyArray[0].CurrencyValue;
        CollectInfoManager.instance.OnUseItem("金币", tNeedCurrency.ToString(), "升级" + ItemNameMap[_itemType], ItemClassManager.m_pIns.GetCurLevel(_itemType) + 1 + string.Empty);
		return true;
	}
    public bool WhetherCouldUpgradeItem()
    {
        if (ItemClassManager.m_pIns.IsMaxLevel(CurItemType))
        {
            CouldUpgradeObj.SetActive(false);
            return false;
        }

        CurrencyTypeValuePair[] _currencyArray = ItemClassManager.m_pIns.GetCurrencyNeed4Upgrade(CurItemType);
        if (!ExMethod.IsCurrencyEnoughNoPop(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray))
        {
            CouldUpgradeObj.SetActive(false);
            return false;
        }
        CouldUpgradeObj.SetActive(true);
        // The counter is only ever increased here, so each call on an affordable slot adds one
        // more.
        ++Singleton<PowerupLogic>.Instance.CouldUpgradeItemNumbers;
        return true;
    }
}
