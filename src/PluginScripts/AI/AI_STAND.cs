/*
 * Standing behaviour: PlayAnim turns the monster to 180 degrees yaw and loops Stand1 or Stand2 at
 * random. DoAction does nothing.
 */
using System;
using UnityEngine;
public class AI_STAND:AIBase
{
	public AI_STAND (GameObject _monster) : base(MonsterAIType.STAND , _monster){}

	private static readonly Vector3 ROADSIDE_ROT_STAND = new Vector3( 0.0f , 180.0f, 0.0f );
	private static readonly float standAnimSpeed = 1.0f;
	private static readonly string animStand = "Stand";
	public override void PlayAnim()
	{
		// Integer Random.Range excludes its maximum, so index is 1 or 2. Init must have set
		// m_Animation before this runs.
		int index = UnityEngine.Random.Range(1,3);
		string name = animStand+index.ToString(); 

		Monster.transform.eulerAngles = ROADSIDE_ROT_STAND;
		m_Animation[name].speed = standAnimSpeed;
		m_Animation[name].wrapMode = WrapMode.Loop;
		m_Animation.CrossFade( name );
	}

	public override void DoAction()
	{

	}


}
