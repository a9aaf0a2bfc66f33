/*
 * Makes the boss jump: Trigger passes the jump speed, acceleration and current height to
 * MoveBehavior.Jump along with JumpEnd, and the skill ends only when that callback fires.
 */
using UnityEngine;

public class SkillBehaviorJump : SkillBehaviorBase
{
	private SkillBehaviorJumpParam _jumpBehaviorParam;

	public SkillBehaviorJump():base()
	{
	}

	public override void Init (SkillController skillCtrl, LevelBossSkillConfig data)
	{
		base.Init (skillCtrl, data);
	}

	public override void Trigger (string param)
	{
		base.Trigger (param);

		_jumpBehaviorParam = _skillBehaviorParam as SkillBehaviorJumpParam;
		_skillCtrl.Character.MoveBehavior.Jump(
			_jumpBehaviorParam.JumpSpeed,
			_jumpBehaviorParam.JumpAcc,
			JumpEnd,
			_skillCtrl.Character.Position.y);
	}

	public override void Update ()
	{
		// While paused, base.Update is skipped.
		if(GameUIController.m_pIns.m_PauseGame)
		{
			return;
		}
		base.Update ();
	}

	private void JumpEnd()
	{
		End();
	}

	public override void End ()
	{
		base.End ();
	}
}
