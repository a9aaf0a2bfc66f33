/*
 * Singleton, set in Awake, that spawns a portal road ahead of the current road point and switches
 * the CEmpty-tagged objects off and back on; the two arch triggers call it in that order.
 */
using UnityEngine;

public class PortalLogic : MonoBehaviour 
{
    public static PortalLogic m_pIns = null;
    public GameObject PortalRoadPrefab;
    public bool isInPortalRoad = false;

    void Awake()
    {
        m_pIns = this;
    }

    GameObject portalRoad;

    GameObject[] road = new GameObject[6];

    public void CreatePortalRoad()
    {
        // Places the portal road 150 units further along z than SceneBuilder's current road point.
        Vector3 v3 = SceneBuilder.m_pIns.m_CurrentRoadPoint + new Vector3(0f, 0f, 150f);
        portalRoad = (GameObject)Instantiate(PortalRoadPrefab, v3, PortalRoadPrefab.transform.localRotation);
    }


    public void DestoryPortalRoad()
    {
        Destroy(portalRoad, 0.5f);
    }

    public void HideAllRoad()
    {
        
        // Keeps the found objects in road, because the tag search returns only active objects;
        // ShowAllRoad can reach them again only through this array.
        road = GameObject.FindGameObjectsWithTag("CEmpty");
        for (int i = 0; i < road.Length; i++)
        {
            if (road[i] != null)
            {
                road[i].SetActive(false);

            }
        }

    }

    public void ShowAllRoad()
    {
        
        // Before any HideAllRoad the array holds six nulls, so nothing happens.
        for (int i = 0; i < road.Length; i++)
        {
            if (road[i] != null)
            {
                road[i].SetActive(true);

            }
        }
    }


}
