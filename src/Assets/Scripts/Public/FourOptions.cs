/// <summary>
/// Four choices numbered 1 to 4, so zero matches none of them.
/// </summary>
public enum FourOptions
{
    A = 1,
    B,
    C,
    D,
}
