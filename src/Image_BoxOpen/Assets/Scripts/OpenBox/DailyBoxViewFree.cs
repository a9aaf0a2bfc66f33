/*
 * Free-box view that adds connect-event handling, click handling and idle animations for the
 * collect states. A click does nothing while the level-choice panel cannot be left, during the
 * tutorial, or without ticking. While the box is timing, a click shows a reminder of the interval.
 * Otherwise it takes one reward at server time.
 */
using UnityEngine;

public class DailyBoxViewFree : DailyBoxView {

	[SerializeField]
	private Animation starBoxAnim1_acc1;
	[SerializeField]
	private Animation starBoxAnim1_acc2;
	[SerializeField]
	private Animation starBoxAnim2_acc2;

	private DailyBoxFree curFreeDailyBox;

	private float timer = 0;
	private bool firstPlay = false;
	private float playTime = 1.5f;


	public override void Awake(){
		base.Awake();
		Singleton<ServerTimeManager>.Instance.OnConnectNetEvent += onConnectNetHandler;
	}

	protected override void init(){
		base.init();
		curFreeDailyBox = (DailyBoxFree)curDailyBox;
	}
	
	protected override void onStateChangeEventHandler(DAILY_BOX_STATE _boxState){
		base.onStateChangeEventHandler(_boxState);
	}

	public override void Invoke_ClickBox ()
	{
		if(LevelChoicePanelLogic.m_pIns != null && !LevelChoicePanelLogic.m_pIns.CouldLeaveThisPanel) return;

		if(Singleton<TutorialControl>.Instance.IsTutorialEnable) return;

		if(!Singleton<ServerTimeManager>.Instance.TickEnable) return;
		
		if(curFreeDailyBox.CurBoxState == DAILY_BOX_STATE.TIMING){
			SoundController.m_pIns.PlaySoundByName("Sound_BoxDark");
			// The interval is shown as hours and minutes. For example, 90 minutes gives 1 hour and
			// 30 minutes.
			remindTxt.SetText("您每隔"+curFreeDailyBox.MinutesInterval/60+"小时"+curFreeDailyBox.MinutesInterval%60+"分钟可以领取一次免费宝箱");
			remindAnim.Play();
		}else{
			SoundController.m_pIns.PlaySoundByName("Sound_TouchBox");
			curFreeDailyBox.AcceptOnce(Singleton<ServerTimeManager>.Instance.CurTime);
		}
	}

	public override void Update(){
		base.Update();

		// An animation plays every 1.5 seconds while rewards are banked. With two rewards, two
		// animations alternate, and because firstPlay starts false, starBoxAnim2_acc2 plays first.
		if(curFreeDailyBox.CurBoxState == DAILY_BOX_STATE.COLLECT_ACCEPT1){
			timer += Time.deltaTime;
			if(timer >= playTime){
				starBoxAnim1_acc1.Play();
				timer = 0;
			}
		}else if(curFreeDailyBox.CurBoxState == DAILY_BOX_STATE.COLLECT_ACCEPT2){
			timer += Time.deltaTime;
			if(timer >= playTime){
				timer = 0;
				if(firstPlay){
					starBoxAnim1_acc2.Play();
					firstPlay = false;
				}else{
					starBoxAnim2_acc2.Play();
					firstPlay = true;
				}
			}
		}
	}

	/// <summary>
	/// Clears any reminder left from before each time the view is enabled.
	/// </summary>
	private void OnEnable(){
		remindTxt.SetText(string.Empty);
	}

	public override void OnDestroy(){
		Singleton<ServerTimeManager>.Instance.OnConnectNetEvent -= onConnectNetHandler;
		base.OnDestroy();
	}
}
