/*
 * Keeps game counters (gold, gem, score, kills, distance, revives) in three flavours: lifetime
 * totals, one round's figures, and the live run, which adds HP, fever, progress, score multiple
 * and lottery coins. Integer counters are held only in the form ExMethod.Encrypt returns and
 * decrypted on every read; distance and progress stay plain floats. Each setter acts only on a
 * real change, raises its change event and, for the base counters, then calls a Save hook that
 * TotalStatistics and SingleStatistics override to write to LocalInfoLogic under their own keys
 * once construction has finished. Add and Update merge another instance by reflection over the
 * base properties.
 */
using UnityEngine;

/*
 * 统计类抽象基类
 * 1.金币
 * 2.宝石
 * 3.分数
 * 4.击杀怪物数量
 * 5.奔跑的距离
 * 6.复活次数
 */
using System;
using System.Reflection;

/// <summary>
/// 统计类抽象基类
/// </summary>
public abstract class StatisticsInfoBase
{
    /// <summary>
    /// 是否已经完成初始化，也就是本地信息缓存的内容已经拿到手中了
    /// </summary>
    protected bool initState = false;

    #region protected variable

    /// <summary>
    /// Like gem, score, monsterKill and reviveCount, holds the encrypted form once set through its
    /// property; read the real count through Gold.
    /// </summary>
    int gold = 0; //金币
    int gem = 0; //宝石
    int score = 0; //分数
    int monsterKill = 0; //击杀怪物数量
    /// <summary>
    /// Plain float, so unlike the other counters it is neither encrypted nor rounded when stored.
    /// </summary>
    float length = 0; //路程长度，单位是块
    int reviveCount = 0; //复活次数
    #endregion
    #region public

    /// <summary>
    /// Assigns through the properties so values are encrypted; subclass Save hooks run here too but
    /// write nothing, because initState is still false until the subclass constructor body runs.
    /// </summary>
    public StatisticsInfoBase(int _gold = 0, int _gem = 0, int _score = 0, int _monsterKill = 0, int _length = 0, int _reviveCount = 0)
    {
        Gold = _gold;
        Gem = _gem;
        Score = _score;
        MonsterKill = _monsterKill;
        Length = _length;
        ReviveCount = _reviveCount;
    }

    public event Action<int> OnGoldChangeEvent;
    public event Action<int> OnGemChangeEvent;
    public event Action<int> OnScoreChangeEvent;
    public event Action<int> OnMonsterKillChangeEvent;
    public event Action<int> OnLengthChangeEvent;
    public event Action<int> OnReviveCountChangeEvent;

    /// <summary>
    /// 获取当前金币数目
    /// </summary>
    public int Gold
    {
        get { return ExMethod.Decrypt(gold); }

        set
        {
            // Equal values are ignored entirely: no event and no save.
            if (gold != ExMethod.Encrypt(value))
            {
                gold = ExMethod.Encrypt(value);
                if (OnGoldChangeEvent != null)
                {
                    OnGoldChangeEvent(value);
                }
                // The save comes after the event, so an exception thrown by a listener also skips
                // the save.
                SaveGold(value);
            }
        }
    }
    /// <summary>
    /// Hook for subclasses; in the base class values stay only in memory.
    /// </summary>
    virtual public void SaveGold(int _gold) { }

    /// <summary>
    /// 获取当前宝石数目
    /// </summary>
    public int Gem
    {
        get { return ExMethod.Decrypt(gem); }
        set
        {
            if (gem != ExMethod.Encrypt(value))
            {
                gem = ExMethod.Encrypt(value);
                if (OnGemChangeEvent != null)
                {
                    OnGemChangeEvent(value);
                }
                SaveGem(value);
            }
        }
    }
    virtual public void SaveGem(int _gem) { }

