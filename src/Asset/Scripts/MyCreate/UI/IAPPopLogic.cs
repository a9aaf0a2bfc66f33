using UnityEngine;

public class IAPPopLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Reads the Item9 entry only to log it when the component starts.
		Debug.LogError("dsdsds:"+(PayManager.m_pIns.ShopItemMap.GetValueByKey(PayType.Item9)));
		
	}
}
