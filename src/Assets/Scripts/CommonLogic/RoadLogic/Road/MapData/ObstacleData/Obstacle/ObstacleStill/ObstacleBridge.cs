/*
 * Never toggles its collider when visibility changes.
 */
using UnityEngine;

public class ObstacleBridge : ObstacleStill
{
    public override void OnBecameInvisible()
    {
    }

    public override void OnBecameVisible()
    {
    }
}
