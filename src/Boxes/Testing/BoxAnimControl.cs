/*
 * Forwards Invoke_acceptFirstAward to the AcceptFirstAward method of the OpenBoxPanelLogic.m_pIns
 * instance.
 */
using UnityEngine;

public class BoxAnimControl : MonoBehaviour {

    public void Invoke_acceptFirstAward()
    {
        OpenBoxPanelLogic.m_pIns.AcceptFirstAward();
    }
}
