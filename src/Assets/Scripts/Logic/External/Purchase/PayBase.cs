/*
 * Defines the purchasable item record and the channel base class. A channel fills itemList in
 * InitData, which the constructor calls. Lookups by PayType or int search that list by each item's
 * index, while PurchaseSuccess searches it by id. PaySMSBase adds an Android activity handle
 * obtained in InitPlugin and skips its calls into the activity when that handle is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// index holds the PayType value used for lookup and id the channel's product id; orderId is set
/// per purchase and cleared once its result is processed.
/// </summary>
public class PayItem
{
    public int index = -1;
    public string id = string.Empty;
    public double cash = 0;
    public string name = string.Empty;
    public int[] others;
    public int amount = 1;
    public string orderId = string.Empty;

    public PayItem(int _index, string _id, string _name, double _cash, params int[] _others)
    {
        index = _index;
        id = _id;
        cash = _cash;
        name = _name;
        amount = 1;
        // With no extra arguments, params yields an empty array here, not null.
        others = _others;
    }

    /// <summary>
    /// Joins the local time to the second, an underscore and a random integer from 100 to 999999,
    /// because the int Range excludes its upper bound.
    /// </summary>
    public void CreateOrderID()
    {
        orderId = string.Empty + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100, 1000000);
    }

    public string Description()
    {
        return string.Format("<PayItem> id: {0}, name: {1}, cash: {2}, amount: {3}", id, name, cash, amount);
    }
}

/// <summary>
/// 此类作为多平台支付封装的父类
/// the base class of payment channel
/// </summary>
public class PayBase
{
    public List<PayItem> itemList;
	public bool billingSupported;
    public string channelName = "UnKnown";

    /// <summary>
    /// Both indexers search linearly on index and return the first match, or null when none
    /// matches; the enum version only casts the PayType.
    /// </summary>
    public PayItem this[PayType _payType]
    {
        get 
        {
            for (int i = 0; i < itemList.Count; i++ )
            {
                if (itemList[i].index == (int)_payType)
                {
                    return itemList[i];
                }
            }
            return null;
        }
        private set { }
    }

    public PayItem this[int _payTypeIndex]
    {
        get
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].index == _payTypeIndex)
                {
                    return itemList[i];
                }
            }
            return null;
        }
        private set { }
    }

    /// <summary>
    /// Calling the virtual InitData here runs the subclass override during base construction,
    /// before any subclass constructor body.
    /// </summary>
    public PayBase()
    {
        InitData();
    }

    public virtual void InitData()
    {}

    /// <summary>
    /// Copies every item's product id into a new array in list order.
    /// </summary>
    public string[] ProductSkus
    {
        get 
        {
            string[] tempArr = new string[itemList.Count];
            for (int i = 0; i < itemList.Count; i++ )
            {
                tempArr[i] = itemList[i].id;
            }
            return tempArr;
        }
    }

    public virtual void InitPlugin()
    { }

    public virtual void InitPlugin(string _receiverName, string _receiveMethod)
    { }
 
	/// <summary>
	/// By default returns the billingSupported flag, which PGIAPManager sets to true after
	/// InitPlugin.
	/// </summary>
	public virtual bool canMakePayments()
	{
        return billingSupported;
	}

    public virtual void QueryInventory()
    { }

    public virtual void Buy(PayItem _item)
    { }

    /// <summary>
    /// Channels that do not override this log an error when handed a failed result.
    /// </summary>
    public virtual void CollectInfoForPayment(string result, PayItem _payItem)
    {
        UnityEngine.Debug.LogError("PayChannel error!");
    }
}

public class PaySMSBase : PayBase
{
    protected string receiverName;
    protected string receiveMethod;

    private AndroidJavaClass _agent;
    private AndroidJavaObject _content;

    public PaySMSBase() { }

    public AndroidJavaClass Agent
    {
        get
        {
            return _agent;
        }
    }
    public AndroidJavaObject Content
    {
        get
        {
            return _content;
        }
    }
	
    /// <summary>
    /// Resolves the current Android activity through UnityPlayer. Any exception is swallowed and
    /// leaves Content null, and every Content call in this class and in PayThreeNet is guarded by a
    /// null check.
    /// </summary>
    public override void InitPlugin(string _receiverName, string _receiveMethod)
    {
        receiverName = _receiverName;
        receiveMethod = _receiveMethod;
        try
        {
            _agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _content = _agent.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Passes the product id, a count of 1 and the user's UID to the activity's Billing method; the
    /// log line runs even without an activity.
    /// </summary>
    public override void Buy(PayItem _item)
    {
        if (Content != null)
        {
            Content.Call("Billing", _item.id, 1, UserAccount.Instance.UID);
        }
        Debug.Log("PaySMSBase Buy: itemID= " + _item.id);
    }
}
