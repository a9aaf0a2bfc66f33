/*
 * Placement of one coin row: position, rotation and scale, the layout fetched from
 * CoinListStaticData by id, and m_Type fixed at 1.
 */
using UnityEngine;

public struct CoinListPosInfo : CoinListPosInfoBase {
	public Vector3 m_Pos;
	public int m_Type {get; set;}
	public CoinListInfo m_Info {get; set;}
	public Vector3 Rot;
	public Vector3 Scale;
	
	public CoinListPosInfo(CoinListID id, Vector3 pos, Vector3 _rot, Vector3 _scale) : this() {
		m_Pos = pos;
        Rot = _rot;
		Scale = _scale;
		m_Info = CoinListStaticData.GetSingleTon().getCoinList(id);
        m_Type = 1;
	}
}
