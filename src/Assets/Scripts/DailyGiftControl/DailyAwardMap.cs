/// <summary>
/// Links a day index to two ChipInfo awards, AwardBefore and AwardAfter, which are fixed at
/// construction.
/// </summary>
public class DailyAwardMap
{
    public DailyAwardMap(int _indexDay, ChipInfo _awardBefore, ChipInfo _awardAfter)
    {
        IndexDay = _indexDay;
        AwardBefore = _awardBefore;
        AwardAfter = _awardAfter;
    }
    public int IndexDay { get; protected set; }
    public ChipInfo AwardBefore { get; protected set; }
    public ChipInfo AwardAfter { get; protected set; }
}