    /// <summary>
    /// 获取当前分数
    /// </summary>
    public int Score
    {
        get { return ExMethod.Decrypt(score); }
        set
        {
            if (score != ExMethod.Encrypt(value))
            {
                score = ExMethod.Encrypt(value);
                if (OnScoreChangeEvent != null)
                {
                    OnScoreChangeEvent(value);
                }
                SaveScore(value);
            }
        }
    }
    virtual public void SaveScore(int _role) { }

    /// <summary>
    /// 获取当前击杀怪物数量
    /// </summary>
    public int MonsterKill
    {
        get { return ExMethod.Decrypt(monsterKill); }
        set
        {
            if (monsterKill != ExMethod.Encrypt(value))
            {
                monsterKill = ExMethod.Encrypt(value);
                if (OnMonsterKillChangeEvent != null)
                {
                    OnMonsterKillChangeEvent(value);
                }
                SaveMonsterKill(value);
            }
        }
    }
    virtual public void SaveMonsterKill(int _monsterKill) { }

    /// <summary>
    /// 获取奔跑的距离
    /// </summary>
    public float Length
    {
        get { return length; }
        set
        {
            if (length != value)
            {
                length = value;
                if (OnLengthChangeEvent != null)
                {
                    // Listeners get the distance truncated to int, e.g. 12.7 arrives as 12, while
                    // the stored float keeps its fraction.
                    OnLengthChangeEvent((int)value);
                }
                SaveLength(value);
            }
        }
    }
    virtual public void SaveLength(float _length) { }

    /// <summary>
    /// 获取复活次数
    /// </summary>
    public int ReviveCount
    {
        get { return ExMethod.Decrypt(reviveCount); }
        set
        {
            if (reviveCount != ExMethod.Encrypt(value))
            {
                reviveCount = ExMethod.Encrypt(value);
                if (OnReviveCountChangeEvent != null)
                {
                    OnReviveCountChangeEvent(value);
                }
                SaveReviveCount(value);
            }
        }
    }
    virtual public void SaveReviveCount(int _reviveCount) { }

    /// <summary>
    /// 增加相关信息量
    /// </summary>
    public virtual void Add(StatisticsInfoBase _param)
    {
        // Covers the six public properties of StatisticsInfoBase only (Gold, Gem, Score,
        // MonsterKill, Length, ReviveCount); subclass fields such as HP or GamePlayCount are not
        // merged.
        PropertyInfo[] pis = typeof(StatisticsInfoBase).GetProperties();
        for (int i = 0; i < pis.Length; ++i)
        {
            // Writes back through each setter, so events and saves fire per changed field;
            // Convert.ToInt32 rounds Length to the nearest whole number first, e.g. 2.6 and 3.7
            // give 3 + 4 = 7.
            pis[i].SetValue(this,
                            Convert.ToInt32(pis[i].GetValue(this, null)) + Convert.ToInt32(pis[i].GetValue(_param, null)),
                            null);
        }
    }

    /// <summary>
    /// 更新相关信息量
    /// </summary>
    public virtual void Update(StatisticsInfoBase _param)
    {
        // Per-field maximum: with this Score at 500 and the other's at 800, Score becomes 800;
        // fields where the other is not larger stay as they are.
        PropertyInfo[] pis = typeof(StatisticsInfoBase).GetProperties();
        for (int i = 0; i < pis.Length; ++i)
        {
            if (Convert.ToInt32(pis[i].GetValue(_param, null)) > Convert.ToInt32(pis[i].GetValue(this, null)))
            {
                // Copies the other's raw property value, so Length keeps its fraction even though
                // the comparison used rounded numbers.
                pis[i].SetValue(this, pis[i].GetValue(_param, null), null);
            }
        }
    }

    #endregion
}

/// <summary>
/// 2014/11/19
/// 总统计类负责总共获得的金币数目，宝石数目，总共命中的次数等等
/// 存储在本地的信息主要是来自该统计类，总统计的信息来是需要本地化的
/// </summary>
public class TotalStatistics : StatisticsInfoBase
{
    #region private variable

