/// <summary>
/// Tutorial dialog triggers that both default the index to -1; only the first returns a bool.
/// </summary>
public interface ITriggerTutorialDialog
{
	bool TutorialDialogLogic(int _index = -1);

    void TutorialDialogLogicNew(int _index = -1);
}
