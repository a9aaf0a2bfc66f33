/*
 * Shows one lantern-shop gift and exchanges it for lanterns. InitGiftShow must run first, because
 * it stores the owning panel and loads the LanternShop record. Invoke_GiftExchange later reads
 * that record for the cost, the buy-once flag and up to three rewards. After a successful
 * exchange, the panel is asked to rebind its gifts and refresh its lantern count.
 */
using UnityEngine;

public class GiftInLanternShop : MonoBehaviour
{
	[SerializeField]
	int itemIndex;
	[SerializeField]
	
	UILabel needLantern;
	[SerializeField]
	UILabel giftName;
	[SerializeField]
	UILabel giftDesc;
	[SerializeField]
	UISprite giftIcon;
	int index;
	
	LanternShopPanelLogic lanternShopPanelLogic;
	LanternShop lanternItem;
	
	public void InitGiftShow(LanternShopPanelLogic _lanternShopPanelLogic,int _index)
	{
		lanternShopPanelLogic=_lanternShopPanelLogic;
		index=_index;
		
		// The record is looked up by the serialized itemIndex, not by _index.
		lanternItem=Singleton<LanternShopInfo>.Instance.GetLanternShopInfo(itemIndex);
		
	
		needLantern.SetText("x"+lanternItem.LanternNum);
		giftName.SetText(lanternItem.GiftName);
		// Each reward slot whose type is not None appends desc*count, and slots 2 and 3 add a
		// leading comma; for example, filled slots 1 and 2 give "A*2,B*5".
		string content=string.Empty;
		if(lanternItem.GiftContent1!=ChipType.None)
		{
			content+=lanternItem.GiftContent1.GetDesc()+"*"+lanternItem.ContentNum1;
		}
		if(lanternItem.GiftContent2!=ChipType.None)
		{
			content+=","+lanternItem.GiftContent2.GetDesc()+"*"+lanternItem.ContentNum2;
		}
		if(lanternItem.GiftContent3!=ChipType.None)
		{
			content+=","+lanternItem.GiftContent3.GetDesc()+"*"+lanternItem.ContentNum3;
		}
		giftDesc.SetText(content);
		giftIcon.spriteName=lanternItem.IconName.Trim();
		giftIcon.MakePixelPerfect();
	}
	
	public void Invoke_GiftExchange()
	{
		// The exchange happens only when the stored lantern count covers the cost. Otherwise the
		// exchange panel is shown instead.
		if(GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[StudyItemType.LANTERN].ItemCount>=lanternItem.LanternNum)
		{
			GameRunningData.m_pIns.LanternExchange(StudyItemType.LANTERN,lanternItem.LanternNum);
			if(lanternItem.BuyOnce)
			{
				// Buy-once gifts are recorded under the key "Gifts"+Index before the panel
				// re-reads its exchange states.
				LocalInfoLogic.m_pIns.SetInt("Gifts"+lanternItem.Index,1);
				lanternShopPanelLogic.GiftsExchangeStateInit();
				lanternShopPanelLogic.Invoke_SpringFestivalGift();
				
			}
			if(lanternItem.GiftContent1!=ChipType.None)
			{
				GameRunningData.m_pIns.AcceptReward(lanternItem.GiftContent1,lanternItem.ContentNum1);
			}
			if(lanternItem.GiftContent2!=ChipType.None)
			{
				GameRunningData.m_pIns.AcceptReward(lanternItem.GiftContent2,lanternItem.ContentNum2);
			}
			if(lanternItem.GiftContent3!=ChipType.None)
			{
				GameRunningData.m_pIns.AcceptReward(lanternItem.GiftContent3,lanternItem.ContentNum3);
			}
			lanternShopPanelLogic.Bind(Singleton<LanternShopInfo>.Instance.GetGiftMap(itemIndex));
			lanternShopPanelLogic.RefreshLanternNum();
		}
		else
		{
			lanternShopPanelLogic.ShowExPanel();
		}
		SoundController.m_pIns.PlaySoundByName("Button");
	}
}
