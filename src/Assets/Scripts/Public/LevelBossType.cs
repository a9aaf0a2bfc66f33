public enum LevelBossType
{
	None,
	Normal,
	FightAngry
}
