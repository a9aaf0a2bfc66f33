/*
 * Places each object of a new batch straight at PosX minus the boss X, PosY and PosZ, as local
 * offsets under the boss, and releases it at once.
 */
using UnityEngine;

public class SkillBheaviorSummonAppearNone : SkillBheaviorSummonAppearBase
{
	public SkillBheaviorSummonAppearNone():base()
	{
	}
	public override void Trigger(SkillBehaviorSummon behavior)
	{
		base.Trigger(behavior);
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void End()
	{
		base.End();
	}
	
	public override void CreateSummon()
	{
		// Without this early return, the loop would release the previous batch again.
		if (_curCount >= _behavior.SummonParam.SummonCount)
		{
			return;
		}
		base.CreateSummon();
		for(int i = 0; i < _obj.Count; ++i)
		{
			_obj[i].transform.localPosition =
				new Vector3(_posX[i] - _behavior.SkillCtrl.Character.Position.x,
				            _behavior.SummonParam.PosY,
				            _behavior.SummonParam.PosZ);
			SummonAppearEnd(_obj[i]);
		}
	}
}
