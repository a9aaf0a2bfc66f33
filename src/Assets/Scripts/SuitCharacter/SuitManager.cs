/*
 * Keeps one HeroSuit per role id, created on first request, and answers outfit questions on it:
 * unlock state, worn outfit and previewed outfit. Outfit types are combined as flags: AllClothInfo
 * holds the unlocked outfits, and CurClothInfo is the worn one or a preview combination. Chip
 * types map to a role through the cloth config and to an outfit tier through chipSuitMap.
 * Unlocking also shows a success tip and logs collection events through
 * SuitCharacterPanel.m_pInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class SuitManager
{
	/// <summary>
	/// Shortcut to the shared Singleton instance; the private constructor keeps other code from
	/// creating one directly.
	/// </summary>
	public static SuitManager Instance { get { return Singleton<SuitManager>.Instance; } }
	private SuitManager ()
	{
		this.heroSuitMap = new Dictionary<int, HeroSuit> ();
	}

	IDictionary<int,HeroSuit>	heroSuitMap;

	ExchangeClothSuccessTip _exchangeClothSuccessTipObj = null;

	ExchangeClothSuccessTip exchangeClothSuccessTipObj
	{
		get
		{
			if(null == this._exchangeClothSuccessTipObj)
			{
				this._exchangeClothSuccessTipObj = PopPackageLogic.m_pIns.RegistTip <ExchangeClothSuccessTip>("GetClothesSuccessPopTip");
			}
			return this._exchangeClothSuccessTipObj;
		}
	}

	/// <summary>
	/// Chip suffix decides the tier: _B gives SECOND, _A gives THIRD, and _S gives FOURTH. Chip
	/// types not listed here throw when used as a key.
	/// </summary>
	static readonly IDictionary<ChipType , CLOTH_INDEX_TYPE> chipSuitMap = new Dictionary<ChipType, CLOTH_INDEX_TYPE>
	{
		{ChipType.SonCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.MotherCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.BHFatherCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.SuagrCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.XiaoMingCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.MeiXianCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.IronFaceManCloth_B , CLOTH_INDEX_TYPE.SECOND},
		{ChipType.PandaCloth_B , CLOTH_INDEX_TYPE.SECOND},
		
		{ChipType.SonCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.MotherCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.BHFatherCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.SuagrCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.XiaoMingCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.MeiXianCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.IronFaceManCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		{ChipType.PandaCloth_S , CLOTH_INDEX_TYPE.FOURTH},
		
		{ChipType.SonCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.MotherCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.BHFatherCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.SuagrCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.XiaoMingCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.MeiXianCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.IronFaceManCloth_A , CLOTH_INDEX_TYPE.THIRD},
		{ChipType.PandaCloth_A , CLOTH_INDEX_TYPE.THIRD},
	};

	/// <summary>
	/// 获取武服饰信息(这个方法几乎被用在每个方法中)
	/// </summary>
	public HeroSuit GetHeroSuitInfo (int _hero)
	{
		// Never returns null: an unseen role id gets a new HeroSuit stored on the spot.
		if (!this.heroSuitMap.ContainsKey (_hero)) {
			this.heroSuitMap.Add (_hero, new HeroSuit (_hero));
		}
		return this.heroSuitMap [_hero];
	}
	#region 获取指定角色服饰是否已解锁
	public bool SuitIsUnlock (int _role, CLOTH_INDEX_TYPE _type) {
		// True only if every flag in _type is set in the unlocked flags.
		return (GetHeroSuitInfo (_role).AllClothInfo & _type) == _type;
	}
	#endregion

	#region 解锁指定角色的指定的服饰
    
	public void UnlockOneSuit (int _role, CLOTH_INDEX_TYPE _type) {
		// Unlocking also dresses the outfit. The tip is skipped on the open-box panel, and in the
		// case of an IAP outfit purchase of BHSon's THIRD outfit while NeedShowFirst6GemSuit is
		// set.
		this.GetHeroSuitInfo(_role).UnlockOneSuit(_type).DressOneSuit(_type);
		if (UILogic.m_pIns.CurPanelName != PANEL_NAME.OPENBOX_PANEL) {
			if (SuitCharacterPanel.m_pInstance.BuySuitIAP && PayManager.m_pIns.NeedShowFirst6GemSuit 
				&& _role == GameLogicNew.RoleLogicNew.HeroType.BHSon
				&& _type == CLOTH_INDEX_TYPE.THIRD)
			{
			} 
			else 
			{
				exchangeClothSuccessTipObj.InitAndShow(_role , _type);
			}
		}	
		// Throws if _role is missing from the panel's RoleNameMap.
		string l_newSuit = SuitCharacterPanel.m_pInstance.RoleNameMap[_role]+"的" + Singleton<ClothInfo>.Instance.GetClothInfo (_role, _type).ClothName;
		CollectInfoManager.instance.BuyNewClotheEvent ("UnlockCloth" , l_newSuit);
		CollectInfoManager.instance.OnSelfItem ("13", l_newSuit);
	}
	#endregion

	#region 将指定角色的指定服饰上装
	public void DressOneSuit (int _role, CLOTH_INDEX_TYPE _type) {
		this.GetHeroSuitInfo(_role).DressOneSuit(_type);
	}
	#endregion

	#region 8128之前的预览值逻辑
	//提取出来的原因是通过索引获取角色当前预览的服饰

	public CLOTH_INDEX_TYPE PreviewSuit (int _role)
	{
		// If CurClothInfo is neither equal to AllClothInfo nor a single outfit, the result keeps
		// the flags set in CurClothInfo but absent from AllClothInfo, which is the locked outfit
		// being previewed. For example, unlocked FIRST|SECOND with current FIRST|SECOND|THIRD
		// yields THIRD.
		HeroSuit hSuit = this.GetHeroSuitInfo (_role);

		//角色全部解锁，直接返回全部
		if(  hSuit.CurClothInfo == hSuit.AllClothInfo){
			return hSuit.CurClothInfo;
		}

		//当前正在换装中，直接返回
		if
			(hSuit.CurClothInfo == CLOTH_INDEX_TYPE.FIRST
			 || hSuit.CurClothInfo == CLOTH_INDEX_TYPE.SECOND
			 || hSuit.CurClothInfo == CLOTH_INDEX_TYPE.THIRD
			 || hSuit.CurClothInfo == CLOTH_INDEX_TYPE.FOURTH) {
			return hSuit.CurClothInfo;
		}
		//预览服饰
		return (hSuit.CurClothInfo ^ hSuit.AllClothInfo) & hSuit.CurClothInfo;
	}

	public int PreviewSuitIndex (int _role)
	{
		return this.PreviewSuit (_role).GetSuitIndex ();
	}

	public CLOTH_INDEX_TYPE NowDressSuit (int _role)
	{
		return this.GetHeroSuitInfo (_role).NowDressSuit ();
	}

	public int NowDressSuitIndex (int _role)
	{
		return this.GetHeroSuitInfo (_role).NowDressSuit ().GetSuitIndex ();
	}
	#endregion

	#region 判断指定服饰是否已经解锁
	public bool SuitIsUnlock (ChipType _clothType)
	{
		// The role comes from the cloth config and the tier from chipSuitMap.
		return SuitIsUnlock (GetRoleTypeBySuitType (_clothType) , chipSuitMap [_clothType]);
	}
	#endregion

	#region 通过服饰类型获取角色类型

	public int GetRoleTypeBySuitType (ChipType _clothType)
	{
		return RoleLogicNew.HeroType.GetTypeByName (Singleton<ClothInfo>.Instance.GetClothInfo (_clothType).RoleTypeName);
	}
	#endregion

	#region 解锁指定服饰对应角色的的指定服饰
		/// 解锁指定服饰对应角色的的指定服饰
		public void UnlockRoleOneSuit (ChipType _clothType)
	{
		int role = GetRoleTypeBySuitType (_clothType);

		UnlockOneSuit (role , chipSuitMap [_clothType]);
	}
	#endregion


	#region 判断是否有第三形态
	public bool HasOneSCloth ()
	{
		// Walks every role id from BHSon to Panada inclusive and stops at the first one whose
		// FOURTH outfit is unlocked.
		for (int i = RoleLogicNew.HeroType.BHSon; i <= RoleLogicNew.HeroType.Panada; i++) {
			if (this.SuitIsUnlock (i , CLOTH_INDEX_TYPE.FOURTH)) {
				return true;
			}
		}
		return false;
	}
	#endregion
}
