/// <summary>
/// 英雄配置 CSV/NewRoleConfig
/// </summary>
public class NewRoleConfig
{
    public int HeroType { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Typed as StudyItemType, unlike the ChipType fields below.
    /// </summary>
    public StudyItemType RoleChip { get; set; }
    public int ChipCountNeed { get; set; }
    public ChipType UnlockCondition { get; set; }
    public int UnlockNum { get; set; }
    public ChipType ChipPurchaseType { get; set; }
    public int ChipPurchasePrice { get; set; }
    public string RoleGetDesc { get; set; }
    public string RoleChipGetDesc { get; set; }
}

/// <summary>
/// 英雄每级属性 CSV/XXXProperty
/// </summary>
public class NewRoleProperty
{
    /// <summary>
    /// One instance per Level row of a hero's property table. It has no logic, so any ordering or
    /// range checks fall to the code that reads it.
    /// </summary>
    public int Level { get; set; }
    public int Hp { get; set; }
    public int Attack { get; set; }
    public int ScoreBuff { get; set; }
    public int CoinBuff { get; set; }
    public int ScoreRatingTimes { get; set; }
    /// <summary>
    /// The upgrade cost is a ChipType paired with the amount in UpgradeCurrencyNeed.
    /// </summary>
    public ChipType UpgradeCurrencyType { get; set; }
    public int UpgradeCurrencyNeed { get; set; }
}
