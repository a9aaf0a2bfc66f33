/*
 * Runs one chest monster encounter in a runner game. PrepareChestMonsterStart and DriveStartAppear
 * count travelled distance until the monster spawns. DriveUpdate then moves it through wake,
 * constant-rate, slow-down and run-away states, comparing its z position with the runner's and
 * driving its run speed. BeAttack takes HP away and spawns a reward on each hit, and the death
 * sequence drops extra rewards and credits the runner's statistics. Init must run before
 * DriveUpdate or BeAttack, because it supplies the info and manager they read and resets the
 * static flags that every instance shares. Every reward object spawned goes into a static per-type
 * cache, which RecoveryChestMonsterItem empties.
 */
using Io;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;

/// <summary>
/// Unity component holding the monster's state machine, timers and reward spawning. It is
/// reconfigured by Init for each encounter rather than recreated.
/// </summary>
public class ChestMonsterLogic : MonoBehaviour
{

    /// <summary>
    /// 宝箱怪info
    /// </summary>
    /// <value>The current chest monster info.</value>
    private ChestMonsterInfo curChestMonsterInfo;


    public Animation Anim;
    public AudioClip BeAttackClip;
    public AudioClip DieClip;
    public AudioClip AppearClip;

    public Transform Root;


    /// <summary>
    /// Static, so it is shared by all instances. It is set on death or on dismissal, and it stops
    /// the Hurt, Taunt and follow-up Run animations once set.
    /// </summary>
    public static bool ChestDead = false;

    private int curHP;

    /// <summary>
    /// 当前血量
    /// </summary>
    /// <value>The current HP.</value>
    public int CurHP
    {
        get
        {
            return curHP;
        }
        private set
        {
            curHP = value;
        }
    }

    /// <summary>
    /// Assigns directly, with no range check, and does not trigger death even at zero or below.
    /// </summary>
    public void SetHp(int _hp)
    {
        CurHP = _hp;
    }

    /// <summary>
    /// 当前囤积血量倍速冷却时间计时器
    /// </summary>
    public Timer CurTimer4Rate;

    /// <summary>
    /// 当前囤积血量召唤时间计时器
    /// </summary>
    public Timer CurTimer4Razz;

    /// <summary>
    /// 距离计算器
    /// </summary>
    public Counter Distancer;

    /// <summary>
    /// 吃到的物品集合表
    /// </summary>
    public IDictionary<StudyItemType, int> CollectMap;

    /// <summary>
    /// 金币掉落数量
    /// </summary>
    public int CurGeneralCoinNum;

    /// <summary>
    /// 上一个金币的z坐标
    /// </summary>
    /// <value>The last general coin position Z.</value>
    public float LastGeneralCoinPosZ;

    /// <summary>
    /// 当前状态
    /// </summary>
    /// <value>The state.</value>
    public ChestMonsterState CurState;

    public ChestMonsterStatisticsInfo CurStatisticsInfo;

    public ChestCollectionManager CurCollectionInfo;

    private SI4ChestMonsterManager _SI4ChestManager;
    /// <summary>
    /// Created lazily on first read, so it is never null when read through this property.
    /// </summary>
    public SI4ChestMonsterManager SI4ChestManager
    {
        get
        {
            if(_SI4ChestManager == null)
            {
                _SI4ChestManager = new SI4ChestMonsterManager();
            }
            return _SI4ChestManager;
        }
        private set
        {
            _SI4ChestManager = value;
        }
    }

    /// <summary>
    /// Static cache of every spawned reward object, keyed by item type. registStudyObj fills it,
    /// and it persists across encounters until RecoveryChestMonsterItem runs.
    /// </summary>
    private static IDictionary<StudyItemType, IList<GameObject>> cacheMap = new Dictionary<StudyItemType, IList<GameObject>>();

    /// <summary>
    /// Holds each cached type once, in the order it was first registered, so
    /// RecoveryChestMonsterItem can walk cacheMap by index.
    /// </summary>
    private static List<StudyItemType> stuItemTypeLst = new List<StudyItemType>();

    /// <summary>
    /// Destroys every cached object for every registered type, then clears both the map and the
    /// type list so the next encounter starts empty.
    /// </summary>
    public void RecoveryChestMonsterItem()
    {
        for(int i = 0; i < stuItemTypeLst.Count; i++)
        {
            for(int j = 0; j < cacheMap[stuItemTypeLst[i]].Count; j++)
            {
                Destroy(cacheMap[stuItemTypeLst[i]][j]);
            }
        }
        cacheMap.Clear();
        stuItemTypeLst.Clear();
    }

