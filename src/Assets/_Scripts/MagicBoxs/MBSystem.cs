/// <summary>
/// Lazily created singleton that turns the active magic box type into one of three bonus flags and
/// applies the matching effect value from MagicBoxManager to scores, coins and damage. Its first
/// access subscribes to MagicBoxManager's running data, so that manager must already exist.
/// </summary>
public class MBSystem {
  private MBSystem() {
    init();
  }

  private static readonly object lockHelper = new object();

  private static MBSystem _pIns = null;
  public static MBSystem m_pIns {
    get {
      if (_pIns == null) {
        lock (lockHelper) {
          if (_pIns == null) {
            _pIns = new MBSystem();
          }
        }
      }

      return _pIns;
    }
    private set { }
  }

  void init() {
    bindListener();
  }

  public bool ScoreUpFlag { get; private set; }
  public bool CoinUpFlag { get; private set; }
  public bool HurtDownFlag { get; private set; }

  public int GetCurHurt(int _hurt) {
    if (HurtDownFlag) {
      // The effect value is a fraction, so 0.2 on a hurt of 50 gives 40; the int cast truncates,
      // so a 0.25 coin bonus on 10 coins yields 12.
      return (int)((1 - MagicBoxManager.m_pIns.GetEffectValue(MagicBoxType.MBHurt)) * _hurt);
    } else {
      return _hurt;
    }
  }

  public int GetCurCoin(int _coin) {
    if (CoinUpFlag) {
      return (int)((1 + MagicBoxManager.m_pIns.GetEffectValue(MagicBoxType.MBCoin)) * _coin);
    } else {
      return _coin;
    }
  }

  public int GetCurScore(int _score) {
    if (ScoreUpFlag) {
      return (int)((1 + MagicBoxManager.m_pIns.GetEffectValue(MagicBoxType.MBScore)) * _score);
    } else {
      return _score;
    }
  }

  public float GetCurCoinBuff() {
    if (CoinUpFlag) {
      return MagicBoxManager.m_pIns.GetEffectValue(MagicBoxType.MBCoin);
    } else {
      return 0;
    }
  }

  public float GetCurScoreBuff() {
    if (ScoreUpFlag) {
      return MagicBoxManager.m_pIns.GetEffectValue(MagicBoxType.MBScore);
    } else {
      return 0;
    }
  }

  public void Reset() {
    MagicBoxManager.m_pIns.Reset();
  }

  void bindListener() {
    // Applies the current type at once, because the event only fires on later changes.
    refresh(MagicBoxManager.m_pIns.MBRunningData.CurActiveMB);
    MagicBoxManager.m_pIns.MBRunningData.OnActiveMBChangeEvent += refresh;
  }

  /// <summary>
  /// Types 1, 2 and 3 each set one flag; any other value, such as -1 for none, clears all three.
  /// </summary>
  void refresh(int _type) {
    ScoreUpFlag = false;
    CoinUpFlag = false;
    HurtDownFlag = false;
    if (_type == 1) {
      ScoreUpFlag = true;
    }
    else if (_type == 2) {
      CoinUpFlag = true;
    }
    else if (_type == 3) {
      HurtDownFlag = true;
    }
  }
}
