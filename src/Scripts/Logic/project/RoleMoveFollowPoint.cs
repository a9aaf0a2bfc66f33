/*
 * Moves the role along a chain of curve points from RoadFollowPointManager's CurFollowPoint4Role,
 * with side rows offset 2 units from the middle. UpdateHorizontalMove calls correctCurverPos to
 * rebuild the last, current and next positions for the role's row, and moves on to the next curve
 * point once the current one is reached. It then adds sideways, forward and vertical speed into a
 * step for this frame, and trims that step when a row change ends. Update moves the
 * CharacterController by the step and turns the role in a way that depends on the follow type.
 * CurDirFront, taken from the last and current positions, is the forward axis the other members
 * share.
 */
using UnityEngine;

public class RoleMoveFollowPoint : RoleMoveBase
{

    /// <summary>
    /// In AUTO mode the target rotation eases 10% toward the new direction each frame and is kept
    /// here. The transform then eases toward this smoothed target rather than the raw one.
    /// </summary>
    private Quaternion lastQua;

    /// <summary>
    /// SetFollowPoint sets this. When it is set, Update turns the role toward it or toward
    /// RotatePos; otherwise Update turns toward CurDirFront.
    /// </summary>
    private Transform rotateTrans;

    float horizonLength;

    public Vector3 RotatePos { get; private set; }

    /// <summary>
    /// These are the previous, current and next curve points, moved onto the role's current row.
    /// correctCurverPos rewrites them each time it succeeds.
    /// </summary>
    public Vector3 LastCurvePos;
    public Vector3 CurCurvePos;
    public Vector3 NextCurvePos;

    /// <summary>
    /// Sideways distance covered during a row change. It goes back to 0 when the change ends.
    /// </summary>
    private float hLengthCounter = 0.0f; // 横向移动计数器

    /// <summary>
    /// When the z part of the direction to rotateTrans is smaller than this, AUTO rotation is
    /// skipped for that frame.
    /// </summary>
    private readonly float criticalValue = 0.05f;

    /// <summary>
    /// Distance between rows. It is both the offset of the side rows and the sideways distance that
    /// ends a row change.
    /// </summary>
    private readonly float deltaWidth = 2.0f;

    public override void Init(RoleControl _roleControl, RoleMoveType _roleMoveType)
    {
        base.Init(_roleControl, _roleMoveType);
    }

    /// <summary>
    /// Takes the direction from the follow point's current curve point to rotateTrans, turns it 90°
    /// about Y (right for the RIGHT row, left for the LEFT row) and places RotatePos 2.5 units
    /// along it from rotateTrans. For any other row, rotaDir stays zero, so RotatePos equals
    /// rotateTrans's position.
    /// </summary>
    private void calcRotatePos()
    {
        Vector3 tmpDir = (rotateTrans.position - Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurCurvePoint.position).normalized;

        Vector3 rotaDir = Vector3.zero;
        if (roleControl.CurRowType == ROW_TYPE.RIGHT)
        {
            rotaDir = Quaternion.Euler(new Vector3(0, 90, 0)) * tmpDir;
        }
        else if (roleControl.CurRowType == ROW_TYPE.LEFT)
        {
            rotaDir = Quaternion.Euler(new Vector3(0, -90, 0)) * tmpDir;
        }
        RotatePos = rotateTrans.position + 2.5f * rotaDir;
    }