    /// <summary>
    /// True from the start of the Wake animation until playWakeAndRunAnim. While set, it stops the
    /// wake trigger from firing again and holds back coin drops.
    /// </summary>
    private static bool isPlayWakeaAnim = false;

    private ChestMonsterLogicManager curChestMonsterManager;

    private int eatItemTypeCount;

    /// <summary>
    /// Creates idle timers and the counter so they exist before Init reconfigures them. Init relies
    /// on these objects already being present.
    /// </summary>
    private void Awake()
    {
        CurTimer4Rate = new Timer(DRIVE_TYPE.NONE, 0);
        CurTimer4Razz = new Timer(DRIVE_TYPE.NONE, 0);
        CollectMap = new Dictionary<StudyItemType, int>();
        Distancer = new Counter(0);

    }

    /// <summary>
    /// Set by PrepareChestMonsterStart. It is cleared on dismissal, in the run-away state and in
    /// afterDie.
    /// </summary>
    public static bool IsChestMonsterTime = false;

    /// <summary>
    /// Makes changeLogic act only once per encounter. Init clears it.
    /// </summary>
    private static bool isChangeBoss = false;
    /// <summary>
    /// Set once the taunt list is used up, so playTauntAnim stops restarting the taunt timer.
    /// </summary>
    private static bool razzOver = false;
    

    public void Init(ChestMonsterLogicManager _chestMonsterManagerLogic, ChestMonsterInfo _curChestMonsterInfo)
    {
        curChestMonsterManager = _chestMonsterManagerLogic;
        curChestMonsterInfo = _curChestMonsterInfo;

        CurHP = curChestMonsterInfo.HP;

        // Chains two one-shot timers. For example, with ConstantTime 5 and SlowDownTime 3, the
        // state becomes SlowDownRate 5 seconds after counting starts and StartRunAway 3 seconds
        // later, and then the timer pauses. Counting only begins when DriveUpdate calls StartCount
        // at wake.
        CurTimer4Rate.Reset(DRIVE_TYPE.ONCE, curChestMonsterInfo.ConstantTime, () => {
            CurState = ChestMonsterState.SlowDownRate;
            CurTimer4Rate.Reset(DRIVE_TYPE.ONCE, curChestMonsterInfo.SlowDownTime, () => {
                CurState = ChestMonsterState.StartRunAway;
                CurTimer4Rate.PauseCount(true);
            });
        });

        // razz removes entries from this same list as each taunt fires.
        razz(curChestMonsterInfo.RazzTimeLst);

        // Picks the distance the runner must cover before the monster spawns, between the Key and
        // Value bounds.
        Distancer.Reset(UnityEngine.Random.Range(curChestMonsterInfo.RangeDis2Show.Key, curChestMonsterInfo.RangeDis2Show.Value));

        CollectMap.Clear();
        // Stays Dismiss until DriveStartAppear switches it to StartAppear.
        CurState = ChestMonsterState.Dismiss;
        CurGeneralCoinNum = 0;
        LastGeneralCoinPosZ = 0;
        dropCoinsNum = 0;

        // These flags are static, so they are reset here for every encounter.
        ChestDead = false;
        isPlayWakeaAnim = false;
        IsChestMonsterTime = false;
        isChangeBoss = false;
        razzOver = false;

        CurStatisticsInfo = new ChestMonsterStatisticsInfo(0, 0, 0);
        CurCollectionInfo = new ChestCollectionManager();

        ColliderContrl(true);
    }

    /// <summary>
    /// Schedules the taunts one at a time. With the list [2, 4], the timer fires after 2, plays
    /// Taunt if the monster is alive, removes 2 and schedules 4. After that the list is empty, so
    /// the timer pauses and razzOver becomes true. playTauntAnim restarts counting after each
    /// taunt.
    /// </summary>
    private void razz(IList<float> _razzTimeLst)
    {
        if(_razzTimeLst == null || _razzTimeLst.Count == 0)
        {
            CurTimer4Razz.PauseCount(true);
            razzOver = true;
            return;
        }
        CurTimer4Razz.Reset(DRIVE_TYPE.TIMES, _razzTimeLst[0], () => {
            if (!ChestDead)
            {
                SwitchAnimPlay("Taunt");
            }
            // If the list has already been emptied when the callback fires, nothing further is
            // scheduled.
            if (_razzTimeLst.Count == 0)
            {
                return;
            }
            _razzTimeLst.RemoveAt(0);
            razz(_razzTimeLst);
        });
    }

