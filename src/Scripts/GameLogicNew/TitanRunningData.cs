public class TitanRunningData
{
	private TitanRunningData() {}

	/// <summary>
	/// 巨人状态中（含变大、变小过程）
	/// </summary>
	public bool BeInTitanState;
	/// <summary>
	/// 正在变大
	/// </summary>
	public bool BeTitaning;
	/// <summary>
	/// 正在变小
	/// </summary>
	public bool BeDeTitaning;

	/// <summary>
	/// 跑步动画速度是否随变大变小渐变
	/// </summary>
	public bool ActiveRunAnimDelta = true;
	public float RunSpeedInTitan = 0.7f;
	public float RunAnimDeltaSpeed = 0.6f;
	/// <summary>
	/// 巨人体型倍数
	/// </summary>
	public float TitanRate = 2f;
	/// <summary>
	/// 每秒变大（变小）的缩放量
	/// </summary>
	public float TitaningRate = 2f;
}
