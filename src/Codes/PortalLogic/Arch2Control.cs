/*
 * When the player enters this trigger, clears the portal-road flag, reactivates the objects hidden
 * earlier and destroys the portal road after a delay.
 */
using UnityEngine;

public class Arch2Control : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
        {
            PortalLogic.m_pIns.isInPortalRoad = false;
            PortalLogic.m_pIns.ShowAllRoad();
            PortalLogic.m_pIns.DestoryPortalRoad();
        }
    }
}