    /// <summary>
    /// Returns false before Init, unlike DestCollectTyoeHasStudyItemType, which reads the info
    /// without a null check.
    /// </summary>
    public bool DestCollectTypeHasCoin()
    {
        if (curChestMonsterInfo == null)
            return false;
        return curChestMonsterInfo.DestCollectType.Contains(StudyItemType.Coin);
    }

    public bool DestCollectTyoeHasStudyItemType(StudyItemType _sIType)
    {
        return curChestMonsterInfo.DestCollectType.Contains(_sIType);
    }

    /// <summary>
    /// Hits count only while the monster is running, in the constant or slowed state.
    /// </summary>
    public bool CanBeAttack
    {
        get
        {
            return CurState == ChestMonsterState.ConstantRate || CurState == ChestMonsterState.SlowDownRate;
        }
    }

    /// <summary>
    /// Sets the shared flag and disables the controller first, so later hits and animation
    /// callbacks see the monster as dead. It then drops the death rewards and plays the Dead
    /// animation, which slows time and schedules afterDie.
    /// </summary>
    private void chestMonsterdead()
    {
        ChestDead = true;

        ColliderContrl(false);

        deadDropReward();
        GameObject winEffect = EffectFactory.m_pInstance.CreateEffect(BossViewLogic.m_pIns.DropDieRewardEffectType, false);
        winEffect.transform.parent = curChestMonsterManager.transform;
		winEffect.transform.localPosition = new Vector3(0, 0f, -2f);
		winEffect.transform.localRotation = Quaternion.Euler(new Vector3(0,-45f,-10));
        CurState = ChestMonsterState.Dead;
        SwitchAnimPlay("Dead");
    }

    public void ChestMonsterDead()
    {
        chestMonsterdead();
    }

    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="_damage">伤害值</param>
    public virtual void BeAttack(int _damage)
    {
        // Hits in any other state are ignored entirely, with no HP change and no drop.
        if (!CanBeAttack)
            return;

        // HP may go below zero, since only the `<= 0` check reacts to it.
        CurHP -= _damage;
        // Death is handled before this hit's drop, so the killing blow still spawns a reward. The
        // Hurt animation is skipped because ChestDead is already set.
        if (curHP <= 0)
        {
            chestMonsterdead();
        }

        GameObject dropReward = null;
        GameObject tobj = null;

        // Random.Range with int bounds excludes the maximum, so any index from 0 to Count - 1 can
        // be picked. The list needs at least one entry.
        StudyItemType tSType = curChestMonsterInfo.DropRewardType[UnityEngine.Random.Range(0, curChestMonsterInfo.DropRewardType.Count)];

        bool isRightSType = false;
        // Numeric values from 0 to 99 are treated as study items even when the type is missing
        // from SceneBuilder's map.
        int tSTypeInt = (int)tSType;
        if (tSTypeInt < 100 && tSTypeInt >= 0)
        {
            isRightSType = true;
        }

        if (SceneBuilder.SITypeIndexPairMap.ContainsKey(tSType) || isRightSType)
        {
            dropReward = PrefabInterface.m_pIns.GetStudyItem(SceneBuilder.GetStudyItemIndex(tSType));
            tobj = Instantiate(dropReward) as GameObject;
            // Reward value is damage / 5 + 1 in integer division. For example, a damage of 12
            // gives 3, and a damage of 4 gives 1.
            tobj.GetComponentInChildren<StudyItem>().SetItemValue(_damage / 5 + 1);
        }
        else if (tSType == StudyItemType.Coin)
        {
            // Uses the first reward prefab, which must carry a DropCoin component.
            dropReward = BossLogicManager.m_pIns.RewardPrefabLst[0];
            tobj = Instantiate(dropReward) as GameObject;
            tobj.GetComponent<DropCoin>().m_Value = _damage / 5 + 1;
            tobj.SendMessage("SetState", DropCoinState.Coin_Wait);
        }
        else
        {
            // Uses the fifth reward prefab, which must carry a DropGem component, and scales it to
            // four times its size.
            dropReward = BossLogicManager.m_pIns.RewardPrefabLst[4];
            tobj = Instantiate(dropReward) as GameObject;
	        tobj.transform.localScale = new Vector3(4, 4, 4);
            tobj.GetComponent<DropGem>().m_Value = _damage / 5 + 1;
            tobj.SendMessage("SetState", DropGemState.Gem_Wait);
		}


		// Places the drop 0.6 below and 4 units behind the manager's position along z.
		tobj.transform.position = curChestMonsterManager.transform.position - new Vector3(0, 0.6f, 4);
        Debug.LogError("tObj.name=" + tobj.name);
        // Objects cloned from this prefab are instead raised 0.5 above that point.
        if (tobj.name.Equals("YellowStar(Clone)"))
        {
            tobj.transform.position = curChestMonsterManager.transform.position - new Vector3(0, -0.5f, 4);
        }

        if (!ChestDead)
        {
            SwitchAnimPlay("Hurt");
        }

        // Registered so RecoveryChestMonsterItem can destroy it later.
        registStudyObj(tSType, tobj);
    }

