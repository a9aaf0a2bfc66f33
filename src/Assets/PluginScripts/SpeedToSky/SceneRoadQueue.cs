/// <summary>
/// Counts roads: AddRoadNum adds one to a counter, starting from zero, and GetRoadNum reads it.
/// </summary>
public class SceneRoadQueue
{	
	private int m_RoadNum;
	public SceneRoadQueue()
	{
	}
		
	public void AddRoadNum()
	{
		this.m_RoadNum++;
	}
	
	public int GetRoadNum()
	{
		return this.m_RoadNum;
	}
}
