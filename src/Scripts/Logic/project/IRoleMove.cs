using UnityEngine;
/// <summary>
/// 角色移动方式的接口（RoleMoveBase 实现）
/// </summary>
public interface IRoleMove
{
	RoleMoveType RoleMoveType { get; }
	Vector3 UpdateHorizontalMove(Vector3 _move);
	void Update(Vector3 moveStep);
	void CalRotateLogic();
}
