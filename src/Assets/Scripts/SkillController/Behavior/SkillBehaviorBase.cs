/*
 * Shared life cycle of a boss skill. Init binds the controller, the config and the matching param
 * parser; Trigger parses the parameter and starts timing; End reports back once.
 */
using UnityEngine;

public class SkillBehaviorBase
{
	protected SkillController _skillCtrl;
	protected LevelBossSkillConfig _data;
	protected SkillBehaviorParamBase _skillBehaviorParam;
	protected float _timing;
	private bool _using;

	public SkillController SkillCtrl
	{
		get { return _skillCtrl; }
	}

	public LevelBossSkillConfig Data
	{
		get { return _data; }
	}

	public virtual void Init(SkillController skillCtrl, LevelBossSkillConfig data)
	{
		_skillCtrl = skillCtrl;
		_data = data;
		_skillBehaviorParam = SkillBehaviorFactory.CreateSkillBehaviorParam((SkillBehaviorType)data.SkillBehaviorType);
	}

	/// <summary>
	/// 触发技能，param为空时用配置表中的参数
	/// </summary>
	public virtual void Trigger(string param)
	{
		// Parsing happens on every trigger, so a passed param replaces the config value only for
		// that use.
		_skillBehaviorParam.Parse(string.IsNullOrEmpty(param) ? _data.SkillBehaviorParam : param);
		_timing = 0;
		_using = true;
		_skillCtrl.OnUsingSkill();
	}

	public virtual void Update()
	{
		_timing += Time.deltaTime;
	}

	public virtual void End()
	{
		// Repeated End calls do nothing, so OnSkillEnd fires once per Trigger.
		if (!_using)
			return;
		_using = false;
		_skillCtrl.OnSkillEnd();
	}

	public bool Using()
	{
		return _using;
	}
}
