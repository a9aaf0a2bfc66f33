/*
 * Scene component that exposes the magic box configuration and the saved running state, both
 * created on first use, and acts on them: upgrading the shared level, charging for and opening the
 * pre-answer panel, rolling a random active box, and feeding effect values and descriptions to
 * MBSystem and MagicBoxView. Every lookup indexes a type's level map with the one shared level, so
 * that level must be a key in each map that is read.
 */
using UnityEngine;
using System;

public class MagicBoxManager : MonoBehaviour {

  public static MagicBoxManager m_pIns = null;
  void Awake() { m_pIns = this; }

  MagicBoxConfig _mbConfig;
  public MagicBoxConfig MBConfig {
    get {
      if (_mbConfig == null) {
        _mbConfig = new MagicBoxConfig();
      }
      return _mbConfig;
    }
    private set {
      _mbConfig = value;
    }
  }

  MagicBoxRunningData _mbRunningData;
  public MagicBoxRunningData MBRunningData {
    get {
      if (_mbRunningData == null) {
        _mbRunningData = new MagicBoxRunningData();
      }
      return _mbRunningData;
    }
    private set {
      _mbRunningData = value;
    }
  }

  public bool Upgrade(MagicBoxType _mbType) {
    // Levels start at 1, so with levels 1 to 3 configured Count is 3: at level 3 the upgrade is
    // refused, at level 2 the cost of entry 2 is paid and the level becomes 3. The bound comes
    // from the given type's map, but the level is shared by every type.
    if (MBRunningData.CommonCurLevel >= MBConfig.MBConfigInfo.MBConfigMap[_mbType].Map.Count) {
      "Has Been Max Level!!".LogError();
      return false;
    }
    CurrencyTypeValuePair[] _ctArr = MBConfig.MBConfigInfo.MBConfigMap[_mbType].Map[MBRunningData.CommonCurLevel].UCArr;//注意奖上一级 开启生效的目标等级需求！
    if (!GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(_ctArr)) {
      "Currency Not Enough To Upgrade!!".LogError();
      return false;
    }
    GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(_ctArr);
    MBRunningData.Upgrade();
    return true;
  }

  public void SetMagicBoxEffect(GameObject _magicBoxEffect)
  {
      magicBoxEffect = _magicBoxEffect;
  }

  public void PreAnswerStart() {
    int _level = MBRunningData.CommonCurLevel;
    // The coin box entry supplies the pre-answer price for every type. While free chances remain,
    // the currency check and the charge are both skipped.
    CurrencyTypeValuePair[] _ctArr = MBConfig.MBConfigInfo.MBConfigMap[MagicBoxType.MBCoin].Map[_level].PPArr;
    int remainPreAnswerChance = GamePlayerPrefsData.Instance.PreWarAnswerChance;
    if ( remainPreAnswerChance <= 0 )
    {
      if (!GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(_ctArr))
      {
        "Currency Not Enough To Purchase!!".LogError();
        return;
      }
      GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(_ctArr);
      PreWarAnswerPanelLogic.m_pInstance.OnEnter(_ctArr);
    }
    else
    {
        PreWarAnswerPanelLogic.m_pInstance.OnEnter(_ctArr);
    }
  }

  public void RandomMB()
  {
      int _level = MBRunningData.CommonCurLevel;
      CurrencyTypeValuePair[] _ctArr = MBConfig.MBConfigInfo.MBConfigMap[MagicBoxType.MBCoin].Map[_level].PPArr;

      // The int overload of Random.Range excludes its upper bound, so the result runs from 1 to
      // the number of MagicBoxType names minus one.
      MagicBoxType _mbType = (MagicBoxType)UnityEngine.Random.Range(1
          , Enum.GetNames(typeof(MagicBoxType)).Length);
      MBRunningData.ActiveMBType((int)_mbType);
      SoundController.m_pIns.PlaySoundByName("GetProp");
      //展示特效
      var effect=EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_MYSTERIOUSBOX, false);
      effect.transform.position = this.transform.position;
      GameObject.Destroy(effect,1.0f);
      // Needs magicBoxEffect assigned, in the inspector or through SetMagicBoxEffect.
      magicBoxEffect.SetActive(true);
      MagicBoxView.m_pIns.Show(MBConfig.MBConfigInfo.Name, MBConfig.MBConfigInfo.Desc, GetDesc(_mbType), _ctArr);

  }

  public void ShowSetting()
  {
      int _level = MBRunningData.CommonCurLevel;
      CurrencyTypeValuePair[] _ctArr = MBConfig.MBConfigInfo.MBConfigMap[MagicBoxType.MBCoin].Map[_level].PPArr;

      string _desc = string.Empty;
      // -1 means no box is active; the empty description then makes MagicBoxView hide its
      // description root.
      if (MBRunningData.CurActiveMB!=-1)
      {
          _desc = GetDesc((MagicBoxType)MBRunningData.CurActiveMB);
      }

      MagicBoxView.m_pIns.Show(MBConfig.MBConfigInfo.Name, MBConfig.MBConfigInfo.Desc, _desc, _ctArr);
  }


  public void Invoke_RandomMB()
  {
      PreAnswerStart();

      SoundController.m_pIns.PlaySoundByName("Button");
  }

    // 重置神秘宝箱
  public void Reset() {
    MBRunningData.Reset();
    if (magicBoxEffect!=null)
    {
        magicBoxEffect.SetActive(false);
    }
  }

  public float GetEffectValue(MagicBoxType _mbType) {
    int _level = MBRunningData.CommonCurLevel;
    // EV is stored as a percentage, so 20 becomes 0.2.
    return MBConfig.MBConfigInfo.MBConfigMap[_mbType].Map[_level].EV / 100;
  }

  public string GetDesc(MagicBoxType _mbType) {
    int _level = MBRunningData.CommonCurLevel;
    // Every capital X in the description is replaced by the raw EV, so "Coin +X%" with EV 20 reads
    // "Coin +20%".
    return MBConfig.MBConfigInfo.MBConfigMap[_mbType].Desc.Replace("X", MBConfig.MBConfigInfo.MBConfigMap[_mbType].Map[_level].EV.ToString());
  }

  public string GetName(MagicBoxType _mbType) {
    return MBConfig.MBConfigInfo.MBConfigMap[_mbType].Name;
  }

  [SerializeField]
  private GameObject magicBoxEffect;

  public bool m_bPreAnswerRight = false;

}
