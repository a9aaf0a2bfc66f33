/*
 * Shop item entries fill their cost, name and description from ItemClassManager for CurItemType,
 * and handle purchases. couldBuyIPItem checks the player's currency and item cap, deducts the cost
 * and reports the purchase to CollectInfoManager.
 */
using UnityEngine;

public abstract class ItemInShopBase : MonoBehaviour {

    /// <summary>
    /// item type
    /// </summary>
    public int CurItemType;

    public CurrencyTypeValuePair[] CurrencyNeed;

    public System.Collections.Generic.List<UISprite> CurrencyIconLst;

    public System.Collections.Generic.List<UILabel> CurrencyValueLst;


    public UILabel ItemName;
    public UILabel ItemDesc;

    public GameObject ButtonObj;
    public GameObject CurrencyObj;

    public GameObject FullLevelObj;

    private int tNeedCurrency;

	public virtual void Init()
	{
        CurrencyNeed = ItemClassManager.m_pIns.GetCurrencyNeed4Purchase(CurItemType);
        for (int i = 0; i < CurrencyNeed.Length; ++i)
		{
            // The currency type is used as the index into both UI lists, so their entries must be
            // ordered by currency type value.
            int index = (int)CurrencyNeed[i].CurrencyType;
            // A cost of zero or less hides that currency's icon and blanks its label; a cost of 30
            // shows "X30".
            if ((int)CurrencyNeed[i].CurrencyValue <= 0)
			{
				CurrencyIconLst[index].enabled = false;
                ExMethod.SetText( CurrencyValueLst[index] , string.Empty );
            }
            else
			{
				CurrencyIconLst[index].enabled = true;
				ExMethod.SetText ( CurrencyValueLst[index] , "X" + CurrencyNeed[i].CurrencyValue );
			}
		}          
		ExMethod.SetText( ItemName , ItemClassManager.m_pIns.GetItemName ( CurItemType ) );
		ExMethod.SetText( ItemDesc , ItemClassManager.m_pIns.GetItemDesc ( CurItemType ) );
		
	}

	/// <summary>
	/// buy item
	/// </summary>
	/// <param name="_itemType"></param>
	/// <param name="_itemNum"></param>
	/// <returns></returns>
    protected virtual bool couldBuyIPItem(int _itemType, int _itemNum = 1)
	{		
		CurrencyTypeValuePair[] _currencyArray = ItemClassManager.m_pIns.GetCurrencyNeed4Purchase( _itemType , _itemNum );
		
		// Fails if the player can't pay, or if the held count plus _itemNum would go over
		// ItemRunning.MaxItemCount.
		if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray)
		    || ItemClassManager.m_pIns.GetItemSurplusNumber(_itemType) + _itemNum > ItemRunning.MaxItemCount)
		{
			return false;
		}
		
		// Currency is deducted only after both checks pass.
		ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _currencyArray);

        // Each pass overwrites tNeedCurrency, so only the last currency's cost is reported.
        for (int i = 0; i < _currencyArray.Length; ++i)
            tNeedCurrency = (int)_currencyArray[i].CurrencyValue;

        string itemName = string.Empty;
        switch (_itemType)
        {
            case 1000:
                itemName = "火箭推进器";
                break;
            case 1001:
                itemName = "恢复糖浆";
                break;
            case 1002:
                itemName = "防御护盾";
                break;
            default:
                itemName = "未知道具";
                break;
        }
        // The reported count is always "1", whatever _itemNum is.
        CollectInfoManager.instance.OnUseItem("棒棒糖", tNeedCurrency.ToString(), "游戏中道具_"+itemName, 1 + string.Empty);

		return true;
	}
}
