/*
 * Animation-event receiver that forwards left and right events to the serialized
 * ObstacleQiaoqiaoban.
 */
using UnityEngine;

public class QiaoqiaobanAnimCallBack : MonoBehaviour 
{

	[SerializeField]
	ObstacleQiaoqiaoban qiaoqiaoban;

	public void _event_left_rnd()
	{
		qiaoqiaoban.RndNextLeftBaozhen();
	}

	public void _event_right_rnd()
	{
		qiaoqiaoban.RndNextRightBaozhen();
	}
}
