/*
 * Shortage tip for gold or the other currency. For gold it offers a gem-to-coin exchange when the
 * player holds enough gems; otherwise it offers the smallest gem shop item covering the gem
 * shortfall. For the other currency it offers the shop item covering the full cost. logic picks
 * that item, stores its amount and price in costNum and costPrice, and writes it to
 * popPackageLogic.curBuyIndex.
 */
using UnityEngine;

public class NeedMoreCoinCandyTip : MonoBehaviour 
{
    private PopPackageLogic popPackageLogic;

    public TweenScale NeedMoreCoinCandyTween;
	public UnityEngine.GameObject[] CoinOrCandy;
	public UnityEngine.GameObject DesObj;
	public UILabel NeedNumber;
	public UILabel text_Tips;
	public UILabel text_Money;
	public UnityEngine.GameObject BuyGemIAPBtn;
    public UnityEngine.GameObject GemExCoinDes_Obj;
    public UnityEngine.GameObject GemExCoinBtn;
    public UILabel GemNum_Text;
    public UILabel CoinNum_Text;
    public UnityEngine.Transform CandyNoButtonObj;
    public UnityEngine.GameObject BuyGemIAPDes_Obj;
    public UILabel BuyGemNum_Text;
    public UILabel BuyGemPrice_Text;
    public UnityEngine.GameObject PigADObj;

    /// <summary>
    /// Amount and price of the shop item chosen by the last logic call; the labels read them right
    /// after that call.
    /// </summary>
    private int costNum;
    private float costPrice;

    // 初始化
    public void Init(PopPackageLogic _popPackageLogic)
    {
        this.popPackageLogic = _popPackageLogic;
    }

