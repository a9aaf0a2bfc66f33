/*
 * Runs in-app purchases as a persistent singleton. Awake picks a channel object (PayThreeNet or
 * PayApple) and routes its native result messages back to SMSPurchaseResult. BuyItemTrigger checks
 * the product and billing support, stores the pending index and per-purchase callbacks, then asks
 * the channel to buy. Every result path (SMSPurchaseResult, PurchaseSuccess, PurchaseFailed or
 * debug mode) ends in PurchaseResultProc, which fires callbacks and static events and then clears
 * the pending state. One purchase is tracked at a time, and Update raises a timeout event while it
 * is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Selects which PayBase subclass InitSMSPayChannel creates; PC_GOOGLE_PLAY instead sends Init to
/// InitGooglePayChannel, which this class does not override.
/// </summary>
public enum PAY_CHANNEL
{
    PC_GOOGLE_PLAY,     
    PC_THREENET,        
    PC_APPLE,           
}


public class PGIAPManager : PGIAPManagerBase
{
    public static PGIAPManager sharedInstance;
    public PAY_CHANNEL payChannel;
    /// <summary>
    /// When set, canMakePayments passes and BuyItemTrigger settles at once through
    /// PurchaseResultProc without calling the channel, as a failure if debugIsFailed is also set.
    /// </summary>
    public bool debugMode = false;
    public bool debugIsFailed = false;
    public DB_ENV dbEnv;
    /// <summary>
    /// Checked once in Awake; when true, all PlayerPrefs are wiped before the channel is
    /// initialised.
    /// </summary>
    public bool clearData = false;

    public static event EventResultWithPayItem OnCannotPay;
    public static event EventResultWithPayItem OnBillingStart;
    public static event EventResultWithPayItemResult OnBillingFinished;
    public static event EventResultNoParam  OnBillingTimeOut;
    public static event EventResult OnRestoreFinished;
    
    /// <summary>
    /// Static map from product id to a callback run on every result for that product, in addition
    /// to the per-purchase callbacks; it is created on first add and dropped by
    /// ClearRestoreCallback.
    /// </summary>
    static Dictionary<string, EventResultWithPayItem> restoreCallBackDict;
    private EventResultWithPayItem successCallBack = null;
    private EventResultWithPayItem failedCallBack = null;
    public PayBase payInfo = null;
    /// <summary>
    /// PayType value of the pending purchase, or -1 when none is pending; Update's timeout timer
    /// only runs while it is not -1.
    /// </summary>
    private int currentPurchaseIndex = -1;
    private float currentBuyTime = 0.0f;

    /// <summary>
    /// Method name handed to the native plugin so it can send results to this GameObject by Unity
    /// message; it must match SMSPurchaseResult.
    /// </summary>
    private string smsCallResultMethodName = "SMSPurchaseResult";
  

    #region Google Apple 平台差异化部分

    /// <summary>
    /// Overwritten by PayThreeNet.InitPlugin with the value the native side reports.
    /// </summary>
    public int MobileType = 1;// 1：Andorid；2：ios

    public override void InitApplePayChannel()
    {
    }

    public void Restore()
    {

    }

    /// <summary>
    /// Clears the pending index, which stops the timeout timer, and forwards the outcome to the
    /// options panel.
    /// </summary>
    public void RestoreResult(bool _isSuccess)
    {
        currentPurchaseIndex = -1;
        Debug.Log("RestoreResult>>>>>>>>>>>>" + _isSuccess + ", " + Time.time);
        
        OptionPanelLogic.m_pIns.OnRestoreFinished(_isSuccess);
        
        
    }

    /// <summary>
    /// Ignores an empty id or a null callback; if the id is already registered, the first callback
    /// is kept and the new one is dropped.
    /// </summary>
    public void AddRestoreProductCallback(string productId, EventResultWithPayItem callback)
    {
        if (productId == string.Empty || callback == null)
        {
            Debug.Log("AddRestoreProductCallback:productId or callback is null.");
            return;
        }

        if (restoreCallBackDict == null)
        {
            restoreCallBackDict = new Dictionary<string, EventResultWithPayItem>();
        }
        if (!restoreCallBackDict.ContainsKey(productId))
        {
            restoreCallBackDict.Add(productId, callback);
            Debug.Log("Add Restore Product Callback :" + productId);
        }
    }

    public void ClearRestoreCallback()
    {
        if(restoreCallBackDict != null)
        {
            restoreCallBackDict.Clear();
            restoreCallBackDict = null;
        }
    }

    /// <summary>
    /// Only PC_THREENET and PC_APPLE create a channel; otherwise payInfo stays null and nothing is
    /// initialised. SetBillingSupported(true) runs after InitPlugin, so billingSupported ends true
    /// whatever InitPlugin set.
    /// </summary>
    public override void InitSMSPayChannel()
    {
        switch (payChannel)
        {
            case PAY_CHANNEL.PC_THREENET:
                payInfo = new PayThreeNet();
                break;
            case PAY_CHANNEL.PC_APPLE:
                payInfo = new PayApple();
                break;
        }
        if (payInfo != null)
        {
            payInfo.InitPlugin(this.gameObject.name, smsCallResultMethodName);
            SetBillingSupported(true);
        }
    }

    /// <summary>
    /// Parses a semicolon-separated result: the third field is the item's PayType index, and a
    /// leading "SUCCESS" marks success. For "SUCCESS;0;5", item 5 settles as bought. With any other
    /// prefix, the channel's CollectInfoForPayment gets the string first, then item 5 settles as
    /// failed. An empty or null string, or no channel, reports failure with no product.
    /// </summary>
    public void SMSPurchaseResult(string result)
    {
        Debug.Log("Unity PurchaseResult:" + result + ",currentPurchaseIndex:" + currentPurchaseIndex);
        if (payInfo == null || result == null || result == string.Empty)
        {
            Debug.Log("SMSPurchaseResult  payInfo is null.");
            PurchaseResultProc(false, null);
            return;
        }
        currentPurchaseIndex = int.Parse(result.Split(';')[2]);
        if (!result.StartsWith("SUCCESS"))
        {
            payInfo.CollectInfoForPayment(result, payInfo[currentPurchaseIndex]);
        }
        PurchaseResultProc(result.StartsWith("SUCCESS"), payInfo[currentPurchaseIndex]);
    }

    /// <summary>
    /// Sets the singleton before Init, because PayThreeNet.InitPlugin writes MobileType through
    /// sharedInstance; the object survives scene loads.
    /// </summary>
    private void Awake()
    {
        sharedInstance = this;
        DontDestroyOnLoad(this.gameObject);
        if (clearData)
        {
            PlayerPrefs.DeleteAll();
        }
        Init();
    }

    private void Init()
    {
        if(payChannel == PAY_CHANNEL.PC_GOOGLE_PLAY)
        {
            InitGooglePayChannel();
        }
        else
        {
            InitSMSPayChannel();
        }
    }

    public void QueryInventory()
    {
        if (payInfo != null)
        {
            payInfo.QueryInventory();
        }
        else
        {
            Debug.Log(this.gameObject.name + ">>>>> payInfo is null!");
        }
    }

    public void SetBillingSupported(bool _support)
    {
        payInfo.billingSupported = _support;
    }

    /// <summary>
    /// Debug mode returns true without asking the channel or firing OnCannotPay. Otherwise it uses
    /// the channel's answer, or false when there is no channel, and fires OnCannotPay on each
    /// refusal.
    /// </summary>
    public bool canMakePayments(PayItem product)
    {
        if(debugMode)
        {
            return true;
        }
		bool isCanPayment = false;
        if(payInfo != null)
        {
            isCanPayment = payInfo.canMakePayments();
        }
		else {
			Debug.Log ("payInfo is null    ++++++++++++++++++++++++++++++++++++");
		}

        if (!isCanPayment && OnCannotPay != null)
        {
            OnCannotPay(product);
        }

        return isCanPayment;
    }

    /// <summary>
    /// Only drops the pending index, which halts the timeout timer; the stored callbacks stay until
    /// PurchaseResultProc or the next BuyItemTrigger replaces them.
    /// </summary>
    public void CancelBuy()
    {
        currentPurchaseIndex = -1;
    }

    public string GetChannelName()
    {
        return payInfo.channelName;
    }

    /// <summary>
    /// Each early exit (no channel, unknown index, payment refused) calls failed with null and
    /// leaves any pending state untouched. Past the checks, it stamps a fresh order id and records
    /// the index and both callbacks, replacing those of any earlier pending purchase. It then
    /// raises OnBillingStart before buying; in debug mode the result is delivered synchronously
    /// instead.
    /// </summary>
    public void BuyItemTrigger(int typeIndex, EventResultWithPayItem success = null,EventResultWithPayItem failed = null)
    {
        if (payInfo == null)
        {
            Debug.Log("payInfo is null");
            if(failed != null)
            {
                failed(null);
            }
            return;
        }

        PayItem product = payInfo[typeIndex];
        if (product == null)
        {
            Debug.Log("BuyItemTrigger: typeIndex=" + typeIndex + ", product is null.");
            if (failed != null)
            {
                failed(null);
            }
            return;
        }

        if (!canMakePayments(product))
        {
            Debug.Log("BuyItemTrigger : can't payment!");
            if (failed != null)
            {
                failed(null);
            }
            return;
        }

        product.CreateOrderID();
        currentPurchaseIndex = typeIndex;
        successCallBack = success;
        failedCallBack = failed;
        if(OnBillingStart != null)
        {
            OnBillingStart(product);
        }
        if (debugMode)
        {
            if (debugIsFailed)
            {
                PurchaseResultProc(false, product);
            }
            else
            {
                PurchaseResultProc(true, product);
            }
            return;
        }
        payInfo.Buy(product);
    }

    /// <summary>
    /// Finds the first item whose id equals productId; tmpItem is reset on each miss, so it is
    /// non-null after the loop only on a match. An unknown id falls back to PurchaseFailed, which
    /// reports the item at the pending index as failed.
    /// </summary>
    public void PurchaseSuccess(string productId)
    {
        if (productId == string.Empty || payInfo == null)
        {
            Debug.Log("PurchaseSuccess productId:" + productId + ", payInfo:" + payInfo);
            PurchaseResultProc(false, null);
            return;
        }

        PayItem tmpItem = null;
        for (int i = 0; i < payInfo.itemList.Count; i++ )
        {
            tmpItem = payInfo.itemList[i];
            if(tmpItem != null && tmpItem.id != string.Empty && tmpItem.id.Equals(productId))
            {
                break;
            }
            tmpItem = null;
        }

        if (tmpItem != null)
        {
            PurchaseResultProc(true, tmpItem);
        }
        else
        {
            PurchaseFailed();
        }
    }

    /// <summary>
    /// If the pending index matches no item, product is null and PurchaseResultProc calls only the
    /// failure callback, passing null.
    /// </summary>
    public void PurchaseFailed()
    {
        if (payInfo == null)
        {
            Debug.Log("PurchaseFailed  payInfo is null.");
            PurchaseResultProc(false, null);
            return;
        }
        PayItem product = payInfo[currentPurchaseIndex];
        Debug.Log("PurchaseFailed: currentPurchaseIndex:" + currentPurchaseIndex);
        PurchaseResultProc(false, product);
    }

    /// <summary>
    /// With a product, the callback for the outcome runs only when both the success and failure
    /// callbacks were supplied. OnBillingFinished and any restore callback for the product id run
    /// regardless of outcome, and the order id is cleared. With no product, only the failure
    /// callback runs, with null. In every case the pending index and both callbacks are reset, so a
    /// later result with no new BuyItemTrigger reaches only the events and restore callbacks.
    /// </summary>
    public void PurchaseResultProc(bool result, PayItem product)
    {
        if (product != null)
        {
            if (successCallBack != null && failedCallBack != null)
            {
                if (result)
                {
                    successCallBack(product);
                }
                else
                {
                    failedCallBack(product);
                }
            }
            if (OnBillingFinished != null)
            {
                OnBillingFinished(product, result);
            }

            if (restoreCallBackDict != null && restoreCallBackDict.ContainsKey(product.id))
            {
                Debug.Log(">>>>>>PurchaseResultProc restoreCallBackDict:" + result + ",product:" + product.id);
                EventResultWithPayItem callBack = restoreCallBackDict[product.id];
                if(callBack != null)
                {
                    callBack(product);
                }
            }
            product.orderId = string.Empty;
        }
        else
        {
            if(failedCallBack != null)
            {
                failedCallBack(null);
            }
            Debug.Log("Unity PurchaseResult:" + result + ",product is null!");
        }

        currentPurchaseIndex = -1;
        successCallBack = null;
        failedCallBack = null;
    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// While a purchase is pending, adds frame time and raises OnBillingTimeOut each time the count
    /// reaches 600 seconds (10 * 60), then restarts the count.
    /// </summary>
    void Update()
    {
        if(currentPurchaseIndex != -1)
        {
            currentBuyTime += Time.deltaTime;
            if(currentBuyTime >= 10 * 60.0f)
            {
                if(OnBillingTimeOut != null)
                {
                    OnBillingTimeOut();
                }
                currentBuyTime = 0.0f;
            }
        }
    }
    #endregion
}
