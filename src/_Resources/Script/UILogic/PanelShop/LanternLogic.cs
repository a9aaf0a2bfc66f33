using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lantern activity state, read by the lantern shop panel through
/// Singleton&lt;LanternLogic&gt;.Instance.
/// </summary>
public class LanternLogic {
	/// <summary>
	/// cur running time's lantern activity url
	/// </summary>
	public string LanternActivityUrl{get; private set;}

	/// <summary>
	/// cur running time's runningLanternNums
	/// </summary>
	public int curRuningLanternNums;

    /// <summary>
    /// one times exchange gift
    /// </summary>
    public IList<int> ExOneTimesGift;

	private LanternLogic(){ 
        // The panel uses each value as an index into GiftItemInLanternShop, so every value must be
        // within that array.
        List<int> tempList = new List<int>();
        tempList.Add((int)StudyGoodsType.Lantern_Gift_5);
        ExOneTimesGift = tempList;

    }
	/// <summary>
	/// set the lantern activity's Url
	/// firstly got , then used by every panel
	/// </summary>
	/// <param name="_lanternUrl"></param>
    public void SetLanternActivityUrl( string _lanternUrl ) { LanternActivityUrl = _lanternUrl; }
	

    /// <summary>
    /// Pairs a role and suit with the lantern count needed for it.
    /// </summary>
    public struct RoleSuitNum
    {
        public int RoleNum;
        public CLOTH_INDEX_TYPE SuitNum;
        public int LanternNeed;
        public RoleSuitNum(int _r, CLOTH_INDEX_TYPE _s, int _lanternNeed)
        { 
            RoleNum = _r;
            SuitNum = _s;
            LanternNeed = _lanternNeed;
        }
    }
}