    /// <summary>
    /// Appends to an existing type's list. A new type gets a fresh list and is also recorded in
    /// stuItemTypeLst.
    /// </summary>
    private void registStudyObj(StudyItemType _type, GameObject _obj)
    {
        if (cacheMap.ContainsKey(_type))
        {
            cacheMap[_type].Add(_obj);
        }
        else
        {
            IList<GameObject> tLst = new List<GameObject>();
            tLst.Add(_obj);

            cacheMap.Add(_type, tLst);

            stuItemTypeLst.Add(_type);
        }
    }

    /// <summary>
    /// Spreads the death rewards over six fixed slots around the monster and then credits the
    /// runner's statistics and level targets.
    /// </summary>
    private void deadDropReward()
    {
        int tPSize = 6;

        float ypos = -0.8f;

        IList<Vector3> tPs = new List<Vector3>{
            new Vector3(1f, ypos, 3f),
            new Vector3(2.3f, ypos, 0f),
            new Vector3(1f, ypos, -3f),
            new Vector3(-1f, ypos, 3f),
            new Vector3(-1f, ypos, -3f),
            new Vector3(-2.3f, ypos, 0),
        };


        int mod = -1;
        int cell = 0;

        // CollectionMap.Count below counts item types, not items.
        CurCollectionInfo.CollectionItem(curChestMonsterInfo.DeadDropReward.Key, curChestMonsterInfo.DeadDropReward.Value);
        
        eatItemTypeCount = CurCollectionInfo.CollectionMap.Count;

        // Returning here also skips the statistics and level-target updates further down.
        if (eatItemTypeCount == 0)
            return;

        // With n types and n ≤ 6, each type first gets 6 / n slots, and the remaining 6 % n slots
        // are handed out in key order. For example, with n = 4, cell is 1 and mod is 2: the first
        // pass fills 4 slots and the while loop fills 2 more.
        if (eatItemTypeCount <= tPSize)
        {
            cell = tPSize / eatItemTypeCount;
            mod = tPSize % eatItemTypeCount;


            int sIndex = 0;

            foreach (KeyValuePair<StudyItemType, Int> tPair in CurCollectionInfo.CollectionMap)
            {
                for (int i = 0; i < cell; i++)
                {
                    GameObject tPreStuItem = curChestMonsterManager.ExRewardPrefabLst[curChestMonsterManager.SITypePreMap[tPair.Key]];
                    GameObject tGoStuItem = Instantiate(tPreStuItem) as GameObject;
                    tGoStuItem.transform.position = curChestMonsterManager.transform.position;
                    tGoStuItem.GetComponent<DropItemAnim>().PlayDeadAnim(this.transform.position, tPs[sIndex], true);

                    sIndex++;
                    registStudyObj(tPair.Key, tGoStuItem);

                    // Each placed drop is destroyed one second after it is spawned.
                    Destroy(tGoStuItem, 1f);
                }
            }

            // Because cell * n + mod equals 6, the sIndex checks end the loop once slot 6 is
            // reached.
            while (mod != 0)
            {
                if (sIndex >= tPSize)
                    break;

                IList<StudyItemType> tSTs = new List<StudyItemType>(CurCollectionInfo.CollectionMap.Keys);
                for (int i = 0; i < CurCollectionInfo.CollectionMap.Count; i++)
                {
                    GameObject tPreStuItem = curChestMonsterManager.ExRewardPrefabLst[curChestMonsterManager.SITypePreMap[tSTs[i]]];
                    GameObject tGoStuItem = Instantiate(tPreStuItem) as GameObject;
                    tGoStuItem.transform.position = curChestMonsterManager.transform.position;

                    if (sIndex >= tPSize)
                        break;

                    tGoStuItem.GetComponent<DropItemAnim>().PlayDeadAnim(this.transform.position, tPs[sIndex], true);

                    sIndex++;
                    mod--;
                    registStudyObj(tSTs[i], tGoStuItem);

                    Destroy(tGoStuItem, 1f);
                }
            }
        }
        else
        {
            int j = 0;
            IList<StudyItemType> tSTypes = new List<StudyItemType>(CurCollectionInfo.CollectionMap.Keys);

            for (int i = 0; i < CurCollectionInfo.CollectionMap.Count; i++)
            {
                GameObject tPreStuItem = curChestMonsterManager.ExRewardPrefabLst[curChestMonsterManager.SITypePreMap[tSTypes[i]]];
                GameObject tGoStuItem = Instantiate(tPreStuItem) as GameObject;
                tGoStuItem.transform.position = curChestMonsterManager.transform.position;

                if (j >= tPSize)
                    break;

                tGoStuItem.GetComponent<DropItemAnim>().PlayDeadAnim(this.transform.position, tPs[j], true);
                j++;
                registStudyObj(tSTypes[i], tGoStuItem);
            }
        }

        // Gold and score accumulated on the monster through buffs pass to the runner's totals.
        RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += CurStatisticsInfo.Gold;
        RoleRunLogic.m_pIns.CurStatisticsInfo.Score += CurStatisticsInfo.Score;

        // The death reward's value counts as gold when its type is Coin and as gems otherwise.
        if(curChestMonsterInfo.DeadDropReward.Key == StudyItemType.Coin)
        {
            RoleRunLogic.m_pIns.CurStatisticsInfo.Gold += curChestMonsterInfo.DeadDropReward.Value;
        }
        else
        {
            RoleRunLogic.m_pIns.CurStatisticsInfo.Gem += curChestMonsterInfo.DeadDropReward.Value;
        }

        // Only types present in StudyItem.targetNameMap update level targets, each by its
        // collected count.
        foreach (KeyValuePair<StudyItemType, Int> pair in CurCollectionInfo.CollectionMap)
        {
            if (StudyItem.targetNameMap.ContainsKey(pair.Key))
            {
                LevelStatistic.m_pIns.UpdateCurLevelTarget(StudyItem.targetNameMap[pair.Key], pair.Value);
            }
        }

    }


