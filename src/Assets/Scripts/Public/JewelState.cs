/// <summary>
/// Jewel states starting at 1, Jewel_Wait 1 and Jewel_Sorb 2, so zero has no name.
/// </summary>
public enum JewelState
{
	Jewel_Wait = 1,
	Jewel_Sorb
}
