// The mud trick on the road: running into it splashes mud over the screen (MudTrpLogic).
using UnityEngine;

public class MudTrp : MonoBehaviour
{
	public MudTrpType MType;
	public float EraseTime;

	public void Init(MudInfo _info)
	{
		this.MType = _info.MType;
		this.EraseTime = _info.EraseTime;
	}
}
