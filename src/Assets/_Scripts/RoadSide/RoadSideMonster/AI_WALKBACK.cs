/*
 * Road-side AI that faces 180 degrees about Y and loops Walk1 or Walk2. Each DoAction call moves
 * it along local -Z at 3 units per second, with no stopping point.
 */
using UnityEngine;

public class AI_WALKBACK : AIBase {
	private static readonly Vector3 ROADSIDE_ROT_WALKBACK = new Vector3(0, 180, 0);

	private static readonly float walkAnimSpeed = 1.0f;
	private static readonly float walkSpeed = 3.0f;	
	
	private static readonly string animWalk = "Walk";
	
	public AI_WALKBACK(GameObject _monster) : base(MonsterAIType.WALKBACK, _monster) {
		
	}
	
	public override void PlayAnim() {
		int rand = Random.Range(1, 3);
		string animName = animWalk + rand.ToString();
        Monster.transform.eulerAngles = ROADSIDE_ROT_WALKBACK;
		m_Animation[animName].speed = walkAnimSpeed;
		m_Animation[animName].wrapMode = WrapMode.Loop;
		m_Animation.CrossFade(animName);
	}

	public override void DoAction() {
        Vector3 newPos = Monster.transform.localPosition;
        // At 60 fps each call moves the monster 0.05 units.
        Vector3 animDir = new Vector3(0, 0, -1);
        newPos += animDir * Time.deltaTime * walkSpeed;
        Monster.transform.localPosition = newPos;
	}
	
	
}
