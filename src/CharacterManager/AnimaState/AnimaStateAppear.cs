/*
 * Cross-fades to Appear if that clip exists. Once nothing is playing, it switches to Move when a
 * character is assigned, or to Idle otherwise.
 */
using UnityEngine;

public class AnimaStateAppear : AnimaStateBase
{
    #region API
    public override void Begin(AnimaController animaCtrl)
    {
        base.Begin(animaCtrl);

        if (_animaCtrl.Animation.GetClip("Appear") != null)
        {
            _animaCtrl.Animation.CrossFade("Appear", 0.1f);
        }
    }
    public override void Update()
    {
        base.Update();
        // Without an Appear clip nothing plays, so the switch happens on the first update.
        if (!_animaCtrl.IsPlaying())
        {
            if (_animaCtrl.Character != null)
            {
                _animaCtrl.ChangeState(AnimaStateType.AnimaStateMove);
            }
            else
            {
                _animaCtrl.ChangeState(AnimaStateType.AnimaStateIdle);
            }
        }
    }
    public override void End()
    {
        base.End();
    }
    #endregion
}
