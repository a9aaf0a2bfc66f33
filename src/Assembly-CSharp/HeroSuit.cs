/// <summary>
/// Keeps one hero's suit state as two flag values saved per hero type. AllClothInfo holds the
/// unlocked suit bits and CurClothInfo the worn ones; both default to 1 when nothing is saved.
/// Unlocking ORs a bit in. Dressing an unlocked suit replaces the worn value. Dressing a locked one
/// keeps the worn unlocked bits and adds the new bit. NowDressSuit masks worn by unlocked.
/// </summary>
public class HeroSuit
{
	private CLOTH_INDEX_TYPE allClothInfo;

	private CLOTH_INDEX_TYPE curClothInfo;

	public int HeroType { get; private set; }

	public CLOTH_INDEX_TYPE AllClothInfo
	{
		get
		{
			return allClothInfo;
		}
		private set
		{
			allClothInfo = value;
			LocalInfoLogic.m_pIns.SetInt(HeroType + "AllSuit", (int)allClothInfo);
		}
	}

	public CLOTH_INDEX_TYPE CurClothInfo
	{
		get
		{
			return curClothInfo;
		}
		private set
		{
			curClothInfo = value;
			LocalInfoLogic.m_pIns.SetInt(HeroType + "CurSuit", (int)curClothInfo);
		}
	}

	public HeroSuit(int _heroType)
	{
		HeroType = _heroType;
		allClothInfo = (CLOTH_INDEX_TYPE)LocalInfoLogic.m_pIns.GetInt(HeroType + "AllSuit", 1);
		curClothInfo = (CLOTH_INDEX_TYPE)LocalInfoLogic.m_pIns.GetInt(HeroType + "CurSuit", 1);
	}

	public HeroSuit UnlockOneSuit(CLOTH_INDEX_TYPE _clothIndex)
	{
		AllClothInfo |= _clothIndex;
		return this;
	}

	public HeroSuit DressOneSuit(CLOTH_INDEX_TYPE _clothIndex)
	{
		if ((AllClothInfo & _clothIndex) == _clothIndex)
		{
			CurClothInfo = _clothIndex;
		}
		else
		{
			CurClothInfo = CurClothInfo & AllClothInfo | _clothIndex;
		}
		return this;
	}

	public CLOTH_INDEX_TYPE NowDressSuit()
	{
		return CurClothInfo & AllClothInfo;
	}
}
