/*
 * Looks up rows of the lazily loaded Cloth table, either by chip type or by hero and suit. Both
 * searches scan from the last row backward, so a later duplicate row wins. A miss throws rather
 * than returning null.
 */
using System;
using System.Collections.Generic;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class ClothInfo
{
	private IList<Cloth> _clothConfigLst;

	private IList<Cloth> clothConfigLst
	{
		get
		{
			if (_clothConfigLst == null)
			{
				_clothConfigLst = CSVTools.LoadAndAnalyse<Cloth>("CSV/Cloth");
			}
			return _clothConfigLst;
		}
	}

	public Cloth GetClothInfo(ChipType _type)
	{
		for (int i = clothConfigLst.Count - 1; i >= 0; i--)
		{
			if (clothConfigLst[i].ClothType == _type)
			{
				return clothConfigLst[i];
			}
		}
		throw new Exception("No Item Type:\t" + _type);
	}

	public Cloth GetClothInfo(int _hero, CLOTH_INDEX_TYPE _clothType)
	{
		for (int i = clothConfigLst.Count - 1; i >= 0; i--)
		{
			// A row matches when its role type name equals the hero's name and its suit index
			// equals the one derived from the suit flag.
			if (clothConfigLst[i].RoleTypeName.Equals(RoleLogicNew.HeroType.GetNameByType(_hero)) && clothConfigLst[i].SuitIndex == _clothType.GetSuitIndex())
			{
				return clothConfigLst[i];
			}
		}
		throw new Exception("No HeroType Type:\t" + _hero + " with Cloth Type:\t" + _clothType);
	}
}
