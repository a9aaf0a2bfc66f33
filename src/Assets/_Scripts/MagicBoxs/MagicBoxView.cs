/*
 * UI panel that shows the magic box title, the active box description and the pre-answer price, or
 * the remaining free chances instead of the price while any are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBoxView : MonoBehaviour {
  public static MagicBoxView m_pIns = null;
  
  void Awake() { m_pIns = this; }

  public UILabel Title;
  public UILabel TitleDesc;
  public UILabel MagicBoxDesc;
  public GameObject Root;
  public List<UISprite> CurrencyIconLst;
  public List<UILabel> CurrencyValueLst;

  public UILabel RemainPreAnswerChance;

  public UILabel LastTimes;

  public GameObject CostParObj;
  public GameObject RemainChanceLab;


  public void Show(string _title, string _titleDesc, string _mbDesc, CurrencyTypeValuePair[] _cnArr) {
      CostParObj.SetActive(false);
      RemainChanceLab.SetActive(false); 
      Title.SetText(_title);
      TitleDesc.SetText(_titleDesc);
      // An empty description hides Root, as ShowSetting passes when no box is active.
      if (!_mbDesc.Equals(string.Empty)) {
        Root.SetActive(true);
      } else {
        Root.SetActive(false);
      }
    MagicBoxDesc.SetText(_mbDesc);

    for (int i = 0; i < _cnArr.Length; i++) {
      // Icon and value lists are indexed by the currency type's integer value, so they need an
      // entry for each such value used; a price of zero or less hides that icon and clears its
      // text.
      int currencyIndex = (int)_cnArr[i].CurrencyType;
      if ((int)_cnArr[i].CurrencyValue <= 0) {
        CurrencyIconLst[currencyIndex].enabled = false;
          CurrencyValueLst[currencyIndex].SetText(string.Empty);
      } else {
        CurrencyIconLst[currencyIndex].enabled = true;
          CurrencyValueLst[currencyIndex].SetText( _cnArr[i].CurrencyValue);
      }
    }

      int _chance = GamePlayerPrefsData.Instance.PreWarAnswerChance;
      if (_chance <= 0)
      {
          RemainChanceLab.SetActive(false);
          CostParObj.SetActive(true);
      }
      else
      {
          CostParObj.SetActive(false);
          RemainChanceLab.SetActive(true);
          RemainPreAnswerChance.SetText("次数:    /3");
          LastTimes.SetText(_chance);
      }

  }

  public void RefeshRemainChance(int _chance)
  {

      RemainPreAnswerChance.SetText("次数:    /3");
      LastTimes.SetText(_chance);

      // Only switches to the price once chances run out; it never switches back to the chance
      // label.
      if (_chance<=0)
      {
          RemainChanceLab.SetActive(false);
          CostParObj.SetActive(true);
      }

  }

}
