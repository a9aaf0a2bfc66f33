/*
 * Copies a configured EraseTime onto a mud trap object.
 */
using UnityEngine;

public class MudTrp : MonoBehaviour
{
	public float EraseTime;

	public void Init(MudInfo _info)
	{
		this.EraseTime = _info.EraseTime;
	}
}
