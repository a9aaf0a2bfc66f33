/*
 * Ends inside Trigger, which ends the summon skill and clears this helper before any summon is
 * made.
 */
using UnityEngine;

public class SkillBheaviorSummonAppearScale : SkillBheaviorSummonAppearBase
{
	public SkillBheaviorSummonAppearScale():base()
	{
	}
	public override void Trigger(SkillBehaviorSummon behavior)
	{
		base.Trigger(behavior);
		End();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void End()
	{
		base.End();
	}
}
