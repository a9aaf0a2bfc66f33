/// <summary>
/// Monster state: ALIVE 1 and DEAD 2, leaving zero without a name.
/// </summary>
public enum MonsterState
{
	ALIVE = 1,
	DEAD
}
