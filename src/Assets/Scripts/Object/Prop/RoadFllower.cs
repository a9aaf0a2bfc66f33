/*
 * Plays OpenAnim on each frame while this object is less than 30 units ahead of the player along
 * z.
 */
using UnityEngine;

public class RoadFllower : MonoBehaviour 
{
    public Animation OpenAnim;

	void Update () 
    {
        float tmpDis = transform.position.z - RoleControl.m_pIns.transform.position.z;
        if(tmpDis > 0 && tmpDis < 30)
        {
            OpenAnim.Play();
        }
	}
}
