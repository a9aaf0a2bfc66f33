/*
 * VIP perk tip. ShowCurVipTipInfo sets the level sprite and writes the perk text for the requested
 * buff type using NGUI color tags. At level 3 it swaps the upgrade price and buy button for a free
 * tag. The buy button forwards to the PopPackageLogic given to Init, except during the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipTip : MonoBehaviour
{
    /// <summary>
    ///     顶部对应的VIP等级
    /// </summary>
    public UISprite VipLevelTag_Pic;

    /// <summary>
    ///     VIP特权字样
    /// </summary>
    public GameObject VipEnjoy_Obj;

    /// <summary>
    ///     当前等级的Buff
    /// </summary>
    public UILabel VipBuff_Text;

    /// <summary>
    ///     距离下个等级的差价
    /// </summary>
    public UILabel UpgradePrice_Text;

    /// <summary>
    ///     VIP升级购买按钮
    /// </summary>
    public GameObject BuyBtn;

    /// <summary>
    ///     免费标签
    /// </summary>
    public GameObject Free_Obj;

    private PopPackageLogic popPackageLogic;

    /// <summary>
    /// Free PK entries per VIP level; index = level, so level 0 gives 1, level 2 gives 3, and only
    /// levels 0 to 3 have entries.
    /// </summary>
    IList<int> pkfreeTimes = new List<int> { 1, 2, 3, 3};

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    /// <summary>
    ///     刷新提示信息
    /// </summary>
    /// <param name="_vipLevel">要升到的vip等级</param>
    public void ShowCurVipTipInfo(VipBuffType _tType, string _spriteName, int _vipLevel, Vip _vip)
    {
        VipLevelTag_Pic.spriteName = _spriteName;
        // Position is reset on each call; the level 3 branch lowers it to -300.
        VipEnjoy_Obj.transform.localPosition = new Vector3(-83.72f, -288f, 0f);
        if (_tType == VipBuffType.CoinAddition)
        {
            // The rate is shown as a percentage, so a rate of 0.2 displays "+20%".
            ExMethod.SetText(VipBuff_Text,
                "[cd2e09]金币[-][8004cc]+" + _vip.UPCoinRate4Show * 100 + "%[-]");
        }
        else if (_tType == VipBuffType.GiftBag)
        {
            ExMethod.SetText(VipBuff_Text, "[cd2e09]领道具大礼[-]");
        }
        else if (_tType == VipBuffType.PropExTime)
        {
            ExMethod.SetText(VipBuff_Text,
                "[cd2e09]道具时长[-][8004cc]+" + _vip.PropExTimeLongRate4Show * 100 + "%[-]");
        }
        else if (_tType == VipBuffType.Relive)
        {
            ExMethod.SetText(VipBuff_Text, "[cd2e09]免费复活[-][8004cc]+" + _vip.ReviveFreeCount + "次[-]");
        }
        else if (_tType == VipBuffType.PkFree)
        {
			ExMethod.SetText(VipBuff_Text, "[cd2e09]免费入场[-][8004cc]+" + pkfreeTimes[_vipLevel] + "次[-]");
		}
        // Level 3 hides the upgrade price and buy button and shows the free tag instead.
        if (_vipLevel == 3)
        {
            UpgradePrice_Text.gameObject.SetActive(false);
            BuyBtn.SetActive(false);
            Free_Obj.SetActive(true);
            VipEnjoy_Obj.transform.localPosition = new Vector3(-83.72f, -300f, 0.0f);
        }

        gameObject.SetActive(true);
    }

    public void Invoke_ButtomVipTipBuy()
    {
        // The buy button is ignored while the tutorial runs.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            return;
        }
        popPackageLogic.Invoke_ButtomVipTipBuy();
    }
}
