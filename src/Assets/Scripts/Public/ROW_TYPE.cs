/// <summary>
/// Row kinds LEFT 0, MIDDLE 1 and RIGHT 2, plus OLD 3.
/// </summary>
public enum ROW_TYPE
{
	LEFT,
	MIDDLE,
	RIGHT,
	OLD
}
