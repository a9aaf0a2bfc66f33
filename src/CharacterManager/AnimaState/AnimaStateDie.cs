/*
 * Cross-fades to Die over 0.1 seconds when that clip exists. It has no exit of its own, so only an
 * outside ChangeState ends it.
 */
using UnityEngine;

public class AnimaStateDie : AnimaStateBase
{
    #region API
    public override void Begin(AnimaController animaCtrl)
    {
        base.Begin(animaCtrl);

        if (_animaCtrl.Animation.GetClip("Die") != null)
        {
            _animaCtrl.Animation.CrossFade("Die", 0.1f);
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
