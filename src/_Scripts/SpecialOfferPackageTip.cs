/*
 * Special offer package popup. ShowSpecialOfferPackage either shows the offer, in a revive or
 * normal layout, or goes straight to purchase. GetSpecialOfferPackage switches the popup to its
 * "received" state and records the purchase persistently. Closing restores the offer state and
 * runs the stored callback once.
 */
using System;
using UnityEngine;

public class SpecialOfferPackageTip : MonoBehaviour
{
    public GameObject[] ReviveShow;

    public GameObject[] NormalShow;

    /// <summary>
    ///     购买弹出动画
    /// </summary>
    public TweenScale SpecialOfferTween;
    public GameObject[] SpecialOfferPackageGet;
    /// <summary>
    /// Set by GetSpecialOfferPackage and run once when the popup is closed.
    /// </summary>
    public Action callBack;

    /// <summary>
    ///     特邀弹框成功时图标，1图标为币，0为棒棒
    /// </summary>
    public UISprite CostSpr;

    /// <summary>
    ///     特邀礼包弹框货币
    /// </summary>
    public UILabel RMBNumber;

    /// <summary>
    ///     是否是在复活弹窗内显示
    /// </summary>
    public void ShowSpecialOfferPackage(bool _isReviver = false)
    {
        // When enableGameWin is false, no popup appears and the purchase starts at once; the sound
        // plays in both cases.
        if (GameUIController.m_pIns.enableGameWin)
        {
            for (int i = 0; i < ReviveShow.Length; i++)
            {
                // Revive-only objects show when opened from the revive popup, and normal objects
                // show otherwise.
                ReviveShow[i].SetActive(_isReviver);
            }

            for (int i = 0; i < NormalShow.Length; i++)
            {
                NormalShow[i].SetActive(!_isReviver);
            }

            gameObject.SetActive(true);
            // Resetting before playing restarts the scale-in animation on every open.
            SpecialOfferTween.ResetToBeginning();
            SpecialOfferTween.PlayForward();
        }
        else
        {
            PayManager.m_pIns.Invoke_BuySpecialOfferPackage(null);
        }

        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    public void GetSpecialOfferPackage(Action _callBack = null)
    {
        callBack = _callBack;
        gameObject.SetActive(true);
        // Element 1 is the "received" view and element 0 the offer view; closing swaps them back.
        SpecialOfferPackageGet[0].SetActive(false);
        SpecialOfferPackageGet[1].SetActive(true);
        SpecialOfferTween.ResetToBeginning();
        SpecialOfferTween.PlayForward();
        SoundController.m_pIns.PlaySoundByName("LevelUp");
        PopPackageLogic.m_pIns.haveBuySpecialOfferPackage = 1;
        // Persisting this flag stops ResurrectTip from offering the 0.1 package again.
        LocalInfoLogic.m_pIns.SetInt("HaveBuySpecialOfferPackage", 1);
    }

    public void Invoke_CloseSpecialOfferPackage()
    {
        SpecialOfferPackageGet[0].SetActive(true);
        SpecialOfferPackageGet[1].SetActive(false);
        gameObject.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
        // The callback is cleared before the nested close, so that second call stops at this check
        // and the analytics event is sent once.
        if (callBack != null)
        {
            callBack();
            callBack = null;
            Invoke_CloseSpecialOfferPackage();
            CollectInfoManager.instance.SimpleEvent("Fuhuo_0.1");
        }
    }

    /// <summary>
    ///     购买特邀礼包
    /// </summary>
    public void Invoke_BuySpecialOfferPackage()
    {
        PayManager.m_pIns.Invoke_BuySpecialOfferPackage(null);
    }

    private void Start()
    {
        updateShow();
    }

    private void updateShow()
    {
    }
}
