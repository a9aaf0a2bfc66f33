/*
 * Apple channel catalogue. InitData, run from the PayBase constructor, fills itemList with one
 * PayItem per PayType, pairing each type with a store product id, a display name and a price. Buy
 * and InitPlugin are not overridden, so the base no-ops apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayApple : PayBase
{
    public override void InitData()
    {
        channelName = "Apple";
		// Types absent here, such as PT_SUPER or the PT_7 gold packs, make payInfo[index] return
		// null, so BuyItemTrigger fails for them on this channel.
		itemList = new List<PayItem>();
		// PT_TEST and PT_FREE share one product id, so the first-match search in PurchaseSuccess
		// resolves a success for that id to the PT_TEST entry.
		itemList.Add(new PayItem((int)PayType.PT_TEST, "com.SolreMex.BigHead.Test", "测试购买", 0));
        itemList.Add(new PayItem((int)PayType.PT_FREE, "com.SolreMex.BigHead.Test", "免费礼包", 0));
        itemList.Add(new PayItem((int)PayType.PT_LOVE, "SolreMex.BigHead.Package.Love", "爱心大礼包", 1.00));
        itemList.Add(new PayItem((int)PayType.PT_MAX_SPECIAL, "SolreMex.BigHead.Package.TuHao", "土豪大礼包", 25.00));
        itemList.Add(new PayItem((int)PayType.PT_LITTLE, "SolreMex.BigHead.LittleBangBang20", "20棒棒糖", 3.00));
        itemList.Add(new PayItem((int)PayType.PT_MEDIUM, "SolreMex.BigHead.BangBang100", "100棒棒糖", 12.00));
        itemList.Add(new PayItem((int)PayType.PT_LARGE, "SolreMex.BigHead.VeryMoreBangBang", "150棒棒糖", 18.00));
        itemList.Add(new PayItem((int)PayType.PT_TIEMIAN, "SolreMex.BigHead.PackageTieMian17", "铁面英雄礼包", 12.00));
        itemList.Add(new PayItem((int)PayType.PT_FUHUO, "SolreMex.BigHead.Package.Revive", "复活", 1.00));
        itemList.Add(new PayItem((int)PayType.PT_FUHUO_SUPER, "SolreMex.BigHead.Super.Revive", "超强复活", 3.00));
        itemList.Add(new PayItem((int)PayType.PT_ONEKEYUPGRADE, "SolreMex.BigHead.OneToFull", "一键满级", 12.00));
        itemList.Add(new PayItem((int)PayType.PT_NORMAL, "SolreMex.BigHead.SuperCharactor17", "超级角色大礼包", 25.00));
        itemList.Add(new PayItem((int)PayType.PT_BBB, "SolreMex.BigHead.BangBang250", "250棒棒糖", 30.00));
        itemList.Add(new PayItem((int)PayType.PT_NEWSPRING, "SolreMex.BigHead.NewSpring", "新春特惠", 1.00));
        itemList.Add(new PayItem((int)PayType.PT_GOLDVIP, "SolreMex.BigHead.VIPGold1", "黄金VIP", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_PLATINUM, "SolreMex.BigHead.VIPPlatinum1", "白金VIP", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_DIAMONDVIP, "SolreMex.BigHead.VIPDiamond1", "钻石VIP", 6.00));
        Debug.Log("PayApple Init Data END!");
    }
}
