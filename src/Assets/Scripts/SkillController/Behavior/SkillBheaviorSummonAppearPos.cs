/*
 * Starts each object of a new batch at StartValue1 to 3, relative to the boss, and tweens it to
 * the PosX, PosY, PosZ target over AppearTime, releasing it when the tween finishes.
 */
using UnityEngine;

public class SkillBheaviorSummonAppearPos : SkillBheaviorSummonAppearBase
{
	private float _reallyPosX;

	public SkillBheaviorSummonAppearPos():base()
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
		if (_curCount >= _behavior.SummonParam.SummonCount)
		{
			return;
		}
		base.CreateSummon();
		for(int i = 0; i < _obj.Count; ++i)
		{
			_obj[i].transform.localPosition =
				new Vector3(_behavior.SummonParam.StartValue1 - _behavior.SkillCtrl.Character.Position.x,
				            _behavior.SummonParam.StartValue2,
				            _behavior.SummonParam.StartValue3);
			// && binds before ||, so the object is released at once if start equals target or if
			// AppearTime is 0 or less.
			if (_posX[i] == _behavior.SummonParam.StartValue1 && _behavior.SummonParam.PosY == _behavior.SummonParam.StartValue2
			    && _behavior.SummonParam.PosZ == _behavior.SummonParam.StartValue3 || _behavior.SummonParam.AppearTime <= 0) {
				SummonAppearEnd(_obj[i]);
			}
			else {
				float totalTime = 0;
				totalTime = _behavior.SummonParam.AppearTime;
				TweenPosition tp = TweenPosition.Begin(
					_obj[i], totalTime, new Vector3(_posX[i] - _behavior.SkillCtrl.Character.Position.x,
					                                _behavior.SummonParam.PosY, _behavior.SummonParam.PosZ), false);
				tp.ignoreTimeScale = false;
				// A copy per iteration, so each callback releases its own object rather than
				// whatever i indexes later.
				GameObject obj = _obj[i];
				tp.SetOnFinished(delegate {
					SummonAppearEnd(obj);
				});
			}
		}
	}
}
