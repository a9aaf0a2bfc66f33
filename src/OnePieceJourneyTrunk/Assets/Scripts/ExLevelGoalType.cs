/// <summary>
/// Extension methods that classify a LEVEL_GOAL_TYPE by testing its underlying integer against
/// inclusive ranges. The ranges overlap: a value from 38 to 41 is both IsBoss and IsTimeCountType,
/// and a value from 42 to 49 is both IsNpc and IsTimeCountType.
/// </summary>
public static class ExLevelGoalType
{
    public static bool IsNum(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 1 && (int)_type <= 10;
    }
    public static bool IsMonster(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 22 && (int)_type <= 27;
    }
    public static bool IsFruit(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 11 && (int)_type <= 18;
    }
    public static bool IsBoss(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 38 && (int)_type <= 41;
    }
    public static bool IsNpc(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 42 && (int)_type <= 57;
    }
    public static bool IsTimeCountType(this LEVEL_GOAL_TYPE _type)
    {
        return (int)_type >= 38 && (int)_type <= 49;
    }
}
