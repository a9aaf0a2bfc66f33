/*
 * Turns a cloth chip type into the pendant names stored in its row of the lazily loaded
 * ClothPendentInfo table. The hero-and-suit overload first resolves the chip type through
 * ClothInfo, then takes the same path. The row lookup scans from the last row backward and throws
 * when no row matches. An unknown type therefore raises an exception instead of giving an empty
 * list.
 */
using System.Collections.Generic;

public class ClothPendentInfoManager
{
	private IList<ClothPendentInfo> _clothPendentInfoLst;

	private IList<ClothPendentInfo> clothPendentInfoLst
	{
		get
		{
			if (_clothPendentInfoLst == null)
			{
				_clothPendentInfoLst = CSVTools.LoadAndAnalyse<ClothPendentInfo>("CSV/ClothPendentInfo");
			}
			return _clothPendentInfoLst;
		}
	}

	private ClothPendentInfo getClothPendentInfo(ChipType _type)
	{
		for (int i = clothPendentInfoLst.Count - 1; i >= 0; i--)
		{
			if (clothPendentInfoLst[i].ClothType == _type)
			{
				return clothPendentInfoLst[i];
			}
		}
		throw new System.Exception("No Item Type:\t" + _type);
	}

	/// <summary>
	/// Returns an empty list when the row exists but all twelve columns are blank.
	/// </summary>
	public IList<string> GetClothPendentSprList(ChipType _type)
	{
		IList<string> list = new List<string>();
		ClothPendentInfo clothPendentInfo = getClothPendentInfo(_type);
		// Each column is kept only when it is non-empty and is not a lone carriage return. Kept
		// entries stay in column order: with only columns 1 and 3 filled, the result is
		// [PendentInfo1, PendentInfo3].
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo1) && !clothPendentInfo.PendentInfo1.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo1);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo2) && !clothPendentInfo.PendentInfo2.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo2);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo3) && !clothPendentInfo.PendentInfo3.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo3);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo4) && !clothPendentInfo.PendentInfo4.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo4);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo5) && !clothPendentInfo.PendentInfo5.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo5);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo6) && !clothPendentInfo.PendentInfo6.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo6);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo7) && !clothPendentInfo.PendentInfo7.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo7);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo8) && !clothPendentInfo.PendentInfo8.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo8);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo9) && !clothPendentInfo.PendentInfo9.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo9);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo10) && !clothPendentInfo.PendentInfo10.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo10);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo11) && !clothPendentInfo.PendentInfo11.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo11);
		}
		if (!string.IsNullOrEmpty(clothPendentInfo.PendentInfo12) && !clothPendentInfo.PendentInfo12.Equals("\r"))
		{
			list.Add(clothPendentInfo.PendentInfo12);
		}
		return list;
	}

	public IList<string> GetClothPendentSprList(int _role, CLOTH_INDEX_TYPE _clothType)
	{
		// Throws if ClothInfo has no row for this hero and suit, before the pendant lookup runs.
		ChipType clothType = Singleton<ClothInfo>.Instance.GetClothInfo(_role, _clothType).ClothType;
		return GetClothPendentSprList(clothType);
	}
}
