/*
 * Enters movement by cross-fading to the clip named Escape over 0.2 seconds, if present. It has no
 * exit of its own.
 */
using UnityEngine;

public class AnimaStateMove : AnimaStateBase
{
    #region API
    public override void Begin(AnimaController animaCtrl)
    {
        base.Begin(animaCtrl);
        if (_animaCtrl.Animation.GetClip("Escape") != null)
        {
            _animaCtrl.Animation.CrossFade("Escape", 0.2f);
        }
    }

    public override void Update()
    {
        base.Update();
    }
    public override void End()
    {
        base.End();
    }
    #endregion
}
