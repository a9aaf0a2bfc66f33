/// <summary>
/// Four option categories, from Prop 0 through Package 3.
/// </summary>
public enum OptionItem
{
    Prop,
    Gold,
    Candy,
    Package
}
