public enum HERO_STATE : uint
{
	UNLOCK,
	ACTIVE,
	EQUIP
}
