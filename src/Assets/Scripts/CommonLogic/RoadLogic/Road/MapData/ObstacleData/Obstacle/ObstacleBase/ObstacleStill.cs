/*
 * Stationary obstacle whose collider is switched off while no camera sees it and back on when it
 * is seen.
 */
using UnityEngine;

public abstract class ObstacleStill : ObstacleBase
{

    public virtual void OnBecameInvisible()
    {
        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    public virtual void OnBecameVisible()
    {
        if (collider != null)
        {
            collider.enabled = true;
        }
    }
}
