/// <summary>
/// Plain property bag pairing a level ID with an integer HasStory.
/// </summary>
public class StoryLvConfig
{
    public int LevelID { get; set; }
    public int HasStory { get; set; }
}
