/*
 * ObstacleMove variant whose only own behaviour is setting its move values.
 */
using UnityEngine;

public class ObstacleMovingEel : ObstacleMove
{
    public override void Init()
    {
        TriggerMoveLength = 60f;
        MoveRate = 12f;
    }
}
