/*
 * Displays one lantern-shop suit and exchanges lanterns for it. The serialized itemIndex selects
 * the shop entry. InitSuitShow must run before Invoke_ClothesExchange, because the exchange reads
 * the cached entry and the panel reference.
 */
using UnityEngine;

public class SuitItemInLanternShop : MonoBehaviour
{
	[SerializeField]
	private int itemIndex;
	public UILabel GiftNameTxt;
	public UILabel SuitDescTxt;
	public UISprite SuitIcon;
	public UILabel ClothesPriceText;
	private int index;
	private LanternShopPanelLogic lanternShopPanelLogic;
	private LanternShop lanternItem;

	public void InitSuitShow (LanternShopPanelLogic _lanternShopPanelLogic, LanternLogic _lanternLogic, int _index)
	{
		lanternShopPanelLogic = _lanternShopPanelLogic;
		index = _index;
		// The shop entry comes from the serialized itemIndex, not from the _index argument.
		lanternItem = Singleton<LanternShopInfo>.Instance.GetLanternShopInfo(itemIndex);
		GiftNameTxt.SetText(lanternItem.GiftName);
		lanternShopPanelLogic.SetAtlas(ref SuitIcon, lanternItem.GiftContent1);
		SuitIcon.spriteName = lanternItem.IconName.Trim ();
		ClothesPriceText.SetText("x"+lanternItem.LanternNum);
		SuitDescTxt.SetText(Singleton<ClothInfo>.Instance.GetClothInfo(lanternItem.GiftContent1).ClothDesc);
	}

	public void Invoke_ClothesExchange ()
	{
		// Needs at least LanternNum lanterns. Otherwise the exchange panel opens instead.
		if ((int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount >= lanternItem.LanternNum)
		{
			// Deducts the lanterns, refreshes the count and unlocks the suit, then reports the
			// purchase by role name and suit name.
			GameRunningData.m_pIns.LanternExchange(StudyItemType.LANTERN, lanternItem.LanternNum);
			lanternShopPanelLogic.RefreshLanternNum();
			Singleton<SuitManager>.Instance.UnlockRoleOneSuit (lanternItem.GiftContent1);
			lanternShopPanelLogic.ClothesExchangeStateInit ();
            int roleType = Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(lanternItem.GiftContent1);
            string itemName = SuitCharacterPanel.m_pInstance.RoleNameMap[roleType] + "的" + Singleton<ClothInfo>.Instance.GetClothInfo(lanternItem.GiftContent1).ClothName;
            CollectInfoManager.instance.BuyNewClotheEvent("LanternExchange", itemName);
            CollectInfoManager.instance.OnSelfItem("15", itemName);
		}
		else 
		{
			lanternShopPanelLogic.ShowExPanel();
		}
		// The button sound plays whether or not the exchange succeeds.
		SoundController.m_pIns.PlaySoundByName("Button");
	}
}
