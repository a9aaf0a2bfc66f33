/*
 * Drives the purchase popups for unlocking a hero and buying its outfits. It spends in-game
 * currency when the player has enough, and otherwise starts a real-money purchase or a gem-to-coin
 * exchange. GetCurrencyNotEnoughtStr must run before the "not enough" handlers. It records whether
 * a coin exchange is needed, the coin amount and the chosen pay type, and the handlers read those
 * fields later. ShowUnlockNewRolePop and ShowBuyNewSuitPop fill role, clothInfo and suit, which
 * the buy handlers then act on. The popup objects are built lazily on first use and receive this
 * panel through Init.
 */
using Io;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuitCharacterPanel : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it stays null until the component has awakened.
	/// SuitManager.UnlockOneSuit reads it without a null check.
	/// </summary>
	public static SuitCharacterPanel m_pInstance = null;

	/// <summary>
	/// One pay tier: the money charged, the candy granted, the purchase type passed to the pay
	/// plugin, and a number stored alongside.
	/// </summary>
	public struct SuitPayStru
	{
		public int NeedMoney;
		public int CouldGetCandy;
		public PayType ThePayType;
		public int PayTypeNum;

		public SuitPayStru(int _needMoney,int _couldGetCandy,PayType _payType,int _payTypeNum)
		{
			this.NeedMoney = _needMoney;
			this.CouldGetCandy = _couldGetCandy;
			this.ThePayType = _payType;
			this.PayTypeNum = _payTypeNum;
		}
	}


	UnlockNewRoleTip _unlockNewRoleTip = null;

	/// <summary>
	/// Registers the "BuyNewHeroTip" popup on first access and calls Init(this) once, then returns
	/// the same object on later calls.
	/// </summary>
	public UnlockNewRoleTip unlockNewRoleTip
	{
		get
		{
			if(null == this._unlockNewRoleTip)
			{
				this._unlockNewRoleTip = PopPackageLogic.m_pIns.RegistTip <UnlockNewRoleTip>("BuyNewHeroTip");
				_unlockNewRoleTip.Init(this);
			}
			return this._unlockNewRoleTip;
		}
	}

	/// <summary>
	/// Four tiers keyed 1 to 4 and ordered by price. GetSuitPay selects a key, and the
	/// exchange-index branch in Invoke_BuyNewRoleNotEnough uses the same order (0 to 3).
	/// </summary>
	static readonly IDictionary<int, SuitPayStru> SuitPayMap = new Dictionary<int, SuitPayStru>
	{
		{ 1, new SuitPayStru(5, 20 , PayType.Item9 , 9 )},
		{ 2, new SuitPayStru(15, 100 , PayType.Item10 , 10 )},
		{ 3, new SuitPayStru(20, 150 , PayType.Item11 , 11 )},
		{ 4, new SuitPayStru(30, 250 , PayType.Item23 , 17 )},
	};



	[HideInInspector]
	public CurrencyTypeValuePair[] buyTwoCurrency;

	private Cloth clothInfo;//角色服饰信息对象
	private int role;//装备角色索引


	private bool enoughExchangTwo;

	private int curNeedCoin4Role = 0;
	/// <summary>
	/// Cast straight to PayType in Invoke_BuyNewSuitBtn when the player cannot afford an outfit.
	/// </summary>
	public int curBuyIndex2Suit = 0;//表示用几块钱申购CandyCoin的标志位
	/// <summary>
	/// Pay type for the combined role-and-outfit purchase, set by GetCurrencyNotEnoughtStr when
	/// _isBuyRole is false.
	/// </summary>
	private  PayType curBuyIndex2Two = PayType.Item9;//申购选择标识
	/// <summary>
	/// Pay type for the role-only purchase, set by GetCurrencyNotEnoughtStr when _isBuyRole is
	/// true.
	/// </summary>
	private  PayType curBuyIndex2Role = PayType.Item9;//申购选择标识
	public int curNeedCoin4Two = 0;
	public bool m_bIsBuying = false;//是否 正在购买
	public bool PurchaseBothRoleAndCloth = false;
	private bool buy2ExchangeRole = false;//是否 购买两个的时候需要兑换角色
	public bool Buy2ExchangeRole
	{
		get{ return buy2ExchangeRole;}
		set{ buy2ExchangeRole = value;}
	}
	public bool BuySuitIAP = false;

	private int tNeedCurrency;
	private int ttNeedCurrency;

	/// <summary>
	/// 根据所需棒棒糖数量获取计费点
	/// </summary>
	public SuitPayStru GetSuitPay(int curNeedGem)
	{
		// The tier is picked by upper bound, and zero or negative counts fall into the first tier.
		// For example, 120 passes the first two checks and lands in tier 3 (20 money, 150 candy,
		// Item11); anything above 150 gets tier 4.
		if(curNeedGem <= 20)
		{			
			return SuitPayMap.GetValueByKey(1,new SuitPayStru());
		}
		else if(curNeedGem > 20 && curNeedGem <= 100)
		{			
			return SuitPayMap.GetValueByKey(2,new SuitPayStru());
		}
		else if(curNeedGem > 100 && curNeedGem <= 150)
		{			
			return SuitPayMap.GetValueByKey(3,new SuitPayStru());
			
		}
		
		else
		{			
			return SuitPayMap.GetValueByKey(4,new SuitPayStru());
		}
	}


	private void Awake ()
	{
		// Lets static callers such as SuitManager reach this panel.
		m_pInstance = this;
	}


	#region 刷新要切换的角色

	public void SwitchRole (int _roleType)
	{
		this.role = _roleType;
	}

	#endregion

	#region 购买要解锁新角色

	/// <summary>
	/// Prepares the role-unlock popup with the role's SECOND outfit. It throws if _role has no
	/// entry in RoleNameMap.
	/// </summary>
	public void ShowUnlockNewRolePop (int _role)
	{
		//刷新角色索引
		this.role = _role;
		this.clothInfo=Singleton<ClothInfo>.Instance.GetClothInfo(_role,CLOTH_INDEX_TYPE.SECOND);

		//展示新角色解锁界面
		this.unlockNewRoleTip.ShowUnlockNewRolePop(_role,this.RoleNameMap[_role],this.clothInfo);
	}
	#endregion

	public IDictionary<int,string> RoleNameMap = new Dictionary<int,string> () 
	{ 
		{ 1, "大头儿子"},
		{ 2, "小头爸爸"},
		{ 3, "围裙妈妈"},
		{ 4, "棉花糖"},
		{ 5, "小明"},
		{ 6, "美仙老师"},
		{ 7, "铁面侠"},
		{ 8, "熊猫嘟嘟"},
	};


	#region 购买兑币不足

	/// <summary>
	/// 显示钻石不够的弹窗
	/// </summary>
	public void Invoke_CandyNotEnoughBuyBtn ()
	{
		PurchaseBothRoleAndCloth = true;
		Buy2ExchangeRole = false;
		m_bIsBuying = false;
		// needExchange is true only after GetCurrencyNotEnoughtStr was called with GOLD. It is
		// cleared here so the gem-to-coin exchange runs once, sized from curNeedCoin4Two.
		if (needExchange) {
			needExchange = false;
			PowerupsPanelLogic.m_pIns.GemExchangeCoin4SuitAbout (getNeedGemIAP (curNeedCoin4Two));
		}
		// After any exchange, the currencies are checked again. If they now cover buyTwoCurrency
		// the purchase completes at once; otherwise the plugin purchase starts and m_bIsBuying
		// stays true.
		if (ExMethod.IsCurrencyEnoughForDT (GameRunningData.m_pIns.CurrencyInfoMap, this.buyTwoCurrency)) {
			Invoke_CandyEnoughBuyBtn ();
		} else {
			m_bIsBuying = true;
			PayManager.m_pIns.callPluginPurchase (curBuyIndex2Two,null,null);
			//播放点击音效
			SoundController.m_pIns.PlaySoundByName ("Button");
		}
	}

	#endregion

	#region 玩家用钻石购买，钻石足够

	/// <summary>
	/// 显示钻石大于购买时候的弹窗
	/// </summary>
	public void Invoke_CandyEnoughBuyBtn ()
	{
		//解锁并上装!!
		PurchaseBothRoleAndCloth = true;
		Buy2ExchangeRole = false;
		ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap,this.buyTwoCurrency);
		// The hero is marked ACTIVE before ActiveHero and the success handling run.
		GameRunningData.m_pIns.LoadedHeroInfoMap [role].RoleRunningInfoObj.ChangeState (HERO_STATE.ACTIVE);
		GameRunningData.m_pIns.ActiveHero (role);
		PopPackageLogic.m_pIns.HandRoleSucesss (role);
		//购买收集限量
		CollectInfoManager.instance.UnlockRole (role);
		
		// Each pass overwrites tNeedCurrency, so only the last pair's value reaches the usage log
		// below.
		for (int i = 0; i<this.buyTwoCurrency.Length; i++) {
			tNeedCurrency = (int)this.buyTwoCurrency [i].CurrencyValue;
		}

		//每次购买
		string buyNewRole = RoleNameMap [role] + "的" + Singleton<ClothInfo>.Instance.GetClothInfo (role, CLOTH_INDEX_TYPE.SECOND).ClothName;
		CollectInfoManager.instance.OnUseItem ("棒棒糖", this.tNeedCurrency.ToString (), "角色+服装" + buyNewRole, 1 + "");
		

		
		//选取角色(自己的)
		CollectInfoManager.instance.OnSelfItem ("12", RoleNameMap [role]);
		//检测是否换上了所买角色!!
		if (Singleton<SuitManager>.Instance.PreviewSuit (role) != CLOTH_INDEX_TYPE.SECOND) {
			// Switches the preview to the SECOND outfit only if it is not already shown.
			SuitPreviewLogic.m_pIns.AutomaticPreview (CLOTH_INDEX_TYPE.SECOND);
		}
		

		// UnlockOneSuit also dresses the outfit in SuitManager. The current model is then changed
		// and re-rendered so the scene matches the saved state.
		Singleton<SuitManager>.Instance.UnlockOneSuit (role, CLOTH_INDEX_TYPE.SECOND);
		RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager> ().ChangeSuit (CLOTH_INDEX_TYPE.SECOND);
		RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender ();
		SuitPreviewLogic.m_pIns.UpdateSuitAboutShow (role, CLOTH_INDEX_TYPE.SECOND);
	}

	public void Invoke_BuyNewRoleEnough ()
	{
		
		//解锁并上装!!
		PurchaseBothRoleAndCloth = false;
		Buy2ExchangeRole = false;
		// The unlock cost is computed per role and spent in full. ttNeedCurrency below keeps only
		// the last pair's value, as in the combined purchase.
		CurrencyTypeValuePair[] pairArr = GameRunningData.m_pIns.ComputeUnlockNeed (role);
		ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap,pairArr);


		GameRunningData.m_pIns.LoadedHeroInfoMap [role].RoleRunningInfoObj.ChangeState (HERO_STATE.ACTIVE);

		//购买收集限量
		for (int i = 0; i<pairArr.Length; i++) {
			ttNeedCurrency = (int)pairArr [i].CurrencyValue;
		}

		NewRoleConfig roleConfig = RolePropertyManager.m_pIns.GetRoleConfig (role);
		// Chips still missing for this role. For example, 30 required and 12 owned gives 18. The
		// extra log entry is written only when some chips are already owned.
		int buyChipCount = (int)((Int)roleConfig.ChipCountNeed - GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap [roleConfig.RoleChip].ItemCount);
		//已有部分碎片时，记录补购的碎片数
		if ((int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap [roleConfig.RoleChip].ItemCount != 0) {
			CollectInfoManager.instance.OnUseItem ("棒棒糖", ttNeedCurrency.ToString (), RoleNameMap [role] + "购买碎片数_" + buyChipCount, 1 + "");
		}
		CollectInfoManager.instance.OnUseItem ("棒棒糖", ttNeedCurrency.ToString (), RoleNameMap [role], 1 + "");
		
		//选取角色(自己的)
		CollectInfoManager.instance.OnSelfItem ("12", RoleNameMap [role]);

		//检测是否是请出新角色
		if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
		{
			// The hero becomes active only while the character panel is open.
			GameRunningData.m_pIns.ActiveHero (role);
		}
		
		//购买服饰(别人的的)
		if(UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
		{
			
			// If the previewed outfit of the newly bought role is still locked, the
			// outfit-purchase popup opens right away. Otherwise the role success handling runs.
			CLOTH_INDEX_TYPE previewType = Singleton<SuitManager>.Instance.PreviewSuit (role);
			if (!Singleton<SuitManager>.Instance.SuitIsUnlock (role, previewType)) {
				CharacterPanelLogic.m_pIns.RefreshUpdateAndUnlockState ();
				SoundController.m_pIns.PlaySoundByName ("GetProp");
				ShowBuyNewSuitPop (role, previewType);
			}
			//此时的角色信息已经不是第三,但是角色要切换到第二形态,因为你购买角色了,那么就会是第二形态
			else {

				PopPackageLogic.m_pIns.HandRoleSucesss (role);
			}
		}
		else
		{
			
			PopPackageLogic.m_pIns.HandRoleSucesss (role);
			
		}
		
		// 购买角色收集限量
		CollectInfoManager.instance.UnlockRole (role);
	}

	/// <summary>
	/// 显示钻石不够的弹窗
	/// </summary>
	public void Invoke_BuyNewRoleNotEnough ()
	{
		PurchaseBothRoleAndCloth = false;
		// Marks that a role purchase needs an exchange and records the role on UnLockCharacterWin,
		// so later purchase handling can finish the unlock.
		Buy2ExchangeRole = true;
		//记录角色索引
		UnLockCharacterWin.m_pInstance.curBuyRoleIndex = role;
		// No exchange is needed, meaning gems were short: buy the pay type that
		// GetCurrencyNotEnoughtStr chose.
		if (!needExchange)
		{
			PayManager.m_pIns.callPluginPurchase (curBuyIndex2Role,null,null);
		}
		else if (enoughToEx)
		{
			// Gems cover the exchange, so gems are converted to coins at the tier matching
			// curNeedCoin4Role, then the role is bought with the coins.
			PopPackageLogic.m_pIns.ExchangeIndex = getNeedGemIAP(curNeedCoin4Role);
			PopPackageLogic.m_pIns.Invoke_GemExCoin4Suit();
			Invoke_BuyNewRoleEnough ();
		}
		else
		{
			// Gems are short even for the exchange. The pay type maps to exchange index 0 to 3 in
			// the SuitPayMap order; any other pay type leaves ExchangeIndex unchanged.
			if ( this.curBuyIndex2Role == PayType.Item9 )
			{
				PopPackageLogic.m_pIns.ExchangeIndex = 0;
			}
			else if ( this.curBuyIndex2Role == PayType.Item10 )
			{
				PopPackageLogic.m_pIns.ExchangeIndex = 1;
			}
			else if ( this.curBuyIndex2Role == PayType.Item11 )
			{
				PopPackageLogic.m_pIns.ExchangeIndex = 2;
			}
			else if ( this.curBuyIndex2Role == PayType.Item23 )
			{
				PopPackageLogic.m_pIns.ExchangeIndex = 3;
			}
			PopPackageLogic.m_pIns.curBuyIndex = this.curBuyIndex2Role;
			PopPackageLogic.m_pIns.Invoke_GetMoreCoinCandyYES ();
		}
		
	}

	#endregion

	#region 显示购买新服饰

	BuyNewSuitTip _buyNewSuitTipObj = null;

	public BuyNewSuitTip buyNewSuitTipObj
	{
		get
		{
			if(null == this._buyNewSuitTipObj)
			{
				this._buyNewSuitTipObj = PopPackageLogic.m_pIns.RegistTip <BuyNewSuitTip>("BuyNewSuitTip");
				_buyNewSuitTipObj.Init(this);
			}
			return this._buyNewSuitTipObj;
		}
	}
	CLOTH_INDEX_TYPE suit;//服饰类型
	/// <summary>
	/// Stores role, suit and clothInfo, which Invoke_BuyNewSuitBtn later reads, so this must run
	/// before that button handler.
	/// </summary>
	public void ShowBuyNewSuitPop(int _role, CLOTH_INDEX_TYPE _suit){
		this.role = _role;
		this.suit = _suit;
		this.clothInfo=Singleton<ClothInfo>.Instance.GetClothInfo(_role,_suit);
		this.buyNewSuitTipObj.ShowBuyNewSuitPop(RoleNameMap [_role],clothInfo, GameRunningData.m_pIns.CurrencyInfoMap);
	}

	#endregion
	
	#region 钻石足够
	public bool enoughToEx = false;
	private bool needExchange = false;
	public string GetCurrencyNotEnoughtStr (CURRENCY_TYPE _curType, int _currency, bool _isBuyRole)
	{
		//让按钮恢复
		m_bIsBuying = false;
		int curNeedTg2RMB = 0;
		int curNeedRMB = 0;
		string yesCurText = string.Empty;
		// For gold, the shortfall is covered by exchanging gems. The returned text is the message,
		// then ";", then the number shown after it.
		if (_curType == CURRENCY_TYPE.GOLD) {
			needExchange = true;
			if (_isBuyRole) {
				curNeedCoin4Role = _currency;
			} else {
				curNeedCoin4Two = _currency;
			}
			int needCostGem = PopPackageLogic.m_pIns.GetNeedGems (_currency);
			int needExchangeCoin = PopPackageLogic.m_pIns.GetExchangeCoins (_currency);
			// Gems still missing for the exchange. For example, needing 80 gems while holding 30
			// gives 50, so tier 2 is offered (15 money for 100 candy).
			int tgNeedCostGem = (int)((Int)needCostGem - GameRunningData.m_pIns.CurrencyInfoMap [CURRENCY_TYPE.GEM].CurrencyValue);
			// A zero or negative gap means current gems already cover the exchange, so only the
			// enough flag is set and no pay type is chosen.
			if (tgNeedCostGem <= 0) {
				if (_isBuyRole) {
					enoughToEx = true;
				} else {
					enoughExchangTwo = true;
				}
				yesCurText = "金币不足，使用" + needCostGem + "棒棒糖兑换" + needExchangeCoin + "金币" + ";" + needCostGem;
			} else {
				if (_isBuyRole) {
					enoughToEx = false;
					curBuyIndex2Role = GetSuitPay (tgNeedCostGem).ThePayType;
				} else {
					enoughExchangTwo = false;
					curBuyIndex2Two = GetSuitPay (tgNeedCostGem).ThePayType;
				}
				int needBuyRMBKind = GetSuitPay (tgNeedCostGem).NeedMoney;
				int buyGetTg = GetSuitPay (tgNeedCostGem).CouldGetCandy;
				yesCurText = "金币不足，花费" + needBuyRMBKind + "元购买" + buyGetTg + "棒棒糖，并兑换" + needExchangeCoin + "金币" + ";" + buyGetTg;
			}
		} else {
			// For gems, the shortfall itself picks the tier: 30 missing candy selects tier 2.
			needExchange = false;
			curNeedRMB = GetSuitPay (_currency).NeedMoney;
			curNeedTg2RMB = GetSuitPay (_currency).CouldGetCandy;
            if (_isBuyRole)
            {
                curBuyIndex2Role = GetSuitPay(_currency).ThePayType;
            }
            else
            {
                curBuyIndex2Two = GetSuitPay(_currency).ThePayType;
            }
			yesCurText = "棒棒糖不足，是否花费￥" + curNeedRMB + "购买;" + curNeedTg2RMB;
		}
		return yesCurText;
	}
	
	#endregion
	
	#region 获取第几种钻石
	
	/// <summary>
	/// 获取第几种钻石
	/// </summary>
	int getNeedGemIAP (int _needCoins)
	{
		// Chooses the coin-exchange tier index from the coin amount. For example, 30000 is above
		// 25000 and at most 55000, so it returns 2. Amounts of zero or less return 0, and anything
		// above 55000 returns 3.
		int curNeedGem = -1;
		if (_needCoins <= 10000) {
			curNeedGem = 0;
		} else if (_needCoins > 10000 && _needCoins <= 25000) {
			curNeedGem = 1;
		} else if (_needCoins > 25000 && _needCoins <= 55000) {
			curNeedGem = 2;
		} else {
			curNeedGem = 3;
		}
		return curNeedGem;
	}
	
	#endregion
	
	#region 购买新服饰
	
	/// <summary>
	/// 购买新服饰
	/// </summary>
	public void Invoke_BuyNewSuitBtn ()
	{
		// The outfit price comes from clothInfo, which ShowBuyNewSuitPop sets.
		if (ExMethod.IsCurrencyEnoughNoPop (GameRunningData.m_pIns.CurrencyInfoMap,new CurrencyTypeValuePair(clothInfo.PriceType, clothInfo.PriceValue)))
		{
			PopPackageLogic.m_pIns.NeedExchangeCoin = false;
			ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap,new CurrencyTypeValuePair(clothInfo.PriceType, clothInfo.PriceValue));
			/*购买服饰收集限量*/
			Singleton<SuitManager> .Instance.UnlockOneSuit (role, suit);

			string l_buyNewSuit = RoleNameMap [role] + "的" + Singleton<ClothInfo>.Instance.GetClothInfo (role, suit).ClothName;
			CollectInfoManager.instance.OnUseItem ("棒棒糖",clothInfo.PriceValue.ToString (), l_buyNewSuit, 1 + "");
			// Outside the rank-detail panel, the model is re-dressed only for heroes that are not
			// LOCKED. The character panel is then refreshed.
			if(UILogic.m_pIns.CurPanelName != PANEL_NAME.RANKDETAIL_PANEL)
			{
			if (GameRunningData.m_pIns.LoadedHeroInfoMap[role].RoleRunningInfoObj.HeroState != HERO_STATE.LOCKED) {
				RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager> ().ChangeSuit (suit, false, true);
				RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender ();
			}

				CharacterPanelLogic.m_pIns.AutoCancelFullSee ();
				CharacterPanelLogic.m_pIns.ShowUnlockPanel (role);
				SuitPreviewLogic.m_pIns.UpdateSuitAboutShow (role, suit);
			}
		} 
		else 
		{
			// BuySuitIAP stays true after this call; SuitManager.UnlockOneSuit reads it to decide
			// whether to show the success tip.
			BuySuitIAP = true;
			PayManager.m_pIns.callPluginPurchase((PayType)this.curBuyIndex2Suit,null,null);
		}
	}

	//调用其他属性面板的解锁弹窗购买
	public void Invoke_CharacterPanelBuySuitBtn(){
		
		// Opens the outfit popup for the role now previewed on the character panel, using whatever
		// outfit that role is currently previewing.
		UnLockCharacterWin.m_pInstance.buyRoleIAP = false;
		//获取当前要预览的2号角色
		int curPrebase = CharacterPanelLogic.m_pIns.PreSeeRoleType;
		//展示对应的预览数据
		this.ShowBuyNewSuitPop(curPrebase , Singleton<SuitManager>.Instance.PreviewSuit(curPrebase));
	}


	#endregion

}
