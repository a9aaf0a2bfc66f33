/*
 * Drives the boss encounter HUD: a health bar that follows the boss on screen, a distance readout
 * with a warning beep that speeds up as the boss nears, the boss name and icon intro, phase tips,
 * and a floating damage number. Callers reach it through the static m_pIns. SwitchBossIcon starts
 * an encounter. OnDistanceChange is fed the shrinking distance until zero switches to the
 * in-battle view and, half a second later, to period 1. ShowHP, SetHPPos and ShowHPTip update the
 * bar and the damage text. Update fades the damage text each frame and, unless the hero is in the
 * air, advances the three phase timers.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class BossViewLogic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static BossViewLogic m_pIns = null;

    public UISprite HPSprite = null;
    public UILabel DistanceTxt = null;
    public UILabel MiTxt = null;
    public UISprite BeInBattle = null;
    public GameObject BeInBattleObj = null;
    public UISprite BossShowTip = null;
    public Animation AttackTipAnim = null;
    public Animation RunAwayTipAnim = null;
    public List<UISprite> BossNameLst;
    public Animation BossComingAnim;

    /// <summary>
    /// Makes the boss-is-close animation start once per approach; it is cleared when the distance
    /// reaches zero and when a new boss is switched in.
    /// </summary>
    private bool havePlayBossComingAnim = false;

    public AudioClip BossIsCloseClip;
    public AudioClip RandomBossClip = null;
    public AudioClip DropRewardClip = null;
    public AudioClip AvoidClip = null;
    public AudioClip HeroBeAttackClip = null;
    
    public EFFECT_TYPE BeAttackEffectType = EFFECT_TYPE.EFFECT_BOMB_BEHIT;
    public EFFECT_TYPE DieEffectType = EFFECT_TYPE.EFFECT_BOSS_DIE;
    public EFFECT_TYPE DropDieRewardEffectType = EFFECT_TYPE.EFFECT_BOSS_DROPDIEREWARD;
    public EFFECT_TYPE DropNormalRewardEffectType = EFFECT_TYPE.EFFECT_BOSS_DROPNORMALREWARD;
    public EFFECT_TYPE AvoidEffectType = EFFECT_TYPE.EFFECT_BOSS_SKILLDODGE;
    public EFFECT_TYPE HeroBeAttackEffectType = EFFECT_TYPE.EFFECT_BOSS_SKILLHURT;

    /// <summary>
    /// Distance band, in the units OnDistanceChange receives, where the countdown and warning beeps
    /// show; getFrame also interpolates over this range.
    /// </summary>
    private readonly float disFar = 100.0f;
    private readonly float disNear = 20.0f;

    /// <summary>
    /// Seconds a phase timer waits before it is armed.
    /// </summary>
    private readonly float delayTime = 0.3f;

    /// <summary>
    /// Seconds the phase fade lasts.
    /// </summary>
    private readonly float animTime = 2.0f;

    public Animation WitchBossAnim = null;
    public Animation[] BossIconAnim = null;
    public GameObject[] BossIcon = null;
    public Transform LeftFlagTrans = null;
    public Transform RightFlagTrans = null;
    public GameObject HPFlagPrefab = null;
    /// <summary>
    /// Pool of HP divider markers built from HPFlagPrefab. It only grows, and unused entries are
    /// hidden rather than destroyed.
    /// </summary>
    IList<Transform> hpSegmengtLst = new List<Transform>();

    private Vector3 nowPos;
    
    /// <summary>
    /// Seconds the floating damage text takes to fade out.
    /// </summary>
    private static readonly float timeDisappear = 0.2f;

    private float timeCounter = 0.0f;
    public UILabel HPTipTxt = null;

    public Animation BossIsClosedAnim;

    /// <summary>
    /// Set when the distance first hits zero so period 1 is scheduled once; reset clears it.
    /// </summary>
    bool period1Flag = false;

    void Awake()
    {
        m_pIns = this;
    }

    void Start()
    {
        reset();
    }

    void reset()
    {
        init();
        ResetPeriod1Flag();
    }

    public void PlayRandomBossSound()
    {
        SoundController.m_pIns.PlaySound(RandomBossClip);
    }

    public void PlayDropRewardSound()
    {
        SoundController.m_pIns.PlaySound(DropRewardClip);
    }


    /// <summary>
    /// Maps a world point into the UI. The main camera projects it to screen space and its depth is
    /// dropped. The current UI camera then unprojects it, and the bar's parent moves there, so the
    /// bar tracks the boss on screen.
    /// </summary>
    public void SetHPPos(Vector3 _pos)
    {
        Vector3 upScreenPos = Camera.main.WorldToScreenPoint(_pos);
        upScreenPos.z = 0; 
    
        Vector3 upWorldPos = UICamera.currentCamera.ScreenToWorldPoint(upScreenPos);
        upWorldPos.z = 0;
    
        HPSprite.transform.parent.position = upWorldPos;
    }
    
    /// <summary>
    /// _value goes straight to the sprite, and a zero hides the whole bar instead. The scale is
    /// capped at 2.5, so a request of 4 becomes 2.5 while 1.2 is kept.
    /// </summary>
    public void ShowHP(float _value, float _scale)
    {
        if (_value != 0)
        {
            HPSprite.transform.parent.gameObject.SetActive(true);
            HPSprite.SetValue(_value);

            if (_scale >= 2.5f)
            	_scale = 2.5f;
            HPSprite.transform.parent.localScale = new Vector3(_scale, _scale, _scale);
        }
        else
        {
            HideHP();
        }
    }
    
    public void HideHP()
    {
        HPSprite.transform.parent.gameObject.SetActive(false);
    }

    public void ResetPeriod1Flag()
    {
        period1Flag = false;
    }

    public void OnDistanceChange(float _distance)
    {
        // The cast truncates toward zero, so 0.7 counts as 0 and already switches to the in-battle
        // view.
        OnDistanceChange((int)_distance);
    }

    /// <summary>
    /// Frames to wait between warning beeps, linear in distance: 40 at disNear and 100 at disFar.
    /// For 60, (60-20)/80*60 = 30, plus 40 gives 70 frames. Below disNear the value keeps falling,
    /// 5 giving -11 + 40 = 29, so the beep quickens as the boss closes.
    /// </summary>
    private int getFrame(int _dis)
    {
        return (int)((_dis - disNear) / (disFar - disNear) * 60.0f) + 40;
    }

    /// <summary>
    /// Frame of the last warning beep. SwitchBossIcon zeroes it, so the next in-range call beeps at
    /// once.
    /// </summary>
    private int lastFrameCount = 0;
    public void OnDistanceChange(int _distance)
    {
        // There are three cases. A distance strictly between 0 and disFar shows the countdown and
        // beeps. Exactly 0 means the boss has arrived. Anything else, at or beyond disFar or
        // negative, shows the number with no beep and no close animation.
        if (_distance < disFar && _distance > 0)
        {
            DistanceTxt.SetText(_distance);

            MiTxt.alpha = 1.0f;
            BeInBattle.alpha = 0.0f;
            BeInBattleObj.SetActive(false);

            // Beeps only after enough frames have passed for this distance, and only outside level
            // mode.
            if(Time.frameCount - lastFrameCount >= getFrame(_distance))
            {
                lastFrameCount = Time.frameCount;
            	if(!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            	{
            		SoundController.m_pIns.PlaySound(BossIsCloseClip);
            	}
            }

            if(!havePlayBossComingAnim)
            {
                PlayBossIsClosedAnim();
                havePlayBossComingAnim = true;
            }
        }
        else if (_distance == 0)
        {
            // Stopping the beep uses the same level-mode check as starting it.
            if(!Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                SoundController.m_pIns.StopSound(BossIsCloseClip);
            }

            StopBossIsClosedAnim();

            DistanceTxt.SetText(string.Empty);

            MiTxt.alpha = 0.0f;
            BeInBattle.alpha = 1.0f;
            BeInBattleObj.SetActive(true);

            // Later calls at zero keep the battle view but do not reschedule period 1 until
            // ResetPeriod1Flag or reset clears the flag.
            if (!period1Flag)
            {
                period1Flag = true;
                havePlayBossComingAnim = false;
                Invoke("delayShow", 0.5f);
            }
        }
        else
        {
            MiTxt.alpha = 1.0f;
            DistanceTxt.SetText(_distance);

            BeInBattle.alpha = 0.0f;
            BeInBattleObj.SetActive(false);
        }
    }

    void delayShow()
    {
        PeriodShow(1);
    }

    /// <summary>
    /// The intro clip name comes from the boss index plus one, so index 2 plays "BossAnim_5.3". All
    /// names are hidden first, and then only the current boss's name takes the tip's visibility.
    /// BossNameLst therefore needs an entry for every index BossLogicManager can hold.
    /// </summary>
    private void showShowingTip(bool _active)
    {
        if (_active)
        {
            string bossLevel = (BossLogicManager.m_pIns.Index + 1).ToString();
            string animName = "BossAnim_5." + bossLevel;

            BossComingAnim.Play(animName);
            SoundController.m_pIns.PlaySoundByName("Sprint");
        }

        for (int i = 0; i < BossNameLst.Count; ++i)
            BossNameLst[i].alpha = 0.0f;

        BossNameLst[BossLogicManager.m_pIns.Index].alpha = _active ? 1 : 0;

        BossShowTip.alpha = _active ? 1 : 0;
    }

    /// <summary>
    /// Waits delayTime, then arms showingTimer for animTime seconds, reusing the Counter when one
    /// already exists.
    /// </summary>
    private IEnumerator delayShowingAnim()
    {
        yield return new WaitForSeconds(delayTime);

        if (showingTimer == null)
            showingTimer = new Counter(animTime);
        else
            showingTimer.Reset(animTime);

        showingTimer.StartCount();
    }

    private Counter showingTimer = null;
    /// <summary>
    /// Counter.CountEnd is true while the counter runs, so this returns once the fade is over. Each
    /// frame the name and tip alpha fall as 1 - elapsed/animTime; 0.5 s into 2 s gives 0.75. Once
    /// elapsed passes the condition, both are hidden and the counter is stopped and zeroed.
    /// </summary>
    private void showingCount()
    {
        if (showingTimer != null)
        {
            if (!showingTimer.CountEnd)
                return;

            showingTimer.Update(Time.deltaTime);

            if (showingTimer.CounterObj > showingTimer.Condition)
            {
                BossNameLst[BossLogicManager.m_pIns.Index].alpha = 0.0f;
                BossShowTip.alpha = 0.0f;
                showingTimer.StopCount();
            }
            else
            {
                BossNameLst[BossLogicManager.m_pIns.Index].alpha = 1.0f - showingTimer.CounterObj / showingTimer.Condition;
                BossShowTip.alpha = 1.0f - showingTimer.CounterObj / showingTimer.Condition;
            }
        }
    }

    // Period 2 ///////////////////////////////////////////
    private void showAttackTip(bool _active)
    {
        // False does nothing here; true shows the attack tip after one second.
        if (_active)
        {
            Invoke("shwoAttackAnim", 1.0f);
        }
    }
    private IEnumerator ShowAttackAnim(float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);

        AttackTipAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows and plays the attack tip, then ShowAttackAnim hides it one second later.
    /// </summary>
    private void shwoAttackAnim()
    {
        AttackTipAnim.gameObject.SetActive(true);
        AttackTipAnim.Play();

        StartCoroutine(ShowAttackAnim(1.0f));

        GameUIController.m_pIns.StartCoroutine(ShowAttackAnim(1.0f));
    }

    /// <summary>
    /// Same arming pattern as delayShowingAnim, for the attack timer.
    /// </summary>
    private IEnumerator delayAttackAnim()
    {
        yield return new WaitForSeconds(delayTime);

        if (attackTimer == null)
        attackTimer = new Counter(animTime);
        else
        attackTimer.Reset(animTime);

        attackTimer.StartCount();
    }

    private Counter attackTimer = null;
    /// <summary>
    /// Advances the attack timer and stops it once it passes animTime; no visual follows its
    /// elapsed time.
    /// </summary>
    private void attackCount()
    {
        if (attackTimer != null)
        {
            if (!attackTimer.CountEnd)
                return;

            attackTimer.Update(Time.deltaTime);

            if (attackTimer.CounterObj > attackTimer.Condition)
            {
                attackTimer.StopCount();
            }
            else
            {

            }
        }
    }

    // Period 3 ///////////////////////////////////////////
    public GameObject RunAwayTipAnimObj;
    /// <summary>
    /// Only activation is handled here; the run-away tip stays visible until init hides it.
    /// </summary>
    private void showRunAwayTip(bool _active)
    {
        if (_active)
        {
            RunAwayTipAnimObj.SetActive(true);
            StartCoroutine("PlayRunAwayTipAnim");
        }
    }

    private IEnumerator PlayRunAwayTipAnim()
    {
        RunAwayTipAnim.Play();
        yield return null;
    }

    private IEnumerator delayRunAwayAnim()
    {
        yield return new WaitForSeconds(delayTime);

        if (runAwayTimer == null)
            runAwayTimer = new Counter(animTime);
        else
            runAwayTimer.Reset(animTime);

        runAwayTimer.StartCount();
    }

    private Counter runAwayTimer = null;
    /// <summary>
    /// Same run-then-stop handling as attackCount, for the run-away timer.
    /// </summary>
    private void runAwayCount()
    {
        if (runAwayTimer != null)
        {
            if (!runAwayTimer.CountEnd)
                return;

            runAwayTimer.Update(Time.deltaTime);

            if (runAwayTimer.CounterObj > runAwayTimer.Condition)
            {
                runAwayTimer.StopCount();
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// Each period turns on one tip. The false calls only clear the intro name and tip, because the
    /// attack and run-away helpers act only on true. Periods other than 1 to 3 are ignored.
    /// </summary>
    public void PeriodShow(int _period)
    {
        if (_period == 1)
        {
            showShowingTip(true);
            showAttackTip(false);
            showRunAwayTip(false);
        }
        else if (_period == 2)
        {
            showShowingTip(false);
            showAttackTip(true);
            showRunAwayTip(false);
        }
        else if (_period == 3)
        {
            showShowingTip(false);
            showAttackTip(false);
            showRunAwayTip(true);
        }
    }

    /// <summary>
    /// Hides the bar, names, icons, WitchBossAnim children, run-away tip and damage text, and
    /// clears BossLogicManager.isBossTime. BossIcon is indexed with BossNameLst's count, so it
    /// needs at least as many entries.
    /// </summary>
    private void init()
    {
        HideHP();

        BossLogicManager.m_pIns.isBossTime = false;
        
        for (int i = 0; i < BossNameLst.Count; ++i)
        {
            BossNameLst[i].alpha = 0.0f;
            BossIcon[i].SetActive(false);
        }

        BossShowTip.alpha = 0.0f;

        for (int i = 0, size = WitchBossAnim.transform.childCount; i < size; ++i)
            WitchBossAnim.transform.GetChild(i).gameObject.SetActive(false);

        RunAwayTipAnimObj.SetActive(false);
        HPTipTxt.SetText(string.Empty);
    }

    void Update()
    {
        // The damage text keeps fading even while the hero is airborne; the phase timers pause
        // then.
        hpTipUpdate();

        if (FlyControl.m_pIns.BeInAir)
            return;

        runAwayCount();
        attackCount();
        showingCount();
    }

    /// <summary>
    /// Starts an encounter with _hpSegmentCount equal HP sections. After resetting, it shows the
    /// boss's starting distance (Distancer.Condition) and plays the intro sound and icon animation.
    /// It then asks BossLogicManager to start counting after 0.5 s.
    /// </summary>
    public void SwitchBossIcon(int _index, int _hpSegmentCount)
    {
        reset();
        OnDistanceChange(BossLogicManager.m_pIns.CurBossLogic.Distancer.Condition);
        PlayRandomBossSound();
        WitchBossAnim.Play();
        BossIcon[_index].SetActive(true);
        BossIconAnim[_index].Play();
        Invoke("delayStart", 0.5f);
        setHPSegment(_hpSegmentCount);
        // These are cleared after the distance call above. Any close animation that call started
        // is stopped and can start again, and the next in-range call beeps immediately.
        lastFrameCount = 0;
        havePlayBossComingAnim = false;
        StopBossIsClosedAnim();
    }

    /// <summary>
    /// Besides init, this fades the distance number to zero alpha and hides the unit label and
    /// battle markers. The list overload of SwitchBossIcon restores the number's alpha and the
    /// label.
    /// </summary>
    public void HideAllBossIcon()
    {
        init();
        DistanceTxt.color = new Color(DistanceTxt.color.r,
                                      DistanceTxt.color.g,
                                      DistanceTxt.color.b,
                                      0.0f);
        MiTxt.gameObject.SetActive(false);
        BeInBattle.alpha = 0.0f;
        BeInBattleObj.SetActive(false);
    }

    /// <summary>
    /// Same sequence as the int overload. It first restores the distance text's alpha and the unit
    /// label, and it lays out the HP dividers from the given fractions.
    /// </summary>
    public void SwitchBossIcon(int _index, IList<float> _lst)
    {
        reset();
        DistanceTxt.color = new Color(DistanceTxt.color.r,
                                      DistanceTxt.color.g,
                                      DistanceTxt.color.b,
                                      1.0f);
        MiTxt.gameObject.SetActive(true);
        OnDistanceChange(BossLogicManager.m_pIns.CurBossLogic.Distancer.Condition);
        PlayRandomBossSound();
        WitchBossAnim.Play();
        BossIcon[_index].SetActive(true);
        BossIconAnim[_index].Play();
        Invoke("delayStart", 0.5f);
        setHPSegment(_lst);
        lastFrameCount = 0;
        havePlayBossComingAnim = false;
        StopBossIsClosedAnim();
    }

    void delayStart()
    {
        BossLogicManager.m_pIns.CountStart();
    }

    /// <summary>
    /// Places _segment - 1 dividers evenly between the left and right flags. Fewer than two
    /// segments logs an error and leaves the current markers as they are. With flags at x -100 and
    /// 100 and 4 segments, delta is 50 and the markers land at -50, 0 and 50.
    /// </summary>
    private void setHPSegment(int _segment)
    {
        if (_segment < 2)
        {
            MyDebug.LogError("HP Segment Count Error!!");
            return;
        }

        for (int i = 0; i < hpSegmengtLst.Count; ++i)
        {
            hpSegmengtLst[i].gameObject.SetActive(false);
        }

        float dis = RightFlagTrans.localPosition.x - LeftFlagTrans.localPosition.x;
        float delta = dis / _segment;
        
        for (int i = 0; i < _segment - 1; ++i)
        {
            if (hpSegmengtLst.Count > i)
            {
                Transform trans = hpSegmengtLst[i];
                trans.localPosition = LeftFlagTrans.localPosition + new Vector3(delta * (i + 1), 0.0f, 0.0f);
                trans.gameObject.SetActive(true);
            }
            else
            {
                // New markers copy the left flag's parent, rotation and scale so they line up with
                // the bar.
                GameObject go = Instantiate(HPFlagPrefab) as GameObject;
                hpSegmengtLst.Add(go.transform);
                go.transform.parent = LeftFlagTrans.parent;
                go.transform.localRotation = LeftFlagTrans.localRotation;
                go.transform.localScale = LeftFlagTrans.localScale;
                go.transform.localPosition = LeftFlagTrans.localPosition + new Vector3(delta * (i + 1), 0.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Each entry is a section's share of the bar width, and the markers go at the running sums;
    /// the last entry needs no marker. For [0.5, 0.3, 0.2] on a 200-wide bar, the markers sit 100
    /// and 160 to the right of the left flag. An empty or one-item list only hides the markers.
    /// </summary>
    private void setHPSegment(IList<float> _lst)
    {
        for (int i = 0; i < hpSegmengtLst.Count; ++i)
        {
            hpSegmengtLst[i].gameObject.SetActive(false);
        }

        float dis = RightFlagTrans.localPosition.x - LeftFlagTrans.localPosition.x;
        float localX = 0.0f;
        for (int i = 0; i < _lst.Count - 1; ++i)
        {
            localX += _lst[i] * dis;
            Vector3 localPos = LeftFlagTrans.localPosition + new Vector3(localX, 0.0f, 0.0f);
            if (hpSegmengtLst.Count > i)
            {
                Transform tansform = hpSegmengtLst[i];
                tansform.localPosition = localPos;
                tansform.gameObject.SetActive(true);
            }
            else
            {
                GameObject go = Instantiate(HPFlagPrefab) as GameObject;
                hpSegmengtLst.Add(go.transform);
                go.transform.parent = LeftFlagTrans.parent;
                go.transform.localRotation = LeftFlagTrans.localRotation;
                go.transform.localScale = LeftFlagTrans.localScale;
                go.transform.localPosition = localPos;
            }
        }
    }

    /// <summary>
    /// Runs while the damage text is non-empty. Over timeDisappear seconds the alpha falls
    /// linearly, reaching 0.75 after 0.05 s, and the text rises 0.005 world units per frame. At the
    /// end the text is cleared and alpha set back to 1 for the next tip.
    /// </summary>
    private void hpTipUpdate()
    {
        if (!HPTipTxt.text.Equals(string.Empty))
        {
            if (timeCounter >= timeDisappear)
            {
                timeCounter = 0.0f;
                HPTipTxt.SetText(string.Empty);

                setAlpha(1.0f);
            }
            else
            {
                timeCounter += Time.deltaTime;
                if (HPTipTxt.color.a > 0.0f)
                {
                    setAlpha((timeDisappear - timeCounter) / timeDisappear);
                    nowPos += new Vector3(0.0f, 0.005f, 0.0f);
                    HPTipTxt.transform.position = nowPos;
                }
                else
                {
                    setAlpha(0.0f);
                }

            }
        }
    }

    public void ShowHPTip(Transform _trans, string _txt)
    {
        ShowHPTip(_trans.position, _txt);
    }

    /// <summary>
    /// Uses the same world-to-UI projection as SetHPPos, but keeps the UI z. It restarts the fade
    /// and prefixes the text with a minus sign, so "25" shows as "-25".
    /// </summary>
    public void ShowHPTip(Vector3 pos, string _txt)
    {
        Vector3 upScreenPos = Camera.main.WorldToScreenPoint(pos);
        upScreenPos.z = 0;

        Vector3 upWorldPos = UICamera.currentCamera.ScreenToWorldPoint(upScreenPos);

        HPTipTxt.transform.position = upWorldPos;
        nowPos = upWorldPos;
        HPTipTxt.SetText("-" + _txt);
        timeCounter = 0.0f;

        setAlpha(1.0f);
    }

    void setAlpha(float _alpha)
    {
        HPTipTxt.color = new Color(HPTipTxt.color.r, HPTipTxt.color.g, HPTipTxt.color.b, _alpha);
    }

    public void PlayBossIsClosedAnim()
    {
        BossIsClosedAnim.Play();
        DistanceTxt.color = Color.red;
    }

    /// <summary>
    /// Color.white has full alpha, so this also undoes the transparent distance text that
    /// HideAllBossIcon sets.
    /// </summary>
    public void StopBossIsClosedAnim()
    {
        BossIsClosedAnim.Stop();
        DistanceTxt.color = Color.white;
    }
}
