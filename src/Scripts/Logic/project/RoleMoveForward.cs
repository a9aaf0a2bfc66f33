/*
 * Straight-ahead movement where the rows sit at fixed world x coordinates of −2, 0 and 2. During a
 * row change, UpdateHorizontalMove shifts the step along the transform's right axis each frame. It
 * clamps the last shift so the role lands exactly on the target x, and marks the change done by
 * setting CurRowType and clearing MoveAction. Update passes the step straight to
 * CharacterController.Move.
 */
using UnityEngine;

public class RoleMoveForward : RoleMoveBase
{
    /// <summary>
    /// The fraction of the sideways x shift applied each frame; the y and z of the shifted step are
    /// used in full. At 0.8, step.x changes by 80% of offset.x.
    /// </summary>
    public float MoveLerp = 0.8f;

    private static float LEFT_POSITION = -2f;
    private static float MIDDLE_POSITION = 0.0f;
    private static float RIGHT_POSITION = 2f;

    private float criticalValue = 0.005f;

    public override void Init(RoleControl _roleControl, RoleMoveType _roleMoveType)
    {
        base.Init(_roleControl, _roleMoveType);
    }

    public override void Update(Vector3 moveStep)
    {
        base.Update(moveStep);
        collisionFlags = characterControl.Move(moveStep);
    }

    public override void CalRotateLogic()
    {
        base.CalRotateLogic();
    }

    public override Vector3 UpdateHorizontalMove(Vector3 move)
    {
        // The step is unchanged when no row change is pending or when either horizontal-move flag
        // is off.
        if (this.roleControl.TargetRowType == this.roleControl.CurRowType)
            return move;

        if (!this.roleControl.m_bHorizontalMove)
            return move;

        if (!this.roleControl.CanHorizontalMove)
            return move;

        Transform trans = roleControl.transform;

        ////横向移动
        switch (roleControl.TargetRowType)
        {
            case ROW_TYPE.LEFT:
                if (trans.position.x > LEFT_POSITION)
                {
                    // Moving left subtracts the offset. If that would pass −2, offset.x is cut so
                    // the role lands on −2 and the row is committed in the same frame. For
                    // example, x −1.9 with offset 0.3 is cut to 0.1.
                    Vector3 offset = trans.right * roleControl.HorizontalSpeed * Time.deltaTime;
                    if (trans.position.x - offset.x < LEFT_POSITION)
                    {
                        offset.x = -LEFT_POSITION + trans.position.x;
                        roleControl.CurRowType = ROW_TYPE.LEFT;
                        this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                    }

                    Vector3 newMove = move - offset;
                    Vector3 tmpVect1 = Vector3.Lerp(move, newMove, this.MoveLerp);
                    move = new Vector3(tmpVect1.x, newMove.y, newMove.z);
                }
                else
                {
                    // Already at or past −2, the row is committed without moving.
                    roleControl.CurRowType = ROW_TYPE.LEFT;
                    this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                }
                break;
            case ROW_TYPE.RIGHT:
                if (trans.position.x < RIGHT_POSITION)
                {
                    Vector3 offset = trans.right * roleControl.HorizontalSpeed * Time.deltaTime;
                    // Moving right adds the offset and clamps it at +2 in the same way.
                    if (trans.position.x + offset.x > RIGHT_POSITION)
                    {
                        offset.x = RIGHT_POSITION - trans.position.x;
                        roleControl.CurRowType = ROW_TYPE.RIGHT;
                        this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                    }

                    Vector3 newMove = move + offset;
                    Vector3 tmpVect1 = Vector3.Lerp(move, newMove, this.MoveLerp);
                    move = new Vector3(tmpVect1.x, newMove.y, newMove.z);
                }
                else
                {
                    roleControl.CurRowType = ROW_TYPE.RIGHT;
                    this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                }
                break;
            case ROW_TYPE.MIDDLE:
                {
                    // MIDDLE only moves the role when it comes from the right with x > 0 or from
                    // the left with x < 0. In any other case the row is committed at once without
                    // moving.
                    if (trans.position.x > RoleMoveForward.MIDDLE_POSITION && this.roleControl.CurRowType == ROW_TYPE.RIGHT)
                    {
                        Vector3 offset = trans.right * roleControl.HorizontalSpeed * Time.deltaTime;
                        if (trans.position.x - offset.x < RoleMoveForward.MIDDLE_POSITION)
                        {
                            offset.x = -RoleMoveForward.MIDDLE_POSITION + trans.position.x;
                            roleControl.CurRowType = ROW_TYPE.MIDDLE;
                            this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                        }

                        Vector3 newMove = move - offset;
                        Vector3 tmpVect1 = Vector3.Lerp(move, newMove, this.MoveLerp);
                        move = new Vector3(tmpVect1.x, newMove.y, newMove.z);
                    }
                    else if (trans.position.x < RoleMoveForward.MIDDLE_POSITION && this.roleControl.CurRowType == ROW_TYPE.LEFT)
                    {
                        Vector3 offset = trans.right * roleControl.HorizontalSpeed * Time.deltaTime;
                        if (trans.position.x + offset.x > RoleMoveForward.MIDDLE_POSITION)
                        {
                            offset.x = RoleMoveForward.MIDDLE_POSITION - trans.position.x;
                            roleControl.CurRowType = ROW_TYPE.MIDDLE;
                            this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                        }

                        Vector3 newMove = move + offset;
                        Vector3 tmpVect1 = Vector3.Lerp(move, newMove, this.MoveLerp);
                        move = new Vector3(tmpVect1.x, newMove.y, newMove.z);
                    }
                    else
                    {
                        this.roleControl.CurRowType = ROW_TYPE.MIDDLE;
                        this.roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                    }

                    break;
                }
        }

        return move;
    }
}
