/// <summary>
/// PK模式的解锁状态（未设置时为0，即未解锁）
/// </summary>
public enum PK_LOCK_STATE
{
	UNLOCK = 1
}
