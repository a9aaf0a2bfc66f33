/// <summary>
/// Pairs a chip type with a count. The string constructor converts the type name with
/// ExMethod.Convert2EnumType and the count with int.Parse, so non-numeric count text throws.
/// ToString joins the two with two tabs.
/// </summary>
public class ChipInfo
{
    public ChipInfo(ChipType _cType, int _cCount)
    {
        CType = _cType;
        CCount = _cCount;
    }
    public ChipInfo(string _cTypeName, string _cCount)
    {
        CType = ExMethod.Convert2EnumType<ChipType>(_cTypeName);
        CCount = int.Parse(_cCount);
    }
    public ChipType CType { get; protected set; }
    public int CCount { get; protected set; }

    public override string ToString()
    {
        return CType.ToString() + "\t\t" + CCount;
    }
}
