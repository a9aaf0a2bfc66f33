/*
 * Spawn record for one road-side monster: type, position, rotation, scale and AI type, all set by
 * the constructor.
 */
using UnityEngine;

public struct RoadSideMonsterInfo {
    public RoadSideMonsterType RoadSideMonsterType;
    public Vector3 Pos;
	public MonsterAIType AIType;
    public Vector3 Rot;
	public Vector3 Scale;

	public RoadSideMonsterInfo(RoadSideMonsterType _roadSideMonsterTypeType, Vector3 _pos, Vector3 _rot, Vector3 _scale, MonsterAIType _ai) {
        this.RoadSideMonsterType = _roadSideMonsterTypeType;
		Pos = _pos;
		AIType = _ai;
        Rot = _rot;
		Scale = _scale;
	}
}
