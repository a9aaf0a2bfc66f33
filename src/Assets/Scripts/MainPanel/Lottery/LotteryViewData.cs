using UnityEngine ;

public class LotteryViewData
{
	public static float HEIGHT_ONE = 106.0f;//图片高度
	// slot item orign Y is 276, it's MIN_HEIGHT
	public static float HEIGHT_COLUME = 1378.0f;//一列长度
	public static float MAX_HEIGHT = 1548.4f;//最高图片的位置
	public static float MIN_HEIGHT = 276.4f;//最底部图片的位置
	/// <summary>
	/// 1654.4 = MAX_HEIGHT 1548.4 + HEIGHT_ONE 106; it is also MIN_HEIGHT + HEIGHT_COLUME.
	/// </summary>
	public static float TURN_HEIGHT = 1654.4f;
	public static float MAX_SPEED = -1500;// the speed when rock it up
	public static float MIN_SPEED = 100;
	public static float OFFSET = -42.0f;
	/// <summary>
	/// Indexed by enum value − 1. The target Y is rate × 106 − 42; for example, 6 gives 594.
	/// </summary>
	public static float[]	ITEM_POS_RATE = 
	{
		6.0f, 7.0f, 8.0f, 9.0f, 10.0f,
		11.0f, 12.0f, 13.0f, 14.0f, 15.0f, 3.0f, 4.0f, 5.0f,
	};//13种奖励图片的位置
}
