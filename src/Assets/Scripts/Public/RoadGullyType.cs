using UnityEngine;

/// <summary>
/// Gully kinds counting up from -100, so RoadGully_1 is -99 and RoadGully_6 is -94.
/// </summary>
public enum RoadGullyType
{
	RoadGully_0 = -100,
	RoadGully_1,
	RoadGully_2,
	RoadGully_3,
	RoadGully_4,
	RoadGully_5,
	RoadGully_6
}