    public override void Update(Vector3 _moveStep)
    {
        base.Update(_moveStep);

        RoadFollowPoint curFollowPoint = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role;
        if (curFollowPoint.CurFollowType == FOLLOW_TYPE.AUTO)
        {
#region 自动垂直方向

            // While no collision flag is set, the step goes through CharacterController.Move.
            // After that, the position is shifted directly and the flags are forced to
            // CollidedBelow, so later AUTO frames keep skipping the controller and
            // UpdateHorizontalMove drops vertical speed. Only the CONTROL and JUMP_ONLY branches
            // set the flags again from Move.
            if (collisionFlags == CollisionFlags.None)
                collisionFlags = characterControl.Move(_moveStep);
            else
            {
                roleControl.transform.position += _moveStep;
                collisionFlags = CollisionFlags.CollidedBelow;
            }

            if (rotateTrans != null)
            {
                Vector3 dir = (rotateTrans.position - roleControl.transform.position).normalized;

                if (Mathf.Abs(dir.z) < this.criticalValue)
                    return;
                // When the target lies toward −z, LookRotation gets a flipped up vector. Either
                // way the target first eases into lastQua, then the transform turns at
                // Time.deltaTime per second.
                if (dir.z > 0.0f)
                {
                    Quaternion targetRotation_1 = Quaternion.LookRotation(dir, Vector3.up);
                    targetRotation_1 = lastQua = Quaternion.Lerp(lastQua, targetRotation_1, 0.1f);
                    characterControl.transform.rotation = Quaternion.Lerp(characterControl.transform.rotation, targetRotation_1, Time.deltaTime * 1.0f);
                }
                else if (dir.z < 0.0f)
                {
                    Quaternion targetRotation_2 = Quaternion.LookRotation(dir, -Vector3.up);
                    targetRotation_2 = lastQua = Quaternion.Lerp(lastQua, targetRotation_2, 0.1f);
                    characterControl.transform.rotation = Quaternion.Lerp(characterControl.transform.rotation, targetRotation_2, Time.deltaTime * 1.0f);
                }
            }
            else
            {
                characterControl.transform.rotation = Quaternion.Lerp(characterControl.transform.rotation, Quaternion.Euler(CurDirFront), Time.deltaTime * 2.0f);
            }

#endregion
        }
        else if (curFollowPoint.CurFollowType == FOLLOW_TYPE.CONTROL)
        {
            // 背包穿越主角 旋转
            collisionFlags = characterControl.Move(_moveStep);
            // CONTROL mode faces RotatePos in full 3D when rotateTrans is set, turning quickly at
            // 5×deltaTime.
            Quaternion targetRotation = Quaternion.Euler(CurDirFront);
            if (rotateTrans != null)
            {
                calcRotatePos();
                targetRotation = Quaternion.LookRotation(RotatePos - characterControl.transform.position, Vector3.up);
            }

            characterControl.transform.rotation = Quaternion.Lerp(characterControl.transform.rotation, targetRotation, Time.deltaTime * 5.0f);
        }
        else if (curFollowPoint.CurFollowType == FOLLOW_TYPE.JUMP_ONLY)
        {
            // 背包穿越主角 旋转
            collisionFlags = characterControl.Move(_moveStep);
            // JUMP_ONLY mode does the same as CONTROL, but SetY sets the look direction's y to 0,
            // so the role only turns about the vertical axis, and it turns more slowly at
            // 2×deltaTime.
            Quaternion targetRotation = Quaternion.Euler(CurDirFront);
            if (rotateTrans != null)
            {
                calcRotatePos();
                targetRotation = Quaternion.LookRotation((RotatePos - characterControl.transform.position).SetY(0.0f), Vector3.up);
            }

            characterControl.transform.rotation = Quaternion.Lerp(characterControl.transform.rotation, targetRotation, Time.deltaTime * 2.0f);
        }
    }

    public override void CalRotateLogic()
    {
        base.CalRotateLogic();

        // The role's move direction is snapped to the current segment's forward direction.
        roleControl.MoveDirection = CurDirFront;
    }

    public void SetFollowPoint(Transform _pointTrans)
    {
        // rotateTrans is taken from the current follow point's RotateCurveRoot.
        rotateTrans = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.RotateCurveRoot;
    }

    public override Vector3 UpdateHorizontalMove(Vector3 _move)
    {
        RoadFollowPoint curFollowPoint = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role;

        // With no follow point or no LastCurvePoint, the incoming step is returned unchanged.
        if (!correctCurverPos())
            return _move;

        float lastToCur = 0.0f;
        float lastToPos = 0.0f;

        // 修正方向
        roleControl.MoveDirection = (CurCurvePos - roleControl.transform.position).normalized;

        // 当向前的位移占了总长度的
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.AUTO)
        {
            // AUTO moves to the next curve point once the distance from LastCurvePos reaches 99.9%
            // of the segment length. On a 10-unit segment that happens 9.99 units in. The
            // positions are then rebuilt; if that fails, the step is returned unchanged.
            lastToCur = (CurCurvePos - LastCurvePos).magnitude;
            lastToPos = (roleControl.transform.position - LastCurvePos).magnitude;

            if (lastToPos / lastToCur >= 0.999f)
            {
                curFollowPoint.CurFollowPoint4Role.ChangeCurvePoint();
                if (!correctCurverPos())
                    return _move;
            }
        }
        else
        {
            // Other follow types compare squared distances. A non-negative dot product means the
            // role is not between the two points; together with being nearer Cur than Last, this
            // means Cur has been passed. The step also advances when the flat distance to Cur is
            // under 0.05. Because && binds tighter than ||, the first two tests form one
            // condition.
            lastToCur = (CurCurvePos - roleControl.transform.position).sqrMagnitude;
            lastToPos = (LastCurvePos - roleControl.transform.position).sqrMagnitude;
            float dotValue = Vector3.Dot(CurCurvePos - roleControl.transform.position, LastCurvePos - roleControl.transform.position);
            if (dotValue >= 0.0f && lastToPos > lastToCur || (CurCurvePos.SetY(0.0f) - roleControl.transform.position.SetY(0.0f)).magnitude < 0.05f)
            {
                curFollowPoint.CurFollowPoint4Role.ChangeCurvePoint();
                if (!correctCurverPos())
                    return _move;
            }
        }

