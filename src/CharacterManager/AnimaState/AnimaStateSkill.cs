/*
 * Plays the clip whose name PlaySkill stored in TempSkillAnimName. Like the other finishing
 * states, it returns to Move or Idle once nothing plays.
 */
using UnityEngine;

public class AnimaStateSkill : AnimaStateBase
{
    #region API
    public override void Begin(AnimaController animaCtrl)
    {
        base.Begin(animaCtrl);
        if (_animaCtrl.Animation.GetClip(_animaCtrl.TempSkillAnimName) != null)
        {
            // Play starts the clip at once, with no blend, unlike the CrossFade used by the other
            // states.
            _animaCtrl.Animation.Play(_animaCtrl.TempSkillAnimName);
        }
    }
    public override void Update()
    {
        base.Update();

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
