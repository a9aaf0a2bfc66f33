/*
 * When the player enters this trigger, sets the portal-road flag and hides the objects tagged
 * CEmpty.
 */
using UnityEngine;

public class Arch1Control : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
        {
            PortalLogic.m_pIns.isInPortalRoad = true;
            PortalLogic.m_pIns.HideAllRoad();
        }
    }
}
