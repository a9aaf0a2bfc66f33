// One row of CSV/StoryLvConfig: whether a level opens with a story (HasStory 1).
public class StoryLvConfig
{
    public int LevelID { get; set; }
    public int HasStory { get; set; }
}
