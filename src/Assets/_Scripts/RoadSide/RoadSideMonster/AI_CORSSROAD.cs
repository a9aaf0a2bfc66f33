/*
 * Road-side AI that paces across the road. PlayAnim loops one of two walk clips, and each DoAction
 * call moves the monster along local X at 3 units per second, facing +90 or -90 degrees about Y.
 */
using UnityEngine;

public class AI_CORSSROAD : AIBase {
	private static readonly Vector3 ROADSIDE_ROT_CROSS = new Vector3(0, 90, 0);

	private static readonly float crossRoadAnimSpeed = 1.0f;
	private static readonly float crossRoadSpeed = 3.0f;
	
	private static readonly string animCorss = "Walk";

	private float rightOfRoad = 2.3f;
	private bool leftToRight = true;
	
	public AI_CORSSROAD(GameObject _monster) : base(MonsterAIType.CORSSROAD, _monster) {
		
	}
	
	public override void PlayAnim() {
		// The integer Random.Range excludes its maximum, so the clip is "Walk1" or "Walk2".
		int rand = Random.Range(1, 3);
		string animName = animCorss + rand.ToString();
		m_Animation[animName].speed = crossRoadAnimSpeed;
		m_Animation[animName].wrapMode = WrapMode.Loop;
		m_Animation.CrossFade(animName);
	}
	
	public override void DoAction() {
        Vector3 newPos = Monster.transform.localPosition;
        Vector3 animDir ;
        if(leftToRight) {
            Monster.transform.eulerAngles = ROADSIDE_ROT_CROSS;
            animDir = new Vector3(1, 0, 0);
        }
        else {
            animDir = new Vector3(-1, 0, 0);
            Monster.transform.eulerAngles = -ROADSIDE_ROT_CROSS;
        }
  
        newPos += animDir * Time.deltaTime * crossRoadSpeed;
        Monster.transform.localPosition = newPos;
        
        // Direction flips only after passing ±2.3, so the monster can overshoot by one step (0.05
        // at 60 fps) before turning back.
        if(Monster.transform.localPosition.x > rightOfRoad) {
            leftToRight = false;
        }
        else if(Monster.transform.localPosition.x < -rightOfRoad) {
            leftToRight = true;
        }
	}
}
