/*
 * Holds the shared magic box level and the active box type, loaded from and saved to
 * LocalInfoLogic, and notifies listeners when the active type changes.
 */
using UnityEngine;
using System;

public class MagicBoxRunningData {
  public event Action<int> OnActiveMBChangeEvent;

  private int curActiveMB;
  public MagicBoxRunningData() {
    // Defaults are level 1 and type -1, meaning no active box.
    CommonCurLevel = LocalInfoLogic.m_pIns.GetInt("CurActiveMBLevel", 1);
    CurActiveMB = LocalInfoLogic.m_pIns.GetInt("CurActiveMBType", -1);
  }

  public MagicBoxRunningData(int _level, int _curActiveMB) {
    CommonCurLevel = _level;
    CurActiveMB = _curActiveMB;
  }

  public int CommonCurLevel { get; private set; }//目前的等级

  public int CurActiveMB {
    get {
      return curActiveMB;
    }
    private set {
      // Assigning the current value again raises no event.
      if (curActiveMB != value) {
        curActiveMB = value;
        if (OnActiveMBChangeEvent != null) {
          OnActiveMBChangeEvent(value);
        }
      }
    }
  }

  public void ActiveMBType(int _mbType) {
    CurActiveMB = _mbType;
    LocalInfoLogic.m_pIns.SetInt("CurActiveMBType", CurActiveMB);
  }

  public void Upgrade() {
    CommonCurLevel++;
    LocalInfoLogic.m_pIns.SetInt("CurActiveMBLevel", CommonCurLevel);
  }

  public void Reset() {
    ActiveMBType(-1);
  }
}
