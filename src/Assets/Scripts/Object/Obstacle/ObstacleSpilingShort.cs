/*
 * Variant that reuses ObstacleSpilingLong's behaviour and only changes MoveRate to 10.
 */
using UnityEngine;

/// <summary>
/// 扎地面， 小的旋转条
/// </summary>
public class ObstacleSpilingShort : ObstacleSpilingLong
{
    public override void Init()
    {
        TriggerMoveLength = 60f;
        MoveRate = 10f;
        AngleRate = 150f;
    }
}