    /// <summary>
    /// Invoked when the Wake clip ends. It starts the constant-rate chase and restores the runner
    /// speed saved when Wake began.
    /// </summary>
    private void wakeAnim()
    {
        CurState = ChestMonsterState.ConstantRate;
        RoleControl.m_pIns.m_runSpeed = preRoleSpeed;
    }

    /// <summary>
    /// Called each frame with the runner's and monster's positions. It wakes the monster, dismisses
    /// it when out of range and sets its speed for the current state.
    /// </summary>
    public void DriveUpdate(Vector3 _rolePos, Vector3 _chestMonsterPos)
    {
        if (curChestMonsterInfo == null)
            return;

        #region 发送宝箱怪

        // Fires once, when the monster is still waiting in StartAppear and the runner comes within
        // StartRunDistance along z.
        if (_chestMonsterPos.z - _rolePos.z <= curChestMonsterInfo.StartRunDistance
            && CurState == ChestMonsterState.StartAppear &&!isPlayWakeaAnim)
        {
            isPlayWakeaAnim = true;
            SwitchAnimPlay("Wake");

            // Delay is clip length divided by play speed. For example, a 1.2 s clip at speed 1.2
            // gives 1 s.
            Invoke("wakeAnim", Anim["Wake"].clip.length / Anim["Wake"].speed);
            RoleControl.m_pIns.m_runSpeed = 0;

            // The tutorial pause is shown until the local value "EatMonsterPauseTip" equals 1.
            if (LocalInfoLogic.m_pIns.GetInt("EatMonsterPauseTip", 0) != 1)
            {
                GameUIController.m_pIns.PauseGame(true);
                PKTutorialDialogManager.m_pIns.TutorialDialogLogic(6, null);
                SoundPlayerController.m_pIns.PlaySoundByName("Host_", "Hit the chestbox");
            }
           


            // Both the rate and taunt timers begin counting only from the wake.
            CurTimer4Rate.StartCount();
            CurTimer4Razz.StartCount();
        }

        #endregion

        #region 没有吃到宝箱怪或吃掉宝箱怪后移除

        // Dismisses the monster when the runner is more than 5 units past it, or when it leads by
        // 30 or more while running away. For example, with the monster at z 100 and the runner at
        // 106, the gap is -6, which is below -5, so it is dismissed.
        if (_chestMonsterPos.z - _rolePos.z < - 5
            || ((_chestMonsterPos.z - _rolePos.z) >= 30 &&
            CurState == ChestMonsterState.StartRunAway))
        {
            ChestDead = true;
            CurState = ChestMonsterState.Dismiss;
            curChestMonsterManager.CurChestMonsterControl.MoveToFarAway();

            CurTimer4Rate.PauseCount(true);
            CurTimer4Razz.PauseCount(true);

            IsChestMonsterTime = false;
            // isChangeBoss limits this to one boss change per encounter.
            changeLogic();
        }

        #endregion

        #region 状态逻辑

        if (CurState == ChestMonsterState.StartAppear)
        {
            curChestMonsterManager.CurChestMonsterControl.RunSpeed = 0;
        }
        else if (CurState == ChestMonsterState.ConstantRate)
        {
            curChestMonsterManager.CurChestMonsterControl.RunSpeed = RoleControl.m_pIns.m_runSpeed;

            // Drops coins while the count is at most DropCoinsNumWhenStartRun, so up to that
            // number plus one, and only after Wake finishes. Each drop requires the monster to
            // pass nextCoinPos.
            if (dropCoinsNum <= curChestMonsterInfo.DropCoinsNumWhenStartRun
                && !isPlayWakeaAnim
                && _chestMonsterPos.z > nextCoinPos)
            {
                // monsterDropCoin then adds DeltaDisBetweenCoins. For example, at z 10 with a
                // spacing of 3, the next coin waits for z above 13.
                nextCoinPos = _chestMonsterPos.z;
                monsterDropCoin(_chestMonsterPos.z);
            }
        }
        else if (CurState == ChestMonsterState.SlowDownRate)
        {
            // Slows the monster to a fraction of the runner's speed, for example half with a rate
            // of 0.5. StartCount keeps the rate timer running each frame.
            curChestMonsterManager.CurChestMonsterControl.RunSpeed = RoleControl.m_pIns.m_runSpeed * curChestMonsterInfo.SlowDownRate;
            CurTimer4Rate.StartCount();
        }
        else if (CurState == ChestMonsterState.StartRunAway)
        {
            // At double the runner's speed the gap grows until the 30-unit dismissal check in
            // DriveUpdate triggers.
            curChestMonsterManager.CurChestMonsterControl.RunSpeed = RoleControl.m_pIns.m_runSpeed * 2;
            IsChestMonsterTime = false;
        }

        #endregion
        
    }

