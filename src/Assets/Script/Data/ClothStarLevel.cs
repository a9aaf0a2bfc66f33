/*
 * Pairs a ClothStart string with an int UpdateLevel through plain get/set properties; ToString
 * prints the two separated by a tab.
 */
using UnityEngine;

public class ClothStarLevel {

    private string _clothStart;
    private int _updateLevel;

    public string ClothStart
    {
        get { return _clothStart; }
        set { _clothStart = value; }
    }

    public int UpdateLevel
    {
        get { return _updateLevel; }
        set { _updateLevel = value; }
    }

    public override string ToString()
    {
        return ClothStart + "\t" + UpdateLevel;
    }
}
