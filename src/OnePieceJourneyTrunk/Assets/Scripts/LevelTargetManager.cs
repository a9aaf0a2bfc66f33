/// <summary>
/// Holds two flags: IsInLevelModel starts false and IsTest starts true. Other code reads them
/// through Singleton&lt;LevelTargetManager&gt;.Instance.
/// </summary>
public class LevelTargetManager
{

    public bool IsInLevelModel = false;

    public bool IsTest = true;

    LevelTargetManager() { }
}
