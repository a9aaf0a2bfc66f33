// One row of CSV/VIP_Items: an item given at a VIP level (Index is the level).
public class VipItems
{
    public int Index { get; set; }
    public ChipType ItemType { get; set; }
    public int ItemCount { get; set; }
}
