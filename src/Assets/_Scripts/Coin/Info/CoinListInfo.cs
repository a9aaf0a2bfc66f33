/*
 * Lays out m_Num coins along Z, 3 units apart, with X and Y at zero; for example, a count of 3
 * gives Z = 0, 3, 6.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinListInfo {
	private static float COIN_INTERVAL = 3.0f;

	public CoinListID m_ID;
	public CoinListType m_Type;
	public int m_Num;
	public List<UnityEngine.Vector3> m_PosList;
	
	public CoinListInfo(CoinListID id, CoinListType type, int num) {
		m_ID = id;
		m_Type = type;
		m_Num = num;
		m_PosList = new List<Vector3>();
		
		for(int i = 0; i < m_Num; i++) {
			m_PosList.Add(new Vector3(0f, 0f, i * COIN_INTERVAL));
		}
	}

	/// <summary>
	/// Entry i sets coin i's Y. Coins beyond _posY's count keep Y = 0, and _posY must not be longer
	/// than m_PosList.
	/// </summary>
	public void SetPosY(List<float> _posY) {
		var tempCnt = _posY.Count;
		for(int i = 0; i < tempCnt; i ++) {
			m_PosList[i] = m_PosList[i].SetY(_posY[i]);
		}
	}
}
