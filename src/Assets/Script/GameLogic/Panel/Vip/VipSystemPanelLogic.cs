/*
 * Shows the VIP information panel and starts upgrade purchases. Each time it is enabled, it reads
 * the current VIP level and sets the logo sprite and the daily count labels. It also shows the one
 * effect and award group for that level, picks a tip object and sets up the buy button. Buying
 * asks PayManager for a purchase item chosen by level. m_bIsVipInfoPanel is set while the panel is
 * enabled or its buy button is used, and cleared on close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VipSystemPanelLogic : BaseWin
{
    /// <summary>
    /// Assigned in Awake, so it is null until this panel has woken.
    /// </summary>
    public static VipSystemPanelLogic m_pIns = null;

    /// <summary>
    /// VIPINFO 图片
    /// </summary>
    public UISprite ViplevelLogoSprite;

    /// <summary>
    /// VIpInfo金币数量
    /// </summary>
    public UILabel[] VipEverydayGetNums;
    /// <summary>
    /// 特效物体组
    /// </summary>
    public GameObject[] VIpEffect_Objs;
    /// <summary>
    /// VipInfo 人物group
    /// </summary>
    public GameObject[] VIpAward_Objs;

    /// <summary>
    /// 购买按钮上的倒计时
    /// </summary>
    public UILabel BtnDec_Text;
    /// <summary>
    /// 购买按钮文字
    /// </summary>
    public UILabel BtnText;
    public UISprite BtnBg;
    /// <summary>
    /// 标记当前处于VIPINFOPANNEL 界面逻辑影响GAMEOVER
    /// </summary>
    public bool m_bIsVipInfoPanel = false;

    public GameObject GoldVipTipObj;
    public GameObject NomalTipObj;
    void Awake()
    {
        m_pIns = this;
    }
    void Start()
    {
       
    }

    private IDictionary<int, string> ViplevelTagMap;
    public VipSystemPanelLogic()
    {
        // Levels 2 and 3 share the diamond icon. A level outside 0 to 3 makes the lookup in
        // OnEnter throw KeyNotFoundException.
        ViplevelTagMap = new Dictionary<int, string>
        {
            {0,"Icon_Gold Vip"},
            {1,"Icon_Platinum Vip"},
            {2,"Icon_Diamonds Vip"},
            {3,"Icon_Diamonds Vip"}
        };
    }
    public void OnEnter()
    {
        GoldVipTipObj.SetActive(false);
        NomalTipObj.SetActive(false);


        int curLevel = Singleton<VipRunningData>.Instance.CurVipLevel;
        ViplevelLogoSprite.spriteName = ViplevelTagMap[curLevel];

        for (int i = 0; i < VipEverydayGetNums.Length; i++)
        {
            // Shows the next level's number, capped at 3. For example, level 0 shows 1, level 2
            // shows 3 and level 3 shows 3.
            VipEverydayGetNums[i].SetText(curLevel >= 3 ? curLevel :(curLevel+1));
        }
        if (curLevel==0)
        {
            // At level 0, the gold tip appears only while the fourth cloth of suit 8 is still
            // locked. Otherwise the normal tip shows.
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(8, CLOTH_INDEX_TYPE.FOURTH))
            {
                GoldVipTipObj.SetActive(true);
            }
            else
            {
                NomalTipObj.SetActive(true);
            }
        }
        else
        {
            NomalTipObj.SetActive(true);
        }
        
        for (int i = 0; i < VIpEffect_Objs.Length; i++)
        {
            VIpEffect_Objs[i].SetActive(false);
        }
        // Both arrays are indexed by level, so each needs at least curLevel+1 entries.
        VIpEffect_Objs[curLevel].SetActive(true);

        for (int i = 0; i < VIpAward_Objs.Length; i++)
        {
            VIpAward_Objs[i].SetActive(false);
        }
        VIpAward_Objs[curLevel].SetActive(true);

        InitBtnAndTip(curLevel);
    }
    void OnEnable()
    {
        OnEnter();
        m_bIsVipInfoPanel = true;
    }
    void OnDisable()
    {
        m_bIsVipInfoPanel = false;
    }
    void InitBtnAndTip(int _vipLevel)
    {
        // Levels 0 to 2 get the same price and buy text. Any higher level hides the price and
        // button background and shows the top-level text.
        if (_vipLevel == 0)
        {
            BtnDec_Text.SetText("仅需6元");
            BtnText.SetText("购 买");
        }
        else if (_vipLevel == 1)
        {
            BtnDec_Text.SetText("仅需6元");
            BtnText.SetText("购 买");
        }
        else if (_vipLevel == 2)
        {
            BtnDec_Text.SetText("仅需6元");
            BtnText.SetText("购 买");
        }
        else
        {
            BtnDec_Text.gameObject.SetActive(false);
            BtnBg.enabled = false;
            BtnText.SetText("顶 级");
        }
    }

    //-----------------Invoke region begin --------------------//
    public void Invoke_Buy()
    {
        // At the top level, presses are ignored and no sound plays.
        if (Singleton<VipRunningData>.Instance.IsMaxVipLevel)
            return;
        BuyVip();
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    
    /// <summary>
    /// vipinfo界面购买按钮
    /// </summary>
    public void Invoke_InVipInfoPannelBuy()
    {
        if (Singleton<VipRunningData>.Instance.IsMaxVipLevel)
            return;
        // Marks the info panel as active before the purchase starts.
        m_bIsVipInfoPanel = true;
        BuyVip();
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_CloseVipinfoPanel()
    {
        // Returns to the previous panel before clearing the flag.
        UILogic.m_pIns.BringLastPanelIn();
        m_bIsVipInfoPanel = false;
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    //-----------------Invoke region end--------------------//

    public void BuyVip()
    {
        // Each level maps to its own purchase item: 0 to Item31, 1 to Item32 and 2 to Item33. Any
        // other level only logs an error.
        switch (Singleton<VipRunningData>.Instance.CurVipLevel)
        {
            case 0:
                PayManager.m_pIns.callPluginPurchase(PayType.Item31);
                break;
            case 1:
                PayManager.m_pIns.callPluginPurchase(PayType.Item32);
                break;
            case 2:
                PayManager.m_pIns.callPluginPurchase(PayType.Item33);
                break;
            default:
                Debug.LogError("vip Upgrade Error!!!");
                break;
        }
    }

}
