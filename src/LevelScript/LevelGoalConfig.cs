// One row of CSV/LevelGoalConfig: how a level goal is described ("X" stands for the goal's number).
public class LevelGoalConfig
{
    public LEVEL_GOAL_TYPE GoalType { get; set; }
    public string GoalDesc { get; set; }
    public string Unit { get; set; }
    public string ShowDesc { get; set; }
}
