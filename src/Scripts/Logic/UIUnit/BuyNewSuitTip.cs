/*
 * Shows the buy-suit popup. It fills in the suit's name, icon, description and price, then checks
 * whether the player's currency covers the price. If it does not and the price is in gems, it
 * shows a real-money offer sized by SuitCharacterPanel.GetSuitPay for the shortfall. It also
 * records which payment option was chosen. Init must run first, because both the shortfall lookup
 * and the buy and close buttons go through the stored SuitCharacterPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyNewSuitTip : MonoBehaviour
{
    public GameObject BuySuitCandyNotEnoughObj;
	public GameObject BuySuitCandyEnoughObj;
	public UILabel SuitTxt;
	public UISprite SuitIcon;
	public UILabel SuitSpecialEff;
	public UILabel CandyNum;
	public UILabel BuySuitNeedCandyToBuy;
	public UILabel CandyTxt;
	public UISprite BuySuitCurrencyIcon;
    public GameObject PigADObj;
    public Transform NoButtonObj;

    private SuitCharacterPanel suitCharacterPanel;
    public NGUIButton BuyButton;

    private bool needExchange;

	/// <summary>
	/// Also registers this popup's currency icon with SuitPreviewLogic's icon list.
	/// </summary>
	public void Init (SuitCharacterPanel _suitCharacterPanel)
	{
		suitCharacterPanel = _suitCharacterPanel;
		SuitPreviewLogic.m_pIns.CurrencyIconLst.Add (BuySuitCurrencyIcon);
	}

    public void ShowBuyNewSuitPop(string _roleName, Cloth _suitInfo, IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap) 
	{
        this.gameObject.SetActive(true);
        // Resets the button positions each time, because the pig-ad branch below moves them lower.
        BuyButton.transform.localPosition = new Vector3(97, -119, 0);
        NoButtonObj.localPosition = new Vector3(-133, -212, 0);
        PigADObj.SetActive(false);

        int _curSuitCandyNum = 0;
        CURRENCY_TYPE _currencyType = CURRENCY_TYPE.GEM;   
        SuitTxt.SetText(_suitInfo.ClothName);
        // Suits whose role type is 6 or above take their icon from the holiday atlas.
        SuitIcon.SetAtlas(Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(_suitInfo.ClothType) >= 6 ? ATLAS_TYPE.HOLIDAY_UI : ATLAS_TYPE.UI_1);
        SuitIcon.spriteName = "Big_" + _suitInfo.ClothType;
        SuitSpecialEff.SetText(_suitInfo.ClothDesc + "!");
        _curSuitCandyNum = _suitInfo.PriceValue;
		_currencyType = _suitInfo.PriceType;
        CandyNum.SetText("x" + _curSuitCandyNum);


        // This turns the price into the shortfall. For a price of 50 with 20 owned, it becomes 30,
        // which is what GetSuitPay is asked to cover.
        _curSuitCandyNum -= (int)_currencyInfoMap[_currencyType].CurrencyValue;
        if (ExMethod.IsCurrencyEnoughNoPop(_currencyInfoMap, new CurrencyTypeValuePair(_suitInfo.PriceType,_suitInfo.PriceValue)))
		{
            BuySuitCandyNotEnoughObj.SetActive(false);
            BuySuitCandyEnoughObj.SetActive(true);
        }
        else
        {

            BuySuitCandyNotEnoughObj.SetActive(true);
            BuySuitCandyEnoughObj.SetActive(false);

            int _couldGetCandy = 0;
			int _needMoney = 0;
			if (_currencyType == CURRENCY_TYPE.GEM) 
			{
				_couldGetCandy = suitCharacterPanel.GetSuitPay (_curSuitCandyNum).CouldGetCandy;
				_needMoney = suitCharacterPanel.GetSuitPay (_curSuitCandyNum).NeedMoney;
				suitCharacterPanel.curBuyIndex2Suit = suitCharacterPanel.GetSuitPay (_curSuitCandyNum).PayTypeNum;
                BuySuitNeedCandyToBuy.SetText("棒棒糖不足，是否花费￥" + _needMoney + "购买");
                CandyTxt.SetText(_couldGetCandy);
                BuySuitCurrencyIcon.width = 27;
                BuySuitCurrencyIcon.height = 35;
                // The ad appears only when the offer costs at least 6 and the local
                // "FirstBuy6RMBGem" flag is still 0. The buttons then move down to make room.
                if (_needMoney >= 6 && LocalInfoLogic.m_pIns.GetInt("FirstBuy6RMBGem", 0) == 0)
                {
                    PigADObj.SetActive(true);
                    BuyButton.transform.localPosition = new Vector3(97, -275, 0);
                    NoButtonObj.localPosition = new Vector3(-133, -375, 0);
                }
            }
			else 
			{
				// For non-gem prices, only the not-enough objects are shown, with no offer text
				// filled in.
				Debug.LogError ("!!! Buy Suit Use Gold !!!!!!");
			}
		}
		rebindOnClick (_currencyType);
	}

    private void rebindOnClick(CURRENCY_TYPE _currencyType)
    {
        // Clears the click list before adding, so reopening the popup leaves a single buy handler.
        BuyButton.onClick.Clear();
		BuyButton.onClick.Add (new EventDelegate (this, "Invoke_BuyNewSuitBtn"));
	}

    private void Invoke_GetExCoinEnough()
    {
		PopPackageLogic.m_pIns.Invoke_GemExCoin4Suit ();
		this.gameObject.SetActive (false);
    }
    private void Invoke_GetExCoinNotEnough()
    {
		// Sets the exchange flag before asking for more currency, so PopPackageLogic knows the
		// request came from a coin exchange.
		PopPackageLogic.m_pIns.NeedExchangeCoin = true;
		PopPackageLogic.m_pIns.Invoke_GetMoreCoinCandyYES ();
		this.gameObject.SetActive (false);
    }

    public void Invoke_BuyNewSuitBtn()
    {
        suitCharacterPanel.Invoke_BuyNewSuitBtn();
        this.gameObject.SetActive(false);
    }

    public void Invoke_CloseBuyNewSuitPop()
    {
		// Closing cancels the pending suit purchase. If the suit was shown just before a game
		// start, the game starts anyway.
		suitCharacterPanel.BuySuitIAP = false;
		if (CharacterPanelLogic.m_pIns.ShowCurSuitBeforeStartGame) {
			CharacterPanelLogic.m_pIns.Invoke_StartGame ();
		}

        this.gameObject.SetActive(false);
    }

    public void Show(bool _state)
    {
        this.gameObject.SetActive(_state);
    }
}
