/*
 * Moves the object by dir times 20 per second, independent of frame rate.
 */
using UnityEngine;

public class Testmove : MonoBehaviour
{
    public Vector3 dir;
	
	void Start () 
    {
	
	}
	
	
	void Update () 
    {
        this.transform.position += dir * 20 * Time.deltaTime;
	}
}
