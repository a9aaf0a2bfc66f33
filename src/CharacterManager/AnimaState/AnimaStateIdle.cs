/*
 * Cross-fades to Idle over 0.1 seconds if that clip exists, and stays there until something
 * outside calls ChangeState.
 */
using UnityEngine;

public class AnimaStateIdle : AnimaStateBase
{
    #region API
    public override void Begin(AnimaController animaCtrl)
    {
        base.Begin(animaCtrl);

        if (_animaCtrl.Animation.GetClip("Idle") != null)
        {
            _animaCtrl.Animation.CrossFade("Idle", 0.1f);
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