    /// <summary>
    /// Accumulates travelled distance and spawns the monster the first time the total exceeds the
    /// random target, unless boss time is on. StopCount prevents a second spawn.
    /// </summary>
    public void DriveStartAppear(float _deltaDistance)
    {
        Distancer.Update(_deltaDistance);

        if (!Distancer.CountEnd && Distancer.CounterObj > Distancer.Condition && !BossLogicManager.m_pIns.isBossTime)
        {
            Debug.LogError("DriveStartAppear");

            Distancer.StopCount();

            curChestMonsterManager.CurChestMonsterControl.SpawnAtPosition();
            CurState = ChestMonsterState.StartAppear;

            SwitchAnimPlay("Idle");
        }

    }


    #region 囤积血量

    private int dropCoinsNum;

    private float nextCoinPos;

    /// <summary>
    /// Spawns a coin worth EachCoinValue, counts it and advances the next drop point.
    /// </summary>
    private void monsterDropCoin(float _PosZ)
    {
        GameObject dropReward = BossLogicManager.m_pIns.RewardPrefabLst[0];
        GameObject tobj = Instantiate(dropReward) as GameObject;
        tobj.transform.position = curChestMonsterManager.transform.position - new Vector3(0, 0.5f, 4);
        tobj.GetComponent<DropCoin>().m_Value = curChestMonsterInfo.EachCoinValue;
        tobj.SendMessage("SetState", DropCoinState.Coin_Wait);

        dropCoinsNum++;
        nextCoinPos += curChestMonsterInfo.DeltaDisBetweenCoins;

        registStudyObj(StudyItemType.Coin, tobj);
    }
    #endregion


