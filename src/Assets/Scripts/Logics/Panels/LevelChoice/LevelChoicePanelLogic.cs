/*
 * Drives the level-select map. Awake builds one level button per configured level under the
 * scene's level anchor nodes, sets each button's state from saved progress and star results, and
 * places the current-level effect. A full OnEnable, allowed only after UpdateMapShow, replays the
 * star animation queued by UpdateLevelButtonState, binds the currency labels and listens for
 * server time; OnDisable undoes this. UpdateLevelButtonState and SetFlyBox queue state that
 * ShowStarFly later consumes to fly stars and a reward box, chaining timed Invoke calls and
 * blocking panel exits meanwhile. Update drives the tap-reactive pufferfish and windmill
 * animations and the network tip.
 */
using System.Collections.Generic;
using System.Timers;
using System;
using UnityEngine;

public class LevelChoicePanelLogic : BaseWin
{
    /// <summary>
    /// Assigned in Awake, so whichever panel woke last is the one other code reaches through this
    /// field.
    /// </summary>
    public static LevelChoicePanelLogic m_pIns = null;
    public UISprite BG;
    /// <summary>
    /// Set only by UpdateMapShow and cleared by OnDisable. While false, OnEnable stops after the
    /// scroll handling, and OnDisable does nothing.
    /// </summary>
    private bool couldEnable = false;

    /// <summary>
    /// Filled in level order, so a level id N maps to index N - 1.
    /// </summary>
    private List<LevelButton> levelButtonList = new List<LevelButton>();

    /// <summary>
    /// 关卡的子节点(50个)
    /// </summary>
    [SerializeField]
    private GameObject[] levelRootObj;

    /// <summary>
    /// 各个关卡之间的小方块(98个)
    /// </summary>
    [SerializeField]
    private UISprite[] littlePointObj;

    /// <summary>
    /// Windmill animation speeds: normalSpeed when idle, clickSpeed for the 1-second window after
    /// each tap.
    /// </summary>
    private float normalSpeed = 1.0f;
    private float clickSpeed = 2.0f;
    /// <summary>
    /// Seconds after the last tap before the inflated pufferfish plays its deflate clip.
    /// </summary>
    private static float airLeakTime = 1.0f;//漏气时间

    private BoxPanelLogic curBoxPanelLogic = null;
    /// <summary>
    /// playStarAnim and animInfo are set by UpdateLevelButtonState and consumed by the next full
    /// OnEnable. showNextAnim and animLevelId (1-based) queue the unlock animation of the following
    /// level.
    /// </summary>
    public bool playStarAnim = false;
    private LevelRunningInfo animInfo = null;
    private bool showNextAnim = false;
    private int animLevelId = 0;

    /// <summary>
    /// One-shot flag: the next non-tutorial OnEnable scrolls the map to the current level and then
    /// clears it.
    /// </summary>
    public bool AutoFixMapPos = false;

    /// <summary>
    /// 粒子Prefab
    /// </summary>
    [SerializeField]
    private Transform curLevelEff;

    /// <summary>
    /// 大章鱼Anim1
    /// </summary>
    [SerializeField]
    private Animation balloonfishAnim;

    /// <summary>
    /// 大章鱼Anim2
    /// </summary>
    [SerializeField]
    private Animation balloonfishAnim2;

    /// <summary>
    /// haveAirBlowing is true while inflated; timer counts toward airLeakTime and is reset by each
    /// further tap.
    /// </summary>
    private bool haveAirBlowing = false;//是否冲气了
    private float timer = 0.0f;

    /// <summary>
    /// 风车
    /// </summary>
    [SerializeField]
    private Animation windmillAnim;

    /// <summary>
    /// windmillTimer counts the 1-second boost window that each tap restarts.
    /// </summary>
    private bool haveClickWindmill = false;//风车是否点击
    private float windmillTimer = 0.0f;//靠点击加速转的时间

    /// <summary>
    /// 需要联网的小提示
    /// </summary>
    [SerializeField]
    private GameObject needNetTip;

    /// <summary>
    /// Loaded through PopPackageLogic on first access, then cached for later calls.
    /// </summary>
    private FullBoxTip _fullBoxTipObj;

