/// <summary>
/// Two LanTern options: NewClothes 0 and SpringFestivalGift 1.
/// </summary>
public enum LanTernOptionItems
{
	NewClothes,
	SpringFestivalGift
}
