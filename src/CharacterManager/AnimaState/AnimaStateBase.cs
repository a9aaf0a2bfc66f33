/*
 * Shared state behaviour: Begin records the controller and plays the state's audio, End runs the
 * optional end callback, and Update does nothing.
 */
using UnityEngine;

public class AnimaStateBase
{
    #region Property
    public EventDelegate.Callback EndCallback { get { return _endCallback; } }
    public AnimaStateType AnimaStateType { get { return _animaStateType; } }
    #endregion

    #region Protected Field
    protected AnimaController _animaCtrl;

    protected EventDelegate.Callback _endCallback; 

    protected AnimaStateType _animaStateType;
    #endregion

    #region API
    public virtual void Init(AnimaStateType animaStateType)
    {
        _animaStateType = animaStateType;
    }

    public virtual void Begin(AnimaController animaCtrl)
    {
        // Subclasses call base.Begin first, so this is set before they touch the Animation.
        _animaCtrl = animaCtrl;
        _animaCtrl.PlayAudiosFromStateType(_animaStateType);
    }
    public virtual void Update()
    {

    }
    public virtual void End()
    {
        // The callback is not cleared here, so it also runs when later runs of this state end.
        if (EndCallback != null)
        {
            EndCallback();
        }
    }

    public virtual void SetEndCallback(EventDelegate.Callback callback)
    {
        _endCallback = callback;
    }
    #endregion
}