    /// <summary>
    /// Encrypted like the base counters; read it through GamePlayCount.
    /// </summary>
    int gamePlayCount; //游戏轮数
    #endregion
    /// <summary>
    /// The base constructor runs first, then GamePlayCount is set, both while initState is still
    /// false, so none of the values passed here are saved.
    /// </summary>
    public TotalStatistics(int _gold = 0, int _gem = 0, int _score = 0, int _monsterKill = 0, int _length = 0, int _reviveCount = 0, int _gamePlayCount = 0) :
        base(_gold, _gem, _score, _monsterKill, _length, _reviveCount)
    {
        GamePlayCount = _gamePlayCount;

        //完成初始化
        initState = true;
    }

    #region public

    public event Action<int> OnGamePlayCountChangeEvent;
    public int GamePlayCount
    {
        get { return ExMethod.Decrypt(gamePlayCount); }
        set
        {
            if (gamePlayCount != ExMethod.Encrypt(value))
            {
                gamePlayCount = ExMethod.Encrypt(value);
                if (OnGamePlayCountChangeEvent != null)
                {
                    OnGamePlayCountChangeEvent(value);
                }
                SaveGamePlayCount(value);
            }
        }
    }
    override public void SaveGold(int _gold)
    {
        if (initState)
        {
            // Total_ keys are separate from the Single_ keys SingleStatistics uses, so lifetime
            // and per-round figures do not overwrite each other.
            LocalInfoLogic.m_pIns.SetInt("Total_Gold", _gold);
        }
    }
    override public void SaveGem(int _gem)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Total_Gem", _gem);
        }
    }
    override public void SaveScore(int _score)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Total_Score", _score);
        }
    }
    override public void SaveMonsterKill(int _monsterKill)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Total_MonsterKill", _monsterKill);
        }
    }
    override public void SaveLength(float _length)
    {
        if (initState)
        {
            // Saved as int, dropping the fraction: 12.9 is stored as 12.
            LocalInfoLogic.m_pIns.SetInt("Total_Length", (int)_length);
        }
    }
    override public void SaveReviveCount(int _reviveCount)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Total_ReviveCount", _reviveCount);
        }
    }
    /// <summary>
    /// Not an override, since the base class has no hook for this counter; the GamePlayCount setter
    /// is its caller here.
    /// </summary>
    public void SaveGamePlayCount(int _gamePlayCount)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Total_GamePlayCount", _gamePlayCount);
        }
    }
    #endregion
    public override string ToString()
    {
        // Tab-separated in the order Gold, Gem, Score, MonsterKill, Length, ReviveCount,
        // GamePlayCount; Length prints as a float.
        return Gold + "\t\t" + Gem + "\t\t" + Score + "\t\t" + MonsterKill + "\t\t" + Length + "\t\t" + ReviveCount + "\t\t" + GamePlayCount;
    }
}

/// <summary>
/// 2014/11/19
/// 单轮的统计类，可以用于观察在未死亡之前还剩下多少数量的"残值"
/// 只有当HP小于等于0的时候这个统计值才会更新为最新的（一轮结束）
/// </summary>
public class SingleStatistics : StatisticsInfoBase
{
    public SingleStatistics(int _gold = 0, int _gem = 0, int _score = 0, int _monsterKill = 0, int _length = 0, int _reviveCount = 0) :
        base(_gold, _gem, _score, _monsterKill, _length, _reviveCount)
    {
        // Saving under the Single_ keys starts only after this line, so the constructor's own
        // values are not written.
        initState = true;
    }
    override public void SaveGold(int _gold)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_Gold", _gold);
        }
    }
    override public void SaveGem(int _gem)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_Gem", _gem);
        }
    }
    override public void SaveScore(int _score)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_Score", _score);
        }
    }
    override public void SaveMonsterKill(int _monsterKill)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_MonsterKill", _monsterKill);
        }
    }
    override public void SaveLength(float _length)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_Length", (int)_length);
        }
    }
    override public void SaveReviveCount(int _reviveCount)
    {
        if (initState)
        {
            LocalInfoLogic.m_pIns.SetInt("Single_ReviveCount", _reviveCount);
        }
    }
    public override string ToString()
    {
        return Gold + "\t\t" + Gem + "\t\t" + Score + "\t\t" + MonsterKill + "\t\t" + Length + "\t\t" + ReviveCount;
    }
}
/// <summary>
/// Live state of the current run. It overrides no Save hook, so nothing here reaches
/// LocalInfoLogic, and HP, fever, progress and multiple can only be changed through the Compute,
/// Set and Reset methods.
/// </summary>
public class CurStatistics : StatisticsInfoBase
{

