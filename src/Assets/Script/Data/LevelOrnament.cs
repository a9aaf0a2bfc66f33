/*
 * Holds a LEVEL_AWARD_TYPE, a level ID, an integer offset, a prefab name and a box index, each
 * through a property that only reads or writes its field. ToString prints the five values
 * tab-separated in that order, leaving an empty column for a null prefab name.
 */
using UnityEngine;

public class LevelOrnament {
    private LEVEL_AWARD_TYPE _type;
    private int _levelID;
    private int _offset;
    private string _prefabName;
    private int _boxIndex;

    public LEVEL_AWARD_TYPE Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    public int Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    public string PrefabName
    {
        get { return _prefabName; }
        set { _prefabName = value; }
    }

    public int BoxIndex
    {
        get { return _boxIndex; }
        set { _boxIndex = value; }
    }

    public override string ToString()
    {
        return Type + "\t" +
                LevelID + "\t" +
                Offset + "\t" +
                PrefabName + "\t" +
                BoxIndex;
    }
}
