/*
 * Holds one DecelerateInfo's distance, speed and factor, copied onto a scene object by Init.
 */
using UnityEngine;

public class DecelerateTrick : MonoBehaviour
{
	public float ZDistance;
	public float ZSpeed;
	public float SpeedFactor;

	public void Init(DecelerateInfo _info)
	{
		this.ZDistance = _info.ZDistance;
		this.ZSpeed = _info.ZSpeed;
		this.SpeedFactor = _info.SpeedFactor;
	}
}