    #region private variable
    public static readonly int MIN_HP = 0;
    public static readonly int MAX_FEVER = 100; //最大达到的strong值
    /// <summary>
    /// Progress itself caps here; ComputeProgress carries any overflow in TProgress.
    /// </summary>
    public static readonly float MAX_PROGRESS = 100; //最大达到的进度

    int hP = 0; //当前生命值
    int fever = 0; //狂热度
    float progress = 0f;
    /// <summary>
    /// Unclamped running total of all progress added; ComputeProgress removes whole MAX_PROGRESS
    /// chunks from it, one per score multiple step.
    /// </summary>
    public float TProgress = 0f;
    int multiple = 1; //当前奖励分数的倍数，默认的就是1倍
    /// <summary>
    /// Defaults to 1 because the HP setter clamps against it, so HP can never exceed this.
    /// </summary>
    int maxHP = 1; //当前最大的生命值
    int lotteryCoinCount = 0; //本轮抽奖币个数

    #endregion

    public CurStatistics(int _gold = 0, int _gem = 0, int _score = 0, int _monsterKill = 0,
                         int _length = 0, int _reviveCount = 0, int _hp = 0, int _fever = 0, float _progress = 0f, int _multiple = 1, int _maxHP = 1, int _lcCount = 0) :
        base(_gold, _gem, _score, _monsterKill, _length, _reviveCount)
    {
        // MaxHP must be set before HP: with the default maximum of 1, an HP of 3 would be clamped
        // to 1.
        MaxHP = _maxHP;
        HP = _hp;
        Fever = _fever;
        Progress = _progress;
        Multiple = _multiple;
        LotteryCoinCount = _lcCount;
        TProgress = 0;
    }

    #region public

    public event Action<int> OnHPChangeEvent;
    public event Action<int> OnFeverChangeEvent;
    public event Action<float> OnProgressChangeEvent;
    public event Action<float> OnMultipleChangeEvent;
    public event Action<int> OnMaxHPChangeEvent;
    public event Action<int> OnLotteryCoinCountChangeEvent;

