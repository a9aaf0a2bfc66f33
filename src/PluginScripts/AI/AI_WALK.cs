/*
 * Walking behaviour: PlayAnim turns the monster to zero yaw and loops Walk1 or Walk2 at random.
 * Each DoAction call moves the monster along local z.
 */
using System;
using UnityEngine;
public class AI_WALK :AIBase
{
	public AI_WALK (GameObject _monster) : base(MonsterAIType.WALK , _monster){}
	private static readonly Vector3 ROADSIDE_ROT_WALK = new Vector3( 0.0f , 0.0f, 0.0f );
	private static readonly float walkAnimSpeed = 1.0f;
	private static readonly float walkSpeed = 3f;
	private static readonly string animWalk = "Walk";
	
	public override void PlayAnim()
	{
		
		// Integer Random.Range excludes its maximum, so this picks Walk1 or Walk2.
		int index = UnityEngine.Random.Range(1,3);
		string name = animWalk+index.ToString(); 
		
		Monster.transform.eulerAngles = ROADSIDE_ROT_WALK;
		m_Animation[name].speed = walkAnimSpeed;
		m_Animation[name].wrapMode = WrapMode.Loop;
		m_Animation.CrossFade( name );
	}
	
	public override void DoAction()
	{
		Vector3 localPos = Monster.transform.localPosition;
		Vector3 addZero = new Vector3(0,0,1);
		// Scaling by deltaTime keeps the speed at 3 units per second. At 60 frames per second,
		// each call moves about 0.05 along the parent's z axis.
		localPos +=  addZero* UnityEngine.Time.deltaTime * walkSpeed;
		Monster.transform.localPosition = localPos;

	}
}
