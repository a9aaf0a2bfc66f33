/*
 * Base for monster behaviours. It stores the AI type and monster, receives animation control
 * through Init, and leaves PlayAnim and DoAction empty for subclasses to override.
 */
using UnityEngine;
 
public class AIBase
{
	public MonsterAIType AIType;
	public GameObject Monster;
	protected DynamicAnimControl4Monster m_Animation;
	public bool StartAction = true;
	public AIBase (MonsterAIType _aiType , GameObject _monster)
	{
		this.AIType = _aiType;
		this.Monster = _monster;

	}

	public virtual void PlayAnim()
	{}
	public virtual void DoAction()
	{}
	public void Init(DynamicAnimControl4Monster _dynamixAnim)
	{
		m_Animation = _dynamixAnim;
	}
}
