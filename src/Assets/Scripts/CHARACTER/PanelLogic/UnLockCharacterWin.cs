/*
 * Shows a locked role's icon, name, unlock cost and chip progress, and carries out the unlock.
 * OnEnter fills the window from ComputeUnlockNeed. Invoke_Unlock uses chips when enough are held
 * and currency otherwise, and it falls back to Invoke_IAPBuy when there is no cost list. After a
 * success it leaves gameBuyRole and gameBuyRoleIndex for the character panel; a purchase leaves
 * buyRoleIAP and curBuyRoleIndex for the payment callback.
 */
using UnityEngine;
using HeroType = GameLogicNew.RoleLogicNew.HeroType;

/// <summary>
/// 解锁角色弹窗：用碎片或金币/棒棒糖解锁角色，不足时通过计费购买
/// </summary>
public class UnLockCharacterWin : MonoBehaviour
{
    private static UnLockCharacterWin _pInstance = null;
    public static UnLockCharacterWin m_pInstance
    {
        get
        {
            if (null == _pInstance)
            {
                // Created on first access through PopPackageLogic and hidden at once, so it is
                // OnEnter that shows it.
                _pInstance = PopPackageLogic.m_pIns.RegistTip<UnLockCharacterWin>("UnLockCharacterWin");
                _pInstance.gameObject.SetActive(false);
            }
            return _pInstance;
        }
    }

    public UISprite RoleIcon;
    public UILabel RoleNameTxt;
    public UILabel ChipNumTxt;
    public GameObject CostObj;
    public UISprite CostIcon;
    public UILabel CostTxt;

    /// <summary>
    /// 游戏中(非角色界面)解锁的角色，进入角色界面时选中
    /// </summary>
    public bool gameBuyRole = false;
    public int gameBuyRoleIndex;

    /// <summary>
    /// 正在通过计费为解锁角色购买
    /// </summary>
    public bool buyRoleIAP = false;
    public int curBuyRoleIndex;

    private int curRole;
    private CurrencyTypeValuePair[] unlockNeed;

    public void OnEnter(int _roleType)
    {
        curRole = _roleType;
        gameBuyRole = false;
        RoleIcon.spriteName = IconTool.GetNewRoleIconName(_roleType);
        ExMethod.SetText(RoleNameTxt, RolePropertyManager.m_pIns.GetRoleName(_roleType));
        unlockNeed = GameRunningData.m_pIns.ComputeUnlockNeed(_roleType);
        // A null cost list hides both the cost and the chip count.
        CostObj.SetActive(unlockNeed != null);
        ChipNumTxt.gameObject.SetActive(unlockNeed != null);
        if (unlockNeed != null)
        {
            // Each pass overwrites the single icon and label, so the last entry is what shows,
            // which is the same entry Invoke_IAPBuy reads.
            for (int i = 0; i < unlockNeed.Length; i++)
            {
                CostIcon.spriteName = IconTool.GetIconName(unlockNeed[i].CurrencyType);
                ExMethod.SetText(CostTxt, unlockNeed[i].CurrencyValue);
            }
            NewRoleConfig rc = RolePropertyManager.m_pIns.GetRoleConfig(_roleType);
            ExMethod.SetText(ChipNumTxt, (int)GameRunningData.m_pIns.CollectionManager.PersistantCollectionMap[rc.RoleChip].ItemCount + "/" + rc.ChipCountNeed);
        }
        gameObject.SetActive(true);
    }

    public void OnExit()
    {
        gameBuyRole = false;
        gameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        OnExit();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// 解锁：碎片足够用碎片，否则花费金币/棒棒糖（不足时弹出购买提示）
    /// </summary>
    public void Invoke_Unlock()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        // A role that is already unlocked just closes the window.
        if (GameRunningData.m_pIns.LoadedHeroInfoMap[curRole].RoleRunningInfoObj.HeroState != HERO_STATE.LOCK)
        {
            OnExit();
            return;
        }
        if (unlockNeed == null)
        {
            Invoke_IAPBuy();
            return;
        }
        StudyItemType chip = RolePropertyManager.m_pIns.GetRoleConfig(curRole).RoleChip;
        if (GameRunningData.m_pIns.CheckCanUnlockHeroByChips(chip, curRole) > 0)
        {
            GameRunningData.m_pIns.UnlockHeroByChips(chip, curRole);
        }
        else
        {
            GameRunningData.m_pIns.UnlockHero(curRole);
            // UnlockHero may leave the role locked, in which case the window stays open.
            if (GameRunningData.m_pIns.LoadedHeroInfoMap[curRole].RoleRunningInfoObj.HeroState == HERO_STATE.LOCK)
            {
                return;
            }
            PopPackageLogic.m_pIns.HandRoleSucesss(curRole);
        }
        CollectInfoManager.instance.UnlockRole(curRole);
        OnExit();
        // This is set after OnExit, which clears gameBuyRole. Unlocking from outside the character
        // panel marks the role to be selected there later.
        gameBuyRole = UILogic.m_pIns.CurPanelName != PANEL_NAME.CHARACTER_PANEL;
        gameBuyRoleIndex = curRole;
        if (gameBuyRole)
        {
            MainPanelLogic.m_pIns.RefreshLockBtn();
        }
    }

    /// <summary>
    /// 计费购买：铁刺侠直接购买，其他角色购买所缺的棒棒糖
    /// </summary>
    public void Invoke_IAPBuy()
    {
        if (curRole == HeroType.IronFaceMan)
        {
            PayManager.m_pIns.Invoke_BuyIronMan();
            return;
        }
        // Uses the last cost entry. For gems, needGem is its value; for gold, the gold shortfall
        // is converted to gems by GetNeedGems and NeedExchangeCoin is set.
        CurrencyTypeValuePair cost = unlockNeed[unlockNeed.Length - 1];
        int needGem = (int)cost.CurrencyValue;
        if (cost.CurrencyType == CURRENCY_TYPE.GOLD)
        {
            needGem = PopPackageLogic.m_pIns.GetNeedGems((int)cost.CurrencyValue - (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GOLD].CurrencyValue);
            PopPackageLogic.m_pIns.NeedExchangeCoin = true;
        }
        // Set before the purchase call so the success callback can tell which role is being
        // bought.
        buyRoleIAP = true;
        curBuyRoleIndex = curRole;
        // The package is chosen by the gems still missing: a cost of 500 gems with 120 held asks
        // GetSuitPay for 380.
        PayManager.m_pIns.callPluginPurchase(SuitCharacterPanel.m_pInstance.GetSuitPay(needGem - (int)GameRunningData.m_pIns.CurrencyInfoMap[CURRENCY_TYPE.GEM].CurrencyValue).ThePayType, PayManager.m_pIns.ShowBuyRoleSuccess);
    }
}
