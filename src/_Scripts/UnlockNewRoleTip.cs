/*
 * Unlock-cost popup for a new role. ShowUnlockNewRolePop sizes the role icon, reads the unlock
 * cost from GameRunningData, and switches between the enough and not-enough layouts. When the
 * shortfall is large, it adds an ad and moves the buttons down. Init must supply the
 * SuitCharacterPanel that builds the shortfall text and performs the buy actions.
 */
using UnityEngine;

public class UnlockNewRoleTip : MonoBehaviour
{
    /// <summary>
    ///     新角色图标
    /// </summary>
    public UISprite NewRoleText;

    /// <summary>
    ///     描述泡泡糖
    /// </summary>
    public UILabel ChipDescTxt;

    /// <summary>
    ///     角色解锁时泡泡糖不足显示增加几个
    /// </summary>
    public UILabel CandyNotEnough2Role;

    /// <summary>
    ///     角色解锁时泡泡糖不足显示增加几个泡泡糖
    /// </summary>
    public UILabel CandyNotEnough2RoleCandy;

    /// <summary>
    ///     需要购买泡泡糖的数量
    /// </summary>
    public UILabel RoleNeedBuyCandyTxt;

    /// <summary>
    ///     棒棒糖足够时显示
    /// </summary>
    public GameObject RoleCandyEnoughObj;

    /// <summary>
    ///     棒棒糖不足时显示
    /// </summary>
    public GameObject RoleCandyNotEnoughObj;

    public GameObject PigADObj;

    public Transform NoButtonObj;

    public Transform BuyButtonObj;

    private SuitCharacterPanel suitCharacterPanel;

    public void Init(SuitCharacterPanel _suitCharacterPanel)
    {
        suitCharacterPanel = _suitCharacterPanel;
    }

    public void ShowUnlockNewRolePop(int _role, string _roleName, Cloth _suitInfo)
    {
        // Button positions and the ad are reset on every call so a previous call's lowered layout
        // does not carry over.
        BuyButtonObj.transform.localPosition = new Vector3(97, -119, 0);
        NoButtonObj.localPosition = new Vector3(-133, -212, 0);

        PigADObj.SetActive(false);

        NewRoleText.spriteName = IconTool.GetNewRoleIconName(_role);
        // Sizing the sprite natively with a free aspect, then locking the aspect to height, scales
        // the icon to height 140 while keeping its proportions.
        NewRoleText.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        NewRoleText.MakePixelPerfect();
        NewRoleText.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        NewRoleText.height = 140;
        StudyItemType _type = RolePropertyManager.m_pIns.GetRoleConfig(_role).RoleChip;
        ExMethod.SetText(ChipDescTxt, _roleName);
        CurrencyTypeValuePair[] _unlockNeed = GameRunningData.m_pIns.ComputeUnlockNeed(_role);
        int _needCost = 0;
        CURRENCY_TYPE _cType = CURRENCY_TYPE.GEM;
        // When several costs are returned, the last entry's value and currency type are the ones
        // used.
        for (int i = 0; i < _unlockNeed.Length; i++)
        {
            _needCost = _unlockNeed[i].CurrencyValue;
            _cType = _unlockNeed[i].CurrencyType;
        }

        ExMethod.SetText(RoleNeedBuyCandyTxt, "x" + _needCost);
        // Shortfall is cost minus owned; for example, a cost of 50 with 20 owned gives 30.
        int _needMore = _needCost -
                        GameRunningData.m_pIns.CurrencyInfoMap[_cType]
                            .CurrencyValue;
        if (!GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnoughForDT(_unlockNeed))
        {
            RoleCandyNotEnoughObj.SetActive(true);
            RoleCandyEnoughObj.SetActive(false);
            string _moreStr = suitCharacterPanel.GetCurrencyNotEnoughtStr(_cType, _needMore, true);
            // The shortfall text is expected to hold two parts separated by ';', one per label.
            string[] _moreStr1 = _moreStr.Split(';');
            ExMethod.SetText(CandyNotEnough2Role, _moreStr1[0]);
            ExMethod.SetText(CandyNotEnough2RoleCandy, _moreStr1[1]);
            // The ad shows only when more than 20 are missing and FirstBuy6RMBGem is unset, so a
            // shortfall of 30 qualifies.
            if (_needMore > 20 && LocalInfoLogic.m_pIns.GetInt("FirstBuy6RMBGem", 0) == 0)
            {
                PigADObj.SetActive(true);
                BuyButtonObj.localPosition = new Vector3(97, -275, 0);
                NoButtonObj.localPosition = new Vector3(-133, -375, 0);
            }
        }
        else
        {
            RoleCandyNotEnoughObj.SetActive(false);
            RoleCandyEnoughObj.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    public void Invoke_CloseBuyTwo()
    {
        gameObject.SetActive(false);
        // Closing continues to game start when the unlock was requested before starting.
        if (CharacterPanelLogic.m_pIns.ShowNeedUnlockBeforeStartGame)
        {
            CharacterPanelLogic.m_pIns.Invoke_StartGame();
        }
    }

    public void Invoke_BuyNewRoleNotEnough()
    {
        suitCharacterPanel.Invoke_BuyNewRoleNotEnough();
        gameObject.SetActive(false);
    }

    public void Invoke_BuyNewRoleEnough()
    {
        suitCharacterPanel.Invoke_BuyNewRoleEnough();
        gameObject.SetActive(false);
    }
}
