/*
 * Moves the boss between rows: Trigger maps SkillTurnType to a random turn or a left, middle or
 * right TriggerTurn and passes End as the callback, so the skill ends when the move finishes.
 */
using UnityEngine;

public class SkillBehaviorTurn : SkillBehaviorBase
{

	public SkillBehaviorTurn():base()
	{

	}

	public override void Init (SkillController skillCtrl, LevelBossSkillConfig data)
	{
		base.Init (skillCtrl, data);
	}

	public override void Trigger (string param)
	{
		base.Trigger (param);

		SkillBehaviorTurnParam behaviorParam = _skillBehaviorParam as SkillBehaviorTurnParam;

		// Any other SkillTurnType starts no move, and End is then not called from here.
		if(behaviorParam.SkillTurnType == SkillTurnType.Randomm)
		{
			_skillCtrl.Character.MoveBehavior.TriggerTurnRandom(End, behaviorParam.TurnTime, behaviorParam.TurnJumpSpeed, behaviorParam.TurnJumpHeight);
		}
		else if(behaviorParam.SkillTurnType == SkillTurnType.Left)
		{
			_skillCtrl.Character.MoveBehavior.TriggerTurn(ROW_TYPE.LEFT, End, behaviorParam.TurnTime, behaviorParam.TurnJumpSpeed, behaviorParam.TurnJumpHeight);
		}
		else if(behaviorParam.SkillTurnType == SkillTurnType.Milddle)
		{
			_skillCtrl.Character.MoveBehavior.TriggerTurn(ROW_TYPE.MIDDLE, End, behaviorParam.TurnTime, behaviorParam.TurnJumpSpeed, behaviorParam.TurnJumpHeight);
		}
		else if(behaviorParam.SkillTurnType == SkillTurnType.Right)
		{
			_skillCtrl.Character.MoveBehavior.TriggerTurn(ROW_TYPE.RIGHT, End, behaviorParam.TurnTime, behaviorParam.TurnJumpSpeed, behaviorParam.TurnJumpHeight);
		}
	}

	public override void Update ()
	{
		// There is no pause check here, unlike Jump and Summon.
		base.Update ();
	}

	public override void End ()
	{
		base.End ();
	}
}
