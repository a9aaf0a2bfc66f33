/*
 * Keeps a boss character's skill behaviors keyed by config Id, built in Init from its nonzero
 * skill slots. TriggerSkill starts one as the current behavior unless a skill is flagged in use,
 * and Update ticks the current one while Using() is true. OnUsingSkill and OnSkillEnd set and
 * clear that flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillController 
{
	private Character _character;
    private Dictionary<int, SkillBehaviorBase> _allSkillBehaviorDic;
    private SkillBehaviorBase _curSkillBehavior;
    private bool _usingSkill;
	
	
	public SkillController()
	{
		
	}
	
	public Character Character
	{
		get{ return _character; }
	}

    public SkillBehaviorBase CurSkillBehavior
    {
        get { return _curSkillBehavior; }
    }


    public void Init(Character character)
	{
		_character = character;
		List<int> skillIdList = new List<int>();
		int skillId = _character.LevelBossData.Skill1;
		// A slot value of 0 means no skill.
		if(skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill2;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill3;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill4;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill5;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill6;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}
		skillId = _character.LevelBossData.Skill7;
		if (skillId != 0)
		{
			skillIdList.Add(skillId);
		}

		_allSkillBehaviorDic = new Dictionary<int, SkillBehaviorBase>();
		foreach (int id in skillIdList)
		{
			LevelBossSkillConfig data = DataManager.LevelBossSkillDatas[id];
			SkillBehaviorBase skillBehavior = SkillBehaviorFactory.CreateSkillBehavior(this, data);
			if (skillBehavior != null)
			{
				// Keyed by data.Id. A skill is skipped when the factory returns null, and the same
				// id in two slots leaves one entry.
				_allSkillBehaviorDic[data.Id] = skillBehavior;
			}
		}

        _usingSkill = false;
	}
	
	public void Update()
	{
        if (_curSkillBehavior != null)
        {
            if (_curSkillBehavior.Using())
            {
                _curSkillBehavior.Update();
            }
        }
	}
    public bool TriggerSkill(int skillId, string param = null)
	{
		// The dictionary indexer throws KeyNotFoundException for an id not built in Init.
		SkillBehaviorBase skillBehavior = _allSkillBehaviorDic[skillId];
        // A Runup skill ends the current behavior before the busy check; it goes on only if that
        // End cleared _usingSkill.
        if (skillBehavior.Data.SkillBehaviorType == (int)SkillType.Runup 
            && _curSkillBehavior != null)
        {
            _curSkillBehavior.End();
        }
        if (UsingSkill())
        {
            return false;
        }
        // _curSkillBehavior is replaced only after the busy check passes.
        _curSkillBehavior = skillBehavior;
        if (_curSkillBehavior != null)
        {
            _curSkillBehavior.Trigger(param);
            return true;
        }
        return false;
	}
    public bool UsingSkill()
    {
        return _usingSkill;
    }
    public void OnUsingSkill()
    {
        _usingSkill = true;
    }
    public void OnSkillEnd()
    {
        _usingSkill = false;
    }
}
