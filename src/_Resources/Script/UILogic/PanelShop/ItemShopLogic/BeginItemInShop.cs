/*
 * Shop slot for a begin item: Init adds the remaining count to the base labels, and buying spends
 * currency through the base check before granting one item.
 */
using UnityEngine;

public class BeginItemInShop : ItemInShopBase {

	public UILabel SurplusNumber;

    public override void Init()
	{
        base.Init( );
		ExMethod.SetText( SurplusNumber , ItemClassManager.m_pIns.GetItemSurplusNumber( CurItemType ) );
	}
	
	/// <summary>
	/// buy this item type
	/// </summary>
	public virtual void Invoke_BuyBeginItem()
	{
		if (couldBuyIPItem( CurItemType , 1) && !ItemClassManager.m_pIns.GetItem(CurItemType, 1))
		{
			MyDebug.LogError("Item count has been Max!!");
			//buy fail
			return;
		}
	}
}
