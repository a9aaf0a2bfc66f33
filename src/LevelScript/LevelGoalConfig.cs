/// <summary>
/// Plain property bag for one level goal row, with no logic.
/// </summary>
public class LevelGoalConfig
{
    public LEVEL_GOAL_TYPE GoalType { get; set; }
    public string GoalDesc { get; set; }
    public string Unit { get; set; }
    public string ShowDesc { get; set; }
}
