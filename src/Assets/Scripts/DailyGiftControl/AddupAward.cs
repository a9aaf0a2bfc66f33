/*
 * Holds cumulative-day reward data that cannot change after construction, since the setters are
 * protected. An AddupAward bundles a gem amount, a box type and a chip. An AddupAwardMap links one
 * SumDay to two such awards, AwardBefore and AwardAfter.
 */
using UnityEngine;

public class AddupAward
{
    public AddupAward(int _gem, BoxType _boxType, ChipInfo _chipInfo)
    {
        Gem = _gem;
        BType = _boxType;
        ChipObj = _chipInfo;
    }
    public int Gem { get; protected set; }
    public BoxType BType { get; protected set; }
    public ChipInfo ChipObj { get; protected set; }


}

public class AddupAwardMap
{
    public AddupAwardMap(int _sumDay, AddupAward _awardBefore, AddupAward _awardAfter)
    {
        SumDay = _sumDay;
        AwardBefore = _awardBefore;
        AwardAfter = _awardAfter;
    }
    public int SumDay { get; protected set; }
    public AddupAward AwardBefore { get; protected set; }
    public AddupAward AwardAfter { get; protected set; }
}
