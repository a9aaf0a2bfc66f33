/*
 * Shows the detail popup for a level treasure box slot: the box name, its picture, the possible
 * rewards, and one of three action layouts chosen from the box state and how many boxes are
 * already timing. Init must be called before Show, because the lock check reads the box column
 * from the BoxPanelLogic it stores. Show lays out reward views that it borrows from a pool, and
 * OnDisable hands them back whenever the panel is hidden. The button handlers act on the box
 * passed to the last Show call. Update keeps the countdown and the gem price current while that
 * box is timing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CheckLevelBoxTip : MonoBehaviour {
	//检查宝箱铜钱
	private BoxPanelLogic boxPackageLogic;

	//宝箱名称
	public UILabel 			BoxName;

	public GameObject CouldUnlockRootObj;
	public GameObject LockRootObj;
	public GameObject TimingRootObj;

	//立即开启所需钻石//锁定状态开启所需钻石
	public UILabel 			OpenImmediatelyCost_Lock;

	//立即开启所需钻石//锁定状态开启所需钻石
	public UILabel 			OpenImmediatelyCost_Timing;

	//剩余解锁时间(锁定宝箱)
	public UILabel 			UnlockLastTimeTxt_Lock;

	//剩余解锁时间(正在解锁宝箱)
	public UILabel 			UnlockLastTimeTxt;

	//位置指示的小箭头
	public Transform 		TriangleObj;

	//宝箱内铜钱表Root
	public Transform AwardRoot;

	//宝箱内铜钱位置//左//右
	public Transform AwardLeft;

	//宝箱内铜钱位置//左//右
	public Transform AwardRight;

	//宝箱物体
	public GameObject[] 	BoxObj;

	//点击宝箱对象
	private LevelBoxColumnView 	curClickBox;

	//箭头所指向的宝箱状态图
	private static readonly IDictionary<BOX_INDEX_TYPE, Vector3> trianglePosMap = new Dictionary<BOX_INDEX_TYPE, Vector3>(){
		{BOX_INDEX_TYPE.BOX_INDEX_1, new Vector3(-145,-250,0)},
		{BOX_INDEX_TYPE.BOX_INDEX_2, new Vector3(-51,-250,0)},
		{BOX_INDEX_TYPE.BOX_INDEX_3, new Vector3(51,-250,0)},
		{BOX_INDEX_TYPE.BOX_INDEX_4, new Vector3(145,-250,0)}
	};

	//数据类
	private BoxData tBoxData;
	
	/// <summary>
	/// Pool of idle reward views. Show takes from the front of this list and instantiates the
	/// BoxAward prefab only when the list is empty.
	/// </summary>
	private List<GameObject> boxAwardList = new List<GameObject>();
	/// <summary>
	/// Reward views currently placed under AwardRoot. OnDisable moves them all back into
	/// boxAwardList.
	/// </summary>
	private List<GameObject> flag = new List<GameObject>();

	/// <summary>
	/// Fixed slots for the five-reward layout; Show reads entries 0 to 4 in reward order.
	/// </summary>
	[SerializeField]
	private Transform[] fivePointPos;
	
	public UISprite JewelClothIcon;
	
	public UILabel VIPDesc;
	
	public UILabel VIPBtnDesc;
	
	public GameObject VIPBtn;
	
	/// <summary>
	/// Moved to the centre when the VIP button is hidden, and to the left when it is shown.
	/// </summary>
	public Transform OpenImme;


	//====================================公开方法====================================

	public void Init (BoxPanelLogic _boxPackageLogic){
		// Must run before Show, since haveTimingBox reads BoxColumn through this reference.
		boxPackageLogic = _boxPackageLogic;
	}

	//====================================公开方法====================================

	//显示窗口，并绑定数据和数据改变回调方法((相对于箭头位置推箭头))
	public void Show (LevelBoxColumnView _data = null){
		SoundController.m_pIns.PlaySoundByName("Sound_BoxPanel");

		gameObject.SetActive (true);
		// The panel stays at zero scale until it has been filled in, and is set back to full size
		// at the end of Show.
		transform.localScale = Vector3.zero;
	
		//记录当前的宝箱信息
		curClickBox = _data;
		// Points the arrow at the clicked slot; an index missing from trianglePosMap makes the
		// dictionary indexer throw.
		TriangleObj.localPosition = trianglePosMap[_data.CurIndex];


		// Layout 3 is for a box that is already timing. Layout 2 is for when the number of timing
		// boxes has reached the VIP limit, so only the instant unlock or a VIP upgrade is offered.
		// Layout 1 is for a box that can start timing now.
		if (curClickBox.Data.CurState == BOX_STATE_TYPE.TIMING) {
			ExMethod.SetText (OpenImmediatelyCost_Timing, _data.GetGeemsNeed4UnlockImmediate ());
			setTipState (3);
			Singleton<UpgradeTutorial>.Instance.ForceUnlockBoxNowTutorial ();
		} else if (haveTimingBox ()) {
			setTipState (2);
			ExMethod.SetText (OpenImmediatelyCost_Lock, _data.GetGeemsNeed4UnlockImmediate ());
			VIPBtn.SetActive (true);
			OpenImme.localPosition = new Vector3 (-105, -75, 0);
			// Level 0 and level 1 get an upgrade offer. Any higher level hides the button and
			// centres the instant-open button.
			switch (Singleton<VipRunningData>.Instance.CurVipLevel) {
			case 0:
				ExMethod.SetText (VIPDesc, "花费￥6购买黄金VIP!");
				ExMethod.SetText (VIPBtnDesc, "同时解锁2个宝箱");
				break;
			case 1:
				ExMethod.SetText (VIPDesc, "花费￥6升级白金VIP!");
				ExMethod.SetText (VIPBtnDesc, "同时解锁3个宝箱");
				break;
			default:
				VIPBtn.SetActive (false);
				OpenImme.localPosition = new Vector3 (0, -75, 0);
				break;
			}
		} else {
			setTipState (1);
			// TimeSpan counts 100 ns ticks, so 600000000 ticks is one minute and BoxUnlockTime is
			// read as minutes; for example, 180 shows as three hours.
			ExMethod.SetText (UnlockLastTimeTxt_Lock, ExMethod.GetTimeStr (new TimeSpan (Singleton<BoxInfoManager>.Instance.BoxConfigInfo.GetTreatureBox (_data.Data).BoxUnlockTime * 600000000L), 2, true));
			Singleton<UpgradeTutorial>.Instance.UnlockBoxTipTutorial ();
		}

		//绑定数据
		tBoxData = _data.Data;

		//更新NameTxt
		ExMethod.SetText (BoxName, EnumTool.GetDesc (tBoxData.CurBoxType));

		//绑定铜钱
		int index = 1;
		// Horizontal factor applied to AwardRight.x. Its meaning depends on the reward count, as
		// traced in the branches below.
		int evenOrOdd = -1;
		foreach (KeyValuePair<ChipType, string> reward in tBoxData.RewardsRangeMap){
			//Instantiate
			GameObject tAwardObj=null;
			// Reuse a pooled view when there is one, so that reopening the panel does not keep
			// instantiating prefabs.
			if(boxAwardList ==null || boxAwardList.Count==0){ 
				var t =Resources.Load("Prefabs/Level/BoxAward");
				tAwardObj = (GameObject)Instantiate(t,Vector3.zero,Quaternion.identity);
			}
			else{
				tAwardObj=boxAwardList[0];
				tAwardObj.SetActive(true);
				boxAwardList.Remove(boxAwardList[0]);
			}
			// Recorded so that OnDisable can return this view to the pool.
			flag.Add (tAwardObj); 
			tAwardObj.transform.parent = AwardRoot;
			tAwardObj.transform.localScale = Vector3.one;
			// Four rewards: index 1 to 4 gives factors -3, -1, 1, 3 (index/3 is 0 for 1 and 2, and
			// 1 for 3 and 4; the ends are tripled), which places them at -3/4, -1/4, 1/4 and 3/4
			// of AwardRight.x.
			if(tBoxData.RewardsRangeMap.Count == 4){
				evenOrOdd = index / 3==0?-1:1;
				if(index==1 ||index==4){evenOrOdd *=3;}
				tAwardObj.transform.localPosition = new Vector3(evenOrOdd * AwardRight.localPosition.x/4f,AwardRight.localPosition.y,0);
				index++;
			}
			else if(tBoxData.RewardsRangeMap.Count == 3){
				// Three rewards: the factor goes -1, 0, 1, which gives -x/2, the centre and x/2.
				tAwardObj.transform.localPosition = new Vector3(evenOrOdd * AwardRight.localPosition.x/2f,AwardRight.localPosition.y,0);
				evenOrOdd ++;
			}else if(tBoxData.RewardsRangeMap.Count == 5)
			{
				tAwardObj.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				// Five rewards are scaled to 0.9 and placed at the preset points instead of a
				// computed row.
				tAwardObj.transform.localPosition = fivePointPos[index-1].localPosition;
				index++; 	
			}else{
				// Any other count steps the factor by 2; for two rewards that gives -x/2 and x/2.
				tAwardObj.transform.localPosition = new Vector3(evenOrOdd * AwardRight.localPosition.x/2f,AwardRight.localPosition.y,0);
				evenOrOdd +=2;
			}
		
			BoxAwardView box = tAwardObj.GetComponent<BoxAwardView>();
			string typeId = tBoxData.RewardsRangeMap[reward.Key];
			box.Init(reward.Key,typeId);
			// When several cloth rewards exist, the last one reached in the iteration sets the
			// icon. Role types of 6 or more use the big-cloth atlas.
			if(reward.Key.IsCloth())
			{
				ExMethod.SetAtlas(JewelClothIcon,Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(reward.Key)>=6 ? ATLAS_TYPE.BIG_CLOTH:ATLAS_TYPE.SMALL_CLOTH);
				JewelClothIcon.spriteName = "Big_" + reward.Key.ToString ();
			}
		}
		
		// Only the child whose index equals the integer value of CurBoxType stays active.
		for(int i=0; i < BoxObj.Length;i++){
				BoxObj[i].SetActive(false);
				if(i ==(int)tBoxData.CurBoxType){
					BoxObj[i].SetActive(true);
				}
		}
		
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Runs whenever the panel is hidden, including through the button handlers, so every placed
	/// reward view is pooled before the next Show.
	/// </summary>
	private void OnDisable ()
	{
		for (int i =0; i<flag.Count; i++)
			{
				flag[i].SetActive(false);
				boxAwardList.Add(flag[i]);
			}
		flag.Clear();
	}

	//====================================私有方法====================================

	private void setTipState(int _index){
		// Hides all three layouts first, so exactly one is active for an index from 1 to 3 and
		// none for any other value.
		CouldUnlockRootObj.SetActive(false);
		LockRootObj.SetActive(false);
		TimingRootObj.SetActive(false);

		switch(_index){
		case 1:
			CouldUnlockRootObj.SetActive(true);
			break;
		case 2:
			LockRootObj.SetActive(true);
			break;
		case 3:
			TimingRootObj.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Counts the column boxes in the TIMING state, skipping empty slots, and returns true once the
	/// count reaches the current VIP level's UnlockBoxNum.
	/// </summary>
	private bool haveTimingBox ()
	{
		int timingBoxNum = 0;
		for (int i = 0; i < boxPackageLogic.BoxColumn.Length; i++) {
			BoxData boxDataTemp = boxPackageLogic.BoxColumn[i].Data;
			if (boxDataTemp !=null && boxPackageLogic.BoxColumn[i].Data.CurState == BOX_STATE_TYPE.TIMING) {
				timingBoxNum++;
			}
		}

		// For example, with UnlockBoxNum 1, a single timing box already returns true and the
		// locked layout is shown.
		return timingBoxNum >= Singleton<VipRunningData>.Instance.GetVipInfo().UnlockBoxNum;
	}
	
	//====================================响应Button方法====================================

	//立即开启宝箱购买钻石从玩家拥有数值中扣除
	public void Invoke_OpenImmediately (){
		
		// Releases the forced click of the first-level tutorial when it is at dialog step 5.
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial (TUTORIAL_STAGE.LV_1).DialogIndex == 5) 
			DialogManager.m_pIns.ResetForceClick ();

		CurrencyTypeValuePair gemReduce = new CurrencyTypeValuePair (CURRENCY_TYPE.GEM, curClickBox.GetGeemsNeed4UnlockImmediate ());
		// The gem cost is read again here rather than taken from the label, because the price is
		// re-queried every frame while the box is timing.
		if (ExMethod.IsCurrencyEnough (GameRunningData.m_pIns.CurrencyInfoMap, gemReduce)) {
			ExMethod.UseCurrency (GameRunningData.m_pIns.CurrencyInfoMap, gemReduce);
			curClickBox.UnlockRightNow ();
			// Hiding first pools the reward views before the box column's click handler runs again
			// for the now unlocked box.
			gameObject.SetActive(false);
			curClickBox.Invoke_ClickBoxColumn ();

			CollectInfoManager.instance.OnUseItem ("棒棒糖", gemReduce.CurrencyValue.ToString (), "解锁" + EnumTool.GetDesc (tBoxData.CurBoxType), 1 + string.Empty);
			
		} else {
			// When gems are short, only this flag is set on PopPackageLogic.
			PopPackageLogic.m_pIns.ToOpenLevelBox = true;
		}
	}
	
	public void Invoke_VIPBtn() {
		
		// At the highest VIP level the button does nothing.
		if (Singleton<VipRunningData>.Instance.IsMaxVipLevel) {
			return;
		}


		CollectInfoManager.instance.OnSelfItem ("24",  Singleton<VipRunningData>.Instance.CurVipLevel + string.Empty);//黄金VIP

		// Set before the purchase call, so the flag is already in place by the time PayManager
		// handles the result.
		PayManager.m_pIns.NeedAutoUnlockBox = true;
		// Each VIP level from 0 to 2 buys a different upgrade item. Any other level only logs an
		// error, although the button sound still plays.
		switch (Singleton<VipRunningData>.Instance.CurVipLevel) {
		case 0:
			PayManager.m_pIns.callPluginPurchase(PayType.Item31);
			break;
		case 1:
			PayManager.m_pIns.callPluginPurchase(PayType.Item32);
			break;
		case 2:
			PayManager.m_pIns.callPluginPurchase(PayType.Item33);
			break;
		default:
			Debug.LogError("vip Upgrade Error!!!");
			break;
		}
		SoundController.m_pIns.PlaySoundByName("Button");
	}

	//丢弃，把当前宝箱内容置为None状态
	public void  Invoke_DropBtn(){
		//彻底清除数据，对象不销毁，置为TreasureType.None状态
		curClickBox.DeleteBox ();
		gameObject.SetActive(false);
	}

	//开始计时按钮
	public void Invoke_StartTimingBtn(){
		// Starts the countdown and closes the panel, then moves the upgrade tutorial forward with
		// this box.
		curClickBox.BeginTick ();
		gameObject.SetActive(false);
		Singleton<UpgradeTutorial>.Instance.StartTimingTutorial (curClickBox);
	}

	//点X按钮
	public void Invoke_ClosePop(){
		// Closing is blocked while any tutorial is enabled.
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
			return;
		gameObject.SetActive(false);
	}

	//====================================Update====================================

	private void Update () {
		//解锁倒计时状态的刷新
		if (curClickBox.Data.CurState != BOX_STATE_TYPE.TIMING)
			return;
		// Only runs while the panel is active and the box is timing, and refreshes the time left
		// and the instant-unlock price every frame.
		ExMethod.SetText (UnlockLastTimeTxt, curClickBox.Timer.GetTimeLeftStr (2));
		ExMethod.SetText (OpenImmediatelyCost_Timing, curClickBox.GetGeemsNeed4UnlockImmediate ());
	}
}
