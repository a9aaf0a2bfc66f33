/*
 * Reads one PK round's settings from an XML element's attributes: the NPC level and road
 * difficulty rules kept as unparsed strings, the replay cost, the road count and distance, the win
 * and lose awards for normal and activity times, and a semicolon-separated list of theme IDs from
 * which RndThemeID draws one at random.
 */
using System.Xml;

/// <summary>
/// PK回合：NPC等级规则(等级差;最小;最大)、重赛费用、道路难度规则、长度、主题与胜负奖励
/// </summary>
public class TurnInfo
{
    public string NPCLevelComputeRuleParam { get; private set; }
    public CurrencyTypeValuePair ReplayCost { get; private set; }
    public string RoadDiffChangeRuleParam { get; private set; }
    public int RoadNumberToChange { get; private set; }
    public int Distance { get; private set; }
    public string SuccessAward { get; private set; }
    public string FailAward { get; private set; }
    public string SuccessAwardWhenActivity { get; private set; }
    public string FailAwardWhenActivity { get; private set; }

    private string[] themeIDs;

    public TurnInfo(XmlElement _e)
    {
        NPCLevelComputeRuleParam = _e.GetAttribute("NPCLevelComputeRuleParam");
        ReplayCost = new CurrencyTypeValuePair(_e.GetAttribute("ReplayCost"));
        RoadDiffChangeRuleParam = _e.GetAttribute("RoadDiffChangeRuleParam");
        RoadNumberToChange = _e.GetAttribute("RoadNumberToChange").ToInt32();
        Distance = _e.GetAttribute("Distance").ToInt32();
        SuccessAward = _e.GetAttribute("SuccessAward");
        FailAward = _e.GetAttribute("FailAward");
        SuccessAwardWhenActivity = _e.GetAttribute("SuccessAwardWhenActivity");
        FailAwardWhenActivity = _e.GetAttribute("FailAwardWhenActivity");
        themeIDs = _e.GetAttribute("Themes").Split(';');
    }

    public int RndThemeID()
    {
        // The int Range excludes its upper bound, so every listed ID can be drawn, and an ID
        // listed twice is twice as likely.
        return themeIDs[UnityEngine.Random.Range(0, themeIDs.Length)].ToInt32();
    }
}
