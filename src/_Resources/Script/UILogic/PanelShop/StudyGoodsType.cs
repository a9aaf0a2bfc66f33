/// <summary>
/// 冰淇淋商店里的礼物（值为商店礼物数组的下标）
/// </summary>
public enum StudyGoodsType
{
	Lantern_Gift_5 = 4
}
