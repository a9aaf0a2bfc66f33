/*
 * Holds an Index, LevelID, Star, FirstPass and BOX_TYPE behind plain properties, and ToString
 * joins the five values with tabs in declaration order. FirstPass is an int rather than a bool, so
 * it can carry any number.
 */
using UnityEngine;

public class LevelRewards {

    private int _index;
    private int _levelID;
    private int _star;
    private int _firstPass;
    private BOX_TYPE _boxType;

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public int LevelID
    {
        get { return _levelID; }
        set { _levelID = value; }
    }

    public int Star
    {
        get { return _star; }
        set { _star = value; }
    }

    public int FirstPass
    {
        get { return _firstPass; }
        set { _firstPass = value; }
    }

    public BOX_TYPE BoxType
    {
        get { return _boxType; }
        set { _boxType = value; }
    }

    public override string ToString()
    {
        return Index + "\t" + LevelID + "\t" + Star + "\t" + FirstPass + "\t" + BoxType;
    }
}