    private FullBoxTip fullBoxTipObj
    {
        get
        {
            if (null == _fullBoxTipObj)
            {
                _fullBoxTipObj = PopPackageLogic.m_pIns.LoadTip<FullBoxTip>("FullBoxTip");
            }
            return _fullBoxTipObj;
        }
    }

    public void ShowOldFullBoxTip(Action _yesCallBack)
    {
        fullBoxTipObj.Show(_yesCallBack);
    }

    /// <summary>
    /// Lazily loaded and cached the same way as the full-box tip above.
    /// </summary>
    private FullBoxWarningTip _fullBoxWarningTipObj;

    private FullBoxWarningTip fullBoxWarningTipObj
    {
        get
        {
            if (null == _fullBoxWarningTipObj)
            {
                _fullBoxWarningTipObj = PopPackageLogic.m_pIns.LoadTip<FullBoxWarningTip>("FullBoxWarningTip");
            }
            return _fullBoxWarningTipObj;
        }
    }

    public void ShowFullBoxTip(Action _yesCallBack)
    {
        fullBoxWarningTipObj.Show(_yesCallBack);
    }

    [SerializeField]
    private TweenPosition[] starFlyTween;

    [SerializeField]
    private TweenScale[] starFlyTween_s;

    [SerializeField]
    private Transform[] starFormPos;

    [SerializeField]
    private Transform starRoot;

    [SerializeField]
    private Transform starResetPos;

    [SerializeField]
    private Transform starFlyEndPos;

    /// <summary>
    /// Local position the star target marker is reset to under endPosObj, both before and after a
    /// star flight.
    /// </summary>
    private readonly static Vector3 STARFLYRESETPOS = new Vector3(46.0f, 301, 0.0f);

    /// <summary>
    /// totalStarNum is a snapshot of starCount, and animIndex is the next star delayPlayAnim will
    /// launch. butIndex is the button index of the current progress level; the stars and the box
    /// start from that button.
    /// </summary>
    private int totalStarNum = 0;
    private int butIndex = 0;
    private int starCount = 0;
    public bool NeedGetStar = false;
    private int animIndex = 0;

    /// <summary>
    /// Set by SetFlyBox and read by ShowStarFly and closeBox. flyBoxColumnIndex indexes both
    /// boxFlyEndPos and the box panel's BoxColumn.
    /// </summary>
    private BOX_TYPE flyBoxType;
    private bool needFlyBox = false;
    [SerializeField]
    private TweenPosition boxTween;
    [SerializeField]
    private GameObject[] boxFlyObj;
    [SerializeField]
    private Transform boxFlyStartPos;
    [SerializeField]
    private Transform[] boxFlyEndPos;
    [SerializeField]
    private GameObject boxAnimObj;
    [SerializeField]
    private GameObject endPosObj;
    [SerializeField]
    private Animation boxFlyAnim;
    private int flyBoxColumnIndex = -1;

    private static int SCENENUM = 2;
    [SerializeField]
    private UISprite[] mapSpr;

