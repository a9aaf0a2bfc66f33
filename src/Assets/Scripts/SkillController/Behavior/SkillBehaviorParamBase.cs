/// <summary>
/// Keeps the raw parameter string; Parse is virtual so typed subclasses can override it.
/// </summary>
public class SkillBehaviorParamBase
{
	protected string _param;

	public string Param
	{
		get { return _param; }
	}

	public virtual void Parse(string str)
	{
		_param = str;
	}

	public virtual void ProvideParamStr()
	{
	}
}
