/*
 * Runs a timed quiz panel of five questions. A start button spends a daily chance or a gem and
 * resets the totals. Then answerNextQuestion and Update chain each question through a wait, a
 * countdown, a choice or timeout, a reveal of the answer and the next question. The counters
 * number and rightNumber, the waiting flags and the right option index are shared by all these
 * steps. After the fifth question, three or more right answers open a reward box whose item is
 * granted at once. finishShow then fills the result screen and pays the coins gathered.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class QuestionPanelLogic : BaseWin {


	/// <summary>
	/// Set in Awake, so other scripts can reach the panel through it only after this object has
	/// woken.
	/// </summary>
	public static QuestionPanelLogic m_pIns = null;

    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private GameObject gemObj;
    [SerializeField]
    private GameObject coinObj; 


	//三个状态
	public GameObject[] QuestionThreeState;
	//两个更改状态
	public GameObject[] AnswerTwoState;
	//四个选项
	public GameObject[] OptionsObj;
	//正确的标志
	public GameObject[] FourRight;
	//错误的标志
	public GameObject[] FourWrong;
	//倒计时进度条
	public NGUIProgressBar TimerCountDownPro;
	public UILabel TimerCountDownTxt;
	//动画组
	public Animation QuestionAnim_1;
	public Animation QuestionAnim_2;
	public Animation QuestionAnim_3;
	public Animation QuestionAnim_4;

	//所有的Option信息 已经绑定好了
	public QuesOptionsLogic[] QuestionOption;

	/// <summary>
	/// Invoke_Return reads this to decide whether leaving needs a confirmation.
	/// </summary>
	public QuestionState CurQuestionState = QuestionState.REGULATION;

	//声明题目
	private struct QuestionInfo{
		public int QID;
		//本题得分
		public int Score;
		//本题获得金币
		public int Coin;
		public string Title;

		public QuestionInfo(int _id,int _score,int _coin,string _title){
			QID = _id;
			Score = _score;
			Coin = _coin;
			Title = _title;
		}
	}
	//本题辅助信息字段
	private int thisQuestionScore;
	private int thisQuestionCoin;
	//总计
	private int totalScore;
	private int totalCoin;

	//下一题显示置位
	private bool readyShowNextAnswer = false;
	//等待下一题的时间
	private float currentWaitingNextAnswerTime = 0f;
	
	//开始下一题的置位
	private bool readyAnserQuestion = false;
	/// <summary>
	/// Seconds waited since the question header appeared; Update starts the countdown after 3 s for
	/// the first question and 1.5 s for the others.
	/// </summary>
	private float currentWaitingAnserTime = 0f;

	//题目列表
	IList<IList<Question>> tQuestionLst = new List<IList<Question>>();

	//答案选项的图集和选项按钮
	private IList<UISprite> SpriteLst;
	/// <summary>
	/// init fills these with one entry per OptionsObj, in the same order, so index i in setSprite
	/// refers to OptionsObj[i].
	/// </summary>
	private IList<NGUIButton> BtnLst;

	/// <summary>
	/// Writes both the shown sprite and the button's normal sprite for the same option index; init
	/// must have run first.
	/// </summary>
	void setSprite(int _index,string _spriteName){
		SpriteLst[_index].spriteName = _spriteName;
		BtnLst[_index].normalSprite = _spriteName;
	}

	//题目记录表
	static readonly IDictionary<int,QuestionInfo> questionMap = new Dictionary<int, QuestionInfo>{
		{1,new QuestionInfo(1,100,10,"第一题")},
		{2,new QuestionInfo(2,200,30,"第二题")},
		{3,new QuestionInfo(3,300,50,"第三题")},
		{4,new QuestionInfo(4,400,100,"第四题")},
		{5,new QuestionInfo(5,1000,200,"最后一题")},
	};
	/// <summary>
	/// Full countdown length in seconds, used for the bar fraction and the reset label;
	/// answerQuestion sets timer to the literal 20 on its own.
	/// </summary>
	private static int TIMECOUNT = 20;

	/// <summary>
	/// Hides every state object, then shows the one at the enum value minus one; a state whose
	/// value is 2 shows QuestionThreeState[1].
	/// </summary>
	public void ChangeQuestionStateShow(QuestionState _state){
		for(int i = 0;i<QuestionThreeState.Length;++i){
			QuestionThreeState[i].SetActive(false);
		}
		CurQuestionState = _state;
		QuestionThreeState[(int)_state-1].SetActive(true);
	}
	private void hideAllStateShow(){
		for(int i = 0;i<QuestionThreeState.Length;++i){
			QuestionThreeState[i].SetActive(false);
		}
	}
	/// <summary>
	/// Uses the same minus-one mapping as ChangeQuestionStateShow, over AnswerTwoState.
	/// </summary>
	private void changeAnswerStateShow(AnswerState _state){
		for(int i =0;i<AnswerTwoState.Length;++i){
			AnswerTwoState[i].SetActive(false);
		}
		AnswerTwoState[(int)_state-1].SetActive(true);
	}


	//剩余次数
	public UILabel RemainChance;
	/// <summary>
	/// Shows the stored daily chance minus 7, floored at 0: a stored 10 shows 3, and a stored 7 or
	/// less shows 0.
	/// </summary>
	public void UpdateRemainChance(){
        
		
		int ReChance = GamePlayerPrefsData.Instance.TodayAnswerChance;

        ReChance -= 7;   // 当天已经完成的次数，缓存的

        if(0 < ReChance){

			ExMethod.SetText(RemainChance, ReChance);
        }else{
			ExMethod.SetText(RemainChance, 0);
        }


	}

	private NoAnswerChanceTip _noAnswerChanceTipObj;
	/// <summary>
	/// Registers the tip with PopPackageLogic on first use and reuses the cached instance after
	/// that.
	/// </summary>
	NoAnswerChanceTip noAnswerChanceTipObj{
		get{
            if (null == _noAnswerChanceTipObj)
            {
                _noAnswerChanceTipObj = PopPackageLogic.m_pIns.RegistTip<NoAnswerChanceTip>("NoAnswerChanceTip");
			}
			return _noAnswerChanceTipObj;
		}
	}
	
	private MoreAnswerChanceTip _moreAnswerChanceTipObj;
	/// <summary>
	/// Uses the same lazy registration as noAnswerChanceTipObj.
	/// </summary>
	MoreAnswerChanceTip moreAnswerChanceTipObj{
		get{
			if (null == _moreAnswerChanceTipObj) {
                _moreAnswerChanceTipObj = PopPackageLogic.m_pIns.RegistTip<MoreAnswerChanceTip>("MoreAnswerChanceTip");

			}
			return _moreAnswerChanceTipObj;
		}
	}

	/// <summary>
	/// Three bands of the stored chance decide the action: 0 or less shows the no-chance tip, 1 to
	/// 7 offers a gem purchase, and above 7 spends a chance and starts a round. For example, a
	/// stored 8 starts a round and leaves 7, so the next press lands in the purchase band.
	/// </summary>
	public void Invoke_StartAnswerBtn(){
		//每日次数
		
		int ReChance = GamePlayerPrefsData.Instance.TodayAnswerChance;


		if(ReChance<=0){
			noAnswerChanceTipObj.Show();

		}else if(ReChance<=7){  //增加购买多次的需求
			// Reset before the tip opens; it becomes true only when the player holds no gems.
			BuyQuesChance = false;
            
            int curGem = (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue;
            moreAnswerChanceTipObj.Show(curGem);

			if(0 >= curGem)
			{
				BuyQuesChance = true;
			}
			CollectInfoManager.instance.StartAnswerQuesBtn();
            CollectInfoManager.instance.OnSelfItem("25",String.Empty);

        }else{
            
			//一共7个机会  用掉有我们纪录


				--ReChance;
				// Stored before UpdateRemainChance runs, so the label shows the chance just spent.
				GamePlayerPrefsData.Instance.SetTodayAnswerChanceValue(ReChance);

				//更新显示
				UpdateRemainChance();

                //问答初始化界面
                startAnswerReset();
				// Runs after startAnswerReset has zeroed number, so answerNextQuestion shows
				// question 1 and draws a fresh question set.
				ChangeQuestionStateShow(QuestionState.ANSWER);
                answerNextQuestion();

			CollectInfoManager.instance.StartAnswerQuesBtn();
            CollectInfoManager.instance.OnSelfItem("25",String.Empty);
        }
		SoundController.m_pIns.PlaySoundByName("Button");
	}

	/// <summary>
	/// Clears the round counters, the totals and both waiting flags with their timers, so nothing
	/// left from an earlier round fires in Update.
	/// </summary>
	private void startAnswerReset(){
		//初始化数据
		number = 0;
		rightNumber = 0;
		totalScore = 0;
		totalCoin = 0;
		
		readyShowNextAnswer = false;
		currentWaitingNextAnswerTime = 0;

		readyAnserQuestion = false;
		currentWaitingAnserTime = 0;

        //显示
        resetRightWrong();
	}

	// Use this for initialization
	private void Awake () {
		m_pIns = this;
	}
	void Start () {
        
		init();
        // Fits the background and the gem and coin widgets after init has cached the option
        // components.
        UIBackgroundFit.AdaptiveBG(bg);

        UIBackgroundFit.AdaptiveCoinGem(gemObj);
        UIBackgroundFit.AdaptiveCoinGem(coinObj);
        
    }

	private void init(){
		// Does the caching only once; later calls find SpriteLst filled and skip it.
		if(null == SpriteLst || 0 == SpriteLst.Count){
			
			SpriteLst = new List<UISprite>();
			BtnLst = new List<NGUIButton>();
			for(int i = 0;i<OptionsObj.Length;++i){
				SpriteLst.Add(OptionsObj[i].GetComponent<UISprite>());
				BtnLst.Add(OptionsObj[i].GetComponent<NGUIButton>());
			}
		}
	}

	/// <summary>
	/// 切换下一个问题
	/// </summary>
	private void answerNextQuestion(){
		// Cleared first; GetBoxItem sets it again when the round ends with enough right answers.
		Singleton<QuestionLogic>.Instance.BoxAnimPlaying = false;
        
		// number counts the questions already shown, so reaching 5 ends the round; 3 or more right
		// answers open the box before finishShow builds the result screen.
		if(number >= 5){
			if(3<=rightNumber){

				GetBoxItem();
			}
			number = 0;
			finishShow();
            CollectInfoManager.instance.FinishAnswerQuesOnce();
			return;
		}
		
		couldMakeChoice = true;
		
		//修正显示有多余的位置
		ExMethod.SetValue(TimerCountDownPro, 1f);
		ExMethod.SetText(TimerCountDownTxt, TIMECOUNT);
		
		//变换下一题
		showThisQuestionAbout();
		// showThisQuestionAbout has just raised number, so this holds only for a round's first
		// question; it draws a new set that updateNextQuestion reads as tQuestionLst[0][number-1].
		if(1 == number){
			tQuestionLst = QuestionManager.m_pIns.Config.RandomQuestions(1,5);
		}
		
		// Shows the view before the question and arms the wait that Update turns into
		// answerQuestion.
		changeAnswerStateShow(AnswerState.BEFORE);
		currentWaitingAnserTime = 0;
		readyAnserQuestion = true;
		// The first question plays its own intro animation, and Update waits 3 s for it instead of
		// 1.5 s.
		if(1 == number){
			QuestionAnim_1.Play();
		}else{
			QuestionAnim_4.Play();
		}
	}

	private void updateNextQuestion(){
		// number is 1-based here, so question 1 reads element 0.
		var ques = tQuestionLst[0][number-1];
		
		var quesText = ques.QContent;
		ExMethod.SetText(QuestionLabel, quesText);
		// Holds the answer's position in the original order; the loop below replaces it with the
		// slot where that option lands.
		rightOptionIndex = ques.QAnswerIndex;

		IList<int> orderLst = new List<int>();
		var _rightIndex = rightOptionIndex;
		for(int i = 0,max = ques.QOptionInfo.GetCount();i<max;++i){
			orderLst.Add(i);
		}
		
		// Fills the slots from last to first, each with a random original option still in
		// orderLst, then removes that option so none repeats. With four options and a right answer
		// of 2, if slot 3 draws 2, rightOptionIndex becomes 3.
		for(int i = orderLst.Count-1;i>=0;--i){
			var nextIndex = orderLst[UnityEngine.Random.Range(0,orderLst.Count)];
			QuestionOption[i].SetOption(ques.QOptionInfo[nextIndex],_rightIndex == nextIndex);
			if(_rightIndex == nextIndex){
				rightOptionIndex = i;
			}
			orderLst.Remove(nextIndex);
		}
	}
	//开始倒计时回答问题
	private void answerQuestion(){
		// Resets the options, sets 20 s on the timer and primes soundTimer above 0.48, so the
		// first tick sound plays on the next frame.
		changeAnswerStateShow(AnswerState.START);
		resetOptions();
		timer = 20;
		soundTimer = 1.49f;
		startCountDown = true;
		
		updateNextQuestion();
        
        //干扰问题矩形
        Invoke("refreshShow", 0.1f);
	}
	//刷新显示
    void refreshShow()
    {
        // Runs 0.1 s after the new text is set, through Invoke by name, so renaming refreshShow
        // would break that Invoke string.
        QuestionLabel.gameObject.SetActive(false);
        QuestionLabel.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// FourRight and FourWrong are walked with the same index, so FourWrong needs at least as many
	/// entries as FourRight.
	/// </summary>
	private void resetRightWrong(){
		for(int i = 0,max = FourRight.Length;i<max;++i){
			FourRight[i].SetActive(false);
			FourWrong[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Each frame drives three timed phases: the countdown, the 2 s pause before the next question,
	/// and the wait before the countdown starts.
	/// </summary>
	void Update () {	
		if(startCountDown){
			timer -= Time.deltaTime;
			soundTimer += Time.deltaTime;
			// The bar shows timer/20, and the label below shows whole seconds plus one, so 19.3 s
			// reads 20 and 0.4 s reads 1.
			ExMethod.SetValue(TimerCountDownPro, timer/TIMECOUNT);
			//之所以需要 加1 主要是为了 从20开始记  还有一个时间差执行多一次就会从20开始计时了，然后转轮盘过来还是加1得出了21
			ExMethod.SetText(TimerCountDownTxt, (int)(timer)+1);

			//声音的播放节点
			if(soundTimer >= 0.48f){
				// Plays the tick about every 0.48 s of summed frame time.
				SoundController.m_pIns.PlaySoundByName("Time");
				soundTimer = 0;
			}
			// timeOut is 0, so an unanswered question times out at zero; clearing startCountDown
			// here keeps showRightAnswer from running again on the next frame.
			if(timer <= timeOut){
				showRightAnswer();
				startCountDown = false;
				ExMethod.SetValue(TimerCountDownPro, 1f);
				ExMethod.SetText(TimerCountDownTxt, TIMECOUNT);
			}
		}
		if(readyShowNextAnswer){
			currentWaitingNextAnswerTime += Time.deltaTime;
			// After the 2 s reveal, moves on; answerNextQuestion may instead end the round.
			if(currentWaitingNextAnswerTime >= 2.0){
				currentWaitingNextAnswerTime = 0;
				readyShowNextAnswer = false;
				answerNextQuestion();
			}
		}
		if(readyAnserQuestion){
			currentWaitingAnserTime += Time.deltaTime;
			// Later questions start somewhere between 1.5 s and 3 s of waiting, and the first
			// question waits at least 3 s.
			if(number != 1 && currentWaitingAnserTime >= 1.5 && currentWaitingAnserTime < 3){
				answerQuestion();
				currentWaitingAnserTime = 0;
				readyAnserQuestion = false;
			}else if(number == 1 && currentWaitingAnserTime >= 3){
				answerQuestion();
				currentWaitingAnserTime = 0;
				readyAnserQuestion = false;
			}
			
		}
	}

	//是否正在倒计时
	private bool startCountDown;
	//每道题回答的时间 默认20秒
	float timer = 20f;
	/// <summary>
	/// Countdown value at which the time runs out.
	/// </summary>
	static float timeOut = 0f;

	//声音播放的时间限制
	private float soundTimer = 0.48f;

	//判断当前时间是否可以做选择的依据
	private bool couldMakeChoice = false;
	//暂时存储的当前题目正确选项
	private int rightOptionIndex = -1;
	/// <summary>
	/// Accepts one choice per question: couldMakeChoice is cleared here and in showRightAnswer, and
	/// answerNextQuestion sets it again.
	/// </summary>
	public void MakeChoice(FourOptions _option,bool _isRight){
		//当前正在答题是可以点击的  2.5秒后做出切换 NextQuestion
		if(!couldMakeChoice){
			return;
		}
		playRightOrWrong(_isRight,_option);
		
		couldMakeChoice = false;
	}

	public UILabel GetScore;
	public UILabel GetCoin;

	public UILabel GetScore_2;
	public UILabel GetCoin_2;

	public GameObject CandyObj;
	public GameObject ItemBoxObj;

	public UILabel QuestionLabel;
	//正确选择 正确显示 等待时间
	private void playRightOrWrong(bool _isRight,FourOptions _option){
		// Stops the countdown so the timeout path in Update cannot also call showRightAnswer.
		startCountDown = false;
		if(_isRight){
			rightNumber++;
			// Score and coins come from questionMap for the current number; a right answer on
			// question 4 adds 400 score and 100 coins.
			var info = ExMethod.GetValueByKey(questionMap, number, default(QuestionInfo));
			totalScore += info.Score;
			totalCoin += info.Coin;
			// FourOptions values are 1-based, and subtracting one gives the index of both the
			// option and its marker.
			setSprite((int)_option-1, "Panel_Correct Options");
			FourRight[(int)_option-1].SetActive(true);
			SoundController.m_pIns.PlaySoundByName("Crecct");
            CollectInfoManager.instance.OnSelfItem("26",String.Empty);

		}else{
			setSprite((int)_option-1, "Panel_Error Options");
			FourWrong[(int)_option-1].SetActive(true);
			QuestionAnim_3.Play();
			SoundController.m_pIns.PlaySoundByName("Wrong");
            CollectInfoManager.instance.OnSelfItem("27",String.Empty);


        }
		// After 1 s the marks are cleared and only the correct option stays shown.
		Invoke("showRightAnswer", 1.0f);
	}
	//归位
	private void resetOptions(){
		// Restores each option's plain sprite, visibility and scale before every question.
		for(int i = 0,max = OptionsObj.Length;i<max;++i){
			setSprite(i,"Panel_Options");
			OptionsObj[i].SetActive(true);
			OptionsObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
		}
		QuestionAnim_2.Play();
	}
	//归位后显示正确答案，等待下一题
	private void showRightAnswer(){
		// Hides every option except the right slot, then arms the 2 s wait that Update handles.
		couldMakeChoice = false;
		resetRightWrong();
		
		for(int i = 0,max = OptionsObj.Length;i<max;++i){
			if(rightOptionIndex != i){
				OptionsObj[i].SetActive(false);
			}else{
				setSprite(i,"Panel_Correct Options");
			}
		}
		currentWaitingNextAnswerTime = 0;
		readyShowNextAnswer = true;
	}

	//开宝箱 获取道具
	public GameObject ItemBoxAnim;
	public GameObject RandomItemObj;
	//随机道具
	public UISprite AddRandomItem;
	public UISprite RandomItem;
	public UILabel RandomItemName;
	public UILabel RandomItemNumber;
	public UILabel addRandomItemName;
	public UILabel addRandomItemNumber;
	
	public bool BuyQuesChance = false;

    public GameObject finishItemObj_Candy;  //完成界面 奖励图标 棒棒糖
    public GameObject finishItemObj_RanItem; //完成界面 奖励图标  随机道具

    //宝箱数据
    public static readonly BoxType[] BTypeArr = { BoxType.G, BoxType.H, BoxType.I, BoxType.J };

    

	public static readonly int RoleChipType1 = RoleLogicNew.HeroType.Sugar;
	public static readonly int RoleChipType2 = RoleLogicNew.HeroType.MeiXian;
	public static readonly int AllCorrectGemCount = 10;
	/// <summary>
	/// GetBoxItem sets this when the box gives gems; finishShow then shows the candy at x3 and
	/// hides the item icon.
	/// </summary>
	public bool RandomGemItem = false;  //记录随机  

	/// <summary>
	/// Blocks Invoke_CloseOpenBox until PlayGetAnim has finished.
	/// </summary>
	public bool buttomMaskClick = false;


	//随机道具为次显示
	public IDictionary<ChipType,string> ChipTypeMapForQues = 
		new Dictionary<ChipType, string>{
		{ChipType.Gem,"new_Icon_Candy"},
		{ChipType.Coin,"ICON_Gold"},
		{ChipType.SugarChip,"new_Fragment_Mianhuatang"},
		{ChipType.MeiXianChip,"new_Fragment_Meixian"},
		{ChipType.IPShield,"new_ICON_Protection cover"},
		{ChipType.IPHealHP,"new_ICON_Bottle"},
		{ChipType.IPDash,"new_ICON_Jet rocket"},
	};

	/// <summary>
	/// Shows the item 3.2 s into the box animation and allows closing 1.2 s later, 4.4 s in all.
	/// </summary>
	IEnumerator PlayGetAnim(){
		yield return new WaitForSeconds(3.2f);
		RandomItem.MakePixelPerfect();
		RandomItemObj.SetActive(true);
		yield return new WaitForSeconds(1.20f);
		buttomMaskClick = true;
		SoundController.m_pIns.StopSound("OpenBox");
	}
    public Transform textItem;
    public Transform textAddItem;

    /// <summary>
    /// Picks the box type from which of the two heroes are unlocked, draws one item and grants it
    /// at once. It then hides all quiz states until Invoke_CloseOpenBox shows the finish view.
    /// </summary>
    public void GetBoxItem(){
		RandomGemItem = false;
		Singleton<QuestionLogic>.Instance.BoxAnimPlaying = true;
		ExMethod.SetText(RandomItemName, "棒棒糖");
		ExMethod.SetText(RandomItemNumber, "X2");
		ExMethod.SetText(addRandomItemName, "棒棒糖");

		// These widths are measured before the item names are set, so the offset applied later
		// uses the change in width.
		var lastGetAwardTxtSize = RandomItemName.localSize.x;
		var newGetAwardTxtSize = addRandomItemName.localSize.x;

        
        // 这里是道具的生成规则

        buttomMaskClick = false;
		KeyValuePair<ChipType,int> rndItemKpair = new KeyValuePair<ChipType, int>();

		var retBoxType = BoxType.A;


		// With both heroes unlocked the box uses BTypeArr[0], with only the first [1], with only
		// the second [2], and with neither [3].
		bool ch1 = GameRunningData.m_pIns.LoadedHeroInfoMap[RoleChipType1].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK;
		bool ch2 = GameRunningData.m_pIns.LoadedHeroInfoMap[RoleChipType2].RoleRunningInfoObj.HeroState == HERO_STATE.UNLOCK;

		if(ch1 && ch2){
			rndItemKpair = BoxManager.m_pIns.Rnd(BTypeArr[0]);
			retBoxType = BTypeArr[0];

        }else if(ch1){
			rndItemKpair = BoxManager.m_pIns.Rnd(BTypeArr[1]);
			retBoxType = BTypeArr[1];

        }else if(ch2){
			rndItemKpair = BoxManager.m_pIns.Rnd(BTypeArr[2]);
			retBoxType = BTypeArr[2];

        }else{
			rndItemKpair = BoxManager.m_pIns.Rnd(BTypeArr[3]);
			retBoxType = BTypeArr[3];
        }
        
        
        ItemBoxAnim.SetActive(true);        
		SoundController.m_pIns.PlaySoundByName("OpenBox");
		// Started by name, so PlayGetAnim must keep that name.
		StartCoroutine("PlayGetAnim");
        if(ChipType.Gem == rndItemKpair.Key){
			RandomGemItem = true;
        }


		AddRandomItem.MakePixelPerfect();
		// ChipTypeMapForQues needs an entry for every ChipType the box can return, or the
		// dictionary indexer throws.
		AddRandomItem.spriteName = ChipTypeMapForQues[rndItemKpair.Key];
		RandomItem.spriteName = ChipTypeMapForQues[rndItemKpair.Key];
		ExMethod.SetText(RandomItemName, BoxManager.m_pIns.ConfigInfo.ConfigInfoMap[retBoxType].BoxInfoMap[rndItemKpair.Key].Name);
		ExMethod.SetText(RandomItemNumber, "x" + rndItemKpair.Value);
		
		//++++++++答题结束后显示

		ExMethod.SetText(addRandomItemName, BoxManager.m_pIns.ConfigInfo.ConfigInfoMap[retBoxType].BoxInfoMap[rndItemKpair.Key].Name);
		addRandomItemNumber.text = "x" + rndItemKpair.Value;

		//对于当前动画出来的按钮宽度变化
		textItem.localPosition = new Vector3((RandomItemName.localSize.x - lastGetAwardTxtSize)/2 + 25.07f, textItem.localPosition.y, textItem.localPosition.z);

		// The reward is granted here, before the player closes the box.
		GameRunningData.m_pIns.AcceptReward(rndItemKpair);

		hideAllStateShow();
	}

	public void Invoke_CloseOpenBox(){
		// Ignored until PlayGetAnim sets buttomMaskClick.
		if(!buttomMaskClick){
			return;
		}
		RandomItemObj.SetActive(false);
		ItemBoxAnim.SetActive(false);
		SoundController.m_pIns.StopSound("OpenBox");
		Singleton<QuestionLogic>.Instance.BoxAnimPlaying = false;
		ChangeQuestionStateShow(QuestionState.FINISH);
	}


	public UILabel QuestionNumber;

	/// <summary>
	/// The current question's 1-based index once showThisQuestionAbout runs, and 0 between rounds.
	/// </summary>
	private int number= 0;
	private int rightNumber = 0;
	
	/// <summary>
	/// 显示本题的特殊信息
	/// </summary>
	private void showThisQuestionAbout(){
		// Raises number first, so the lookup uses the new question; number 2 becomes 3 and shows
		// 300 score and 50 coins.
		number++;
		var info = ExMethod.GetValueByKey(questionMap, number, default(QuestionInfo));
		thisQuestionScore = info.Score;
		ExMethod.SetText(GetScore, thisQuestionScore);
		ExMethod.SetText(GetScore_2, thisQuestionScore);

		thisQuestionCoin = info.Coin;
		ExMethod.SetText(GetCoin, "x" + thisQuestionCoin);
		ExMethod.SetText(GetCoin_2, thisQuestionCoin);

		ExMethod.SetText(QuestionNumber, info.Title);

		CandyObj.SetActive(false);
		ItemBoxObj.SetActive(false);

		// With two right so far it shows the box icon, since a third right answer reaches the box
		// threshold; with four right it shows the candy, which is paid only for five.
		if(2 == rightNumber){
			ItemBoxObj.SetActive(true);
		}
		else if(4 == rightNumber){
			CandyObj.SetActive(true);
		}
        

	}

	public GameObject[] RightNumberObj;
	public UILabel FinishIntroduce;

	public UILabel[] GetAwardTxt;
	
	public UILabel ScoreAddTxt;
	public UILabel CoinAddTxt;
	public UILabel TotalScoreTxt;
	public UILabel TotalCoinTxt;
	public GameObject FinishTitle;

	/// <summary>
	/// 完成界面UI显示
	/// 棒棒糖和随机道具 x 3 x 0的时候特殊处理
	/// </summary>
	private void finishShow(){
        // 统计答错次数
        CollectInfoManager.instance.QuesOnceErrorNumbers(5 - rightNumber);
        // Both reward icons start visible at default positions, and the branches below hide or
        // move one of them.
        finishItemObj_RanItem.SetActive(true);
        finishItemObj_Candy.SetActive(true);
        finishItemObj_Candy.transform.localPosition = new Vector3(-76.96741f, -303.833f, 0);
        finishItemObj_RanItem.transform.localPosition = new Vector3(88.9f, -212.3f, 0f);

        // RightNumberObj is indexed by rightNumber minus one, so 3 right shows RightNumberObj[2].
        if (0 < rightNumber)
        {
            for (int i = 0,max = RightNumberObj.Length; i < max; ++i)
            {
                if (i == rightNumber - 1)
                {
                    RightNumberObj[i].SetActive(true);
                }
                else
                {
                    RightNumberObj[i].SetActive(false);
                }
            }

			ExMethod.SetText(FinishIntroduce, "恭喜您答对" + rightNumber + "题");
		}else{
			FinishTitle.SetActive(false);
			ExMethod.SetText(FinishIntroduce, "很遗憾，再接再厉！");
		}
		
		// Five right pays one gem, unless the box itself gave gems, in which case the candy shows
		// x3 alone. Three or four right shows only the box item. Fewer right shows only the x0
		// candy and switches to the finish view here, since no box was opened to do it.
		if(5 == rightNumber){
			if(RandomGemItem){
				ExMethod.SetText(GetAwardTxt[0], "x3");
                finishItemObj_RanItem.SetActive(false);
                finishItemObj_Candy.transform.localPosition = new Vector3(15f, -303.833f, 0f);
            }else{
				ExMethod.SetText(GetAwardTxt[0], "x1");
				GameRunningData.m_pIns.UpdateGem(1);
			}
        }else if(3 <= rightNumber){
			ExMethod.SetText(GetAwardTxt[0], "x0");
            finishItemObj_Candy.SetActive(false);
            finishItemObj_RanItem.transform.localPosition = new Vector3(11.2406f, -207.1533f, 0f);
		}else{
			ExMethod.SetText(GetAwardTxt[0], "x0");
            // 答错题没鸟的表现
            finishItemObj_RanItem.SetActive(false);
            finishItemObj_Candy.transform.localPosition = new Vector3(15f, -303.833f, 0f);

			//没鸟选这个
			ChangeQuestionStateShow(QuestionState.FINISH);
		}

		ExMethod.SetText(TotalCoinTxt, totalCoin);
		// Coins from right answers are paid when the result screen is built.
		GameRunningData.m_pIns.UpdateGold(totalCoin);
	}

	public void Invoke_ContinueAnswer(){
		ChangeQuestionStateShow(QuestionState.REGULATION);
		SoundController.m_pIns.PlaySoundByName("Button");

	}

	public GameObject ExitObj;
	public TweenScale ExitTween;
	/// <summary>
	/// Leaving during a question asks for a confirmation; any other state leaves at once.
	/// </summary>
	public void Invoke_Return(){
		if(CurQuestionState == QuestionState.ANSWER){
			ExitObj.SetActive(true);
			ExitTween.PlayForward();
		}else{
			Invoke_ReturnYes();
		}
		
		SoundController.m_pIns.PlaySoundByName("Button");
		BuyQuesChance = false;
	}
	public void Invoke_ReturnYes(){
		// Clearing all three flags stops Update from driving the round after the player leaves.
		startCountDown = false;
		readyShowNextAnswer = false;
		readyAnserQuestion = false;
		ExitObj.SetActive(false);
		SoundController.m_pIns.StopSound("Time");
		UILogic.m_pIns.BringLastPanelIn();
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	/// <summary>
	/// Does the same cleanup as Invoke_ReturnYes but does not bring back the previous panel.
	/// </summary>
	public void Invoke_ReturnYesForUILogic(){
		startCountDown = false;
		readyShowNextAnswer = false;
		readyAnserQuestion = false;
		ExitObj.SetActive(false);
		SoundController.m_pIns.StopSound("Time");
		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	public void Invoke_ReturnNo(){
		ExitObj.SetActive(false);
		SoundController.m_pIns.PlaySoundByName("Button");
	}

	public void Invoke_MoreAnswerChancNo(){
		SoundController.m_pIns.PlaySoundByName("Button");
		BuyQuesChance = false;
	}
    int tNeedCurrency;
	/// <summary>
	/// Spends one gem through couldBuyAnswer and one stored chance, then starts a round as the
	/// start button does; without a gem it opens a purchase instead.
	/// </summary>
	public void Invoke_MoreAnswerChanceYes(){

		if(couldBuyAnswer()){
            
            int nowChance = GamePlayerPrefsData.Instance.TodayAnswerChance;
			--nowChance;
			GamePlayerPrefsData.Instance.SetTodayAnswerChanceValue(nowChance);

			startAnswerReset();
			ChangeQuestionStateShow(QuestionState.ANSWER);
			answerNextQuestion();
		}else{
			PayManager.m_pIns.callPluginPurchase(PayType.Item9,null,null);
			
		}

		SoundController.m_pIns.PlaySoundByName("Button");
	}
	
	/// <summary>
	/// Checks for one gem and deducts it; tNeedCurrency ends up with the last cost, here 1, for the
	/// usage record.
	/// </summary>
	private bool couldBuyAnswer(){

		CurrencyTypeValuePair[] realCost = new CurrencyTypeValuePair[]{
			new CurrencyTypeValuePair(CURRENCY_TYPE.GEM,1)
        };

        if (!ExMethod.IsCurrencyEnoughForDT(GameRunningData.m_pIns.CurrencyInfoMap,realCost)){
			MyDebug.LogError("Currency Not Enough To Buy Answer");
			return false;
		}

        ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, realCost);

		for (int i=0; i<realCost.Length; ++i) {
			tNeedCurrency = (int)realCost[i].CurrencyValue;
		}
		CollectInfoManager.instance.OnUseItem("棒棒糖",tNeedCurrency.ToString(),  "答题次数",1 + string.Empty);
        
        SoundController.m_pIns.PlaySoundByName("GetProp");

		return true;
	}

	public void Invoke_HaveNoChanceOK(){
		SoundController.m_pIns.PlaySoundByName("Button");
	}





	public UILabel TotalCoinsTxt;
	public UILabel TotalGemsTxt;
	/// <summary>
	/// Sets both totals now and adds handlers that refresh them on each currency change; every call
	/// adds another pair of handlers.
	/// </summary>
	public void BindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE,CurrencyTypeValuePair> _currencyInfoMap){
        ExMethod.SetText(TotalCoinsTxt, _currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        ExMethod.SetText(TotalGemsTxt, _currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);

		_currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += (int _currencyValue) => {
			ExMethod.SetText(TotalCoinsTxt, _currencyValue);
		};
		_currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) => {
			ExMethod.SetText(TotalGemsTxt, _currencyValue);
		};
	}
	/// <summary>
	/// 加金币
	/// </summary>
	public void Invoke_AddCoin(){
		// Opens the powerups panel and shows only its gold option.
		UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
		PowerupsPanelLogic.m_pIns.InitShow();
		PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Gold);

	}
	/// <summary>
	/// 加棒棒糖
	/// </summary>
	public void Invoke_AddCandy(){
		// Opens the powerups panel and shows only its candy option.
		UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
		UILogic.m_pIns.PushPanel(PANEL_NAME.CHARACTER_PANEL);
		PowerupsPanelLogic.m_pIns.InitShow();
		PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
	}
}