    /// <summary>
    /// Awake order: the static instance is set first, then the box panel is initialised before
    /// loadLevelButton, whose RestoreProgress clears a box column. selfadaption reads BG.width
    /// after AdaptiveBG has run on BG.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        CurBoxPanelLogic.InitShow();
        loadLevelButton();
        UIBackgroundFit.AdaptiveBG(BG);
        firstLoginSet();
        selfadaption();
    }

    /// <summary>
    /// Cleared for 2.5 seconds by ShowStarFly. Invoke_Return, Invoke_AddCoin and Invoke_AddCandy do
    /// nothing while it is false.
    /// </summary>
    public bool CouldLeaveThisPanel = true;

    public void Invoke_Return()
    {
        if (!CouldLeaveThisPanel)
        {
            return;
        }
        Singleton<UpgradeTutorial>.Instance.LevelChoiceReturnTutorial();
    }

    /// <summary>
    /// Deactivating first makes the following SetActive(true) fire OnEnable even if the panel was
    /// already active. couldEnable is set between the two calls, so that OnEnable runs its full
    /// refresh.
    /// </summary>
    public void UpdateMapShow()
    {
        gameObject.SetActive(false);
        couldEnable = true;
        gameObject.SetActive(true);
    }

    public BoxPanelLogic CurBoxPanelLogic
    {
        get
        {
            if (null == curBoxPanelLogic)
            {
                curBoxPanelLogic = GetComponent<BoxPanelLogic>();
            }
            return curBoxPanelLogic;
        }
    }

    /// <summary>
    /// Acts only while tutorial progress is at LV_2. It then calls ClearStar(3) on the player level
    /// info, clears box column 1 and sets level progress to 1.
    /// </summary>
    public void RestoreProgress()
    {
        if (TUTORIAL_STAGE.LV_2 == Singleton<TutorialControl>.Instance.TutorialProgress)
        {
            Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.ClearStar(3);
            CurBoxPanelLogic.ClearBoxColumn(1);
            Singleton<LevelRunningInfoManager>.Instance.SetLevelProgress(1);
        }
    }

    ///初始化关卡按钮
    private void loadLevelButton()
    {
        RestoreProgress();
        LevelButton prefabObj = Resources.Load<LevelButton>("Prefabs/Level/LevelBtn");
        int i = 0;
        int levelProgress = (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress;//当前的关卡数
        int LevelID = 1;
        while (true)
        {
            // The loop stops at the first id without level config or without an anchor node. The
            // button count is therefore at most levelRootObj.Length.
            if (null == Singleton<BoxContentManager>.Instance.GetLevelInfo(LevelID) || levelRootObj.Length <= LevelID - 1)//这行超过最大关卡数退出循环
            {
                break;
            }
            LevelButton temp = (LevelButton)GameObject.Instantiate(prefabObj, Vector3.zero, Quaternion.identity);
            temp.transform.parent = levelRootObj[LevelID - 1].transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            temp.InitLevelChoiceInfo(this);//inithere

            LevelRunningInfo runningInfo = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(LevelID);
            if (LevelID != 1)//第一关没有小方块
            {
                // Each gap between levels uses two dots: level N takes indices 2(N-2) and
                // 2(N-2)+1. For example, level 2 takes 0 and 1, and level 50 takes 96 and 97.
                temp.SetLittlePoint(littlePointObj[(LevelID - 2) * 2], littlePointObj[(LevelID - 2) * 2 + 1]);//每两关中间的小方块各为2个
            }
            // With progress 0, level 1 shows as the next level. A higher level shows as next only
            // when it is exactly progress + 1 and the progress level holds the STAR_1 bit;
            // otherwise it is shown locked by id. Levels up to the progress level show their saved
            // result.
            if (LevelID == 1 && levelProgress == 0)//关卡都是第一关
            {
                temp.ShowNextLevel(LevelID);
            }
            else if (LevelID > levelProgress)//此关卡没进行过
            {
                if (levelProgress == (LevelID - 1) && (Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(LevelID - 1).LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1)
                {
                    temp.ShowNextLevel(LevelID);
                }
                else
                {
                    temp.Init(LevelID);
                }
            }
            else
            {
                temp.Init(runningInfo);
            }
            levelButtonList.Add(temp);
            // Ends equal to levelButtonList.Count.
            i++;
            LevelID += 1;
        }
        //删除掉关卡中剩余的小点
        for (int j = littlePointObj.Length - 1; j > (i - 2) * 2 + 1; j--)
        {
            littlePointObj[j].spriteName = string.Empty;
        }

        // Picks the button index for the current-level effect. With progress 3, the index is 3
        // (level 4's button) if level 3 has STAR_1, otherwise 2 (level 3 itself). With no record
        // for the progress level, the index is progress - 1, and with progress 0 it is 0.
        LevelRunningInfo inf = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(levelProgress);
        int currentLavel = 0; ;
        if (levelProgress == 0)
        {
            currentLavel = 0;
        }
        else if (inf == null)
        {
            currentLavel = levelProgress - 1;
        }
        else if ((Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(levelProgress).LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1)
        {
            currentLavel = levelProgress;
        }
        else
        {
            currentLavel = levelProgress - 1;
        }

        // Past the last button, the effect is parked at (1000, 1000) instead of being attached to
        // a button.
        if (currentLavel >= levelButtonList.Count)
        {
            curLevelEff.localPosition = new Vector3(1000, 1000, 0);
        }
        else
        {
            curLevelEff.parent = levelButtonList[currentLavel].transform;
            curLevelEff.localPosition = Vector3.zero;
        }

        refurbishUnlockShow();
    }

    /// <summary>
    /// 通关过的关卡点击之后调用
    /// </summary>
    /// <param name="_runningInfo"></param>
    public void UpdateLevelButtonState(LevelRunningInfo _runningInfo)
    {
        if ((int)_runningInfo.LevelStar >= (int)Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(_runningInfo.LevelId).LevelStar)
        {
            playStarAnim = true;
            animInfo = _runningInfo;
            levelButtonList[_runningInfo.LevelId - 1].ShowLevelState(_runningInfo);//更新那个关卡身上的数据
        }
        else
        {
            ShowStarFly();//flystar
        }
        if (_runningInfo.LevelId == (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress && (_runningInfo.LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1)
        {
            showNextAnim = true;
            animLevelId = _runningInfo.LevelId + 1;

            refurbishUnlockShow();
        }

    }

    private void OnEnable()
    {
        if(Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            // During the tutorial the map cannot be dragged, and no auto-scroll happens.
            BanMapScroll();
        }
        else
        {
            ResetMapScroll();

            if (AutoFixMapPos)
            {
                int levelProgress = (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress;
                LevelRunningInfo inf = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(levelProgress);

                // Steps back one level when the progress level exists but lacks STAR_1, matching
                // how loadLevelButton picks the highlighted level.
                if(null!=inf && (inf.LevelStar & STAR_TYPE.STAR_1) != STAR_TYPE.STAR_1)
                {
                    levelProgress--;
                }

                // World-space vertical span from the first to the last anchor, used as the full
                // scroll range.
                float botY = levelRootObj[levelRootObj.Length - 1].transform.position.y - levelRootObj[0].transform.position.y;

                int index;
                if(levelProgress >= levelRootObj.Length)
                {
                    index = levelRootObj.Length - 1;
                }
                else
                {
                    index = levelProgress;
                }

                float dis = levelRootObj[index].transform.position.y - levelRootObj[0].transform.position.y;

                // Maps the anchor height to the scroll bar. The first anchor gives 1, the last
                // anchor gives 0, and halfway gives 0.5.
                scrollView.verticalScrollBar.value = 1 - (dis / botY);

                AutoFixMapPos = false;
            }
        }

        // Everything below runs only on the activation triggered by UpdateMapShow.
        if (!couldEnable) { return; }

        for (int i = 0; i < starFlyTween.Length; i++)
        {
            starFlyTween[i].gameObject.SetActive(false);
        }

        if (playStarAnim)
        {
            // The star animation plays on the button of the current progress level (progress - 1),
            // using the star count of the queued result.
            butIndex = (int)(Singleton<LevelRunningInfoManager>.Instance.LevelProgress - 1);
            starCount = animInfo.LevelStar.GetStarCount();
            if (levelButtonList.Count > butIndex)
            {
                levelButtonList[butIndex].PlayStarAnim(starCount);
            }
            playStarAnim = false;
        }

        Singleton<PrixLogic>.Instance.GameFinish_Rank();

        bindCurStatisticsInfoShow(GameRunningData.m_pIns.CurrencyInfoMap);//绑定货币
        updateBossIcon();

        int levelProgress1 = (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress;
        var inf1 = Singleton<LevelRunningInfoManager>.Instance.LevelInfoMap.GetValueByKey(levelProgress1);
        // When progress is at or past the last button and that level has STAR_1, the effect is
        // hidden off-screen.
        if (levelProgress1 >= levelButtonList.Count && inf1 != null && (inf1.LevelStar & STAR_TYPE.STAR_1) == STAR_TYPE.STAR_1)
        {
            curLevelEff.localPosition = new Vector3(1000, 1000, 0);
        }

        Singleton<InitPanelData>.Instance.EnterLevel = true;

        // Removed again in OnDisable, which also runs only when couldEnable is set, so
        // subscriptions stay paired.
        ServerTime.OnGetServerTimeSuccess += HandleOnGetServerTimeSuccess;
    }

    /// <summary>
    /// strs[0] is parsed as the server time. The first call only stores it. Later calls reroll the
    /// showcase and store the new time once 8 or more hours have passed: stored 08:00 and server
    /// 15:59 does nothing, while 16:00 rerolls. A failed parse leaves DateTime.MinValue.
    /// </summary>
    public void HandleOnGetServerTimeSuccess(string[] strs)
    {
        DateTime tempData = new DateTime();
        DateTime oldTimeData = new DateTime();
        DateTime.TryParse(strs[0], out tempData);
        string oldTimeStr = LocalInfoLogic.m_pIns.GetString("LastRefershTimeStr", string.Empty);
        if (string.Empty == oldTimeStr)
        {
            LocalInfoLogic.m_pIns.SetString("LastRefershTimeStr", strs[0]);
        }
        else
        {
            DateTime.TryParse(oldTimeStr, out oldTimeData);
            var s = tempData - oldTimeData;
            if (s.TotalHours >= 8)
            {
                randomShowcase();
                LocalInfoLogic.m_pIns.SetString("LastRefershTimeStr", strs[0]);
            }
        }
    }

    private void updateBossIcon()
    {
        for (int i = 0; i < levelButtonList.Count; i++)
        {
            levelButtonList[i].UpdateBossIcon();
        }
    }

    /// <summary>
    /// _levelId is 1-based and must be no greater than the button count.
    /// </summary>
    public void SetCurLevelEffPos(int _levelId)
    {
        curLevelEff.parent = levelButtonList[_levelId - 1].transform;
        curLevelEff.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 监听
    /// </summary>
    public void Invoke_ClickBalloonfish()
    {
        if (haveAirBlowing)
        {
            timer = 0.0f;
        }
        else
        {
            balloonfishAnim2["HetunAnim3"].speed = 0;
            haveAirBlowing = true;
        }
        balloonfishAnim.Stop();
        balloonfishAnim.Play("HetunAnim1");
    }

    /// <summary>
    /// 监听
    /// </summary>
    public void Invoke_ClickWindmill()
    {
        windmillTimer = 0.0f;
        windmillAnim["WindMillAnim"].speed = clickSpeed;
        haveClickWindmill = true;
    }

    void Update()
    {
        if (TUTORIAL_STAGE.FINISH == Singleton<TutorialControl>.Instance.TutorialProgress)
        {
            // After the tutorial, the tip shows whenever the server-time tick is disabled.
            needNetTip.SetActive(!Singleton<ServerTimeManager>.Instance.TickEnable);
        }
        else
        {
            needNetTip.SetActive(false);
        }

        //计时，充气1s后漏气
        if (haveAirBlowing)
        {
            timer += Time.deltaTime;
            if (timer >= airLeakTime)//1s后
            {
                balloonfishAnim.Play("HetunAnim2");
                haveAirBlowing = false;
                timer = 0.0f;
            }
        }
        else if (!balloonfishAnim.isPlaying && balloonfishAnim2["HetunAnim3"].speed == 0.0f)
        {
            balloonfishAnim2["HetunAnim3"].speed = 1;
        }

        //风车加速旋转计时
        if (haveClickWindmill)
        {
            windmillTimer += Time.deltaTime;
            if (windmillTimer >= 1.0f)//1s后
            {
                windmillAnim["WindMillAnim"].speed = normalSpeed;
                haveClickWindmill = false;
            }
        }
	}

    /// <summary>
    /// Called by name through Invoke once the box appear clip has played.
    /// </summary>
    private void starFly()
    {
        boxTween.PlayForward();
    }

    public void ShowStarFly()
    {
        if(needFlyBox)
        {
            // The box type's numeric value selects which entry of boxFlyObj is shown.
            int i = (int)flyBoxType;
            boxAnimObj.SetActive(true);
            // Parenting to the button and then to endPosObj leaves the box at the button's spot,
            // because changing transform.parent keeps the world position.
            boxAnimObj.transform.parent = levelButtonList[butIndex].transform;
            boxAnimObj.transform.localPosition = Vector3.zero;
            boxAnimObj.transform.parent = endPosObj.transform;

            boxTween.gameObject.SetActive(true);
            boxFlyObj[i].SetActive(true);
            boxTween.transform.localPosition = boxFlyStartPos.localPosition;
            boxTween.from = boxFlyStartPos.localPosition;
            // The end marker is briefly parented under boxAnimObj, so the tween target is its
            // position in that space. It is returned to endPosObj further down.
            boxFlyEndPos[flyBoxColumnIndex].parent = boxAnimObj.transform;
            boxTween.to = boxFlyEndPos[flyBoxColumnIndex].localPosition;
            boxTween.ResetToBeginning();

            // In the LV_1 tutorial stage, the tutorial handles the end of the flight instead of
            // ResetBoxFly.
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable
                && TUTORIAL_STAGE.LV_1 == Singleton<TutorialControl>.Instance.TutorialProgress)
            {
                boxTween.SetOnFinished(Singleton<UpgradeTutorial>.Instance.ForceUnlockBoxTutorial);
            }
            else
            {

                boxTween.SetOnFinished(ResetBoxFly);
            }

            boxFlyAnim.Play("LevelBoxApperAnim");
            needFlyBox = false;
            boxFlyEndPos[flyBoxColumnIndex].parent = endPosObj.transform;
            // The flight starts 0.1 seconds after the appear clip's length.
            Invoke("starFly", boxFlyAnim["LevelBoxApperAnim"].clip.length + 0.1f);
        }

        // animLevelId is 1-based, so it must not exceed the button count.
        if (showNextAnim && animLevelId <= levelButtonList.Count)
        {
            levelButtonList[animLevelId - 1].playNextAnim();
            showNextAnim = false;
        }

        // With the daily box timing or StarState set, no star flight happens and exits stay
        // allowed.
        if (DAILY_BOX_STATE.TIMING == Singleton<DailyBoxData>.Instance.CurDailyBoxStar.CurBoxState
            || Singleton<BoxInfoManager>.Instance.CurPlayerLevelInfo.StarState)//是每日奖励
        {
            return;
        }
        CouldLeaveThisPanel = false;
        Invoke("resetLeavePanel", 2.5f);
        animIndex = 0;
        totalStarNum = starCount;
        // Only the first starCount star objects stay visible.
        for (int i = 0; i < starFlyTween.Length; i++)
        {
            starFlyTween[i].gameObject.SetActive(i < starCount);
        }
        starRoot.parent = levelButtonList[butIndex].transform;
        starRoot.localPosition = Vector3.zero;
        // The target marker is reset under endPosObj and then moved under starRoot, so its local
        // position is the flight target in starRoot's space.
        starFlyEndPos.parent = endPosObj.transform;
        starFlyEndPos.transform.localPosition = STARFLYRESETPOS;
        starFlyEndPos.parent = starRoot;
        // Stars launch at 0.6, 1.1, 1.6 seconds and so on; each delayed call launches the next
        // star by animIndex.
        float time = 0.1f;
        for (int i = 0; i < starCount; i++)
        {
            time += 0.5f;
            starFlyTween[i].gameObject.SetActive(true);
            starFlyTween[i].transform.localPosition = starFormPos[i].localPosition;
            starFlyTween[i].from = starFormPos[i].localPosition;
            starFlyTween[i].to = starFlyEndPos.localPosition;
            Invoke("delayPlayAnim", time);
        }
        starFlyEndPos.parent = endPosObj.transform;
        starFlyEndPos.transform.localPosition = STARFLYRESETPOS;
    }

    private void resetLeavePanel()
    {
        CouldLeaveThisPanel = true;
    }

    /// <summary>
    /// Plays the position and scale tweens of one star. After the last star, a still-pending unlock
    /// animation plays if the level exists, and the flag is cleared.
    /// </summary>
    private void delayPlayAnim()
    {
        starFlyTween[animIndex].ResetToBeginning();
        starFlyTween[animIndex].PlayForward();
        starFlyTween_s[animIndex].ResetToBeginning();
        starFlyTween_s[animIndex].PlayForward();
        animIndex++;
        if (animIndex == totalStarNum && showNextAnim)
        {
            if (animLevelId <= levelButtonList.Count)
            {
                levelButtonList[animLevelId - 1].playNextAnim();
            }
            showNextAnim = false;
        }
    }

    /// <summary>
    /// Only records the box; the flight happens on the next ShowStarFly. The column view is told
    /// the fly has started right away.
    /// </summary>
    public void SetFlyBox(BOX_TYPE _boxType, int _boxColumn)
    {
        this.needFlyBox = true;
        flyBoxType = _boxType;
        flyBoxColumnIndex = _boxColumn;
        this.CurBoxPanelLogic.BoxColumn[flyBoxColumnIndex].GetComponent<LevelBoxColumnView>().BoxFlyStart();
    }

    /// <summary>
    /// Plays the box's down clip, then closeBox runs 0.5 seconds later.
    /// </summary>
    public void ResetBoxFly()
    {
        boxFlyAnim.Play("LevelBoxDownAnim");
        Invoke("closeBox", 0.5f);
    }

    /// <summary>
    /// Hides every box variant and the animation root, then tells the same column that the fly has
    /// ended.
    /// </summary>
    private void closeBox()
    {
        for (int i = 0; i < boxFlyObj.Length; i++)
        {
            boxFlyObj[i].SetActive(false);
        }
        boxAnimObj.SetActive(false);
        this.CurBoxPanelLogic.BoxColumn[flyBoxColumnIndex].GetComponent<LevelBoxColumnView>().BoxFlyEnd();
    }

    void OnDisable()
    {
        if (!couldEnable)
        {
            return;
        }
        couldEnable = false;
        // Moves the stars and their target back off the level button so that they are no longer
        // under it.
        starRoot.parent = starResetPos;
        starFlyEndPos.parent = starResetPos;

        awardMaskTrans.localScale = new Vector3(0, 0, 1);
        deBindCurStatisticsInfoShow(GameRunningData.m_pIns.CurrencyInfoMap);
        ServerTime.OnGetServerTimeSuccess -= HandleOnGetServerTimeSuccess;
    }

    /// <summary>
    /// Unbinds regardless of couldEnable, then sends the pending push strings.
    /// </summary>
    void OnDestroy()
    {
        deBindCurStatisticsInfoShow(GameRunningData.m_pIns.CurrencyInfoMap);
        push();
    }

    private void setPushTime(string _str)
    {
        // The payment info object is cast to PayThreeNet to reach SetPushTime.
        PayThreeNet _payInfo = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        _payInfo.SetPushTime(_str);
    }

    /// <summary>
    /// Sends each string collected by BoxPush. This runs on destroy and whenever the app is paused.
    /// </summary>
    private void push()
    {
        IList<string> _pushStrList = Singleton<BoxPush>.Instance.CollectPushStr();
        for (int i = 0; i < _pushStrList.Count; i++)
        {
            setPushTime(_pushStrList[i]);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            push();
        }
    }


    /// <summary>
    /// Sizes every map sprite to the background's width.
    /// </summary>
    private void selfadaption()
    {
        int width = this.BG.width;
        for (int i = 0; i < mapSpr.Length; i++)
        {
            mapSpr[i].width = width;
            
        }
    }


    [SerializeField]
    private UISprite currencyTypeSpr;

    [SerializeField]
    private UILabel currencyNumTxt;

    /// <summary>
    /// 地图界面“购买”
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_num"></param>
    public void PlayAcceptAward(CURRENCY_TYPE _type, int _num)
    {
        if (CURRENCY_TYPE.GOLD == _type)
        {
            currencyTypeSpr.spriteName = "Icon_Gold";
            currencyTypeSpr.height = 50;
        }
        else
        {
            currencyTypeSpr.spriteName = "Icon_Candy";
            currencyTypeSpr.height = 60;
        }
        currencyNumTxt.SetText(_num);
        awardAnim.Play();
    }
    #region ShowCaseAward
    [SerializeField]
    private ShowcaseAwardItem[] showcaseAwardList;//地图界面上方两个引导气泡

    [SerializeField]
    private Animation awardAnim;

    [SerializeField]
    private Transform awardMaskTrans;

    public ShowcaseAwardItem[] ShowcaseItems;

    //刚登陆游戏时刷新引导消息
    private void firstLoginSet()
    {
        if (-1 == LocalInfoLogic.m_pIns.GetInt("ShowcaseRandom", -1))
        {
            randomShowcase();
        }
        else
        {
            showShowcase(LocalInfoLogic.m_pIns.GetInt("ShowcaseRandom", -1), false);
        }
    }

    /// <summary>
    /// 随机两个条目（金币，糖果，星星，玩具）
    /// </summary>
    private void randomShowcase()
    {
        // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1.
        int _random = UnityEngine.Random.Range(0, 2);
        LocalInfoLogic.m_pIns.SetInt("ShowcaseRandom", _random);
        showShowcase(_random, true);
    }

    /// <summary>
    /// Refreshes every showcase item with the bubble flag.
    /// </summary>
    private void showShowcase(int _random, bool _showAllBubb)
    {
        for (int i = 0; i < ShowcaseItems.Length; i++)
        {
            ShowcaseItems[i].Refurbish(_showAllBubb);
        }
    }

    /// <summary>
    /// Each showcase item receives the current level progress.
    /// </summary>
    private void refurbishUnlockShow()
    {
        int i = (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress;
        for (int j = 0; j < ShowcaseItems.Length; j++)
        {
            ShowcaseItems[j].RefurbishUnlockShow(i);
        }
    }
#endregion

    [SerializeField]
    private Transform[] specialEffTrans;

    [SerializeField]
    private Transform upTrans;

    [SerializeField]
    private Transform downTrans;

    /// <summary>
    /// Shows an effect only while its world y is strictly between downTrans + 0.05 and upTrans -
    /// 0.05; otherwise the effect is hidden.
    /// </summary>
    public void CheckSpecialEffect()
    {
        for(int i=0;i<specialEffTrans.Length;i++)
        {
            if ((specialEffTrans[i].position.y > upTrans.position.y - 0.05f)
                || (specialEffTrans[i].position.y < downTrans.position.y + 0.05f))
            {
                specialEffTrans[i].gameObject.SetActive(false);
            }
            else
            {
                specialEffTrans[i].gameObject.SetActive(true);
            }
        }
    }

    #region SelectUI_bindText
    /// <summary>
    /// 当前拥有金币
    /// </summary>
    public UILabel TotalCoinsTxt;

    /// <summary>
    /// 糖果
    /// </summary>
    public UILabel TotalGemsTxt;

    [SerializeField]
    private UIScrollView scrollView;

    /// <summary>
    /// 地图界面禁用地图拖动
    /// </summary>
    public void BanMapScroll()
    {
        scrollView.enabled = false;
    }

    /// <summary>
    /// 地图界面启用地图拖动
    /// </summary>
    public void ResetMapScroll()
    {
        scrollView.enabled = true;
    }

    /// <summary>
    /// Writes the current gold and gem values, then subscribes to their changes.
    /// deBindCurStatisticsInfoShow removes the same handlers.
    /// </summary>
    private void bindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        updateCoinTxt((int)_currencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
        updateGemTxt((int)_currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange += updateCoinTxt;
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += updateGemTxt;

    }

    private void updateCoinTxt(int _strValue)
    {
        ExMethod.SetText(TotalCoinsTxt, _strValue);
    }

    private void updateGemTxt(int _strValue)
    {
        ExMethod.SetText(TotalGemsTxt, _strValue);
    }

    private void deBindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        _currencyInfoMap[CURRENCY_TYPE.GOLD].OnCurrencyNumChange -= updateCoinTxt;
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange -= updateGemTxt;
    }
    #endregion


    ///加号董
    #region 

    public bool OrnamentForceClick = false;//区域提示“寄居”

    /// <summary>
    /// Blocked during a star flight and during the tutorial. Otherwise it opens the powerups panel,
    /// calls PushPanel for this panel, and shows only the gold option.
    /// </summary>
    public void Invoke_AddCoin()
    {
        if (!CouldLeaveThisPanel)
        {
            return;
        }
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Gold);
    }

    /// <summary>
    /// Same as Invoke_AddCoin, but shows only the candy option.
    /// </summary>
    public void Invoke_AddCandy()
    {
        if (!CouldLeaveThisPanel)
        {
            return;
        }
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
    }

    /// <summary>
    /// These box methods forward to the BoxPanelLogic on this GameObject.
    /// </summary>
    public void AutoOpenBox()
    {
        CurBoxPanelLogic.AutoOpenBox();
    }

    public void AutoUnlockBox()
    {
        CurBoxPanelLogic.AutoUnlockBox();
    }

    public BoxData GetLevelBoxData(BOX_INDEX_TYPE _index)
    {
        return CurBoxPanelLogic.GetLevelBoxData(_index);
    }

    #endregion
}