    // 显示
    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            NeedMoreCoinCandyTween.PlayForward();
        }
    }

	public void Invoke_GetMoreCoinCandyYES()
    {
        popPackageLogic.Invoke_GetMoreCoinCandyYES();
    }

    public void Invoke_GetMoreCoinCandyNO()
    {
        popPackageLogic.Invoke_GetMoreCoinCandyNO();
    }

    public void Invoke_GemExCoin()
    {
        popPackageLogic.Invoke_GemExCoin();
    }
    
    public void ShowNeedMoreCoinCandy(CURRENCY_TYPE _type, int _curCost, int _needGems, int _coinNum, bool _beIn360Model)
    {
        BuyGemIAPDes_Obj.SetActive(false);
        GemExCoinBtn.SetActive(false);
        BuyGemIAPBtn.SetActive(true);
        // The default layout is restored on every call because the branches below move these
        // buttons and show the pig ad.
        CandyNoButtonObj.localPosition = new Vector3(-119.7f, -82.8f, 0f);
        BuyGemIAPBtn.transform.localPosition = new Vector3(91f, -79f, 0f);
        GemExCoinBtn.transform.localPosition = new Vector3(79f, -82.8f, 0f);
        PigADObj.SetActive(false);

        if (CURRENCY_TYPE.GOLD == _type)
        {
            text_Tips.SetText("好可惜，金币不够了……");
            DesObj.SetActive(false);
            GemExCoinDes_Obj.SetActive(true);
            
            int checkNum = _needGems;
            // NeedExchangeCoin is set only on the gold path.
            popPackageLogic.NeedExchangeCoin = true;
            CurrencyTypeValuePair[] currencyTypeValuePairArr = new CurrencyTypeValuePair[]
            {
                 new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, checkNum)    
            };
            // Enough gems: show the exchange button with the gem cost and the coin amount, and
            // hide the purchase offer.
            if(GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnoughNoPop(currencyTypeValuePairArr))
            {
				GemNum_Text.SetText(checkNum);
                CoinNum_Text.SetText(_coinNum);
                GemExCoinBtn.SetActive(true);
                BuyGemIAPBtn.SetActive(false);
                BuyGemIAPDes_Obj.SetActive(false);
                CandyNoButtonObj.localPosition = new Vector3(-119.7f, -82.8f, 0f);
                GemExCoinBtn.transform.localPosition = new Vector3(79f, -82.8f, 0f);
            }
            else
            {
				GemNum_Text.SetText(checkNum);
                // Shortfall equals gems needed minus gems held; needing 50 with 20 held sizes the
                // pack for 30. The held value is cast to int first.
                checkNum = checkNum - (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
                logic(checkNum, PayType.Item9, PayType.Item11, _type);
                CoinNum_Text.SetText(_coinNum);
                BuyGemIAPDes_Obj.SetActive(true);
                BuyGemNum_Text.SetText("棒棒糖不足，是否购买" + this.costNum + "棒棒糖？");
                BuyGemPrice_Text.SetText("仅需￥" + this.costPrice.ToString("f2"));
                GemExCoinBtn.SetActive(false);
                BuyGemIAPBtn.SetActive(true);
				// The pig ad shows only when the price is at least 6 and the local key
				// FirstBuy6RMBGem reads 0, which is also its default; the buttons then drop to
				// y=-383 instead of -199.
				if(costPrice >= 6.0f && LocalInfoLogic.m_pIns.GetInt("FirstBuy6RMBGem", 0) == 0)
                {
                    PigADObj.SetActive(true);
                    BuyGemIAPBtn.transform.localPosition = new Vector3(91f, -383f, 0f);
                    GemExCoinBtn.transform.localPosition = new Vector3(91f, -383f, 0f);
                    CandyNoButtonObj.localPosition = new Vector3(-119.7f, -383f, 0f);
                }
                else
                {
					BuyGemIAPBtn.transform.localPosition = new Vector3(91f, -199f, 0f);
                    GemExCoinBtn.transform.localPosition = new Vector3(91f, -199f, 0f);
                    CandyNoButtonObj.localPosition = new Vector3(-119.7f, -200.8f, 0f);	
                }
            }

            gameObject.SetActive(true);
            NeedMoreCoinCandyTween.PlayForward();
        }
        else
        {
                DesObj.SetActive(true);
                GemExCoinDes_Obj.SetActive(false);
                DesObj.transform.localPosition = new Vector3(-75.77515f, 17.99927f, 0f);
                // The non-gold path sizes the pack on the full cost, not on a shortfall.
                logic(_curCost, PayType.Item9, PayType.Item11, _type);
                // Index 1 of CoinOrCandy is the one shown for this currency.
                CoinOrCandy[0].SetActive(false);
                CoinOrCandy[1].SetActive(true);
                text_Tips.SetText("好可惜，棒棒糖不够了……");
				if(costPrice >= 6.0f && LocalInfoLogic.m_pIns.GetInt("FirstBuy6RMBGem", 0) == 0)
                {
                    PigADObj.SetActive(true);
                }
                text_Money.SetText("￥" + this.costPrice.ToString("f2"));
                NeedNumber.SetText(costNum);
                
                gameObject.SetActive(true);
                NeedMoreCoinCandyTween.PlayForward();
        }

    }

    /// <summary>
    /// Scans shop items Item9 to Item11 in enum order and stops at the first whose Value covers
    /// _curCost; if their values were 60, 300 and 680, a cost of 100 stops at Item10.
    /// </summary>
    private void logic(int _curCost, PayType _dwonLimit, PayType _upperLimit, CURRENCY_TYPE _type)
    {
        int payType = (int)_dwonLimit;
        for (; payType <= (int)_upperLimit; ++payType)
        {
            if (_curCost <= PayManager.m_pIns.ShopItemMap[(PayType)payType].Value)
            {
                break;
            }
        }
        
        PayType cs;
        // When no item in the range covers the cost, it falls back to Item16 if _type is the
        // enum's zero value, otherwise to Item17.
        if (payType > (int)_upperLimit)
        {
            cs = _type == 0 ? PayType.Item16 : PayType.Item17;
        }
        else
        {
            cs = (PayType)payType;
        }

        costNum = PayManager.m_pIns.ShopItemMap[cs].Value;
        popPackageLogic.curBuyIndex = cs;
        // The price comes from PGIAPManager's payInfo, indexed by the chosen PayType's integer
        // value.
        costPrice = (float)PGIAPManager.sharedInstance.payInfo[(int)cs].cash;
    }

}
