/*
 * Drives the slot-machine panel. OnEnable subscribes to ticket-count changes, sets the reels to
 * random items and schedules the first spin after 2 s. BeginSpin spends a ticket and spins the
 * reels fast. Invoke_End_Lottery_Anim, triggered by the player or by a 2.3 s timer once AutoFlag
 * is set, draws the result and stops every reel on it. The reel marked m_bNotifyEnd then calls
 * EndSpin, which pays the reward and schedules the next BeginSpin, looping until tickets run out.
 * Invoke_SlotAll instead draws every remaining ticket at once and shows a summary; while it is
 * active, isSlotAll makes the loop's pending callbacks return early.
 */
using UnityEngine ;
using System.Collections ;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class LotteryView : MonoBehaviour
{
	
	/// <summary>
	/// Fetched in Awake and reused for the background clip and the looping reel sound.
	/// </summary>
	AudioSource slotAS;
	public MACHINE_STATE		m_State ;
	public  SlotItem[]		m_SlotArray ;
	public  LotteryItemType m_SpinResult ;
	public	UILabel			LotteryResultDesc ;
	public  UILabel			LotteryCountLeft ;
	public	Animation		RockerAnim ;
	public	Animation		HandAnim ;
	/// <summary>
	/// Countdown to the next blink of the result text.
	/// </summary>
	private	float			m_fFlashTimer;
	/// <summary>
	/// True from OnEnable until the first spin starts; while it is set, BeginSpin only shows the
	/// hand hint and spends no ticket.
	/// </summary>
	private  bool			enterStatus;

	/// <summary>
	/// Once set by the first stop, every later BeginSpin schedules its own stop after 2.3 s.
	/// </summary>
	public bool AutoFlag;
	private bool showHand;
	
	public UISprite AwardMask;
	public GameObject LottoryEffectRoot;
	
	public static LotteryView m_pIns = null;

	void Awake() {
		m_pIns = this;
		slotAS = gameObject.GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Restarts the blink cycle so that new text always starts visible for 0.5 s.
	/// </summary>
	void setResultTxt(string _str) {
		ExMethod.SetText(LotteryResultDesc, _str);
		m_fFlashTimer = 0.5f;
		LotteryResultDesc.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Toggles the label every 0.5 s, and does nothing while its text is empty.
	/// </summary>
	void Update() {
		if ( LotteryResultDesc.text.Equals( string.Empty ) ) {
			return;
		}
		m_fFlashTimer -= Time.deltaTime;
		if( m_fFlashTimer <= 0 )
		{
			LotteryResultDesc.gameObject.SetActive (!LotteryResultDesc.gameObject.activeSelf) ;
			m_fFlashTimer = 0.5f;
		}
	}

	public void Init() {
		UILogic.m_pIns.HideItemProgress ();
		AutoFlag = false;
		showHand = true;
		setResultTxt ("幸运转不停，惊喜送给你！");
		ExMethod.SetText(LotteryCountLeft, "X"+LotteryManager.m_pIns.LRunningData.LotteryCount);
		// Invoke finds the method by its name string, so renaming Invoke_Start_Lottery_Anim would
		// break the first spin.
		Invoke("Invoke_Start_Lottery_Anim", 2.0f) ;
		MusicController.m_pIns.PlayMusicByIndex(1);
		
		slotAS.Stop();
		slotAS.clip = SoundController.m_pIns.GetSoundClipByName("BGM");
		slotAS.loop = false;
		slotAS.volume = AudioManager.m_pIns.m_SoundVolume;
		slotAS.Play ();
	}
	
	void OnEnable() {
		UILogic.m_pIns.SetBackGround (true);
		Init ();
		// Paired with the unsubscribe in OnDisable.
		LotteryManager.m_pIns.LRunningData.OnLotteryCountChangeEvent += showLotteryCount;
		resetLotteryDialog ();
		resetSlotAll ();
		enterStatus = true;
		int length = Enum.GetNames (typeof(LotteryItemType)).Length;
		// The integer Random.Range excludes its maximum, so the values are at least 1 and index
		// ITEM_POS_RATE at value minus 1. The first two reels draw from disjoint ranges and never
		// show the same item: with 14 names, reel one gets 1 to 6 and reel two 7 to 13.
		int[] randomSlotArr = new int[3]
		{
			UnityEngine.Random.Range(1, length/2),
			UnityEngine.Random.Range(length/2, length),
			UnityEngine.Random.Range(1, length),
		};
		m_SlotArray [0].SetItemPos (((LotteryItemType)randomSlotArr[0]));
		m_SlotArray [1].SetItemPos (((LotteryItemType)randomSlotArr[1]));
		m_SlotArray [2].SetItemPos (((LotteryItemType)randomSlotArr[2]));
	}
	
	void OnDisable() {
		LotteryManager.m_pIns.LRunningData.OnLotteryCountChangeEvent -= showLotteryCount;
		UILogic.m_pIns.SetBackGround (false);
		HandAnim.gameObject.SetActive (false);
	}
	
	private void showLotteryCount(int _count) {
		ExMethod.SetText(LotteryCountLeft, "X"+_count);
	}
	
	// 老虎机转起来拉
	void BeginSpin()
	{
		// The checks run in order: slot-all blocks everything, the hand hint is shown, and only
		// after enterStatus clears is a ticket spent.
		if (isSlotAll) {
			return;
		}
		if (showHand) {
			HandAnim.gameObject.SetActive (true);
			HandAnim.Play();
		}
		
		if (enterStatus) {
			return;
		}
		// With no ticket left the session ends instead of spinning.
		if ( !LotteryManager.m_pIns.LRunningData.Use() ) {
			gameOver();
			return;
		} else {
			setResultTxt("正在抽奖，祝你好运！");
			
			slotAS.Stop();
			slotAS.clip = SoundController.m_pIns.GetSoundClipByName("Rotation");
			slotAS.loop = true;
			slotAS.volume = AudioManager.m_pIns.m_SoundVolume;
			slotAS.Play ();
			
			for( int i = 0; i < m_SlotArray.Length; i++ )
			{
				m_SlotArray[i].SpinFast();
			}
			m_State = MACHINE_STATE.SLOT_SPIN;
		}
		if (AutoFlag) {
			Invoke("Invoke_End_Lottery_Anim", 2.3f);
		}
	}

	/// <summary>
	/// Ends the session after 2 s through lotteryEnd; both steps do nothing during slot-all.
	/// </summary>
	private void gameOver() {
		if (isSlotAll) {
			return;
		}
		setResultTxt("乐跑结束");
		SoundController.m_pIns.PlaySoundByName("Over");
		Invoke( "lotteryEnd", 2f );
	}
	private void lotteryEnd() {
		if (isSlotAll) {
			return;
		}
		MainPanelLogic.m_pIns.Return ();
		UILogic.m_pIns.ExPanel ();
	}
	/// <summary>
	/// A None result retries after 1.5 s, or after 2 s when no tickets remain, in which case
	/// BeginSpin ends the session. Revive pays but schedules no spin, which stops the loop. Any
	/// other result pays and spins again after 2.8 s.
	/// </summary>
	public void EndSpin()
	{
		if (isSlotAll) {
			return;
		}
		if( LotteryItemType.None == m_SpinResult )
		{
			if( LotteryManager.m_pIns.LRunningData.LotteryCount > 0 )
			{
				setResultTxt("好可惜，再玩一次吧！");
				SoundController.m_pIns.PlaySoundByName("Sui");
				Invoke("BeginSpin", 1.5f );
			}
			else
			{
				setResultTxt("非常遗憾，欢迎您下次再来");
				Invoke("BeginSpin", 2f );
			}
		}
		else if(m_SpinResult == LotteryItemType.Revive){
			slotReward( m_SpinResult );
		}
		else
		{
			slotReward( m_SpinResult );
			Invoke("BeginSpin", 2.8f );
		}
		m_State = MACHINE_STATE.SLOT_DISPLAY;
	}
	
	/// <summary>
	/// Counts the types won by single spins and by LotteryItemAll; resetSlotAll clears it.
	/// </summary>
	private IDictionary<LotteryItemType, int> resultCountMap = new Dictionary<LotteryItemType, int>();
	LotteryItemType SlotRandomResult() {
		LotteryItemType res = LotteryManager.m_pIns.Lottery1Item ();
		// None and Again are not counted, though Again is still paid through EndSpin.
		if ( res == LotteryItemType.None || res == LotteryItemType.Again ) {
			return res;
		}
		if (resultCountMap.ContainsKey (res)) {
			resultCountMap[res] ++;
		} else {
			resultCountMap.Add(res, 1);
		}
		return res;
	}
	
	public void Invoke_Start_Lottery_Anim()
	{
		enterStatus = false;
		BeginSpin();
	}
	/// <summary>
	/// Sets AutoFlag so that later spins stop on their own. The stop only takes effect in
	/// SLOT_SPIN, and switching to SLOT_SLOW keeps a repeated call from drawing twice.
	/// </summary>
	public void Invoke_End_Lottery_Anim() {
		enterStatus = false;
		AutoFlag = true;
		if (showHand) {
			HandAnim.gameObject.SetActive (false);
			showHand = false;
		}
		if( m_State == MACHINE_STATE.SLOT_SPIN )
		{
			SoundController.m_pIns.PlaySoundByName("PullRocker");
			
			RockerAnim.Play();
			slotAS.Stop();
			m_SpinResult = SlotRandomResult();
			if( m_SpinResult == LotteryItemType.None )
			{
				// A losing draw stops the reels on random items, with any reel past index 2
				// reusing the third value; a win stops every reel on the same item.
				int length = Enum.GetNames (typeof(LotteryItemType)).Length;
				int[] randomSlotArr = new int[3]
				{
					UnityEngine.Random.Range(1, length/2),
					UnityEngine.Random.Range(length/2, length),
					UnityEngine.Random.Range(1, length),
				};
				
				for( int i = 0; i < m_SlotArray.Length; i++ )
				{
					if (i > 2) {
						m_SlotArray[i].StopAtItem ((LotteryItemType)randomSlotArr[2]);
					} else {
						m_SlotArray[i].StopAtItem ((LotteryItemType)randomSlotArr[i]);
					}
				}
			}
			else
			{
				for( int i = 0; i < m_SlotArray.Length; i++ )
				{
					m_SlotArray[i].StopAtItem( m_SpinResult );
				}
			}
			m_State = MACHINE_STATE.SLOT_SLOW;
		}
		else if (LotteryManager.m_pIns.LRunningData.LotteryCount <= 0) {
			SoundController.m_pIns.PlaySoundByName("NO");
		}
		
	}
	
	
	private void slotReward(LotteryItemType _lotteryItemType) {
		SoundController.m_pIns.PlaySoundByName("Pumping");
		
			// Flashes the mask, which resetAwardMask hides again after 0.5 s.
			AwardMask.color = new Color(AwardMask.color.r, AwardMask.color.g, AwardMask.color.b, 255);
			Invoke("resetAwardMask", 0.5f);

		GameObject effect = EffectFactory.m_pInstance.CreateEffect( EFFECT_TYPE.EFFECT_LOTTORY, false );
		effect.transform.parent = LottoryEffectRoot.transform;
		effect.transform.localPosition = Vector3.zero;
		Destroy( effect, 1f );

		// The reward is paid before the text is built; GetDetailDesc is called on the returned
		// item without a null check.
		LotteryManager.m_pIns.AcceptSlotReward( _lotteryItemType );
		LotteryItem litem = LotteryManager.m_pIns.GetLotteryItem( _lotteryItemType );
		setResultTxt( litem.GetDetailDesc( LotteryManager.m_pIns.LRunningData.LotteryLevel ) );
	}

	void resetAwardMask() {
		AwardMask.color = new Color(AwardMask.color.r, AwardMask.color.g, AwardMask.color.b, 0);
	}
	
	// 重置，用在游戏还没开始之前
	public void Reset() {
		// Unity also calls a method named Reset in the editor when the component is added or
		// reset.
		m_SpinResult = LotteryItemType.None;
		m_State = MACHINE_STATE.SLOT_BEGINNING;
	}
	
	/// <summary>
	/// True from Invoke_SlotAll until Invoke_CloseLotteryAllPanel or resetSlotAll, making
	/// BeginSpin, EndSpin, gameOver and lotteryEnd return early.
	/// </summary>
	private bool isSlotAll;
	void resetSlotAll () {
		isSlotAll = false;
		resultCountMap.Clear ();
	}
	
	
	[SerializeField]
	private GameObject confirmBtn;
	[SerializeField]
	private GameObject ExistRewardDialog;
	[SerializeField]
	private GameObject NoRewardDialog;
	/// <summary>
	/// Ignored while the last result is Revive. A spin in progress is stopped first, and the bulk
	/// draw then adds into resultCountMap, so earlier single-spin wins also appear in the summary.
	/// </summary>
	public void Invoke_SlotAll() {
		if (m_SpinResult == LotteryItemType.Revive) {
			return;
		}
		isSlotAll = true;
		if( m_State == MACHINE_STATE.SLOT_SPIN )
		{
			Invoke_End_Lottery_Anim();
		}
		LotteryManager.m_pIns.LotteryItemAll (resultCountMap);
		SoundController.m_pIns.PlaySoundByName("Pumping");
		GameObject effect = EffectFactory.m_pInstance.CreateEffect( EFFECT_TYPE.EFFECT_LOTTORY, false );
		effect.transform.parent = LottoryEffectRoot.transform;
		effect.transform.localPosition = Vector3.zero;
		Destroy( effect, 1f );
		
		if ( resultCountMap.Count == 0 ) {
			ExistRewardDialog.SetActive (false);
			NoRewardDialog.SetActive (true);
			return;
		}
		ExistRewardDialog.SetActive (true);
		NoRewardDialog.SetActive (false);
		int count = 0;
		// Every entry is hidden first. Each won type then shows rewardLst[(int)type - 1], placed
		// at rewardPosArr[count] in iteration order, so rewardPosArr needs one slot per distinct
		// type.
		for ( int i = 0; i < rewardLst.Count; i ++ ) {
			if( null != rewardLst[i]) rewardLst[i].gameObject.SetActive (false);
		}
		foreach ( KeyValuePair<LotteryItemType, int> item in resultCountMap ) {
			LotteryItem litem = LotteryManager.m_pIns.GetLotteryItem(item.Key);
			int index = (int)item.Key - 1;
			rewardLst[index].gameObject.SetActive (true);
			// Item rewards show the level value times the win count, e.g. 50 won 3 times shows
			// 150. The bonus types show one level value as a percent, not multiplied, and Revive
			// shows text only.
			if( item.Key != LotteryItemType.ScoreAdd && item.Key != LotteryItemType.CoinAdd && item.Key != LotteryItemType.Revive )
			{
				int levelEV = (int)litem.LevelEVMap.GetValueByKey(LotteryManager.m_pIns.LRunningData.LotteryLevel, 1);
				ExMethod.SetText(rewardLst[index].CountDescTxt, (levelEV*item.Value).ToString());
				ExMethod.SetText(rewardLst[index].NameTxt, litem.Name);
			}
			else
			{
				ExMethod.SetText(rewardLst[index].NameTxt, "下局+");
				if (item.Key == LotteryItemType.ScoreAdd)
				{
					ExMethod.SetText(rewardLst[index].CountDescTxt, litem.LevelEVMap.GetValueByKey(LotteryManager.m_pIns.LRunningData.LotteryLevel, 1f) + "%");
				}
				else if (item.Key == LotteryItemType.CoinAdd)
				{
					ExMethod.SetText(rewardLst[index].CountDescTxt, litem.LevelEVMap.GetValueByKey(LotteryManager.m_pIns.LRunningData.LotteryLevel, 1f) + "%");
				}
				else
				{
					ExMethod.SetText(rewardLst[index].NameTxt, "立即复活");
					ExMethod.SetText(rewardLst[index].CountDescTxt, "");
				}
			}

			rewardLst[index].gameObject.transform.position = rewardPosArr[count].position;

			count ++;

		}
		
		// Revive is applied once here, since LotteryItemAll skips it; the confirm button is hidden
		// because the revive coroutine leaves the panel.
		if ( resultCountMap.ContainsKey ( LotteryItemType.Revive ) ) {
			confirmBtn.SetActive(false);
			LotteryManager.m_pIns.AcceptSlotReward( LotteryItemType.Revive );
		} else {
			confirmBtn.SetActive(true);
		}
	}
	
	/// <summary>
	/// isSlotAll is cleared before lotteryEnd, which would otherwise return early.
	/// </summary>
	public void Invoke_CloseLotteryAllPanel() {
		isSlotAll = false;
		ExistRewardDialog.SetActive (false);
		NoRewardDialog.SetActive (false);
		lotteryEnd();
	}

	private void resetLotteryDialog() {
		ExistRewardDialog.SetActive (false);
		NoRewardDialog.SetActive (false);
	}

	[SerializeField]
	private List<RewardInfo> rewardLst;
	[SerializeField]
	private Transform[] rewardPosArr;

	[SerializeField]
	private TweenPosition rewardListTween;

	[SerializeField]
	private GameObject arrowUp;
	[SerializeField]
	private GameObject arrowDown;
	// 是否显示
	private bool isShow = false;
	/// <summary>
	/// Toggles the list; with _reset it only closes a list that is open.
	/// </summary>
	public void ShowOrHideRewardList( bool _reset = false ) {
		if ( _reset && !isShow ) {
			return ;
		}
		if (isShow) {
			rewardListTween.PlayReverse ();
			arrowUp.SetActive (true);
			arrowDown.SetActive (false);
			isShow = false;
			HandAnim.gameObject.SetActive (false);
		} else {
			rewardListTween.PlayForward ();
			arrowUp.SetActive (false);
			arrowDown.SetActive (true);
			isShow = true;
			HandAnim.gameObject.SetActive (false);
		}
	}
	
}
