/*
 * Runs a summon skill through a helper picked from SummonAppearType. Trigger plays the animation
 * and creates the helper at once unless DelayPlay is set; in that case Update creates it once
 * _timing reaches DelaySummonTime. Update forwards each frame to the helper, and End drops it.
 */
using UnityEngine;

public class SkillBehaviorSummon : SkillBehaviorBase
{
	public float DelaySummonTime = 0.5f;
	private SkillBehaviorSummonParam _summonParam;
	private SkillBheaviorSummonAppearBase _appear;
	private bool _triggerBehaviorAppear;

	public SkillBehaviorSummon():base()
	{
	}

	public SkillBehaviorSummonParam SummonParam
	{
		get{ return _summonParam; }
	}

	public override void Trigger(string param = null)
	{
		base.Trigger(param);
		_summonParam = _skillBehaviorParam as SkillBehaviorSummonParam;

		SkillCtrl.Character.AnimaCtrl.PlaySkill(_data.SkillAnimClip);

		// Reset so the delayed creation runs once per trigger.
		_triggerBehaviorAppear = false;
		if(!_summonParam.DelayPlay)
		{
			CreateAndUse();
		}


	}

	public void CreateAndUse()
	{
		_summonParam = _skillBehaviorParam as SkillBehaviorSummonParam;

		SkillCtrl.Character.AnimaCtrl.PlaySkill(_data.SkillAnimClip);

		if(_summonParam.SummonAppearType == SummonAppearType.AppearPosType)
		{
			_appear = new SkillBheaviorSummonAppearPos();
		}
		else if(_summonParam.SummonAppearType == SummonAppearType.AppearNoneType)
		{
			_appear = new SkillBheaviorSummonAppearNone();
		}
		else if(_summonParam.SummonAppearType == SummonAppearType.AppearScaleType)
		{
			_appear = new SkillBheaviorSummonAppearScale();
		}
		_appear.Trigger(this);
	}

	public override void Update()
	{
		if(GameUIController.m_pIns.m_PauseGame)
		{
			return;
		}
		base.Update();
		if(_timing >= DelaySummonTime && !_triggerBehaviorAppear &&_summonParam.DelayPlay)
		{
			CreateAndUse();		
			_triggerBehaviorAppear = true;
		}

		if(_appear != null)
		{
			_appear.Update();
		}
	}

	public override void End()
	{
		base.End();
		// The helper's own End calls this End, which clears the helper so Update stops forwarding.
		_appear = null;
	}
}
