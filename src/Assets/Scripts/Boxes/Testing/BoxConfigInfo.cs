/*
 * Loads the TreatureBox rows from the CSV resource once, at construction. It then answers lookups
 * by box type with a linear scan that returns the first matching row, or null when no row matches.
 * It also turns the seconds left on a box into a gem cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoxConfigInfo {
    private IList<TreatureBox> boxConfigLst;
    
    public BoxConfigInfo()
    {
        boxConfigLst = CSVTools.LoadAndAnalyse<TreatureBox>("CSV/TreatureBox");
    }

    public TreatureBox GetTreatureBox(BoxData _box)
    {
        for (int i = 0; i < boxConfigLst.Count; i++)
        {
            if (boxConfigLst[i].BoxTypeID == _box.CurBoxType)
            {
                return boxConfigLst[i];
            }
        }
        return null;
    }

	public TreatureBox GetTreatureBox(BOX_TYPE _boxType)
    {
        for (int i = 0; i < boxConfigLst.Count; i++)
        {
            if (boxConfigLst[i].BoxTypeID == _boxType)
            {
                return boxConfigLst[i];
            }
        }
        return null;
    }

    public int GetUnlockGemNeed(BoxData _box, int _secondsLeft)
    {
        TreatureBox cofigData = GetTreatureBox(_box);
        // cofigData is null when the box's type has no row, so that type must be configured.
        // Example: 3600 seconds with BoxUnlockPer 10 gives 3600/10/60 = 6 gems. 90 seconds with
        // BoxUnlockPer 1 gives 1.5, which rounds up to 2.
        return Mathf.CeilToInt(_secondsLeft * 1.0F / cofigData.BoxUnlockPer / 60F);
    }
}