    #region 攻击与移动逻辑




    /// <summary>
    /// Saved at the start of Wake, before DriveUpdate sets the runner speed to 0, so wakeAnim can
    /// restore it.
    /// </summary>
    private float preRoleSpeed;

    /// <summary>
    /// Plays one named animation at animationSpeed, with its sound and effect. Unknown names do
    /// nothing. Follow-up callbacks are Invoked after clip length divided by speed.
    /// </summary>
    public void SwitchAnimPlay(string _animName)
    {
        if (_animName.Equals("Hurt"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;
            Anim.CrossFade(_animName);
            Invoke("playRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);
            SoundController.m_pIns.PlaySound(BeAttackClip);
            var effectOb = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_MONSTER, false);
            effectOb.transform.parent = curChestMonsterManager.transform;
            effectOb.transform.localPosition = new Vector3(0f, 0.75f, -0.3f);
            effectOb.transform.localRotation = Quaternion.Euler(new Vector3(150,0,0));

        }
        else if (_animName.Equals("Dead"))
        {
            // Saves the current time scale and slows the game to TimeScale. afterDie runs at half
            // the clip's duration, in scaled time.
            oriTimeScale = Time.timeScale;
            Time.timeScale = TimeScale;
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;
            Anim.CrossFade(_animName);
            Invoke("afterDie", Anim[_animName].clip.length / Anim[_animName].speed/2);
            SoundController.m_pIns.PlaySound(DieClip);
            var effectOb = EffectFactory.m_pInstance.CreateEffect(BossViewLogic.m_pIns.DieEffectType, false);
            effectOb.transform.parent = curChestMonsterManager.transform;
            effectOb.transform.localPosition = new Vector3(0f, 0.7f, -0.65f);
            Destroy(effectOb, 1.5f);
        }
        else if (_animName.Equals("Run"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Loop;
            Anim.CrossFade(_animName);
        }
        else if (_animName.Equals("Idle"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Loop;
            Anim.Play(_animName);
        }
        else if (_animName.Equals("Wake"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;
            preRoleSpeed = RoleControl.m_pIns.m_runSpeed;
            Anim.CrossFade(_animName);
            SoundController.m_pIns.PlaySound(AppearClip);
            Invoke("playWakeAndRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);
        }
        else if (_animName.Equals("Taunt"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;
            Anim.CrossFade(_animName);
            // playTauntAnim restarts the taunt timer when this clip ends.
            Invoke("playTauntAnim", Anim[_animName].clip.length / Anim[_animName].speed);
        }
        else if (_animName.Equals("Jump"))
        {
            Anim[_animName].speed = animationSpeed;
            Anim[_animName].wrapMode = WrapMode.Once;
            Anim.CrossFade(_animName);
            Invoke("playRunAnim", Anim[_animName].clip.length / Anim[_animName].speed);
        }
    }

	/// <summary>
	/// Returns to the running loop unless the monster has died meanwhile.
	/// </summary>
	private void playRunAnim()
	{
		if (!ChestDead)
		{
			SwitchAnimPlay("Run");
		}
	}

	private void playWakeAndRunAnim()
	{
		isPlayWakeaAnim = false;
		SwitchAnimPlay("Run");
	}

	/// <summary>
	/// Resumes the taunt timer until the list is used up, then runs.
	/// </summary>
	private void playTauntAnim()
	{
		if (!razzOver)
		{
			CurTimer4Razz.StartCount();
		}
		SwitchAnimPlay("Run");
	}

	/// <summary>
	/// Ends the encounter after death. It moves the monster away, shows the coin animation for coin
	/// rewards, changes the boss once and restores the saved time scale.
	/// </summary>
	private void afterDie()
	{
		IsChestMonsterTime = false;
        curChestMonsterManager.CurChestMonsterControl.MoveToFarAway();

        if (curChestMonsterInfo.DeadDropReward.Key == StudyItemType.Coin)
        {
            MainPanelLogic.m_pIns.BossCoinBuffAnim(
                ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurStatisticsInfo.Gold +
                curChestMonsterInfo.DeadDropReward.Value);
        }
		changeLogic();
		ResetTimeScale();
	}

    #endregion

    /// <summary>
    /// 用于制造障碍物
    /// </summary>
    /// <param name="_state"></param>
    public void ColliderContrl(bool _state)
    {
        if (!_state)
        {
            if (curChestMonsterManager != null)
            {
                curChestMonsterManager.CurChestMonsterControl.DeactiveController();
            }
        }
        else
        {
            if (curChestMonsterManager != null)
            {
                curChestMonsterManager.CurChestMonsterControl.ActiveController();
            }
        }
    }
    /// <summary>
    /// 换Boss
    /// </summary>
    private void changeLogic()
    {
        if (!isChangeBoss)
        {
            isChangeBoss = true;
            if (BossLogicManager.m_pIns.GetBossLst() == 3)
            {
                curChestMonsterManager.ChanageChestMonsterInfo(0);
            }
            else{
                BossLogicManager.m_pIns.ChangeBoss();
            }
        }
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    /// <param name="_state"></param>
    public void PauseGame(bool _state)
    {
        CurTimer4Rate.PauseCount(_state);
        CurTimer4Razz.PauseCount(_state);
    }

    /// <summary>
    /// 发送位置计时检测
    /// </summary>
    public void PrepareChestMonsterStart()
    {
        IsChestMonsterTime = true;
        Distancer.StartCount();
    }

    private float oriTimeScale = 1;

    /// <summary>
    /// Time scale applied while the Dead animation plays.
    /// </summary>
    public readonly float TimeScale = 0.25f;

    private float animationSpeed = 1.2f;

    public void ResetTimeScale()
    {
        Time.timeScale = oriTimeScale;
    }

    /// <summary>
    /// Removes both timers from the shared TimerManager when this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        MonoSingleton<TimerManager>.instance.UnRegist(CurTimer4Rate);
        MonoSingleton<TimerManager>.instance.UnRegist(CurTimer4Razz);
    }
    void OnDisable()
    {
        PauseGame(true);
    }
}



/// <summary>
/// Totals item counts per type for the death reward.
/// </summary>
public class ChestCollectionManager
{

    public ChestCollectionManager()
    {
        CollectionMap = new Dictionary<StudyItemType, Int>();
    }

    public IDictionary<StudyItemType, Int> CollectionMap { get; private set; }

    /// <summary>
    /// Adds to the existing count for a repeated type. For example, 3 then 2 of one type gives 5.
    /// </summary>
    public void CollectionItem(StudyItemType _itemType, int _count)
    {
        if (CollectionMap.ContainsKey(_itemType))
        {
            CollectionMap[_itemType] += _count;
            return;
        }

        CollectionMap.Add(_itemType, _count);
    }

    public void Reset()
    {
        CollectionMap.Clear();
    }
}

/// <summary>
/// Maps buff types to actions that add to the current monster's gold or score.
/// </summary>
public class SI4ChestMonsterManager {
	
    public void GiveChestMonsterBuff(BuffInfoBase4StudyItem _buffInfo)
    {

        // Each buff's type is looked up in buffAffectMap, and the matching action receives its
        // value.
        for(int i = 0; i < _buffInfo.BuffLst.Count; i++)
        {
            buffAffectMap.GetValueByKey(_buffInfo.BuffLst[i].BuffType4Item).Invoke(_buffInfo.BuffLst[i].BuffValue);
        }
    }

    private IDictionary<BuffType, Action<float>> buffAffectMap;

    /// <summary>
    /// Only COIN_NUM and SCORE_NUM are registered. Values are cast to int, so 2.7 adds 2.
    /// </summary>
    public SI4ChestMonsterManager()
    {
        buffAffectMap = new Dictionary<BuffType, Action<float>>
        {
            {
                BuffType.COIN_NUM, (_param) => { ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurStatisticsInfo.Gold += (int)_param; }
            },
			{
				BuffType.SCORE_NUM, (_param) => { ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurStatisticsInfo.Score += (int)_param; }
			},
		};
    }
}
