/// <summary>
/// 激活hero需要的碎片信息
/// </summary>
public class UnlockChipInfo
{
	public UnlockChipInfo(StudyItemType _cType, int _cCount)
	{
		CType = _cType;
		CCount = _cCount;
	}
	
	/// <summary>
	/// Parses the chip type through Convert2EnumType. int.Parse throws a FormatException on a
	/// non-numeric count.
	/// </summary>
	public UnlockChipInfo(string _cTypeName, string _cCount)
	{
		CType = _cTypeName.Convert2EnumType<StudyItemType>();
		CCount = int.Parse(_cCount);
	}
	public StudyItemType CType{
		get;
		protected set;	
	}
	
	public int CCount{
		get;
		protected set;	
	}
	public override string ToString ()
	{
		// Tab-separated chip type and required count.
		return CType.ToString() + "\t\t" + CCount.ToString();
	}
}
