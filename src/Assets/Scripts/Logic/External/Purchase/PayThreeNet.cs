/*
 * Carrier SMS channel for Android. InitData maps each PayType to a numeric-string product id. The
 * other methods forward to the same-named Java method on the activity held by PaySMSBase.
 * InitPlugin registers the receiver object and method so native results return through Unity
 * messaging, then copies the device's mobile type into PGIAPManager. The getters return fixed
 * fallbacks when GameRunningData reports the Unity build flag or when the activity is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PayThreeNet : PaySMSBase
{
    public override void InitData()
    {
        channelName = "ThreeNet";
        // Each id is the string sent to the native Billing call and matched by PurchaseSuccess.
        // The first argument is the PayType value that SMSPurchaseResult's third field and
        // BuyItemTrigger's typeIndex look up.
        itemList = new List<PayItem>();
        itemList.Add(new PayItem((int)PayType.PT_TEST, "0",   "测试购买", 0));
        itemList.Add(new PayItem((int)PayType.PT_FREE, "1",   "免费礼包", 0));
        itemList.Add(new PayItem((int)PayType.PT_LOVE, "2",   "爱心大礼包", 0.1f));
        itemList.Add(new PayItem((int)PayType.PT_SUPER, "3",  "超级大礼包", 5.00));       
        itemList.Add(new PayItem((int)PayType.PT_MAX_SPECIAL, "4", "土豪大礼包", 20.00));
        itemList.Add(new PayItem((int)PayType.PT_7, "5",      "七天周卡", 25.00));
        itemList.Add(new PayItem((int)PayType.PT_7_GOLD_5000, "6", "5000金币", 3.00));
        itemList.Add(new PayItem((int)PayType.PT_7_GOLD_18000, "7", "18000金币", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_7_GOLD_45000, "8", "45000金币",12.00));
        itemList.Add(new PayItem((int)PayType.PT_LITTLE,     "9", "20棒棒糖", 5.00));
        itemList.Add(new PayItem((int)PayType.PT_MEDIUM,     "10", "100棒棒糖", 15.00));
        itemList.Add(new PayItem((int)PayType.PT_LARGE,      "11", "150棒棒糖", 20.00));
        itemList.Add(new PayItem((int)PayType.PT_TIEMIAN,    "12", "铁面英雄礼包", 15.00));
        itemList.Add(new PayItem((int)PayType.PT_FUHUO,      "13", "复活", 2.00));
        itemList.Add(new PayItem((int)PayType.PT_FUHUO_SUPER, "14", "超级复活", 4.00));
        itemList.Add(new PayItem((int)PayType.PT_ONEKEYUPGRADE, "15", "一键满级", 12.00));
        itemList.Add(new PayItem((int)PayType.PT_7_GOLD_80000, "16", "80000金币", 20.00));
        itemList.Add(new PayItem((int)PayType.PT_BBB,          "17", "250棒棒糖", 30.00));
        itemList.Add(new PayItem((int)PayType.PT_SUPER_CHARACTOR, "100", "超级角色大礼包", 25.00));
        // PT_BBB and PT_BBB_TEST share a name and price but have distinct ids, so each resolves to
        // its own entry.
        itemList.Add(new PayItem((int)PayType.PT_BBB_TEST,       "101", "250棒棒糖", 30.00));
        itemList.Add(new PayItem((int)PayType.PT_TUHAO2,         "102", "土豪大礼包", 12.00));
        itemList.Add(new PayItem((int)PayType.PT_DAZHE_TIEMIAN, "200", "打折铁面侠", 10.00));
        itemList.Add(new PayItem((int)PayType.PT_DAZHE_LIANXU, "201", "打折周卡", 19.00));
        itemList.Add(new PayItem((int)PayType.PT_NORMAL,       "202", "超级角色大礼包", 25.00));
        itemList.Add(new PayItem((int)PayType.PT_NEWSPRING,     "230", "新春特惠", 1.00));
        itemList.Add(new PayItem((int)PayType.PT_GOLDVIP,       "231", "黄金VIP", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_PLATINUM,      "232", "白金VIP", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_DIAMONDVIP,    "233", "钻石VIP", 6.00));
        itemList.Add(new PayItem((int)PayType.PT_SUMMERDAZHE,   "250", "盛夏特惠", 1.00));//特价
        itemList.Add(new PayItem((int)PayType.PT_MALEGOD,       "251", "男神礼包", 18.00));//特价
        itemList.Add(new PayItem((int)PayType.PT_FAMELGOD,      "252", "女神礼包", 15.00));//特价
    }

    /// <summary>
    /// Calls the native Init and sets billingSupported only when the activity was found. The
    /// MobileType write needs PGIAPManager.sharedInstance, which that class's Awake sets before
    /// initialising the channel.
    /// </summary>
    public override void InitPlugin(string _receiverName, string _receiveMethod)
    {
        base.InitPlugin(_receiverName, _receiveMethod);
        if (Content != null)
        {
            Content.Call("Init", _receiverName, _receiveMethod);
            billingSupported = true;
        }
        PGIAPManager.sharedInstance.MobileType = GetMobileType();
    }

    /// <summary>
    /// Overrides the base Buy to send only the product id, without the count and UID.
    /// </summary>
    public override void Buy(PayItem _item)
    {
        if (Content != null)
        {
            Content.Call("Billing", _item.id);
        }
    }

    public void More()
    {
        if (Content != null)
        {
            Content.Call("More");
        }
    }

    /// <summary>
    /// In the Unity build (m_bIsUnityVer), native calls are skipped; the getters below return one
    /// default in that mode and a separate fallback when the activity is missing.
    /// </summary>
    public void Exit()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return;
        }
        if (Content != null)
        {
            Content.Call("Exit");
        }
    }

    /// <summary>
    /// Returns -1 in the Unity build, the native answer when available, and 1 otherwise, so callers
    /// can tell the two fallbacks apart.
    /// </summary>
    public int isMusicEnabled()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return -1;
        }
        if (Content != null)
        {
            return Content.Call<int>("isMusicEnabled");
        }
        
        return 1;
    }

    /// <summary>
    /// Returns 1 in both fallback cases, the same value MobileType starts with.
    /// </summary>
    public int GetMobileType()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return 1;
        }
        if (Content != null)
        {
            return Content.Call<int>("GetMobileType");
        }
        
        return 1;
    }

    /// <summary>
    /// The fallbacks differ: "1.7" in the Unity build and "1.0" without an activity.
    /// </summary>
    public string GetVersionName()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return "1.7";
        }
        if (Content != null)
        {
            return Content.Call<string>("GetVersionName");
        }
        
        return "1.0";
    }

    /// <summary>
    /// Returns 0 in the Unity build but 1 without an activity.
    /// </summary>
    public int GetVersionCode()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return 0;
        }
        if (Content != null)
        {
            return Content.Call<int>("GetVersionCode");
        }
        
        return 1;
    }

    public string GetChannelID()
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return "unknown";
        }
        if (Content != null)
        {
            return Content.Call<string>("GetChannelID");
        }
        
        return "unknown";
    }

    public void SetPayChannelID(int _Paychannel)
    {
        if (GameRunningData.m_pIns.m_bIsUnityVer)
        {
            return;
        }
        if (Content != null)
        {
            Content.Call("SetPayChannelID", _Paychannel);
        }
    }

    /// <summary>
    /// Unlike the getters above, this method and the loading and share calls below ignore the Unity
    /// build flag and depend only on the activity; with no activity this returns false.
    /// </summary>
    public bool ShowAllShareBtn()
    {
        if (Content != null)
        {
            return Content.Call<bool>("ShowAllShare");
        }
        return false;
    }

    public void ShowBaiduPause()
    {
        if (Content != null)
        {
            Content.Call("ShowBaiduPause");
        }
    }

    public void BZLoading()
    {
        if (Content != null)
        {
            Content.Call("BZLoading");
        }
    }

    public void YKLoading()
    {
        if (Content != null)
        {
            Content.Call("YKLoading");
        }
    }

    public void ChangeNum()
    {
        if (Content != null)
        {
            Content.Call("ChangeNum");
        }
    }

    public void ShareWeixinCIRCLE()
    {
        if (Content != null)
        {
            Content.Call("ShareWeixinCIRCLE");
        }
    }

    public void ShareWeixin()
    {
        if(Content != null)
        {
            Content.Call("ShareWeixin");
        }
    }

    public void ShareQQZone()
    {
        if (Content != null)
        {
            Content.Call("ShareQQZone");
        }
    }

    public void ShareSina()
    {
        if (Content != null)
        {
            Content.Call("ShareSina");
        }
    }

    public void ShareTencentWB()
    {
        if (Content != null)
        {
            Content.Call("ShareTencentWB");
        }
    }

    /// <summary>
    /// Splits the raw result on ';' and reads the second field. "-1" is recorded as a cancel with
    /// item "7"; anything else is recorded as a failure with that code and item "10", labelled with
    /// the item name. For "FAIL;-1;5" the cancel branch runs, and a string with fewer than two
    /// fields records nothing.
    /// </summary>
    public override void CollectInfoForPayment(string result, PayItem _payItem)
    {
        string[] temp = result.Split(';');
        if (temp.Length < 2)
        {
            return;
        }
        if (temp[1] == "-1")
        {
            CollectInfoManager.instance.PayCancel();
            CollectInfoManager.instance.OnSelfItem("7", string.Empty);
        }
        else
        {
            CollectInfoManager.instance.PayFailed(temp[1]);
            CollectInfoManager.instance.OnSelfItem("10", _payItem.name);
        }
    }

    /// <summary>
    /// Sends the current account UID to the native side.
    /// </summary>
    public void UserIdInit()
    {
        if (Content != null)
        {
            Content.Call("UserIdInit", UserAccount.Instance.UID);
        }
    }

    /// <summary>
    /// Forwards the used and gained item names and counts, all as strings, unchanged to the native
    /// onUseItem.
    /// </summary>
    public void onUseItem(string _useItemName, string _useItemNum, string _getItemName, string _getItemNum)
    {
        if (Content != null)
        {
            Content.Call("onUseItem", _useItemName, _useItemNum, _getItemName, _getItemNum);
        }
    }

    public void SetPushTime(string _str)
    {
        if (Content != null)
        {
            Content.Call("SetPushTime", _str);
        }
    }

    /// <summary>
    /// Passes the id and label straight through to the native method of the same name.
    /// </summary>
    public void onSelfItem(string _id,string _label)
    {
        if (Content != null)
        {
            Content.Call("onSelfItem", _id,_label);
        }
    }

    public void onSelfItemOnce(string _id, string _label)
    {
        if (Content != null)
        {
            Content.Call("onSelfItemOnce", _id, _label);
        }
    }

}
