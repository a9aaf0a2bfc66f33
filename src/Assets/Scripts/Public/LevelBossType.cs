/// <summary>
/// Boss kinds with None as 0; AirLevelBoss aliases FightAngry, both 2, so the two compare equal.
/// </summary>
public enum LevelBossType
{
	None,
	Normal,
	FightAngry,
	AirLevelBoss = FightAngry
}
