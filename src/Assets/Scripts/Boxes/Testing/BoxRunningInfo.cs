/*
 * Tracks which box slots hold a box and keeps a pool of spare BoxData objects. The constructor
 * makes one slot per BOX_INDEX_TYPE name and restores a box for each slot with a saved
 * "BOX_INDEX_" key. GetOneBoxData and RecycleBoxData move objects between the active list and the
 * pool. The queries (IsFull, GetAFreeColumn, GetTimingBoxNum) read only the active list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoxRunningInfo {
    private IList<BoxData> curBox;
    private IList<BOX_INDEX_TYPE> posLst;

    public BoxRunningInfo()
    {
        curBox = new List<BoxData>();
        posLst = new List<BOX_INDEX_TYPE>();
        // Slots are made by casting each position i to BOX_INDEX_TYPE. This assumes the enum
        // values run 0, 1, 2 and so on, matching their declaration order.
        string[] descs = System.Enum.GetNames(typeof(BOX_INDEX_TYPE));
        for (int i = 0; i < descs.Length; i++)
        {
            posLst.Add((BOX_INDEX_TYPE)i);
            if (LocalInfoLogic.m_pIns.HasKey("BOX_INDEX_" + i))
            {
                // The BoxData joins curBox before Init, so Init can already see it as owned.
                GetOneBoxData().Init(this, i);
            }
        }
    }

    public BoxData GetOwnBox(BOX_INDEX_TYPE _index)
    {
        for (int i = 0; i < curBox.Count; i++)
        {
            if (curBox[i].CurIndex == _index)
            {
                return curBox[i];
            }
        }
        return null;
    }

    /// <summary>
    /// This is the pool of recycled BoxData. It stays null until the first RecycleBoxData call, and
    /// GetOneBoxData reuses from it first-in, first-out.
    /// </summary>
    IList<BoxData> boxDataLst;
    public BoxData GetOneBoxData()
    {
        BoxData box = null;
        if (boxDataLst != null && boxDataLst.Count > 0)
        {
            box = boxDataLst[0];
            boxDataLst.RemoveAt(0);
        }
        else
        {
            box = new BoxData();
        }
        curBox.Add(box);
        return box;
    }

    public void RecycleBoxData(BoxData _boxData)
    {
        if (boxDataLst == null)
        {
            boxDataLst = new List<BoxData>();
        }
        curBox.Remove(_boxData);
        boxDataLst.Add(_boxData);
    }

    public bool IsFull
    {
        get { return curBox.Count == posLst.Count; }
    }

    /// <summary>
    /// Returns the position of the first slot that no active box occupies, or -1 when every slot is
    /// taken. Because posLst[i] equals (BOX_INDEX_TYPE)i, the index also works as the slot value.
    /// </summary>
    public int GetAFreeColumn()
    {
        for (int i = 0; i < posLst.Count; i++)
        {
            bool own = false;
            for (int j = 0; j < curBox.Count; j++)
            {
                if (curBox[j].CurIndex == posLst[i])
                {
                    own = true;
                    break;
                }
            }
            if (!own)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetTimingBoxNum()
    {
        int cc = 0;
        for (int i = 0; i < curBox.Count; i++)
        {
            if (curBox[i].CurState == BOX_STATE_TYPE.TIMING)
            {
                cc++;
            }
        }
        return cc;
    }
} 
