/*
 * Pre-level item toggle on the start screen. init shows the owned count, or the add and buy
 * markers when none are left, and clears the selection. A click toggles UseThisItem, buying one
 * item with gems first when none are owned. Disabling clears the selection, and in the first
 * dialog step of the level 2 tutorial only the coin item responds.
 */
using UnityEngine;

public class LevelBeginItem : MonoBehaviour
{
    public LEVEL_IB_ITEM CurItemType;

    [SerializeField]
    private UILabel itemDesc;
    [SerializeField]
    private UILabel surplusNumber;
    [SerializeField]
    private UISprite frameSpr;
    [SerializeField]
    private GameObject needBuyObj;
    [SerializeField]
    private GameObject addObj;

    [SerializeField]
    private UILabel currencyValue;

    void OnEnable()
    {
        init();
    }
    void OnDisable()
    {
        // The selection never carries over to the next time the screen opens.
        UseThisItem = false;
    }
    private void init()
    {
        int surplusNumber = Singleton<LevelIBItemManager>.Instance.GetItemSurplusNumber((LEVEL_IB_ITEM)CurItemType);
        ExMethod.SetText(this.surplusNumber, surplusNumber);
        // A count above 0 shows the number and exactly 0 shows the add and buy markers, while a
        // negative count shows neither.
        this.surplusNumber.gameObject.SetActive(surplusNumber > 0 ? true : false);
        addObj.SetActive(surplusNumber == 0 ? true : false);
        needBuyObj.SetActive(surplusNumber == 0 ? true : false);
        UseThisItem = false;
        frameSpr.spriteName = "UI_Ordinary frame";
        frameSpr.GetComponent<NGUIButton>().normalSprite = "UI_Ordinary frame";
        ExMethod.SetText(itemDesc, string.Empty);
    }

    /// <summary>
    /// buy item
    /// </summary>
    /// <param name="_itemNum"></param>
    /// <returns></returns>
    private bool buyThisItem(int _itemNum = 1)
    {
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 0)
        {
            // In the first tutorial step, UpdateGem receives the item's price before the funds
            // check.
            GameRunningData.m_pIns.UpdateGem(Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(CurItemType).ItemPrice);
        }
        // The price comes from the item's level info and is always charged in gems.
        CurrencyTypeValuePair _currency = new CurrencyTypeValuePair(CURRENCY_TYPE.GEM, Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(CurItemType).ItemPrice);
        if (!ExMethod.IsCurrencyEnough(GameRunningData.m_pIns.CurrencyInfoMap, _currency))
        {
            return false;
        }

        ExMethod.UseCurrency(GameRunningData.m_pIns.CurrencyInfoMap, _currency);
        Singleton<LevelIBItemManager>.Instance.GetItem(CurItemType, 1);

        string itemName;
        // Any type other than coin or HP takes the third report name.
        if (CurItemType.Equals(LEVEL_IB_ITEM.EX_COIN))
        {
            itemName = "金币加成";
        }
        else if (CurItemType.Equals(LEVEL_IB_ITEM.EX_HP))
        {
            itemName = "血量加成";
        }
        else
        {
            itemName = "分数加成";
        }
        CollectInfoManager.instance.OnUseItem("棒棒糖", _currency.CurrencyValue.ToString(), "关卡战前道具_" + itemName, 1 + string.Empty);
        //avoid the situation in ui: no beginItems in bag, but has been used it
        return true;
    }

    public bool UseThisItem { get; private set; }
    /// <summary>
    /// .获得当前开场道具，切换材质为“打勾”
    /// </summary>
    public void Invoke_ClickThisItem()
    {
        // In that tutorial step only an unselected coin item responds, moving the forced-click
        // finger. Every other click is ignored.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable && LevelTutorialManager.m_pIns.GetCurLevelTutorial(TUTORIAL_STAGE.LV_2).DialogIndex == 0)
        {
            if (CurItemType == LEVEL_IB_ITEM.EX_COIN && !UseThisItem)
            {
                DialogManager.m_pIns.ForceClick(new Vector3(30, 270, 0), "FingerAnim");
            }
            else
            {
                return;
            }
        }

        if (UseThisItem)
        {
            // Deselecting gives back no item or currency.
            frameSpr.spriteName = "UI_Ordinary frame";
            frameSpr.GetComponent<NGUIButton>().normalSprite = "UI_Ordinary frame";
            UseThisItem = false;
            ExMethod.SetText(itemDesc, string.Empty);

        }
        else
        {
            if (Singleton<LevelIBItemManager>.Instance.GetItemSurplusNumber((LEVEL_IB_ITEM)CurItemType) > 0)
            {
                frameSpr.spriteName = "UI_Check box";
                frameSpr.GetComponent<NGUIButton>().normalSprite = "UI_Check box";
                UseThisItem = true;
            }
            else
            {
                // After a successful buy, init refreshes the count but resets the frame and
                // selection, so both are set again right after.
                if (buyThisItem())
                {
                    init();
                    frameSpr.spriteName = "UI_Check box";
                    frameSpr.GetComponent<NGUIButton>().normalSprite = "UI_Check box";
                    UseThisItem = true;
                }
            }
            // The description is shown after any selection attempt, including a failed purchase.
            ExMethod.SetText(itemDesc, Singleton<LevelIBItemInfo>.Instance.GetLevelInfo(CurItemType).Itemdesc);
        }
    }
}
