// The decelerate trick on the road: AccelerateTrickLogic.StartDecelerate slows the hero to ZSpeed over ZDistance.
using UnityEngine;

public class DecelerateTrick : MonoBehaviour
{
	public DecelerateType DType;
	public float ZDistance;
	public float ZSpeed;
	public float SpeedFactor;

	public void Init(DecelerateInfo _info)
	{
		this.DType = _info.DType;
		this.ZDistance = _info.ZDistance;
		this.ZSpeed = _info.ZSpeed;
		this.SpeedFactor = _info.SpeedFactor;
	}
}
