/*
 * Runs a four-second on-screen countdown before a paused game resumes. CountDownStart shows the
 * mask and sprite 0 and arms the timer. Update counts down only while GameUIController reports the
 * game as paused. Each whole second shows the sprite for the remaining count with a restarted
 * scale tween, and once the timer drops below zero, CountDownEnd unpauses the game and resumes the
 * role's animation.
 */
using UnityEngine;

/// <summary>
/// 暂停结束后恢复游戏前的倒计时显示逻辑
/// </summary>
public class CountDownLogic : MonoBehaviour {

	public static CountDownLogic m_pIns;
	
	/// <summary>
	/// The count down time.倒计时时长
	/// </summary>
	public static readonly float CountDownTime = 4.0f;
	public GameObject Mask;
	/// <summary>
	/// Indexed as Mathf.CeilToInt(timer)-1, which runs from 3 down to 0, so exactly four sprites
	/// are needed.
	/// </summary>
	public UISprite[] CountDownSprite = new UISprite[4];
	
	private float countDownTimer = 0.0f;
	private bool needCountDown = false;
	/// <summary>
	/// The next sprite index still to show; it starts at 3 and is restored to 3 by CountDownEnd and
	/// Reset.
	/// </summary>
	private int nowNumber = 3;
	
	void Awake()
	{
		m_pIns = this;
	}
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	
	
	public void Init()
	{
		for(int i=0; i<CountDownSprite.Length; ++i)
		{
			CountDownSprite[i].gameObject.SetActive(false);
		}
	}
	
	public void CountDownStart()
	{
		Mask.SetActive(true);
		countDownTimer = CountDownTime;
		needCountDown = true;
		CountDownSprite[0].gameObject.SetActive(true);
	}
	
	public void CountDownEnd()
	{
		countDownTimer = 0.0f;
		nowNumber = 3;
		needCountDown = false;
		Init();
		Mask.SetActive(false);
		GameUIController.m_pIns.PauseGame(false);
		RoleControl.m_pIns.ContinueAnim();
	}
	
	// Update is called once per frame
	void Update () {
		countDown();
	}
	
	void countDown()
	{
		if(GameUIController.m_pIns.m_PauseGame && needCountDown)
		{
			countDownTimer -= Time.deltaTime;
			
			if(countDownTimer<0)
				CountDownEnd();
			else if(Mathf.CeilToInt( countDownTimer)-1==nowNumber)
			{
				Init();
				CountDownSprite[Mathf.CeilToInt(countDownTimer)-1].gameObject.SetActive(true);
				CountDownSprite[Mathf.CeilToInt(countDownTimer)-1].transform.GetComponent<TweenScale>().ResetToBeginning();
				CountDownSprite[Mathf.CeilToInt(countDownTimer)-1].transform.GetComponent<TweenScale>().PlayForward();
				nowNumber--;
			}
		}
	}
	/// <summary>
	/// Unlike CountDownEnd, this clears the countdown without unpausing the game or resuming the
	/// role.
	/// </summary>
	public void Reset()
	{
		countDownTimer = 0.0f;
		nowNumber = 3;
		needCountDown = false;
		Init();
		Mask.SetActive(false);
	}
}
