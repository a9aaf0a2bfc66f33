/// <summary>
/// A config row for a box type; the three numbers change meaning with the box kind, as each field
/// notes.
/// </summary>
public class TreatureBox
{
    public BOX_TYPE BoxTypeID { get; set; }
    public string BoxName { get; set; }
    /// <summary>解锁时间(分钟)；每日宝箱为每个箱子的间隔</summary>
    public int BoxUnlockTime { get; set; }
    /// <summary>立即解锁的棒棒糖；星星宝箱为所需星星数</summary>
    public int BoxUnlockCost { get; set; }
    /// <summary>一个棒棒糖抵的分钟数；每日宝箱为可累积的箱子数</summary>
    public int BoxUnlockPer { get; set; }
}
