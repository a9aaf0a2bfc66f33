/// <summary>
/// PK数据常量
/// </summary>
public class Data_Util
{
	/// <summary>
	/// 锦标赛轮次：回合号从总轮数倒数到1，1为决赛
	/// </summary>
	public enum TURN_TYPE
	{
		CHAMPION = 1
	}
}
