// One line of a tutorial or story dialog CSV: who speaks, on which side, what, and at what height.
public class TutorialDialogContent
{
    public Role DialogRoleType { get; set; }
    public int IsRight { get; set; }
    public string DialogContent { get; set; }
    public float DialogPosY { get; set; }
}
