/// <summary>
/// Runs story dialog logic, with the index defaulting to -1 when omitted.
/// </summary>
public interface ITriggerStoryDialog
{
	void StoryDialogLogic(int _index = -1);
}
