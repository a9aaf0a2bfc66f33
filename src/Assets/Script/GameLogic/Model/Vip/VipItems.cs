/// <summary>
/// A plain data holder: an indexed entry giving an item type and a count.
/// </summary>
public class VipItems
{
    public int Index { get; set; }
    public ChipType ItemType { get; set; }
    public int ItemCount { get; set; }
}
