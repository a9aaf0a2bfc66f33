/*
 * Tracks per-level goal counters in a map keyed by LEVEL_GOAL_TYPE and turns them into a STAR_TYPE
 * bit set: STAR_1 for the major goal, STAR_2 and STAR_3 for the two minor goals. Counters arrive
 * from CurStatistics events bound in BindCurStatisticsInfoShow and from the UpdateCurLevelTarget
 * methods. Each update reruns checkLevelStar, which sets or clears every bit. Update accumulates
 * beatTime for time-counted goals and drives the boss countdown. InitLevelInfo must run first for
 * each level, because it loads the config and resets state. All entry points do nothing while
 * LevelTargetManager.IsInLevelModel is false.
 */
using Io;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// 本关内统计
/// </summary>
public class LevelStatistic : MonoBehaviour
{
    /// <summary>
    /// Values are stored as Io.Int; plain ints convert into it implicitly on assignment and back
    /// out for comparisons.
    /// </summary>
    IDictionary<LEVEL_GOAL_TYPE, Int> levelStatisticsInfoMap;
    /// <summary>
    /// This is the base for HP_WHEN_END goals, whose parameter is a percentage of it.
    /// </summary>
    int maxHP = 0;

    public event Action<STAR_TYPE> OnLevelStarChangeEvent;
    public static LevelStatistic m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        levelStatisticsInfoMap = new Dictionary<LEVEL_GOAL_TYPE, Int>();
    }
    /// <summary>
    /// Overwrites the stored value rather than adding to it. It suits running totals such as
    /// length, score and HP.
    /// </summary>
    void sumbitCurLevelTarget(LEVEL_GOAL_TYPE _targetType, int _newValue)
    {
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        if (levelStatisticsInfoMap.ContainsKey(_targetType))
        {
            levelStatisticsInfoMap[_targetType] = _newValue;
        }
        else
        {
            levelStatisticsInfoMap.Add(_targetType, _newValue);
        }
        checkLevelStar();
    }
    /// <summary>
    /// Each call adds a new set of handlers, so binding the same CurStatistics twice makes every
    /// event submit twice. Each handler checks IsInLevelModel again when it fires.
    /// </summary>
    public void BindCurStatisticsInfoShow(CurStatistics _curStatisticsInfo)
    {
        _curStatisticsInfo.OnGoldChangeEvent += delegate(int obj)
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return;
            }
            // Gold goes through UpdateCurLevelTarget_CurNum rather than sumbitCurLevelTarget, so
            // the progress bar also refreshes when gold is the first minor goal.
            UpdateCurLevelTarget_CurNum(LEVEL_GOAL_TYPE.SORB_COIN_ALL, obj);
        };
        _curStatisticsInfo.OnLengthChangeEvent += delegate(int obj)
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return;
            }
            sumbitCurLevelTarget(LEVEL_GOAL_TYPE.REACH_DEST_NORMAL, obj);
            MainPanelLogic.m_pIns.UpdateProgressBar(obj);
        };
        _curStatisticsInfo.OnScoreChangeEvent += delegate(int obj)
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return;
            }
            // The stored score is the multiplied score from ScoreMultipleLogic, so
            // REACH_DEST_SCORE goals are compared against multiplied values.
            sumbitCurLevelTarget(LEVEL_GOAL_TYPE.REACH_DEST_SCORE, ScoreMultipleLogic.m_pIns.ScoreMultiplyMultiple(obj));
            if (curLevelConfigInfo.MinorGoal1 == LEVEL_GOAL_TYPE.REACH_DEST_SCORE)
            {
                updateProgressBar();
            }
        };
        _curStatisticsInfo.OnHPChangeEvent += delegate(int obj)
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return;
            }
            sumbitCurLevelTarget(LEVEL_GOAL_TYPE.HP_WHEN_END, obj);
        };
        _curStatisticsInfo.OnMaxHPChangeEvent += delegate(int obj)
        {
            if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                return;
            }
            // Only the HP base changes here; stars are re-evaluated on the next counter update or
            // timer tick.
            maxHP = obj;
        };
    }

    /// <summary>
    /// 设置当前指定目标物种类的现有数目
    /// </summary>
    /// <param name="_targetType"></param>
    /// <param name="_count"></param>
    public void UpdateCurLevelTarget_CurNum(LEVEL_GOAL_TYPE _targetType, int _count)
    {
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        if (levelStatisticsInfoMap.ContainsKey(_targetType))
        {
            levelStatisticsInfoMap[_targetType] = _count;
        }
        else
        {
            levelStatisticsInfoMap.Add(_targetType, _count);
        }
        if (_targetType == curLevelConfigInfo.MinorGoal1)
        {
            updateProgressBar();
        }
        checkLevelStar();
    }

    /// <summary>
    /// 增加当前指定目标物种类的现有数目
    /// </summary>
    /// <param name="_targetType"></param>
    /// <param name="_count"></param>
    public void UpdateCurLevelTarget(LEVEL_GOAL_TYPE _targetType, int _count = 1)
    {

        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        if (_targetType.IsTimeCountType())
        {
            startBeat = true;
        }
        if (levelStatisticsInfoMap.ContainsKey(_targetType))
        {
            levelStatisticsInfoMap[_targetType] += _count;
        }
        else
        {
            levelStatisticsInfoMap.Add(_targetType, _count);
        }
        if (_targetType.IsFruit())
        {
            if (levelStatisticsInfoMap.ContainsKey(LEVEL_GOAL_TYPE.COLLECT_ALL_FRUIT))
            {
                levelStatisticsInfoMap[LEVEL_GOAL_TYPE.COLLECT_ALL_FRUIT] += _count;
            }
            else
            {
                levelStatisticsInfoMap.Add(LEVEL_GOAL_TYPE.COLLECT_ALL_FRUIT, _count);
            }
        }
        else if (_targetType.IsNum())
        {
            if (levelStatisticsInfoMap.ContainsKey(LEVEL_GOAL_TYPE.COLLECT_ALL_NUM))
            {
                levelStatisticsInfoMap[LEVEL_GOAL_TYPE.COLLECT_ALL_NUM] += _count;
            }
            else
            {
                levelStatisticsInfoMap.Add(LEVEL_GOAL_TYPE.COLLECT_ALL_NUM, _count);
            }
        }
        else if (_targetType.IsMonster())
        {
            if (levelStatisticsInfoMap.ContainsKey(LEVEL_GOAL_TYPE.ATTACK_ALL_MONSTER))
            {
                levelStatisticsInfoMap[LEVEL_GOAL_TYPE.ATTACK_ALL_MONSTER] += _count;
            }
            else
            {
                levelStatisticsInfoMap.Add(LEVEL_GOAL_TYPE.ATTACK_ALL_MONSTER, _count);
            }
        }
        // The bar refreshes when the first minor goal is this exact type, or when it is the
        // aggregate this type feeds into.
        if (_targetType == curLevelConfigInfo.MinorGoal1
            || (_targetType.IsNum() && curLevelConfigInfo.MinorGoal1 == LEVEL_GOAL_TYPE.COLLECT_ALL_NUM)
            || (_targetType.IsFruit() && curLevelConfigInfo.MinorGoal1 == LEVEL_GOAL_TYPE.COLLECT_ALL_FRUIT)
            || (_targetType.IsMonster() && curLevelConfigInfo.MinorGoal1 == LEVEL_GOAL_TYPE.ATTACK_ALL_MONSTER)
            )
        {
            updateProgressBar();
        }
        checkLevelStar();
    }
    /// <summary>
    /// Until STAR_2 is earned, shows the MinorGoal1 count over MinorParam1. After that, the star-2
    /// bar is full and the star-3 bar measures MinorGoal2 progress from MinorParam1 towards
    /// MinorParam2. For example, with MinorParam1 10, MinorParam2 30 and a count of 20, it shows
    /// (20-10)/(30-10) = 0.5. When all stars are held, the star-3 bar is shown full.
    /// </summary>
    void updateProgressBar()
    {
        if ((CurLevelStarStatus & STAR_TYPE.STAR_2) != STAR_TYPE.STAR_2)
        {
            MainPanelLogic.m_pIns.UpdateStar2((int)levelStatisticsInfoMap[curLevelConfigInfo.MinorGoal1] / (float)curLevelConfigInfo.MinorParam1);
        }
        else if ((CurLevelStarStatus & STAR_TYPE.STAR_3) != STAR_TYPE.STAR_3)
        {
            MainPanelLogic.m_pIns.UpdateStar2(1);
            int _param1 = curLevelConfigInfo.MinorParam1;
            MainPanelLogic.m_pIns.UpdateStar3(((int)levelStatisticsInfoMap[curLevelConfigInfo.MinorGoal2] - _param1) / (float)(curLevelConfigInfo.MinorParam2 - _param1));
        }
        else
        {
            MainPanelLogic.m_pIns.UpdateStar3(1);
        }
    }

    #region 计时面板
    #region 主目标相关
    bool startBeat;

    float beatTime;
    public float BeatTime { get { return beatTime; } }
    // Update is called once per frame
    void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        if (startBeat)
        {
            beatTime += Time.deltaTime;
            if (curLevelConfigInfo.MajorGoal.IsBoss())
            {
                MainPanelLogic.m_pIns.UpdateBossTime(curLevelConfigInfo.MajorParam - (int)beatTime);
            }
            Singleton<UpgradeTutorial>.Instance.BossTimeDownTutorial(beatTime);
            checkLevelStar();
        }
    }
    /// <summary>
    /// Freezes beatTime. From then on, checkGoalState grants time-counted goals only on a win.
    /// </summary>
    public void StopTimingBeat()
    {
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        startBeat = false;
        checkLevelStar();
    }
    #endregion
    #endregion
    LevelConfig curLevelConfigInfo;
    /// <summary>
    /// The order matters. The config and running info must exist before the submits below, because
    /// they run checkLevelStar, and the star setter writes to CurLevelRunningInfo. Setting the
    /// status to 0 goes through the setter, so a previous level's stars raise a change event.
    /// </summary>
    public void InitLevelInfo(int _levelId, CurStatistics _curStatisticsInfo)
    {
        if (!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
        {
            return;
        }
        curLevelConfigInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(_levelId);
        CurLevelRunningInfo = new LevelRunningInfo(_levelId);
        startBeat = false;
        beatTime = 0;
        levelStatisticsInfoMap.Clear();
        CurLevelStarStatus = 0;
        sumbitCurLevelTarget(LEVEL_GOAL_TYPE.REACH_DEST_NORMAL, (int)_curStatisticsInfo.Length);
        sumbitCurLevelTarget(LEVEL_GOAL_TYPE.REACH_DEST_SCORE, _curStatisticsInfo.Score);
        sumbitCurLevelTarget(LEVEL_GOAL_TYPE.HP_WHEN_END, _curStatisticsInfo.HP);
        maxHP = _curStatisticsInfo.MaxHP;
        // Pending timeout calls are cancelled and the flag cleared so that the new level can
        // trigger its own timeout.
        CancelInvoke("TimeOutDelay");
        CancelInvoke("TimeOutBomb");
        _timeOutFlag = false;
    }
    public LevelRunningInfo CurLevelRunningInfo { get; private set; }

    /// <summary>
    /// A goal with no recorded value never passes, and a negative parameter means the goal is
    /// simply to win. A time-counted goal fails once beatTime exceeds the parameter. Within the
    /// limit it passes while the timer still runs, or after it stops only on a win. For example,
    /// with parameter 60, a beatTime of 45 while timing passes, and 61 fails.
    /// </summary>
    bool checkGoalState(LEVEL_GOAL_TYPE _goalType, int _param)
    {
        if (!levelStatisticsInfoMap.ContainsKey(_goalType))
        {
            return false;
        }
        if (_goalType.IsTimeCountType())
        {
            if (_param < 0)
            {
                return Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN;
            }
            if (_param < beatTime)
            {
                return false;
            }
            else
            {
                if (startBeat)
                {
                    return true;
                }
                else
                {
                    return Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN;
                }
            }
        }
        else
        {
            if (_param < 0)
            {
                return Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN;
            }
            if (_goalType == LEVEL_GOAL_TYPE.HP_WHEN_END)
            {
                // The parameter is a percentage of maxHP, truncated: parameter 50 and maxHP 7 give
                // 3.5, truncated to 3, so HP 3 passes.
                return ((int)levelStatisticsInfoMap[_goalType] >= (int)(0.01f * _param * maxHP));
            }
            else
            {
                return ((int)levelStatisticsInfoMap[_goalType] >= _param);
            }

        }
    }




    STAR_TYPE curLevelStarStatus;
    /// <summary>
    /// 当前关卡关卡星星状态
    /// </summary>
    public STAR_TYPE CurLevelStarStatus
    {
        get
        {
            return curLevelStarStatus;
        }
        private set
        {
            if (curLevelStarStatus != value)
            {
                curLevelStarStatus = value;
                if (OnLevelStarChangeEvent != null)
                {
                    OnLevelStarChangeEvent(curLevelStarStatus);
                }
                CurLevelRunningInfo.UpdateRunningStar(curLevelStarStatus);
            }
        }
    }

    /// <summary>
    /// 检测本局是否夺得星星
    /// </summary>
    void checkLevelStar()
    {

        if (curLevelConfigInfo == null)
        {
            return;
        }
        #region 主目标检测
        if (curLevelConfigInfo.MajorGoal == LEVEL_GOAL_TYPE.HP_WHEN_END)
        {    //只有一星，是否血量满足==目标参数
            if (checkGoalState(curLevelConfigInfo.MajorGoal, curLevelConfigInfo.MajorParam))
            {
                CurLevelStarStatus |= STAR_TYPE.STAR_1;
            }
            else
            {
                CurLevelStarStatus &= (~STAR_TYPE.STAR_1);
            }
        }
        else if (curLevelConfigInfo.MajorGoal.IsNpc() && Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN)
        {
            CurLevelStarStatus |= STAR_TYPE.STAR_1;
        }
        else
        {    //只有一星，是否满足==目标参数
            if (checkGoalState(curLevelConfigInfo.MajorGoal, curLevelConfigInfo.MajorParam))
            {
                CurLevelStarStatus |= STAR_TYPE.STAR_1;
            }
            else
            {
                CurLevelStarStatus &= (~STAR_TYPE.STAR_1);
            }

            // The first time a boss level's elapsed time passes MajorParam, any running boss skill
            // is ended and a bomb-summon skill is triggered. The following steps run only if
            // TriggerSkill succeeds; otherwise the check repeats on later calls.
            if (curLevelConfigInfo.MajorGoal.IsBoss() && beatTime > curLevelConfigInfo.MajorParam && !_timeOutFlag)
            {
                Debug.LogError("todo:Congratulations！！！！ You Fail！！！！");
                SkillBehaviorSummonParam p = new SkillBehaviorSummonParam();
                p.ObstacleType = ObstacleType.Bomb1;
                p.PosX = "0";
                p.PosY = 0.6f;
                p.PosZ = -25;
                p.SummonAppearType = SummonAppearType.AppearPosType;

                p.StartValue1 = 0;
                p.StartValue2 = 3;
                p.StartValue3 = 0;
                p.Speed = -1;
                p.AppearTime = 1;

                p.DelayPlay = true;

                p.SummonType = SummonType.SummonObstacle;
                p.SummonCount = 1;
                p.ProvideParamStr();
                if (LevelBossManager.Instance.CurLevelBoss.SkillCtrl.CurSkillBehavior != null)
                {
                    LevelBossManager.Instance.CurLevelBoss.SkillCtrl.CurSkillBehavior.End();
                }
                if (LevelBossManager.Instance.CurLevelBoss.SkillCtrl.TriggerSkill(10001, p.Param))
                {

                    // TimeOutBomb runs 1.6 seconds after the trigger and TimeOutDelay at 3
                    // seconds. The flag keeps the sequence from starting twice, and the boss is
                    // made invincible for its duration.
                    Invoke("TimeOutDelay", 3);
                    Invoke("TimeOutBomb", 3 - 1.4f);
                    _timeOutFlag = true;
                    LevelBossManager.Instance.CurLevelBoss.Invincible = true;
                    //强制执行召唤逻辑-无延时间隔
                    SkillBehaviorSummon sb = LevelBossManager.Instance.CurLevelBoss.SkillCtrl.CurSkillBehavior as SkillBehaviorSummon;
                    sb.DelaySummonTime = 0;

                }
            }
        }
        #endregion

        #region 次目标星星检测
        if (curLevelConfigInfo.MinorGoal1 == LEVEL_GOAL_TYPE.HP_WHEN_END)
        {    //只有一星，是否血量满足==目标参数
            if (checkGoalState(curLevelConfigInfo.MinorGoal1, curLevelConfigInfo.MinorParam1))
            {
                CurLevelStarStatus |= STAR_TYPE.STAR_2;
            }
            else
            {
                CurLevelStarStatus &= (~STAR_TYPE.STAR_2);
            }
        }
        else if (curLevelConfigInfo.MinorGoal1.IsNpc() && Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN)
        {
            CurLevelStarStatus |= STAR_TYPE.STAR_2;
        }
        else if (checkGoalState(curLevelConfigInfo.MinorGoal1, curLevelConfigInfo.MinorParam1))
        {
            CurLevelStarStatus |= STAR_TYPE.STAR_2;
        }
        else
        {
            CurLevelStarStatus &= (~STAR_TYPE.STAR_2);
        }
        if (curLevelConfigInfo.MinorGoal2 == LEVEL_GOAL_TYPE.HP_WHEN_END)
        {    //只有一星，是否血量满足==目标参数
            if (checkGoalState(curLevelConfigInfo.MinorGoal2, curLevelConfigInfo.MinorParam2))
            {
                CurLevelStarStatus |= STAR_TYPE.STAR_3;
            }
            else
            {
                CurLevelStarStatus &= ~STAR_TYPE.STAR_3;
            }
        }
        else if (curLevelConfigInfo.MinorGoal2.IsNpc() && Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN)
        {
            CurLevelStarStatus |= STAR_TYPE.STAR_3;
        }
        else if (checkGoalState(curLevelConfigInfo.MinorGoal2, curLevelConfigInfo.MinorParam2))
        {
            CurLevelStarStatus |= STAR_TYPE.STAR_3;
        }
        else
        {
            CurLevelStarStatus &= ~STAR_TYPE.STAR_3;
        }
        #endregion
    }
    public bool UseExHP = false;
    /// <summary>
    /// 是否还使用了额外奖励星星--额外点击了额外刷新按钮
    /// 已经废弃：根据Coin增益值对应并添加的Coin进行判断
    /// </summary>
    public bool UseExCoin = false;
    /// <summary>
    /// 是否还使用了额外奖励星星--额外点击了额外刷新按钮
    /// 已经废弃：根据Score增益值对应并添加的Score进行判断
    /// </summary>
    public bool UseExScore = false;

    LevelTimeUpTip _levelTimeUpTipObj;
    /// <summary>
    /// The tip is registered with PopPackageLogic on first use and reused afterwards.
    /// </summary>
    LevelTimeUpTip levelTimeUpTipObj
    {
        get
        {
            if (null == _levelTimeUpTipObj)
            {
                _levelTimeUpTipObj = PopPackageLogic.m_pIns.RegistTip<LevelTimeUpTip>("LevelTimeUpTip");
            }
            return _levelTimeUpTipObj;
        }
    }

    /// <summary>
    /// Set when the boss timeout sequence starts, and cleared only by InitLevelInfo.
    /// </summary>
    bool _timeOutFlag;
    /// <summary>
    /// Pauses the game, shows the time-up tip with the level's time limit, and re-activates the
    /// role that TimeOutBomb hid. It then reports a collect-info record with the level id and the
    /// distance in whole units.
    /// </summary>
    public void TimeOutDelay()
    {
        GameUIController.m_pIns.PauseGame(true);
        levelTimeUpTipObj.Show(curLevelConfigInfo.MajorParam);

        RoleControl.m_pIns.gameObject.SetActive(true);
        CollectInfoManager.instance.OnSelfItem("19", Singleton<LevelRoadConfigManager>.Instance.CurLevelId + "+" + (int)RoleRunLogic.m_pIns.CurStatisticsInfo.Length + "+倒计时结束");
    }
    /// <summary>
    /// Runs before TimeOutDelay. It pauses the game, hides the role and moves it to an offset from
    /// ROLE_DEAD_POS.
    /// </summary>
    public void TimeOutBomb()
    {
        GameUIController.m_pIns.PauseGame(true);
        RoleControl.m_pIns.gameObject.SetActive(false);
        RoleControl.m_pIns.transform.position = Common.ROLE_DEAD_POS + new Vector3(10,10,10);
    }
}
