/*
 * Runs the reward slot machine for either the child side or the parent side. StartScroll picks
 * that side's reward texts and threshold map, fills the reel from a pool of QZItem objects, writes
 * the reward list and shows a flashing prompt. Scroll then rolls a result and spins SlotRoot in
 * the Move coroutine. After timed Invoke calls, it hands the reward text to QinZiPanelLogic and
 * returns the entries to the pool. curIsRunning is cleared only by StartScroll, so each
 * StartScroll allows one spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QZSlotManager : BaseWin
{


#region Data
	public static QZSlotManager m_pIns = null;

	public QZItem DecObj;
	
	public GameObject SlotRoot;

	public List<QZItem> item;

    public UILabel[] rewardListLab;

	public float slotSpeed;


	private int resultNum;
	private int slotTimes;
	private int slotResult;
	private bool curIsRunning;
    private AudioSource QzSlotAS;
    public UILabel LotteryResultDesc;
	/// <summary>
	/// Counts down to the next visibility flip of LotteryResultDesc; every method that sets that
	/// text resets it to 0.5 s.
	/// </summary>
	private float m_fFlashTimer = 0f;

	private List<string> Descinfo = new List<string>();
	public IDictionary<int,int> SlotProMap = new Dictionary<int,int>();

	private List<string> ParentDescinfo = new List<string>()
	{
		"★宝贝周末按时起床1次★",
		"★宝贝帮忙洗碗1次★",
		"★宝贝为爸爸妈妈画1幅画★",
		"★宝贝收拾自己的房间1次★",
		"★宝贝好好学习半小时★",
		"★宝贝为爸爸妈妈讲1个故事★",
		"★宝贝今天玩游戏的时间爸妈说了算★",
		"★宝贝坚持看完1本爸爸妈妈选的书★",
		"★宝贝背诵诗词1首★",
		"★宝贝练习英语10分钟★"
	};
	public IDictionary<int,int> ParentSlotProMap = new Dictionary<int,int>()
	{
		{10,0},
		{20,1},
		{30,2},
		{40,3},
		{50,4},
		{60,5},
		{70,6},
		{80,7},
		{90,8},
		{100,9}
	};

	private List<string> ChildDescinfo = new List<string>()
	{
		"★爸爸妈妈帮宝贝买1个玩具★",
		"★爸爸妈妈口头表扬宝贝3次★",
		"★爸爸妈妈给宝贝发1朵小红花★",
		"★爸爸妈妈摸头并拥抱宝贝1次★",
		"★爸爸妈妈给宝贝买1个新的文具盒★",
		"★爸爸妈妈买1个宝贝喜欢吃的东西★",
		"★宝贝获得半小时自由活动时间★",
		"★爸爸妈妈带宝贝去动物园玩1次★",
		"★爸爸妈妈今天不准批评宝贝★",
		"★宝贝获得20分钟看电视的时间★"
	};
	public IDictionary<int,int> ChildSlotProMap = new Dictionary<int,int>()
	{
		{10,0},
		{20,1},
		{30,2},
		{40,3},
		{50,4},
		{60,5},
		{70,6},
		{80,7},
		{90,8},
		{100,9}
	};
	/// <summary>
	/// Pool of hidden entries: ResetQZItem fills it, and GetQZItem takes from its front before
	/// instantiating a new copy of DecObj.
	/// </summary>
	private IList<QZItem> cacheItemLst = new List<QZItem>();


	public Animation StartBtnAnim;
	public UISprite AwardMask;
	public GameObject LottoryEffectRoot;
	public TweenPosition RewardListTween;
	public GameObject ArrowUp;
	public GameObject ArrowDown;
	private bool isShow = false;

#endregion

#region Function
	void Update()
	{

		// An empty label stops the flashing and leaves the label in whatever visibility state it
		// last had.
		if(string.IsNullOrEmpty(LotteryResultDesc.text))
		{
			return;
		}
		m_fFlashTimer -=Time.deltaTime;
		if (m_fFlashTimer <= 0f)
        {
            LotteryResultDesc.gameObject.SetActive(!LotteryResultDesc.gameObject.activeSelf);
			m_fFlashTimer = 0.50f;
        }
		
	}

	void FirstsetResultTxt(bool _childWin)
	{
		string tinfo = "请爸爸妈妈抽奖";
		if(_childWin)
			tinfo = "请宝贝抽奖";

		LotteryResultDesc.SetText(tinfo);
		m_fFlashTimer = 0.5f;
        LotteryResultDesc.gameObject.SetActive(true);
        QzSlotAS.Stop();
        QzSlotAS.clip = SoundController.m_pIns.GetSoundClipByName("BGM");
        QzSlotAS.loop = false;
        QzSlotAS.volume = AudioManager.m_pIns.m_SoundVolume;
        QzSlotAS.Play();
	}

	private void setResultTxt( string _str )
	{
		LotteryResultDesc.SetText(_str);
		m_fFlashTimer = 0.50f;
        LotteryResultDesc.gameObject.SetActive(true);
	}

	void Awake()
	{
		m_pIns = this;
		QzSlotAS = gameObject.GetComponent<AudioSource>();
	
	}

	public QZItem GetQZItem(string _desc)
	{
		QZItem tQzItem = null;
		if (cacheItemLst != null && cacheItemLst.Count > 0)
		{
			tQzItem = cacheItemLst[0];
			cacheItemLst.RemoveAt(0);
		}
		else
		{
			tQzItem = Instantiate(DecObj,Vector3.zero,Quaternion.identity) as QZItem;
		}
		tQzItem.gameObject.SetActive(true);
		tQzItem.transform.parent = SlotRoot.transform;
		tQzItem.transform.localPosition = Vector3.zero;
		tQzItem.transform.localScale = Vector3.one;
		tQzItem.InitItemDec(_desc);
		return tQzItem;

	}
	public void ResetQZItem()
	{
		while (item.Count > 0 )
		{
			item[0].gameObject.SetActive(false);
			cacheItemLst.Add(item[0]);
			item.RemoveAt(0);
		}
	}

	/// <summary>
	/// Descinfo and SlotProMap refer to the chosen lists rather than copies. Entries are appended
	/// to item without clearing it first, so ResetQZItem must have run since the previous round.
	/// </summary>
	public void StartScroll( bool _childWin )
	{
		curIsRunning = false;
		if (_childWin)
		{
			Descinfo = ChildDescinfo;
			SlotProMap = ChildSlotProMap;
		}
		else
		{
			Descinfo = ParentDescinfo;
			SlotProMap = ParentSlotProMap;
		}
		InitDate( _childWin );
	}

	void InitDate( bool _childWin )
	{
		InitDesc();
		Layout();
		InitRewardList();
		FirstsetResultTxt(_childWin);
	}

	public void InitDesc()
	{
		for(int i = 0; i < Descinfo.Count; i ++)
		{
			item.Add(GetQZItem(Descinfo[i]));
		}
	}

	public void Layout()
	{
		for(int i=0,l=item.Count; i<l; i++)
	    {
			// Entries sit 93 units apart starting at y = -87, so entry 3 is at y = 192; Move
			// relies on the same 93 spacing.
			item[i].transform.localPosition = new Vector3(-91, 93 * i - 87, -81);
            
		}
	}

    public void InitRewardList()
    {
        // rewardListLab must not hold more labels than Descinfo has entries, or the indexing
        // fails; both prepared lists hold ten.
        for (int i = 0; i < rewardListLab.Length; i++)
        {
            rewardListLab[i].SetText(Descinfo[i]);
        }
    }

	public void Scroll()
	{
		if(curIsRunning) return;
		// The roll is a whole number from 0 to 99, resolved against SlotProMap's keys into an
		// index into Descinfo that GetResult later reads.
		resultNum = GetSlotResult();
		StartCoroutine(Move(resultNum));
		setResultTxt("正在抽奖");
        QzSlotAS.Stop();
        QzSlotAS.clip = SoundController.m_pIns.GetSoundClipByName("Rotation");
        QzSlotAS.loop = true;
        QzSlotAS.volume = AudioManager.m_pIns.m_SoundVolume;
        QzSlotAS.Play();
        StartBtnAnim.Play();
	}

    
	IEnumerator Move(int resultNum)
	{
		// The reel restarts at y 0 on every spin; the wrap test below assumes slotSpeed is
		// negative, so that Translate moves the reel downward.
		SlotRoot.transform.localPosition = new Vector3(SlotRoot.transform.localPosition.x,0, SlotRoot.transform.localPosition.z);
		curIsRunning = true;
		while(true)
		{
			SlotRoot.transform.Translate(new Vector3(0, slotSpeed * Time.deltaTime, 0));
			// 744 is eight entries of 93 units. Passing it wraps the reel back to 0 and counts one
			// lap, and the second lap starts the final approach.
			if(SlotRoot.transform.localPosition.y < -744f)
			{
				SlotRoot.transform.localPosition = new Vector3(SlotRoot.transform.localPosition.x,0, SlotRoot.transform.localPosition.z);
				slotTimes++;
				if(slotTimes >= 2)
				{
					// The final approach moves down 300 units per second until y reaches
					// -resultNum * 93, then snaps to (1 - resultNum) * 93. For resultNum 3 that is
					// -186, which puts entry 3 (local 192) at y 6 in SlotRoot's parent, the same
					// spot every chosen entry ends on.
					while(SlotRoot.transform.localPosition.y > -resultNum * 93)
					{
						SlotRoot.transform.localPosition = new Vector3(SlotRoot.transform.localPosition.x,   SlotRoot.transform.localPosition.y + -300 * Time.deltaTime, SlotRoot.transform.localPosition.z);
						yield return new WaitForSeconds(0.001f);
					}
					SlotRoot.transform.localPosition = new Vector3(SlotRoot.transform.localPosition.x, (1 - resultNum) * 93, SlotRoot.transform.localPosition.z);
					slotTimes = 0;
					break;
				}
			}
			yield return new WaitForSeconds(Time.fixedDeltaTime);
		}

		GetResult();
		setResultTxt("抽奖结束");
        QzSlotAS.Stop();
        // The mask's alpha is raised here and set back to zero by resetAwardMask half a second
        // later; the effect is destroyed after one second, and the result appears after two.
        AwardMask.color = new Color(AwardMask.color.r ,AwardMask.color.g, AwardMask.color.b, 255);
        Invoke("resetAwardMask", 0.5f);
        GameObject eff = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LOTTORY, false);
        eff.transform.parent = LottoryEffectRoot.transform;
        eff.transform.localPosition = Vector3.zero;
        Destroy(eff , 1f);
        SoundController.m_pIns.PlaySoundByName("Pumping");
		Invoke("ShowResult", 2f);
	}

    void resetAwardMask()
    {
        AwardMask.color = new Color(AwardMask.color.r, AwardMask.color.g, AwardMask.color.b, 0);
    }

	int GetSlotResult()
	{
		int tNum = Random.Range(0, 100);
		return SlotProMap.GetResultByKey(tNum);
	}


    public string GetResult()
    {
		return Descinfo[resultNum];
    }
	void ShowResult()
    {
        ShowOrHideRewardList(true);
        QinZiPanelLogic.m_pIns.ShowLottoryResult(GetResult());
        ResetQZItem();
    }

    public void ShowOrHideRewardList(bool _reset = false)
    {
        // Passing true only closes an open list; without it, each call toggles the list and swaps
        // which arrow is visible.
        if (_reset && !isShow)
            return;
        if (isShow)
        {
            RewardListTween.PlayReverse();
            ArrowUp.SetActive(true);
            ArrowDown.SetActive(false);
            isShow = false;
        }
        else
        {
            RewardListTween.PlayForward();
            ArrowUp.SetActive(false);
            ArrowDown.SetActive(true);
            isShow = true;
        }
    }
        
#endregion

}
