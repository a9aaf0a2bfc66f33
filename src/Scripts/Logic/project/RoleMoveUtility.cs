/*
 * Creates RoleMoveForward or RoleMoveFollowPoint for the given move type and calls Init before
 * returning it. Any other move type gives null.
 */
using UnityEngine;

public class RoleMoveUtility
{
    public static RoleMoveBase CreateRoleMoveBehavior(RoleMoveType roleMoveType, RoleControl roleControl)
    {
        RoleMoveBase roleMove = null;

        if (roleMoveType == RoleMoveType.Foward)
        {
            roleMove = new RoleMoveForward();
        }
        else if (roleMoveType == RoleMoveType.FollowPoint)
        {
            roleMove = new RoleMoveFollowPoint();
        }

        if (roleMove != null)
            roleMove.Init(roleControl, roleMoveType);

        return roleMove;
    }
}
