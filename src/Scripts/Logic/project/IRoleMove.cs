/// <summary>
/// 角色移动方式的接口（RoleMoveBase 实现）
/// </summary>
public interface IRoleMove
{
}
