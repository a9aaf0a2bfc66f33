/*
 * Base class for the role movement strategies. Init binds the RoleControl and its
 * CharacterController and must run first. The two subclasses build the frame step in
 * UpdateHorizontalMove and move the controller in Update, and CollisionFlags exposes the result of
 * the last Move.
 */
using UnityEngine;

public abstract class RoleMoveBase : IRoleMove
{

    protected RoleControl roleControl;
    protected CharacterController characterControl;

    protected CollisionFlags collisionFlags;

    protected RoleMoveType roleMoveType;

    public CollisionFlags CollisionFlags
    {
        get { return collisionFlags; }
    }
    public RoleMoveType RoleMoveType
    {
        get { return roleMoveType; }
    }

    public virtual void Init(RoleControl _roleControl, RoleMoveType _roleMoveType)
    {
        roleControl = _roleControl;
        roleMoveType = _roleMoveType;

        characterControl = roleControl.GetComponent<CharacterController>();
    }

    public abstract Vector3 UpdateHorizontalMove(Vector3 _move);

    public virtual void Update(Vector3 moveStep)
    {
    }

    public virtual void CalRotateLogic()
    {
    }
}
