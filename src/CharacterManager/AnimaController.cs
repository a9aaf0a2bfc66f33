/*
 * Drives a character's animation through a small state machine. Init builds one instance of each
 * of the seven AnimaStateBase subclasses, keyed by AnimaStateType. ChangeState ends the current
 * state and begins the requested one, and Unity's per-frame Update forwards to the active state.
 * States read the Animation component, the Character and TempSkillAnimName back through this
 * controller, and several of them call ChangeState themselves when their clip stops. Each Begin
 * also plays the first audio clip configured for its state type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector-editable pairing of a state type with the clip that PlayAudiosFromStateType plays when
/// that state begins.
/// </summary>
[System.Serializable]
public class CharacterAudioFromAnima
{
    public AnimaStateType AnimaStateType;
    public AudioClip AudioClip;
}
public class AnimaController : MonoBehaviour
{
    #region Property
    public Character Character { get { return _character; } set { _character = value; } }
    public List<Transform> AttackPoints;
    public List<CharacterAudioFromAnima> CharacterAudioFromAnimas;
    public Animation Animation { get { return _animation; } }
    public AnimaStateBase CurAnimaState { get { return _curAnimaState; } }
    #endregion

    #region Private Filed
    private Character _character;
    private Animation _animation;
    private AnimaStateBase _curAnimaState;
    private Dictionary<AnimaStateType, AnimaStateBase> _allAnimaStates;
    private BoxCollider _boxCollider;
    /// <summary>
    /// PlaySkill sets this just before entering the skill state, and that state's Begin reads it as
    /// the clip name.
    /// </summary>
    public string TempSkillAnimName;
    #endregion
    #region API
    #region Initialize
    /// <summary>
    /// Must run before ChangeState or Update use the state table. It needs an Animation and a
    /// BoxCollider on the same GameObject, and it leaves the collider enabled.
    /// </summary>
    public void Init(Character character)
    {
        _character = character;

        _animation = GetComponent<Animation>();
        _allAnimaStates = new Dictionary<AnimaStateType, AnimaStateBase>();

        AnimaStateBase animaState_Jump = new AnimaStateJump();
        AnimaStateType stateName_Jump = AnimaStateType.AnimaStateJump;
        _allAnimaStates.Add(stateName_Jump, animaState_Jump);
        animaState_Jump.Init(stateName_Jump);

        AnimaStateBase animaState_Move = new AnimaStateMove();
        AnimaStateType stateName_Move = AnimaStateType.AnimaStateMove;
        _allAnimaStates.Add(stateName_Move, animaState_Move);
        animaState_Move.Init(stateName_Move);

        AnimaStateBase animaState_Skill = new AnimaStateSkill();
        AnimaStateType stateName_Skill = AnimaStateType.AnimaStateSkill;
        _allAnimaStates.Add(stateName_Skill, animaState_Skill);
        animaState_Skill.Init(stateName_Skill);

        AnimaStateBase animaState_Die = new AnimaStateDie();
        AnimaStateType stateName_Die = AnimaStateType.AnimaStateDie;
        _allAnimaStates.Add(stateName_Die, animaState_Die);
        animaState_Die.Init(stateName_Die);

        AnimaStateBase animaState_Appear = new AnimaStateAppear();
        AnimaStateType stateName_Appear = AnimaStateType.AnimaStateAppear;
        _allAnimaStates.Add(stateName_Appear, animaState_Appear);
        animaState_Appear.Init(stateName_Appear);

        AnimaStateBase animaState_Idle = new AnimaStateIdle();
        AnimaStateType stateName_Idle = AnimaStateType.AnimaStateIdle;
        _allAnimaStates.Add(stateName_Idle, animaState_Idle);
        animaState_Idle.Init(stateName_Idle);

        AnimaStateBase animaState_Hurt = new AnimaStateHurt();
        AnimaStateType stateName_Hurt = AnimaStateType.AnimaStateHurt;
        _allAnimaStates.Add(stateName_Hurt, animaState_Hurt);
        animaState_Hurt.Init(stateName_Hurt);


        _boxCollider = GetComponent<BoxCollider>();
        this.SetBoxColliderEnable(true);
    }
    #endregion

    public void ChangeState(AnimaStateType stateType)
    {
        // With no character assigned, Init(null) runs here. Every such call therefore rebuilds the
        // state table with fresh state objects, while the old current state is still ended below.
        if (_character == null)
        {
            Init(null);
        }

        AnimaStateBase tempAnimaState = _curAnimaState;
        if (tempAnimaState != null)
        {
            // Requesting the active type does nothing: the clip is not restarted and its audio is
            // not replayed.
            if (tempAnimaState.AnimaStateType == stateType)
            {
                return;
            }
        }

        if (tempAnimaState != null)
        {
            // Cleared before End, so CurAnimaState reads null while the old state's End and its
            // end callback run.
            _curAnimaState = null;
            tempAnimaState.End();
        }

        // The type must be one of the seven registered in Init; any other value makes the
        // dictionary lookup throw.
        _curAnimaState = _allAnimaStates[stateType];
        _curAnimaState.Begin(this);
    }
    void Update()
    {
        if (_curAnimaState != null)
        {
            _curAnimaState.Update();
        }
    }

    /// <summary>
    /// True while any clip on the Animation component plays; the finishing states poll this to
    /// leave themselves.
    /// </summary>
    public bool IsPlaying()
    {
        return _animation.isPlaying;
    }

    #endregion

    public void PlaySkill(string skillAnim)
    {
        // Stored before the switch because AnimaStateSkill.Begin reads it. If the skill state is
        // already active, ChangeState returns early and the new name is not played.
        TempSkillAnimName = skillAnim;
        ChangeState(AnimaStateType.AnimaStateSkill);
    }

    public void SetBoxColliderEnable(bool enable)
    {
        _boxCollider.enabled = enable;
    }

    public void PlayAudiosFromStateType(AnimaStateType animaStateType)
    {
        // Only the first entry with a matching type is played.
        foreach (CharacterAudioFromAnima item in CharacterAudioFromAnimas)
        {
            if (item.AnimaStateType == animaStateType)
            {
                SoundController.m_pIns.PlaySound(item.AudioClip);
                break;
            }
        }
    }
}
