/// <summary>
/// A timer that can be shortened by a given number of minutes.
/// </summary>
public interface ITestBoxTimer
{
	void ReduceTime(int _minutes);
}
