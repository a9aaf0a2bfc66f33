/*
 * Shows the detail popup for a gem-priced gold or jewel box: its name, its picture, the price, and
 * the four possible rewards. Show also works out whether the player has enough gems. When they do
 * not, it picks a recharge tier by the shortfall and stores it for Invoke_PurchasePayBox. Purchase
 * checks the gems again. It either starts that recharge or spends the gems and opens the box panel
 * with the box contents. Reward views are pooled the same way as in the level box tip and returned
 * in OnDisable.
 */
using Io;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CheckPayBoxTip : MonoBehaviour {

	//箱子对象
	[SerializeField]
	private GameObject[] 	BoxObj;
	//宝箱名称
	[SerializeField]
	private UILabel 		BoxName;
	//棒棒糖购买提示
	[SerializeField]
	UILabel moneyTxt;
	//棒棒糖不足
	[SerializeField]
	UILabel moneyNotEnough;
	//位置指示的小箭头
	[SerializeField]
	Transform 		triangleTrans;

	//宝箱内铜钱表Root
	public Transform AwardRoot;
	
	//宝箱内铜钱位置//左//右
	public Transform AwardLeft;
	
	//宝箱内铜钱位置//左//右
	public Transform AwardRight;

	//点击宝箱对象
	private PayBox 	payBoxInfo;
	
	//宝箱类型
	private BOX_TYPE 	boxType;
	
	//数据类
	private CurPayBoxInfo tBoxInfo;

	//购买时 礼包标识
	private SuitPayStru curaPayStru;
	
	/// <summary>
	/// Recharge tiers by gem shortfall, in the order: money needed, candies gained, pay item, and a
	/// number.
	/// </summary>
	private static readonly IDictionary<int, SuitPayStru> SuitPayMap = new Dictionary<int,SuitPayStru> () {
		{1,new SuitPayStru(5,20,PayType.Item9,9)},
		{2,new SuitPayStru(15,100,PayType.Item10,10)},
		{3,new SuitPayStru(20,150,PayType.Item11,11)},
		{4,new SuitPayStru(30,250,PayType.Item23,17)}
	};

	private List<GameObject> boxAwardList = new List<GameObject>();
	private List<GameObject> flag = new List<GameObject>();

	//====================================公开方法====================================

	//显示窗口，并绑定数据和数据改变回调方法((相对于箭头位置推箭头))
	public void Show (BOX_TYPE _type ,int _levelProgress, PayBox _box)
	{
		SoundController.m_pIns.PlaySoundByName("Sound_BoxPanel");

		gameObject.SetActive(true);
		payBoxInfo = _box;
		boxType = _type;
		// Price label, shown as "x" followed by the gem price.
		ExMethod.SetText (moneyTxt, "x" + _box.BoxGemPrice + "购买");
		ExMethod.SetText (BoxName, EnumTool.GetDesc (_type));

		CurrencyTypeValuePair gemReduce = new CurrencyTypeValuePair (CURRENCY_TYPE.GEM, _box.BoxGemPrice);
		if (!ExMethod.IsCurrencyEnoughNoPop (GameRunningData.m_pIns.CurrencyInfoMap, gemReduce)) {
			// Shortfall, which is the box price minus the gems held. For example, a price of 120
			// with 30 gems held gives 90, which falls in tier 2 (15 for 100 candies).
			int needMoney = (int)((Int)_box.BoxGemPrice - GameRunningData.m_pIns.CurrencyInfoMap [CURRENCY_TYPE.GEM].CurrencyValue);
			if (needMoney <= 20) {
				curaPayStru = SuitPayMap.GetValueByKey (1);
			} else if (needMoney > 20 && needMoney <= 100) {
				curaPayStru = SuitPayMap.GetValueByKey (2);
			} else if (needMoney > 100 && needMoney <= 150) {
				curaPayStru = SuitPayMap.GetValueByKey (3);
			} else {
				curaPayStru = SuitPayMap.GetValueByKey (4);
			}
			// curaPayStru is only assigned on this path. A purchase reads it only when gems are
			// still short at that time.
			ExMethod.SetText (moneyNotEnough, "棒棒糖不够，花费￥" + curaPayStru.NeedMoney + "购买" + curaPayStru.CouldGetCandy + "个棒棒糖？");
		} else {
			ExMethod.SetText (moneyNotEnough, string.Empty);
		}
		// Gold uses the gold box info and puts the arrow on the left. Every other type uses the
		// gem box info and puts the arrow on the right.
		if (_type == BOX_TYPE.GOLD) {
			tBoxInfo = Singleton<CurPayBoxInfoManager>.Instance.GoldPayBoxInfo;
			triangleTrans.localPosition = new Vector3(-160, -168.3f, 0);
		} else {
			tBoxInfo = Singleton<CurPayBoxInfoManager>.Instance.GemPayBoxInfo;
			triangleTrans.localPosition = new Vector3(160, -168.3f, 0);
		}
		
		//当前进度下没有存储内容，或存储进度不与当前进度符合(关卡未提升或降低的情况)
		if (tBoxInfo.ContentRangeStr == string.Empty || tBoxInfo.CurLevelProgress!=_levelProgress) {
			// When no contents are stored, or the stored progress differs from the passed
			// progress, the stored progress is reset from LevelRunningInfoManager.
			tBoxInfo.CurLevelProgress = ((int) Singleton<LevelRunningInfoManager>.Instance.LevelProgress );
		}


		//绑定铜钱
		int index = 1;
		// Same factor scheme as the level box tip: four rewards go to -3/4, -1/4, 1/4 and 3/4 of
		// AwardRight.x.
		int evenOrOdd = -1;
		foreach (KeyValuePair<ChipType, string> reward in tBoxInfo.BoxContentRangeMap)
		{
			GameObject tAwardObj=null;
			//Instantiate
			if(boxAwardList ==null || boxAwardList.Count==0){ 
				var t =Resources.Load("Prefabs/Level/BoxAward");
				tAwardObj = (GameObject)Instantiate(t,Vector3.zero,Quaternion.identity);
			}
			else{
				tAwardObj=boxAwardList[0];
				tAwardObj.SetActive(true);
				boxAwardList.Remove(boxAwardList[0]);
			}
			flag.Add (tAwardObj); 
			tAwardObj.transform.parent = AwardRoot;
			tAwardObj.transform.localScale = Vector3.one;
			if(tBoxInfo.BoxContentRangeMap.Count == 4){
				evenOrOdd = index / 3==0?-1:1;
				if(index==1 ||index ==4){evenOrOdd *=3;}
				tAwardObj.transform.localPosition = new Vector3(evenOrOdd * AwardRight.localPosition.x/4f,AwardRight.localPosition.y,0);
				index++;
			}else{
				// Any other count only logs an error; the view is still bound but stays wherever
				// it was.
				Debug.LogError("!!!!!!!!!!Pay Box Awards Count is " + tBoxInfo.BoxContentRangeMap.Count);
			}

			BoxAwardView box = tAwardObj.GetComponent<BoxAwardView>();
			string typeId = tBoxInfo.BoxContentRangeMap[reward.Key];
			box.Init(reward.Key,typeId);
				
		}
		// Index 0 is the gold box picture and index 1 is the picture for any other type.
		BoxObj [0].SetActive (_type == BOX_TYPE.GOLD);
		BoxObj [1].SetActive (_type != BOX_TYPE.GOLD);
	}
	
	/// <summary>
	/// Hides the panel first, so the reward views are pooled, and then decides again on the current
	/// gems.
	/// </summary>
	public void Invoke_PurchasePayBox() {
		gameObject.SetActive(false);
		CurrencyTypeValuePair gemReduce = new CurrencyTypeValuePair (CURRENCY_TYPE.GEM, payBoxInfo.BoxGemPrice);
		if (!ExMethod.IsCurrencyEnoughNoPop (GameRunningData.m_pIns.CurrencyInfoMap, gemReduce)) {
			// Starts the recharge tier chosen in Show and sets a flag on PopPackageLogic for the
			// pending box purchase.
			PayManager.m_pIns.callPluginPurchase (curaPayStru.ThePayType);
			PopPackageLogic.m_pIns.ToBuyPayBox = true;
		} else {
			ExMethod.UseCurrency (GameRunningData.m_pIns.CurrencyInfoMap, gemReduce);
			Debug.LogError (payBoxInfo.BoxTypeID);
			if (payBoxInfo.BoxTypeID.Equals (BOX_TYPE.JEWEL)) {
				CollectInfoManager.instance.OnUseItem ("棒棒糖", gemReduce.CurrencyValue.ToString (), "购买钻石宝箱", 1 + string.Empty);
			} else if (payBoxInfo.BoxTypeID.Equals (BOX_TYPE.GOLD)) {
				CollectInfoManager.instance.OnUseItem ("棒棒糖", gemReduce.CurrencyValue.ToString (), "购买黄金宝箱", 1 + string.Empty);
			}
			
			//购买棒棒糖时弹出大奖面板(在面板上自动播放声音)
			UILogic.m_pIns.RegistPanel (PANEL_NAME.OPENBOX_PANEL, "OpenBoxPanel");
			// The open box panel is registered and brought in, and the powerups panel is pushed,
			// before InitShow fills it.
			UILogic.m_pIns.BringIn (PANEL_NAME.OPENBOX_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.POWERUPS_PANEL);
			OpenBoxPanelLogic.m_pIns.InitShow (tBoxInfo.BoxContentMap, boxType);
			// Cleared only after the contents were handed to the open box panel.
			Singleton<CurPayBoxInfoManager>.Instance.ClearPayBoxInfo (boxType);
		}
	}
	//点叉叉
	public void Invoke_ClosePop(){
		gameObject.SetActive(false);

	}

	/// <summary>
	/// Recharge tier record used by SuitPayMap and by the not-enough message.
	/// </summary>
	public struct SuitPayStru{
		public int NeedMoney;
		public int CouldGetCandy;
		public PayType ThePayType;
		public int PayTypeNum;
		public SuitPayStru(int _needMoney, int _couldGetCandy, PayType _payType, int _payTypeNum){
			NeedMoney = _needMoney;
			CouldGetCandy = _couldGetCandy;
			ThePayType = _payType;
			PayTypeNum = _payTypeNum;
		}
	}

	private void OnDisable ()
	{
		for (int i =0; i<flag.Count; i++)
			{
				flag[i].SetActive(false);
				boxAwardList.Add(flag[i]);
			}
		flag.Clear();
	}

}
