/// <summary>
/// Monster AI kinds numbered from STAND 1 through WALKBACK 4, so zero has no name.
/// </summary>
public enum MonsterAIType
{
	STAND = 1,
	WALK,
	CORSSROAD,
	WALKBACK
}