    /// <summary>
    /// 获取当前生命值
    /// </summary>
    public int HP
    {
        get { return ExMethod.Decrypt(hP); }
        private set
        {
            // Clamps only the upper end; ComputeHP and SetHP handle the floor at MIN_HP.
            if (value > MaxHP)
                value = MaxHP;
            if (hP != ExMethod.Encrypt(value))
            {
                hP = ExMethod.Encrypt(value);
                if (OnHPChangeEvent != null)
                {
                    OnHPChangeEvent(value);
                }
            }
        }
    }
    /// <summary>
    /// 计算HP, 返回当前角色是否还存活
    /// </summary>
    /// <param name="_delta"></param>
    /// <returns></returns>
    public bool ComputeHP(int _delta = -1)
    {
        // Only a result strictly above MIN_HP counts as alive: HP 3 with delta -2 leaves 1 and
        // returns true; HP 1 with delta -1 sets 0 and returns false. A gain past MaxHP is clamped
        // by the setter, e.g. HP 4, max 5, delta +3 gives 5.
        if (HP + _delta > MIN_HP)
        {
            HP += _delta;
            return true;
        }
        else
        {
            HP = MIN_HP;
            return false;
        }
    }
    /// <summary>
    /// Same test as ComputeHP without changing HP, so a caller can check ahead whether a hit would
    /// leave HP at zero.
    /// </summary>
    public bool JudgeHP(int _delta = -1)
    {
        if (HP + _delta > MIN_HP)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 设置HP, 返回当前角色是否还存活
    /// </summary>
    /// <param name="_delta"></param>
    /// <returns></returns>
    public bool SetHP(int _hp)
    {
        // Zero or negative input sets HP to 0 and returns false; values above MaxHP are clamped by
        // the setter but still return true.
        if (_hp > MIN_HP)
        {
            HP = _hp;
            return true;
        }
        else
        {
            HP = MIN_HP;
            return false;
        }
    }
    public bool IsMaxHP()
    {
        if (HP == MaxHP)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 获取当前共剩余多少滴血
    /// </summary>
    /// <returns></returns>
    public int GetHP()
    {
        return HP;
    }

    /// <summary>
    /// 获取当前费夫值
    /// </summary>
    public int Fever
    {
        get { return ExMethod.Decrypt(fever); }
        private set
        {
            if (fever != ExMethod.Encrypt(value))
            {
                fever = ExMethod.Encrypt(value);
                if (OnFeverChangeEvent != null)
                {
                    OnFeverChangeEvent(value);
                }
            }
        }
    }
    /// <summary>
    /// 计算Fever, 返回当前Fever是否已满
    /// </summary>
    /// <param name="_delta"></param>
    /// <returns></returns>
    public bool ComputeFever(int _delta)
    {
        // Returns true while the result stays below MAX_FEVER; reaching or passing it clamps to
        // 100 and returns false, e.g. 95 + 10 gives 100 and false. Negative results are not
        // floored.
        if (Fever + _delta < MAX_FEVER)
        {
            Fever += _delta;
            return true;
        }
        else
        {
            Fever = MAX_FEVER;
            return false;
        }
    }
    /// <summary>
    /// 设置Fever, 返回当前Fever是否已满
    /// </summary>
    /// <param name="_delta"></param>
    /// <returns></returns>
    public bool SetFever(int _fever)
    {
        if (_fever < MAX_FEVER)
        {
            Fever = _fever;
            return true;
        }
        else
        {
            Fever = MAX_FEVER;
            return false;
        }
    }

    /// <summary>
    /// 获取当前进度
    /// </summary>
    public float Progress
    {
        get { return progress; }
        private set
        {
            if (progress != value)
            {
                progress = value;
                if (OnProgressChangeEvent != null)
                {
                    OnProgressChangeEvent(value);
                }
            }
        }
    }
    /// <summary>
    /// 计算进度条，返回进度条是否已满
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public bool ComputeProgress(float _value)
    {
        TProgress += _value;
        // The 0.1 margin treats nearly full as full: Progress 99 plus 0.95 gives 99.95, which is
        // not below 99.9, so it snaps to 100 and returns false.
        if (Progress + _value < MAX_PROGRESS - 0.1f)
        {
            Progress += _value;
            return true;
        }
        else
        {
            // Progress stays at 100 while TProgress holds the whole total; each full 100 in
            // TProgress calls AddMultipleNum once and the remainder is kept, e.g. TProgress 250
            // gives two calls and leaves 50.
            Progress = 100;
            //计算100以上的最终结果
            while (TProgress >= MAX_PROGRESS)
            {
                TProgress -= MAX_PROGRESS;
                ScoreMultipleLogic.m_pIns.AddMultipleNum();
            }
            return false;
        }
    }
    /// <summary>
    /// 设置进度条，返回进度条是否已满
    /// </summary>
    /// <param name="_delta"></param>
    /// <returns></returns>
    public bool SetProgress(float _progress)
    {
        // Unlike ComputeProgress, this has no 0.1 margin and leaves TProgress untouched.
        if (_progress < MAX_PROGRESS)
        {
            Progress = _progress;
            return true;
        }
        else
        {
            Progress = MAX_PROGRESS;
            return false;
        }
    }

    /// <summary>
    /// 获取当前分数的奖励
    /// </summary>
    public int Multiple
    {
        get { return ExMethod.Decrypt(multiple); }
        private set
        {
            if (multiple != ExMethod.Encrypt(value))
            {
                multiple = ExMethod.Encrypt(value);
                if (OnMultipleChangeEvent != null)
                {
                    OnMultipleChangeEvent(value);
                }
            }
        }
    }
    /// <summary>
    /// 计算倍数
    /// </summary>
    /// <param name="_delta"></param>
    public void ComputeMultiple(int _value)
    {
        // Adds with no bound in either direction; only SetMultiple floors the value at 0.
        Multiple += _value;
    }
    /// <summary>
    /// 设置倍数
    /// </summary>
    /// <param name="_value"></param>
    public bool SetMultiple(int _multiple)
    {
        // Zero or negative input sets the multiple to 0 and returns false.
        if (_multiple > 0)
        {
            Multiple = _multiple;
            return true;
        }
        else
        {
            Multiple = 0;
            return false;
        }
    }

    /// <summary>
    /// 游戏开始/死亡之后复活都重置统计信息
    /// </summary>
    public void Reset(int _maxHP, int _hp, bool _bRevive = false)
    {
        // A revive restores only MaxHP, HP and fever; gold, score, distance, progress, multiple,
        // lottery coins and TProgress carry over.
        if (_bRevive)
        {
            MaxHP = _maxHP;
            HP = _hp;
            Fever = 0;
            return;
        }
        Gold = 0;
        Gem = 0;
        Score = 0;
        MonsterKill = 0;
        Length = 0;
        ReviveCount = 0;
        // MaxHP before HP, so the new HP is clamped against the new maximum and not the old one.
        MaxHP = _maxHP;
        HP = _hp;
        Fever = 0;
        Progress = 0;
        Multiple = 1;
        LotteryCoinCount = 0;
        TProgress = 0;
    }
    /// <summary>
    /// Same as the three-argument Reset with MaxHP and HP both set to _hp.
    /// </summary>
    public void Reset(int _hp, bool _bRevive = false)
    {
        if (_bRevive)
        {
            MaxHP = _hp;
            HP = _hp;
            Fever = 0;
            return;
        }
        Gold = 0;
        Gem = 0;
        Score = 0;
        MonsterKill = 0;
        Length = 0;
        ReviveCount = 0;
        MaxHP = _hp;
        HP = _hp;
        Fever = 0;
        Progress = 0;
        Multiple = 1;
        LotteryCoinCount = 0;
        TProgress = 0;
    }

    /// <summary>
    /// 获取当前的最大生命值
    /// </summary>
    public int MaxHP
    {
        get { return ExMethod.Decrypt(maxHP); }
        private set
        {
            if (maxHP != ExMethod.Encrypt(value))
            {
                maxHP = ExMethod.Encrypt(value);
                if (OnMaxHPChangeEvent != null)
                {
                    OnMaxHPChangeEvent(value);
                }
            }
        }
    }
    public void SetMaxHP(int _maxHP)
    {
        // Adds to the maximum rather than replacing it, then fills HP up to it: max 3, HP 2,
        // argument 1 gives max 4 and HP 4.
        MaxHP = MaxHP + _maxHP;
        if (HP < MaxHP)
        {
            HP = MaxHP;
        }
    }

    /// <summary>
    /// 获取抽奖币的个数
    /// </summary>
    public int LotteryCoinCount
    {
        get { return ExMethod.Decrypt(lotteryCoinCount); }
        // Public setter, unlike the other run fields, so callers can assign directly; there is no
        // floor or cap.
        set
        {
            if (lotteryCoinCount != ExMethod.Encrypt(value))
            {
                lotteryCoinCount = ExMethod.Encrypt(value);
                if (OnLotteryCoinCountChangeEvent != null)
                {
                    OnLotteryCoinCountChangeEvent(value);
                }
            }
        }
    }

    #endregion
}
