/// <summary>
/// A reward row for one box type from a given level progress up. GetRewards returns its five cells
/// in order, empty ones included.
/// </summary>
public class PayBoxRewards
{
    public BOX_TYPE BoxTypeID { get; set; }
    public int LevelProgress { get; set; }
    public string Reward1 { get; set; }
    public string Reward2 { get; set; }
    public string Reward3 { get; set; }
    public string Reward4 { get; set; }
    public string Reward5 { get; set; }

    public string[] GetRewards()
    {
        return new string[] { Reward1, Reward2, Reward3, Reward4, Reward5 };
    }
}
