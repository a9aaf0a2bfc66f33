/*
 * On each enable, passes MonsterAIType.CORSSROAD to the inherited Init.
 */
using UnityEngine;

public class CrossHen :RoadMonsterTypeBase
{
	public CrossHen ()
	{
	}
	void OnEnable(){
		 Init(MonsterAIType.CORSSROAD);
	}
}
