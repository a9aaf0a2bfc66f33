/// <summary>
/// DEAD -2 and LOSE -1 sit below INIT 0 and WIN 1, so the sign separates them.
/// </summary>
public enum LEVEL_FINISH_STATE
{
	DEAD = -2,
	LOSE,
	INIT = 0,
	WIN = 1
}
