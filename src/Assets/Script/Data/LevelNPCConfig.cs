/*
 * Stores one NPC's per-level settings and turns its DistanceAndDashPro text into a float-to-int
 * dictionary on first access. Most members are plain get/set properties over private fields, and
 * ToString prints the fifteen stored values tab-separated. DistanceAndDashProMap parses the string
 * once and caches the result. The string must therefore be set before the map is first read, and
 * later changes to it do not reach the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelNPCConfig {

    private int _levelID;
    private int _npcType;
    private CLOTH_INDEX_TYPE _npcCloth;
    private int _npcHP;
    private int _npcAtk;
    private int _itemLevel;
    private float _runSpeed;
    private float _deltaSpeed;
    private float _atkCD;
    private float _switchCD;
    private int _switchPro;
    private int _farDis;
    private float _followCD;

    /// <summary>
    /// Raw text holding distance:value pairs separated by semicolons; only DistanceAndDashProMap
    /// reads it.
    /// </summary>
    private string _distanceAndDashPro;
    private float _dashTimeCount;
    #region 上面是表格字段

    /// <summary>
    /// _distanceAndDashPro的键值对
    /// </summary>
    IDictionary<float, int> distanceAndDashProMap;

    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    public int NpcType
    {
        get { return _npcType; }
        set { _npcType = value; }
    }

    public CLOTH_INDEX_TYPE NpcCloth
    {
        get { return _npcCloth; }
        set { _npcCloth = value; }
    }

    public int NpcHP
    {
        get { return _npcHP; }
        set { _npcHP = value; }
    }

    public int NpcAtk
    {
        get { return _npcAtk; }
        set { _npcAtk = value; }
    }

    public int ItemLevel
    {
        get { return _itemLevel; }
        set { _itemLevel = value; }
    }

    public float RunSpeed
    {
        get { return _runSpeed; }
        set { _runSpeed = value; }
    }

    public float DeltaSpeed
    {
        get { return _deltaSpeed; }
        set { _deltaSpeed = value; }
    }

    public float AtkCD
    {
        get { return _atkCD; }
        set { _atkCD = value; }
    }

    public float SwitchCD
    {
        get { return _switchCD; }
        set { _switchCD = value; }
    }

    public int SwitchPro
    {
        get { return _switchPro; }
        set { _switchPro = value; }
    }

    public int FarDis
    {
        get { return _farDis; }
        set { _farDis = value; }
    }

    public float FollowCD
    {
        get { return _followCD; }
        set { _followCD = value; }
    }

    public string DistanceAndDashPro
    {
        get { return _distanceAndDashPro; }
        set { _distanceAndDashPro = value; }
    }

    public float DashTimeCount
    {
        get { return _dashTimeCount; }
        set { _dashTimeCount = value; }
    }

    #endregion

    public override string ToString()
    {
        return LevelID + "\t" +
                NpcType + "\t" +
                NpcCloth + "\t" +
                NpcHP + "\t" +
                NpcAtk + "\t" +
                ItemLevel + "\t" +
                RunSpeed + "\t" +
                DeltaSpeed + "\t" +
                AtkCD + "\t" +
                SwitchCD + "\t" +
                SwitchPro + "\t" +
                FarDis + "\t" +
                FollowCD + "\t" +
                DistanceAndDashPro + "\t" +
                DashTimeCount;
    }

    public IDictionary<float, int> DistanceAndDashProMap
    {
        get
        {
            // Parsing happens only while the cache is null. A DistanceAndDashPro left null makes
            // the Split below throw.
            if(distanceAndDashProMap == null)
            {
                distanceAndDashProMap = new Dictionary<float, int>();
                // For example, "1.5:30;3:60;" splits into "1.5:30", "3:60" and an empty trailing
                // piece that the check below skips, giving 1.5 mapped to 30 and 3 mapped to 60.
                string[] lst = DistanceAndDashPro.Split(';');
                for(int i = 0; i < lst.Length; i++)
                {
                    if(string.IsNullOrEmpty(lst[i]))
                    {
                        continue;
                    }

                    string[] elems = lst[i].Split(':');
                    // A piece without exactly one colon, such as "2:10:5" or "4", is dropped
                    // rather than reported.
                    if(elems.Length != 2)
                    {
                        continue;
                    }
                    // The key is parsed with the invariant culture, so its decimal point is always
                    // a dot, while the value uses the current culture. A repeated distance makes
                    // Add throw. Any parse failure leaves the cache already created and only
                    // partly filled.
                    distanceAndDashProMap.Add(float.Parse(elems[0], System.Globalization.CultureInfo.InvariantCulture), int.Parse(elems[1]));
                }
            }

            return distanceAndDashProMap;
        }
    }

}