        // 水平方向 移动
        Vector3 hDir = getHDir();

        // 垂直方向 速度
        float vSpeed = roleControl.VerticalSpeed;

        // When AUTO's Update has hit something, vertical speed is dropped so the role stays on its
        // path.
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.AUTO && collisionFlags != CollisionFlags.None)
        {
            vSpeed = 0.0f;
        }

        // 修正角色移动合速度
        Vector3 fullSpeed;
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.AUTO)
        {
            // Forward heads at CurCurvePos, with its y blended halfway toward the segment's y. For
            // example, dir.y 0.2 and CurDirFront.y 0 give 0.1 before the direction is normalized
            // again.
            Vector3 dir = (CurCurvePos - roleControl.transform.position).normalized;
            Vector3 curFrontDir = dir.SetY(Mathf.Lerp(dir.y, CurDirFront.y, 0.5f)).normalized;
            fullSpeed = hDir * roleControl.HorizontalSpeed + curFrontDir * roleControl.getRoleSpeed() + new Vector3(0.0f, vSpeed, 0.0f);
        }
        else
        {
            // Other follow types replace the direction's y with the segment's y outright before
            // normalizing.
            fullSpeed = hDir * roleControl.HorizontalSpeed + ((CurCurvePos - roleControl.transform.position).normalized).
                SetY(CurDirFront.y).normalized * roleControl.getRoleSpeed() + new Vector3(0.0f, vSpeed, 0.0f);
        }

        // moveSSrep is the step that is returned. It only differs from moveStep when a row change
        // ends this frame.
        Vector3 moveStep = fullSpeed * Time.deltaTime;
        Vector3 moveSSrep = moveStep;

        // 修正角色横向移动
        if (roleControl.TargetRowType != roleControl.CurRowType)
        {
            // 移动到目的行
            float hDirBI = roleControl.HorizontalSpeed / fullSpeed.magnitude;
            // hDirBI is the sideways share of the total speed, so absH·hDirBI is the sideways
            // distance covered this frame.
            float absH = moveStep.magnitude;

            hLengthCounter += absH * hDirBI;

            // Once the counter passes deltaWidth, the row change ends and only the part of the
            // step up to deltaWidth is kept. For example, going from 1.8 to 2.1 with 0.3 sideways
            // gives an overshoot of 0.1, so 1 − 0.1/0.3 = 2/3 of the step is returned.
            if (hLengthCounter >= deltaWidth)
            {
                roleControl.CurRowType = roleControl.TargetRowType;
                roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                moveSSrep = (1.0f - (hLengthCounter - deltaWidth) / (absH * hDirBI)) * moveStep;
                hLengthCounter = 0.0f;
            }

            // sin(acos(cos α))·lastToPos is the role's distance from the line through LastCurvePos
            // and CurCurvePos. Within 0.05, the row change ends and no step is returned this
            // frame.
            if (roleControl.CurRowType != roleControl.TargetRowType)
            {
                // 以防万一
                lastToCur = (CurCurvePos - LastCurvePos).magnitude;
                lastToPos = (roleControl.transform.position - LastCurvePos).magnitude;
                float cosAlph = Vector3.Dot(CurCurvePos - LastCurvePos, roleControl.transform.position - LastCurvePos) / lastToCur / lastToPos;
                if (Mathf.Sin(Mathf.Acos(cosAlph)) * lastToPos <= 0.05f)
                {
                    roleControl.CurRowType = roleControl.TargetRowType;
                    roleControl.MoveAction = ROLE_ACTION.ACTION_NONE;
                    moveSSrep = Vector3.zero;
                    hLengthCounter = 0.0f;
                }
            }
        }

        return moveSSrep;
    }

    /// <summary>
    /// Returns false when there is no follow point or no LastCurvePoint. A missing current or next
    /// point is replaced by the previous position plus 2 along world z.
    /// </summary>
    private bool correctCurverPos()
    {
        RoadFollowPoint curFollowPoint = Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role;

        if (curFollowPoint == null || curFollowPoint.LastCurvePoint == null)
        {
            return false;
        }

        // Curves that are not of type ALL use the raw points whatever the row.
        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurveType != CURVE_TYPE.ALL)
        {
            LastCurvePos = curFollowPoint.LastCurvePoint.position;
            CurCurvePos = curFollowPoint.CurCurvePoint != null ? curFollowPoint.CurCurvePoint.position : LastCurvePos + new Vector3(0, 0, 2);
            NextCurvePos = curFollowPoint.NextCurvePoint != null ? curFollowPoint.NextCurvePoint.position : CurCurvePos + new Vector3(0, 0, 2);
            return true;
        }

        if (roleControl.CurRowType == ROW_TYPE.MIDDLE)
        {
            LastCurvePos = curFollowPoint.LastCurvePoint.position;
            CurCurvePos = curFollowPoint.CurCurvePoint != null ? curFollowPoint.CurCurvePoint.position : LastCurvePos + new Vector3(0, 0, 2);
            NextCurvePos = curFollowPoint.NextCurvePoint != null ? curFollowPoint.NextCurvePoint.position : CurCurvePos + new Vector3(0, 0, 2);
        }
        else if (roleControl.CurRowType == ROW_TYPE.LEFT)
        {
            // A side row shifts each point by deltaWidth along the segment direction turned −90°
            // about Y. A segment heading +z gives (−1,0,0), so the offset is (−2,0,0). The next
            // point uses the direction of the next segment, so its offset follows the curve's new
            // heading.
            Vector3 tmpDir = curFollowPoint.CurCurvePoint != null ? (curFollowPoint.CurCurvePoint.position - curFollowPoint.LastCurvePoint.position).normalized : new Vector3(0, 0, 1);
            Vector3 turnDir = Quaternion.Euler(new Vector3(0, -90, 0)) * tmpDir;
            LastCurvePos = curFollowPoint.LastCurvePoint.position + this.deltaWidth * turnDir;
            CurCurvePos = curFollowPoint.CurCurvePoint != null ? curFollowPoint.CurCurvePoint.position + this.deltaWidth * turnDir : LastCurvePos + new Vector3(0, 0, 2);
            if (curFollowPoint.NextCurvePoint != null)
            {
                Vector3 tmpDir1 = (curFollowPoint.NextCurvePoint.position - curFollowPoint.CurCurvePoint.position).normalized;
                Vector3 turnDir1 = Quaternion.Euler(new Vector3(0, -90, 0)) * tmpDir1;
                NextCurvePos = curFollowPoint.NextCurvePoint.position + this.deltaWidth * turnDir1;
            }
            else
                NextCurvePos = CurCurvePos + new Vector3(0, 0, 2);
        }
        else
        {
            // This branch covers RIGHT and any row that is neither MIDDLE nor LEFT, with the
            // offset turned +90° instead.
            Vector3 tmpDir = curFollowPoint.CurCurvePoint != null ? (curFollowPoint.CurCurvePoint.position - curFollowPoint.LastCurvePoint.position).normalized : new Vector3(0, 0, 1);
            Vector3 turnDir = Quaternion.Euler(new Vector3(0, 90, 0)) * tmpDir;
            LastCurvePos = curFollowPoint.LastCurvePoint.position + this.deltaWidth * turnDir;
            CurCurvePos = curFollowPoint.CurCurvePoint != null ? curFollowPoint.CurCurvePoint.position + this.deltaWidth * turnDir : LastCurvePos + new Vector3(0, 0, 2);
            if (curFollowPoint.NextCurvePoint != null)
            {
                Vector3 tmpDir1 = (curFollowPoint.NextCurvePoint.position - curFollowPoint.CurCurvePoint.position).normalized;
                Vector3 turnDir1 = Quaternion.Euler(new Vector3(0, 90, 0)) * tmpDir1;
                NextCurvePos = curFollowPoint.NextCurvePoint.position + this.deltaWidth * turnDir1;
            }
            else
                NextCurvePos = CurCurvePos + new Vector3(0, 0, 2);
        }

        return true;
    }


    /// <summary>
    /// Unit direction from LastCurvePos to CurCurvePos. Left and right are this direction turned
    /// ±90° about Y.
    /// </summary>
    public Vector3 CurDirFront
    {
        get { return (CurCurvePos - LastCurvePos).normalized; }
    }

    public Vector3 CurDirLeft
    {
        get { return Quaternion.Euler(new Vector3(0, -90, 0)) * CurDirFront; }
    }
    public Vector3 CurDirRight
    {
        get { return Quaternion.Euler(new Vector3(0, 90, 0)) * CurDirFront; }
    }

    /// <summary>
    /// Returns a zero vector when no row change is pending. When the target is MIDDLE, the side
    /// depends on the current row: from LEFT the role moves right, otherwise left.
    /// </summary>
    private Vector3 getHDir()
    {
        // 将左右方向，转换成和当前曲线方向在一个平面上
        Vector3 horizonDir = Vector3.zero;
        if (roleControl.TargetRowType != roleControl.CurRowType)
        {
            if (roleControl.TargetRowType == ROW_TYPE.LEFT)
            {
                horizonDir = CurDirLeft;
            }
            else if (roleControl.TargetRowType == ROW_TYPE.RIGHT)
            {
                horizonDir = CurDirRight;
            }
            else if (roleControl.CurRowType == ROW_TYPE.LEFT)
            {
                horizonDir = CurDirRight;
            }
            else
            {
                horizonDir = CurDirLeft;
            }
        }
        return horizonDir;
    }
}
