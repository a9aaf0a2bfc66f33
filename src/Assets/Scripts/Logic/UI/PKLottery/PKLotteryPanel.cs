/*
 * Runs the ticket lottery screen. It switches between copper, silver and gold wheels, spends a
 * ticket (or buys one with currency), asks the server for the result and plays the spin. While a
 * draw is running, bInPKLottery blocks every button through CanClick. A draw waits for two things,
 * the server reply in pkLotterySuccess and a minimum spin time counted in Update; whichever comes
 * last calls lotteryOnce, which reveals the prize at the server's index and opens the buttons
 * again. Ticket labels are refreshed directly and through PKLotteryManager events subscribed in
 * Awake.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PKLotteryPanel : BaseWin
{
    /// <summary>
    /// Set in Awake, so it points to the most recently woken panel.
    /// </summary>
    public static PKLotteryPanel m_pIns = null;
    [SerializeField]
    private PKLotteryView curLotteryView;
    /// <summary>
    /// Stays null until a switch method shows a wheel; Invoke_Lottery and Invoke_GetTicket read it,
    /// so a wheel must be shown first.
    /// </summary>
    private Wheel curWheel;

    public UISprite[] TitleSpr;
    public UILabel[] GoldenTxt;
    public UISprite TurntableBigSpr;
    public UISprite TurntableSmallSpr;
    public UISprite TurntableArrow;
    public UILabel LotteryDesc;
    public UISprite LotteryDescSpr;
    public UISprite TicketPic;

    private bool bInPKLottery = false;

    private float timer = 0.0f;
    /// <summary>
    /// Minimum spin time in seconds before a prize can be revealed.
    /// </summary>
    private float minLotteryTime = 4f;
    /// <summary>
    /// False while the minimum spin time is still running; Update sets it back to true.
    /// </summary>
    private bool lotterEnoughTime = true;
    /// <summary>
    /// True when the server result came in before the spin time ran out, so Update must reveal it
    /// once the time is up.
    /// </summary>
    private bool lotterSlowDown = false;

    private int tIndex = 0;    //奖品Index
    public UILabel TotalLerreryTxt;
    public UISprite LerreryIcon;
    public UILabel TotalGemsTxt;
    public UILabel RemainTxt;

    private static readonly IDictionary<TICKET_TYPE, string> lotteryIconMap = new Dictionary<TICKET_TYPE, string>()
    {
        { TICKET_TYPE.Au, "Icon_Gold" },
        { TICKET_TYPE.Ag, "Icon_Silver" },
        { TICKET_TYPE.Cu, "Icon_Copper" },
    };

    private AudioSource slotAS;

    public UILabel NeedDesc;
    public UILabel NeedCandyNumber;
    public UILabel NeedCandyNumberBtn;
    public GameObject NeedUseCandyPop;
    /// <summary>
    /// Makes a ticket shortage a two-step action: the first shortage only opens the popup, and
    /// confirming it runs the draw again, which then buys a ticket.
    /// </summary>
    private bool haveShowPop;

    void Awake()
    {
        m_pIns = this;
        slotAS = gameObject.GetComponent<AudioSource>();
        // These manager events push new total and remaining ticket counts into the labels while
        // the panel is alive.
        PKLotteryManager.OnPKAllChangeEvent += updateLotteryAll;
        PKLotteryManager.OnPKAllowedChangeEvent += updateLotteryAllowed;
    }

    //刷新游戏界面显示
    private void showLotteryView(Wheel _wheel, bool _forceRefresh = false)
    {
        // A forced refresh rebuilds the wheel even for the same ticket type; lotteryOnce uses it
        // after an entity prize's stock drops. Otherwise the wheel is rebuilt only when the ticket
        // type changes, so clicking the current tab again keeps the view as it is.
        if (_forceRefresh)
        {
            curLotteryView.Init(_wheel);
            curWheel = _wheel;
        }
        else if (curWheel == null || curWheel.CurTicketType != _wheel.CurTicketType)
        {
            curLotteryView.Init(_wheel);
            curWheel = _wheel;
        }
    }

    public void Invoke_SwitchCuLottery()
    {
        if (!CanClick)
        {
            return;
        }

        showLotteryView(PKLotteryManager.Instance.WheelMap[TICKET_TYPE.Cu]);
        // Tab indices are 0 gold, 1 silver, 2 copper, matching the order of TitleSpr and
        // GoldenTxt.
        updateTitle(2);
        TurntableBigSpr.spriteName = "UI_Turntable Copper";
        TurntableSmallSpr.spriteName = "UI_Pointer Copper";
        TurntableArrow.spriteName = "UI_Arrow Copper";
        updateLotteryNumber(TICKET_TYPE.Cu);
        LotteryDesc.SetText("参加普通的运动会获得");
        NeedDesc.SetText("奖券不足，参加普通的运动会获得奖券");
        LotteryDescSpr.spriteName = "Icon_Copper";
        TicketPic.spriteName = "Icon_Copper";
    }

    public void Invoke_SwitchAgLottery()
    {
        if (!CanClick)
        {
            return;
        }

        showLotteryView(PKLotteryManager.Instance.WheelMap[TICKET_TYPE.Ag]);
        updateTitle(1);
        TurntableBigSpr.spriteName = "UI_Turntable Silver";
        TurntableSmallSpr.spriteName = "UI_Pointer Silver";
        TurntableArrow.spriteName = "UI_Arrow Silver";
        updateLotteryNumber(TICKET_TYPE.Ag);
        LotteryDesc.SetText("参加困难的长跑获得");
        NeedDesc.SetText("奖券不足，参加困难的长跑获得奖券");
        LotteryDescSpr.spriteName = "Icon_Silver";
        TicketPic.spriteName = "Icon_Silver";
    }

    public void Invoke_SwitchAuLottery()
    {
        if (!CanClick)
        {
            return;
        }

        showLotteryView(PKLotteryManager.Instance.WheelMap[TICKET_TYPE.Au]);
        updateTitle(0);
        TurntableBigSpr.spriteName = "UI_Turntable Gold";
        TurntableSmallSpr.spriteName = "UI_Pointer Gold";
        TurntableArrow.spriteName = "UI_Arrow Gold";
        updateLotteryNumber(TICKET_TYPE.Au);
        LotteryDesc.SetText("参加地狱的马拉松获得");
        NeedDesc.SetText("奖券不足，参加地狱的马拉松获得奖券");
        LotteryDescSpr.spriteName = "Icon_Gold";
        TicketPic.spriteName = "Icon_Gold";
    }

    /// <summary>
    /// Resets every tab to the raised look, then highlights only _index. TitleSpr and GoldenTxt
    /// must have the same length, and _index must lie within it.
    /// </summary>
    private void updateTitle(int _index)
    {
        for (int i = 0; i < TitleSpr.Length; i++)
        {
            TitleSpr[i].spriteName = "UI_Up";
            TitleSpr[i].transform.GetComponent<NGUIButton>().normalSprite = "UI_Up";
            GoldenTxt[i].color = new Color(0f, 0.078f, 0.17f);
            GoldenTxt[i].effectStyle = UILabel.Effect.None;
        }
        TitleSpr[_index].spriteName = "UI_Down";
        TitleSpr[_index].transform.GetComponent<NGUIButton>().normalSprite = "UI_Down";
        GoldenTxt[_index].color = new Color(1f, 1f, 1f);
        GoldenTxt[_index].effectStyle = UILabel.Effect.Outline;
    }

    /// <summary>
    /// Sets the busy flags before checking the ticket, and each branch that does not start a spin
    /// restores them. The check result means: greater than 0, a ticket is available; -1, out of
    /// tickets and the buy path runs; any other value shows the count failure. Setting
    /// lotterEnoughTime to false starts the spin timer in Update.
    /// </summary>
    public void Invoke_Lottery()
    {
        if (!CanClick)
        {
            return;
        }
        else
        {
            bInPKLottery = true;
            lotterEnoughTime = false;
            lotterSlowDown = false;
        }

        int bRes = PKLotteryManager.Instance.CanPKLotteryOnce(curWheel.CurTicketType);
        if (bRes > 0)
        {
            updateLotteryNumber(curWheel.CurTicketType);
            curLotteryView.LotteryBegin();
            playStartLotterySound();
            CollectInfo(curWheel.CurTicketType);
            ServerLogic.Instance.PKLottery(UserAccount.Instance.UID, curWheel.CurTicketType, PKActivityManager.Instance.CurSeasonInfo.SeasonID, pkLotterySuccess, pkLotteryFail);
        }
        else if (bRes == -1)
        {
            // The first shortage only opens the popup and unlocks the buttons. Invoke_PopOKBtn
            // calls back in with haveShowPop true and continues to the purchase below.
            if (!haveShowPop)
            {
                showNeedTicketPop();
                bInPKLottery = false;
                lotterEnoughTime = true;
                return;
            }
            haveShowPop = false;
            // Buying deducts the ticket price, adds one ticket through GetAndSave and then follows
            // the same path as a normal draw. If there is not enough currency, the flags are reset
            // and nothing else happens.
            var priceInfo = curWheel.CurTicketType.GetTicketPrice();
            if (GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(priceInfo))
            {
                GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(priceInfo);
                PKLotteryManager.Instance.GetAndSave(curWheel.CurTicketType, 1);
                updateLotteryNumber(curWheel.CurTicketType);
                curLotteryView.LotteryBegin();
                playStartLotterySound();
                ServerLogic.Instance.PKLottery(UserAccount.Instance.UID, curWheel.CurTicketType, PKActivityManager.Instance.CurSeasonInfo.SeasonID,
                 pkLotterySuccess, pkLotteryFail);
                CollectInfo(curWheel.CurTicketType);
                string moneyName = string.Empty;
                switch (curWheel.CurTicketType)
                {
                    case TICKET_TYPE.Cu:
                        moneyName = "铜";
                        break;
                    case TICKET_TYPE.Ag:
                        moneyName = "银";
                        break;
                    case TICKET_TYPE.Au:
                        moneyName = "金";
                        break;
                    default:
                        moneyName = "未知奖金";
                        break;
                }
                // Records the spent currency amount and which ticket was bought, for statistics.
                CollectInfoManager.instance.OnUseItem("棒棒糖", priceInfo.CurrencyValue.ToString(), "购买" + moneyName + "奖券", 1 + string.Empty);
            }
            else
            {
                bInPKLottery = false;
                lotterEnoughTime = true;
            }
        }
        else
        {
            bInPKLottery = false;
            lotterEnoughTime = true;
            curLotteryView.LotteryFailNum();
        }
    }

    //统计玩社区活动玩家人数
    private void CollectInfo(TICKET_TYPE tTy)
    {
        // Sends the draw and usage statistics events for the ticket type; an unknown type only
        // logs an error.
        switch (tTy)
        {
            case TICKET_TYPE.Cu:
                //抽奖点击 名字加进度
                CollectInfoManager.instance.LuckDraw("ChouJiang_Jin");
                CollectInfoManager.instance.OnSelfItem("48", "铜转盘");
                break;
            case TICKET_TYPE.Ag:
                CollectInfoManager.instance.LuckDraw("ChouJiang_Yin");
                CollectInfoManager.instance.OnSelfItem("48", "银转盘");
                break;
            case TICKET_TYPE.Au:
                CollectInfoManager.instance.LuckDraw("ChouJiang_Tong");
                CollectInfoManager.instance.OnSelfItem("48", "金转盘");
                break;
            default:
                Debug.LogError("CollectInfo zhuanPan Error");
                break;
        }

    }

    /// <summary>
    /// While the spin time is running, timer counts up. Once it passes 4 seconds, the spin counts
    /// as long enough and timer resets. If the reply has already arrived, the prize is revealed
    /// then: a reply at 1.5s sets lotterSlowDown and the reveal happens on the first frame after
    /// 4s. A reply at 5s finds lotterEnoughTime already true and reveals at once.
    /// </summary>
    void Update()
    {
        if (!lotterEnoughTime)
        {
            if (timer < minLotteryTime)
            {
                timer += Time.deltaTime;
                if (timer > minLotteryTime)
                {
                    lotterEnoughTime = true;
                    timer = 0;
                    if (lotterSlowDown)
                    {
                        lotteryOnce();
                        lotterSlowDown = false;
                    }
                }
            }
        }
    }

    private void lotteryOnce()
    {
        // After the reveal animation, an entity prize has its stock lowered and the wheel is
        // rebuilt, and only then are the buttons unlocked.
        WheelAward tItem = curWheel.GetAwardByIndex(tIndex);
        curLotteryView.LotteryOnce(tIndex, tItem,
            () =>
            {
                if (tItem.IsEntity)
                {
                    tItem.AwardCount--;
                    showLotteryView(PKLotteryManager.Instance.WheelMap[curWheel.CurTicketType], true);
                }
                bInPKLottery = false;
            }
        );
    }

    //抽奖成功
    private void pkLotterySuccess(string _param)
    {
        // The reply is expected as "prefix|json" with a "result" field holding the prize index;
        // for example "0|{\"result\":3}" gives tIndex 3. The manager then records the draw against
        // the current ticket type.
        tIndex = int.Parse(JsonMapper.ToObject(_param.Split('|')[1])["result"].ToString());
        PKLotteryManager.Instance.PKLotteryOnce(curWheel.CurTicketType);
        if (lotterEnoughTime)
        {
            lotteryOnce();
        }
        else
        {
            lotterSlowDown = true;
        }
    }
    //抽奖失败
    private void pkLotteryFail(string _param)
    {
        // A network failure unlocks the buttons and stops the spin sound. The timer in Update
        // still runs out, but with lotterSlowDown false nothing is revealed.
        bInPKLottery = false;
        curLotteryView.LotteryFailNet();
        PlayLotterySound();
    }

    /// <summary>
    /// 点击宝藏值
    /// </summary>
    public void BindCurStatisticsInfoShow(IDictionary<CURRENCY_TYPE, CurrencyTypeValuePair> _currencyInfoMap)
    {
        // Shows the current gem count and keeps it updated through the change event; each call
        // adds another handler.
        TotalGemsTxt.SetText(_currencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue);
        _currencyInfoMap[CURRENCY_TYPE.GEM].OnCurrencyNumChange += (int _currencyValue) =>
        {
            TotalGemsTxt.SetText(_currencyValue);
        };
    }

    /// <summary>
    /// Reads the total and remaining ticket counts from the manager, and also refreshes the price
    /// labels and the ticket icon for that type.
    /// </summary>
    private void updateLotteryNumber(TICKET_TYPE _type)
    {
        int nTotal = PKLotteryManager.Instance.GetPKLotteryNumber(_type);
        TotalLerreryTxt.SetText(nTotal);
        RemainTxt.SetText(PKLotteryManager.Instance.GetPKLotteryRemainNumber(_type));
        NeedCandyNumber.SetText(getPriceDesc(_type));
        NeedCandyNumberBtn.SetText(getPriceDesc(_type));
        LerreryIcon.spriteName = lotteryIconMap[_type];
    }

    private void updateLotteryAll(TICKET_TYPE _type, int _count)
    {
        TotalLerreryTxt.SetText(_count);
        NeedCandyNumber.SetText(getPriceDesc(_type));
        NeedCandyNumberBtn.SetText(getPriceDesc(_type));
        LerreryIcon.spriteName = lotteryIconMap[_type];
    }

    private void updateLotteryAllowed(TICKET_TYPE _type, int _count)
    {
        RemainTxt.SetText( _count);
        NeedCandyNumber.SetText(getPriceDesc(_type));
        NeedCandyNumberBtn.SetText(getPriceDesc(_type));
        LerreryIcon.spriteName = lotteryIconMap[_type];
    }

    /// <summary>
    /// Price label for buying one ticket, for example a price of 5 gives "x5".
    /// </summary>
    private string getPriceDesc(TICKET_TYPE _type)
    {
        return "x" + _type.GetTicketPrice().CurrencyValue;
    }

    public void Invoke_GetTicket()
    {
        if (!CanClick)
        {
            return;
        }
        // Leaves this panel first, then opens the guide for getting the current wheel's ticket
        // type.
        Invoke_Return();
        PKEntrancePanelLogic.m_pIns.ShowHowToGetTicket(curWheel.CurTicketType);
    }

    // 添加宝藏值，前往商城
    public void Invoke_AddCandy()
    {
        if (!CanClick)
        {
            return;
        }

        // Opens the shop on the candy option and pushes this panel, so going back from the shop
        // returns here.
        PowerupsPanelLogic.m_pIns.InitShow();
        PowerupsPanelLogic.m_pIns.ShowOneOptionItem(OptionItem.Candy);
        UILogic.m_pIns.BringIn(PANEL_NAME.POWERUPS_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKLOTTERY_PANEL);
        CharacterPanelLogic.m_pIns.HideEffect();
    }

    /// <summary>
    /// 返回活动界面
    /// </summary>
    public void Invoke_Return()
    {
        if (!CanClick)
        {
            return;
        }

        stopAllSound();
        UILogic.m_pIns.BringLastPanelIn();
    }

    /// <summary>
    /// False for the whole time a draw is running, from Invoke_Lottery until the reveal callback or
    /// a failure.
    /// </summary>
    public bool CanClick
    {
        get { return !bInPKLottery; }
    }

    /// <summary>
    /// 停止转动音效
    /// </summary>
    public void PlayLotterySound()
    {
        slotAS.Stop();
    }

    private void playStartLotterySound()
    {
        // Stopping first makes the looping rotation clip start again from the beginning at the
        // current sound volume.
        slotAS.Stop();
        slotAS.clip = SoundController.m_pIns.GetSoundClipByName("Rotation");
        slotAS.loop = true;
        slotAS.volume = AudioManager.m_pIns.m_SoundVolume;
        slotAS.Play();
    }

    private void stopAllSound()
    {
        slotAS.Stop();
    }

    private void showNeedTicketPop()
    {
        NeedUseCandyPop.SetActive(true);
        haveShowPop = true;
    }

    /// <summary>
    /// Hides the popup and retries the draw; haveShowPop is still true, so this attempt tries to
    /// buy a ticket.
    /// </summary>
    public void Invoke_PopOKBtn()
    {
        NeedUseCandyPop.SetActive(false);
        Invoke_Lottery();
    }

    /// <summary>
    /// Clearing the flag means the next shortage opens the popup again instead of buying.
    /// </summary>
    public void Invoke_PopCloseBtn()
    {
        NeedUseCandyPop.SetActive(false);
        haveShowPop = false;
    }
}
