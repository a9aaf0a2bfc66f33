/// <summary>
/// Plain property bag for one dialog line: role, IsRight, text and vertical position.
/// </summary>
public class TutorialDialogContent
{
    public Role DialogRoleType { get; set; }
    public int IsRight { get; set; }
    public string DialogContent { get; set; }
    public float DialogPosY { get; set; }
}
